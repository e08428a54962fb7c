// Stand-in for RainMeadow's online lobby, in one process: an RPC runs at once.
using System;
using System.Collections.Generic;

namespace RainMeadow
{
    public static class OnlineManager
    {
        public static Lobby lobby;
        public static OnlinePlayer mePlayer;

        public static List<OnlinePlayer> players => lobby.playerAvatars.ConvertAll(avatar => avatar.Key);

        // Each player's avatar realizes the given Player, or none; the first player is the local one.
        public static void OpenLobby(params Player[] avatars)
        {
            lobby = new Lobby();
            foreach (Player avatar in avatars)
            {
                AbstractPhysicalObject apo = new AbstractPhysicalObject { realizedObject = avatar };
                lobby.playerAvatars.Add(KeyValuePair.Create(new OnlinePlayer(), new OnlineEntity.EntityId { entity = new OnlinePhysicalObject { apo = apo } }));
            }
            mePlayer = players[0];
        }
    }

    public class Lobby
    {
        public List<KeyValuePair<OnlinePlayer, OnlineEntity.EntityId>> playerAvatars = new();
    }

    public class OnlinePlayer
    {
        public bool isMe => this == OnlineManager.mePlayer;

        // As if the message had arrived from the local player.
        public void InvokeOnceRPC(Delegate handler, params object[] args) => handler.DynamicInvoke([new RPCEvent { from = OnlineManager.mePlayer }, .. args]);
    }

    public class RPCEvent
    {
        public OnlinePlayer from;
    }

    public class RPCMethodAttribute : Attribute
    {
    }

    public class OnlineEntity
    {
        public class EntityId
        {
            public OnlineEntity entity;

            public OnlineEntity FindEntity() => entity;
        }
    }

    public class OnlinePhysicalObject : OnlineEntity
    {
        public AbstractPhysicalObject apo;
    }
}
