#:project src/MeadowMeow.csproj
#:property PublishAot=false
// The host's part: loads the plug-in, opens a lobby of three and presses the meow key.
using meadowMeow;
using PushToMeowMod;
using RainMeadow;

new MeadowMeowMain().OnEnable();
OnlineManager.OpenLobby(new Player { name = "Me" }, new Player(), new Player());
new PushToMeowMain().DoMeow(new Player { name = "Pressed" }, true);
OnlineManager.lobby = null;
new PushToMeowMain().DoMeow(new Player { name = "Alone" }, false);
