// Stand-in for the game's servers and web service: `dotnet run --project stubs/Server [-- --resources DIR] [--start-coins N] [--match-wait SECONDS]`.
string res = null;
long coins = 0;
int wait = 0;
for (int i = 0; i + 1 < args.Length; i += 2)
	if (args[i] == "--resources") res = args[i + 1];
	else if (args[i] == "--start-coins") coins = long.Parse(args[i + 1]);
	else if (args[i] == "--match-wait") wait = int.Parse(args[i + 1]);
var server = new GameServer(GameServer.FindResources(res));
if (wait > 0) server.MatchWait = wait;
if (coins > 0) server.StartCoins = coins;
server.Start();
server.Log("stand-in server on 127.0.0.1: login " + server.LoginPort + ", game " + server.GamePort + ", web " + server.WebBase + ", resources " + server.Resources);
Thread.Sleep(Timeout.Infinite);
