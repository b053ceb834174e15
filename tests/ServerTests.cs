/*
 * Talks to the shared server through the proxy: signs in, checks the loaded cinemas, halls,
 * sessions and player, submits a score and reads it back, and checks failures. The constructor
 * points the proxy back at the shared server before each test, since some tests switch it.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Xunit;

public class ServerTests
{
	public ServerTests()
	{
		World.UseServer();
	}

	/// <summary>
	/// Steps frames until the callback sets the result; Until fails the test if it never comes, so
	/// null is not returned.
	/// </summary>
	static bool? Login(string token)
	{
		World.SignIn(token);
		bool? ok = null;
		DataManager.Login(r => ok = r);
		World.Until(() => ok != null);
		return ok;
	}

	[Fact]
	public void SignInAndDataLoadFillCinemasHallsSessionsAndThePlayer()
	{
		Assert.True(Login("token-ayse"));
		Assert.Equal("Ayse Yilmaz", DataManager.currentPlayer.name);
		Assert.Equal(45, DataManager.playTime);
		Assert.Equal(new[] { "Grand", "Star" }, DataManager.cinemas.Select(c => c.name));
		Assert.Equal(new[] { "Hall 1", "Hall 2" }, DataManager.cinemas.First().halls.Select(h => h.name));
		Session matinee = DataManager.cinemas.First().halls.First().sessions.Single(s => s.name == "Matinee");
		Assert.InRange((matinee.begin - DateTime.Now).TotalMinutes, 10, 20);
		Assert.Equal(120, (matinee.end - matinee.begin).TotalMinutes);

		// A copy of the shipped data with one token holding a plus sign, served on its own server,
		// must still sign in.
		string data = Path.Combine(Path.GetTempPath(), "plus-token.json");
		File.WriteAllText(data, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")).Replace("token-mehmet", "token+mehmet"));
		World.UseServer(World.StartServer(data));
		Assert.True(Login("token+mehmet"));
	}

	[Fact]
	public void SubmittedScoreIsReadBackInTheLeaderboard()
	{
		Assert.True(Login("token-ayse"));
		Session late = DataManager.cinemas.SelectMany(c => c.halls).SelectMany(h => h.sessions).Single(s => s.name == "Late");
		bool? submitted = null;
		DataManager.SubmitScore(70, late, r => submitted = r);
		World.Until(() => submitted != null);
		Assert.True(submitted);

		Leaderboard lb = null;
		DataManager.RequestLeaderboard(late, r => lb = r);
		World.Until(() => lb != null);
		// Only one player is in this session's leaderboard, holding the 70 just submitted.
		Player p = lb.players.Cast<Player>().Single();
		Assert.Equal("Ayse Yilmaz", p.name);
		Assert.Equal(70, p.score);
	}

	[Fact]
	public void UnknownTokenOrAPageThatIsNotJsonEndsInFailure()
	{
		Assert.False(Login("token-nobody"));

		// A catch-all route answers every path with an HTML page, so login gets a reply that is
		// not JSON.
		string url = World.FreeUrl();
		WebApplication page = WebApplication.Create(new[] { "--urls", url });
		page.MapGet("/{**path}", () => Results.Content("<html><body>Service unavailable</body></html>", "text/html"));
		page.StartAsync().Wait();
		World.UseServer(url);
		Assert.False(Login("token-ayse"));
		page.StopAsync().Wait();
	}
}
