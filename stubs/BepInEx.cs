// Stand-in for BepInEx, the game's plug-in loader.
using System;

namespace BepInEx
{
    public class BaseUnityPlugin : UnityEngine.MonoBehaviour
    {
        protected Logging.ManualLogSource Logger { get; } = new();
    }

    public class BepInPlugin : Attribute
    {
        /// <summary>
        /// This stub drops its arguments, while BepInEx keeps them as the plug-in's GUID, Name and
        /// Version.
        /// </summary>
        public BepInPlugin(string guid, string name, string version)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public enum DependencyFlags
        {
            HardDependency
        }

        public BepInDependency(string guid, DependencyFlags flags)
        {
        }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        public void LogInfo(object data) => Console.WriteLine(data);
    }
}
