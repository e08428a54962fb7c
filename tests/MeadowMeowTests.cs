/*
 * Checks the meow plug-in against the stubs by comparing what it prints. The static constructor
 * loads it once and keeps the load's output. The other tests send the console to a fresh writer
 * through Output and compare the text. OnlineManager.lobby is static and lasts from test to test,
 * so each meow test sets it, or opens a new lobby, before acting.
 */
using PushToMeowMod;
using RainMeadow;
using System;
using System.IO;
using Xunit;

namespace meadowMeow.Tests
{
    public class MeadowMeowTests
    {
        static readonly string loadLog;

        // Once, as the loader does: a second OnEnable would patch DoMeow twice.
        static MeadowMeowTests()
        {
            loadLog = Output(() => new MeadowMeowMain().OnEnable());
        }

        static string Output(Action action)
        {
            // Console.WriteLine ends lines with the writer's NewLine, so "\n" lets the expected
            // strings match on every platform.
            StringWriter output = new StringWriter { NewLine = "\n" };
            Console.SetOut(output);
            action();
            return output.ToString();
        }

        [Fact]
        public void LoadingKeepsLoggerAndLogs()
        {
            Assert.Contains("Rain Meadow", loadLog);
            Assert.NotNull(MeadowMeowMain.PLogger);
        }

        [Fact]
        public void MeowOutsideLobbyPlaysOnGivenPlayer()
        {
            OnlineManager.lobby = null;
            Assert.Equal("Given meows short\n", Output(() => new PushToMeowMain().DoMeow(new Player { name = "Given" }, true)));
        }

        [Fact]
        public void MeowInLobbyGoesOnceToEachOtherPlayerAndPlaysOnLocalAvatar()
        {
            OnlineManager.OpenLobby(new Player { name = "Me" }, new Player(), new Player());
            // The expected three lines are two sends to the other players plus one local play.
            // Each is on Me because the stub's RPC reports the local player as sender. None is on
            // the nameless Player passed in.
            Assert.Equal("Me meows long\nMe meows long\nMe meows long\n", Output(() => new PushToMeowMain().DoMeow(new Player(), false)));
        }

        [Fact]
        public void ReceivedMeowPlaysOnSendersAvatarAndClearsFlagEvenWhenItFails()
        {
            OnlineManager.OpenLobby(new Player(), new Player { name = "Sender" }, null);
            Assert.Equal("Sender meows short\n", Output(() => OnlineMeow.Meow(new RPCEvent { from = OnlineManager.players[1] }, true)));
            // The third avatar realizes no Player, so nothing may be printed, and the flag checked
            // next must still end false.
            Assert.Empty(Output(() => OnlineMeow.Meow(new RPCEvent { from = OnlineManager.players[2] }, true)));
            Assert.False(MeadowMeowMain.onlineMeow);
        }
    }
}
