// Stand-in for the game's web server (players, cinemas, halls, sessions, scores and leaderboards), which can't
// be reached here. The game reaches it through the ordinary proxy setting (http_proxy=http://127.0.0.1:5080),
// so it answers whole URLs of any host. Its data comes from data.json (--data PATH); sessions start and finish
// in minutes from the server's start; scores live in memory for the run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

public static class CinemaServer
{
	record Player(int id, string name, string link, string fb_token);
	record Cinema(int id, string name);
	record Hall(int id, int cinema_id, string name);
	record Session(int id, int hall_id, string name, int start, int finish);
	record Data(int play_time, Player[] players, Cinema[] cinemas, Hall[] halls, Session[] sessions);

	public static void Main(string[] args)
	{
		Build(args).Run();
	}

	/// <summary>
	/// The server, listening on --urls (http://127.0.0.1:5080 by default) with the data of --data
	/// </summary>
	public static WebApplication Build(string[] args)
	{
		WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
		builder.Logging.SetMinimumLevel(LogLevel.Warning);
		if (builder.Configuration["urls"] == null)
			builder.WebHost.UseUrls("http://127.0.0.1:5080");
		string path = builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data.json");
		Data data = JsonSerializer.Deserialize<Data>(File.ReadAllText(path));
		DateTime started = DateTime.UtcNow;
		var scores = new Dictionary<(int session, int player), int>();
		WebApplication app = builder.Build();

		Func<DateTime, long> unix = t => new DateTimeOffset(t).ToUnixTimeSeconds();
		Func<HttpRequest, Player> player = r => data.players.FirstOrDefault(p => p.fb_token == r.Query["fb_token"]);
		Func<HttpRequest, Session> session = r => data.sessions.FirstOrDefault(s => s.id.ToString() == r.Query["session_id"]);
		Func<Player, int, object> entry = (p, score) => new { p.id, p.name, p.link, p.fb_token, score };
		Func<string, IResult> error = message => Results.Json(new { status = "error", message });

		app.MapGet("/", () => Results.Json(new { status = "ok" }));
		app.MapGet("/api/player", (HttpRequest r) =>
		{
			Player p = player(r);
			if (p == null)
				return error("Unknown fb_token");
			lock (scores)
			{
				int best = scores.Where(s => s.Key.player == p.id).Select(s => s.Value).DefaultIfEmpty(0).Max();
				return Results.Json(new { status = "ok", player = entry(p, best), data.play_time });
			}
		});
		app.MapGet("/api/data", (HttpRequest r) =>
		{
			int hours;
			DateTime now = DateTime.UtcNow, until = now.AddHours(int.TryParse(r.Query["time_range"], out hours) ? hours : 24);
			return Results.Json(new
			{
				status = "ok",
				gmt = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalHours,
				data.cinemas,
				data.halls,
				sessions = data.sessions
					.Where(s => started.AddMinutes(s.finish) > now && started.AddMinutes(s.start) <= until)
					.Select(s => new { s.id, s.hall_id, s.name, start = unix(started.AddMinutes(s.start)), finish = unix(started.AddMinutes(s.finish)) })
			});
		});
		app.MapGet("/api/score", (HttpRequest r) =>
		{
			Player p = player(r);
			Session s = session(r);
			int score;
			if (p == null || s == null || !int.TryParse(r.Query["score"], out score))
				return error("Unknown session or player, or no score");
			lock (scores)
			{
				int best;
				scores[(s.id, p.id)] = scores.TryGetValue((s.id, p.id), out best) ? Math.Max(best, score) : score;
			}
			return Results.Json(new { status = "ok" });
		});
		app.MapGet("/api/leaderboard", (HttpRequest r) =>
		{
			Session s = session(r);
			if (s == null)
				return error("Unknown session");
			lock (scores)
			{
				var players = scores.Where(e => e.Key.session == s.id).OrderByDescending(e => e.Value)
					.Select(e => entry(data.players.First(p => p.id == e.Key.player) with { fb_token = string.Empty }, e.Value)).ToList();
				return Results.Json(new { status = "ok", players });
			}
		});
		return app;
	}
}
