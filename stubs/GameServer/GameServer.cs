// Stand-in for the game's server: the calls the game makes, each a POST with the form field
// "data", answered from the data file and what was sent since the start. Nothing is kept on disk.
using System.Text.Json.Nodes;

public class GameServer
{
    public WebApplication app;
    // Per game: the points of each mission, counted once.
    public readonly Dictionary<string, Dictionary<string, int>> points = new();
    // Per "gameID|missionID": the uploaded photo, for the game master to rate.
    public readonly Dictionary<string, byte[]> photos = new();
    private readonly Dictionary<string, JsonArray> rewards = new();
    private JsonArray games;
    private JsonArray missions;

    public static GameServer Start(string url, string dataFile)
    {
        JsonNode data = JsonNode.Parse(File.ReadAllText(dataFile));
        GameServer server = new GameServer { games = data["games"].AsArray(), missions = data["missions"].AsArray() };
        WebApplicationBuilder builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders();
        server.app = builder.Build();
        server.app.Urls.Add(url);
        server.app.MapPost("/{call}", async (string call, HttpRequest request) =>
        {
            IFormCollection form = await request.ReadFormAsync();
            lock (server)
            {
                return server.Answer(call, form["data"].ToString().Split('|'), form.Files["photo"], request);
            }
        });
        server.app.MapGet("/images/{name}", (string name) =>
        {
            string file = Path.Combine(AppContext.BaseDirectory, "images", Path.GetFileName(name));
            return File.Exists(file) ? Results.File(file, "image/png") : Results.NotFound();
        });
        server.app.Start();
        Console.WriteLine("Game server stand-in on " + url + " with " + dataFile);
        return server;
    }

    private IResult Answer(string call, string[] data, IFormFile photo, HttpRequest request)
    {
        string game = data[0];

        if (!games.Any(g => (string)g["id"] == game))
        {
            return Results.NotFound("no game " + game);
        }

        switch (call)
        {
            case "missions":
                JsonArray list = new();

                foreach (JsonNode mission in missions)
                {
                    JsonNode copy = mission.DeepClone();
                    string image = (string)copy["imageurl"];
                    copy["imageurl"] = image == "" ? "" : $"{request.Scheme}://{request.Host}/images/{image}";
                    list.Add(copy);
                }

                return Json(new JsonObject { ["missions"] = list });

            case "ranking":
                JsonArray highscore = new();
                int pos = 1;

                foreach (JsonNode g in games.OrderByDescending(g => Total((string)g["id"])))
                {
                    highscore.Add(new JsonObject { ["id"] = (string)g["id"], ["pos"] = pos++, ["teamname"] = (string)g["teamname"], ["totalpoints"] = Total((string)g["id"]) });
                }

                return Json(new JsonObject { ["highscore"] = highscore });

            case "missionresult":
                return Score(game, data) ? Results.Ok() : Results.BadRequest();

            case "photoupload":
                if (data.Length < 2 || Mission(data[1]) == null || photo == null)
                {
                    return Results.BadRequest();
                }

                MemoryStream png = new();
                photo.CopyTo(png);
                photos[game + "|" + data[1]] = png.ToArray();
                Console.WriteLine($"photo from game {game} for mission {data[1]}: {png.Length} bytes");
                return Results.Ok();

            // The game master's rating, as the real server's admin page gives it.
            case "photorate":
                if (data.Length < 3 || !photos.ContainsKey(game + "|" + data[1]) || !Score(game, data))
                {
                    return Results.BadRequest();
                }

                Rewards(game).Add(new JsonObject { ["title"] = (string)Mission(data[1])["title"], ["points"] = int.Parse(data[2]) });
                return Results.Ok();

            case "photoreward":
                JsonArray queued = Rewards(game);
                rewards.Remove(game);
                return Json(new JsonObject { ["photoreward"] = queued });
        }

        return Results.NotFound();
    }

    // "gameID|missionID|points": the first result of a mission counts, later ones do not.
    private bool Score(string game, string[] data)
    {
        if (data.Length < 3 || Mission(data[1]) == null || !int.TryParse(data[2], out int missionPoints))
        {
            return false;
        }

        if (!points.ContainsKey(game))
        {
            points[game] = new();
        }

        return points[game].TryAdd(data[1], missionPoints);
    }

    private int Total(string game)
    {
        return points.TryGetValue(game, out Dictionary<string, int> scored) ? scored.Values.Sum() : 0;
    }

    private JsonNode Mission(string id)
    {
        return missions.FirstOrDefault(m => (string)m["id"] == id);
    }

    private JsonArray Rewards(string game)
    {
        if (!rewards.ContainsKey(game))
        {
            rewards[game] = new();
        }

        return rewards[game];
    }

    private static IResult Json(JsonNode node)
    {
        return Results.Text(node.ToJsonString(), "application/json");
    }
}
