// Stand-in for the game, its Unity engine and the PushToMeowMod mod.
namespace UnityEngine
{
    public class MonoBehaviour
    {
    }
}

namespace PushToMeowMod
{
    public class PushToMeowMain
    {
        // A null player has no creature to meow, and fails.
        public void DoMeow(Player player, bool isShortMeow) => System.Console.WriteLine(player.name + (isShortMeow ? " meows short" : " meows long"));
    }
}

public class AbstractPhysicalObject
{
    public PhysicalObject realizedObject;
}

public class PhysicalObject
{
}

public class Player : PhysicalObject
{
    public string name;
}
