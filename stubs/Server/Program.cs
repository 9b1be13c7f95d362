// Stand-in for the game's servers and web service: `dotnet run --project stubs/Server [-- --resources DIR]`.
string res = args.Length > 1 && args[0] == "--resources" ? args[1] : null;
var server = new GameServer(GameServer.FindResources(res));
server.Start();
server.Log("stand-in server on 127.0.0.1: login " + server.LoginPort + ", game " + server.GamePort + ", web " + server.WebBase + ", resources " + server.Resources);
Thread.Sleep(Timeout.Infinite);
