// Starts the game's server stand-in: dotnet run --project stubs/GameServer [-- URL [DATAFILE]]
string url = args.Length > 0 ? args[0] : "http://localhost:8080";
string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "game.json");
GameServer.Start(url, dataFile).app.WaitForShutdown();
