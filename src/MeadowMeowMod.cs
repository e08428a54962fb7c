/*
 * Lets other players in a Rain Meadow lobby hear meows from the Push to Meow mod. A detour wraps
 * DoMeow. For a local meow in a lobby, it sends the Meow RPC to each other player and then plays
 * the meow on this client's avatar. When the RPC arrives, Meow finds the sender's avatar and calls
 * DoMeow with the shared onlineMeow flag set, so the detour passes the call through instead of
 * broadcasting it again.
 */
using BepInEx;
using BepInEx.Logging;
using PushToMeowMod;
using RainMeadow;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MonoMod.RuntimeDetour;
using System.Reflection;

namespace meadowMeow
{
    [BepInDependency("pushtomeow", BepInDependency.DependencyFlags.HardDependency)]
    [BepInDependency("henpemaz.rainmeadow", BepInDependency.DependencyFlags.HardDependency)]
    [BepInPlugin(PLUGIN_GUID, PLUGIN_NAME, PLUGIN_VERSION)]
    public class MeadowMeowMain : BaseUnityPlugin
    {

        /// <summary>
        /// True only while an incoming RPC meow is playing, which stops the detour from sending it
        /// back out.
        /// </summary>
        public static bool onlineMeow = false;

        public const string PLUGIN_GUID = "belnetec.meadowMeow";
        public const string PLUGIN_NAME = "Push to Meow - Rain Meadow Compatibility Add-on";
        public const string PLUGIN_VERSION = "1.1.0";

        public static ManualLogSource PLogger { get; internal set; }

        public static bool FindMePlayer(KeyValuePair<OnlinePlayer, OnlineEntity.EntityId> obj)
        {
            return obj.Key == OnlineManager.mePlayer;
        }

        public static void PushToMeowMod_PushToMeowMain_DoMeow(Action<PushToMeowMain, Player, bool> orig, PushToMeowMain self, Player player, bool isShortMeow)
        {
            // Outside a lobby, or while an incoming RPC is playing, the original runs unchanged
            // with the given player.
            if (OnlineManager.lobby != null && !onlineMeow)
            {
                foreach (OnlinePlayer onlinePlayer in OnlineManager.players)
                {
                    if (!onlinePlayer.isMe)
                    {
                        onlinePlayer.InvokeOnceRPC(new OnlineMeow.OnlMeow(OnlineMeow.Meow), isShortMeow);
                    }
                }
                // The passed player is replaced by the realized creature of this client's avatar,
                // found by matching the lobby's avatar map against mePlayer.
                orig(self, (OnlineManager.lobby.playerAvatars.Find(FindMePlayer).Value.FindEntity() as OnlinePhysicalObject).apo.realizedObject as Player, isShortMeow);
                return;
            }
            orig(self, player, isShortMeow);
        }

        public void OnEnable()
        {
            PLogger = Logger;
            // DoMeow is looked up by name, and the Hook object is not stored.
            new Hook(typeof(PushToMeowMain).GetMethod("DoMeow"), typeof(MeadowMeowMain).GetMethod("PushToMeowMod_PushToMeowMain_DoMeow"));
            Logger.LogInfo("Push to Meow comatability with Rain Meadow is probably enabled or something idk");
        }
    }

    public static class OnlineMeow
    {

        public static PushToMeowMain PTM = new PushToMeowMain();

        public delegate void OnlMeow(RPCEvent rpcEvent, bool isShortMeow);

        /// <summary>
        /// Holds the event being handled so that FindFromPlayer, used as a Find predicate, can read
        /// its sender.
        /// </summary>
        public static RPCEvent currentRpcEvent = null;

        public static bool FindFromPlayer(KeyValuePair<OnlinePlayer, OnlineEntity.EntityId> obj)
        {
            return obj.Key == currentRpcEvent.from;
        }

        [RPCMethod]
        public static void Meow(RPCEvent rpcEvent, bool isShortMeow)
        {
            currentRpcEvent = rpcEvent;
            OnlinePhysicalObject opo = OnlineManager.lobby.playerAvatars.Find(FindFromPlayer).Value?.FindEntity() as OnlinePhysicalObject;
            try
            {
                MeadowMeowMain.onlineMeow = true;
                PTM.DoMeow(opo.apo.realizedObject as Player, isShortMeow);
                MeadowMeowMain.onlineMeow = false;
            }
            catch (Exception)
            {
                // Any exception, such as one thrown when no avatar is found for the sender, still
                // clears the flag, so later local meows are broadcast.
                MeadowMeowMain.onlineMeow = false;
            }
        }
    }
}
