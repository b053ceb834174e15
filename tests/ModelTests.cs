/*
 * Builds the model types from dictionaries and checks their fields, parent links and printed form.
 * The assembly attribute below runs test classes one at a time, as they share static state such as
 * DataManager's data, EngineLoop and the HTTP proxy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ModelTests
{
	[Fact]
	public void CinemaHallAndSessionComeFromDictionariesWithTheServersGmt()
	{
		// SERVER_GMT is set to 3 through reflection and stays so for the rest of the run: start
		// 3600 s after the epoch is 01:00, plus 3 hours gives 04:00; finish 7200 gives 05:00.
		typeof(DataManager).GetField("SERVER_GMT", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 3);
		Cinema cinema = Cinema.Create(new Dictionary<string, object> { { "id", 1L }, { "name", "Grand" } });
		Hall hall = Hall.Create(new Dictionary<string, object> { { "id", 2L }, { "cinema_id", 1L }, { "name", "Hall 1" } });
		Session session = Session.Create(new Dictionary<string, object> { { "id", 3L }, { "hall_id", 2L }, { "name", "Matinee" }, { "start", 3600L }, { "finish", 7200L } });

		Assert.True(cinema.AddHall(hall));
		Assert.True(hall.AddSession(session));
		Assert.Same(hall, cinema.halls.Single());
		Assert.Same(session, hall.sessions.Single());
		Assert.Equal("Matinee", session.name);
		Assert.Equal(new DateTime(1970, 1, 1, 4, 0, 0), session.begin);
		Assert.Equal(new DateTime(1970, 1, 1, 5, 0, 0), session.end);
	}

	[Fact]
	public void HallOrSessionWithTheWrongParentIsRefused()
	{
		var cinema = new Cinema(1, "Grand");
		// The hall's cinema id 9 differs from the cinema's 1, and the session's hall id 1 from the
		// hall's 2, so both adds return false and leave the lists empty.
		var hall = new Hall(2, 9, "Hall 1");
		Assert.False(cinema.AddHall(hall));
		Assert.Empty(cinema.halls);
		Assert.False(hall.AddSession(new Session(3, 1, "Matinee", DateTime.Now, DateTime.Now)));
		Assert.Empty(hall.sessions);
	}

	[Fact]
	public void PlayerAndLeaderboardComeFromDictionaries()
	{
		var players = new List<object> {
			new Dictionary<string, object> { { "id", 1L }, { "name", "Ayse" }, { "link", "l1" }, { "fb_token", "" }, { "score", 40L } },
			new Dictionary<string, object> { { "id", 2L }, { "name", "Mehmet" }, { "link", "l2" }, { "fb_token", "t2" } }
		};
		var lb = new Leaderboard(new Dictionary<string, object> { { "players", players } });

		Assert.Equal(2, lb.count);
		// The second player has no score entry and prints 0; an empty token leaves a trailing
		// space. No players entry gives count 0.
		Assert.Equal(new[] { "Player: 1 Ayse l1 40 ", "Player: 2 Mehmet l2 0 t2" }, lb.players.Cast<Player>().Select(p => p.ToString()));
		Assert.Equal(0, new Leaderboard(new Dictionary<string, object>()).count);
	}
}
