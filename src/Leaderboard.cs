/*
 * Builds a list of players from a parsed response dictionary whose "players" entry is a list of
 * player dictionaries.
 */
using System.Collections.Generic;

/// <summary>
/// Players leaderboard
/// (List of players and their scores)
/// </summary>
public class Leaderboard
{
	/// <summary>
	/// List of players
	/// </summary>
	private List<Player> m_Players = new List<Player>();
	
	public Leaderboard (Dictionary<string, object> data)
	{
		if(data.ContainsKey("players"))
		{
			UnityEngine.Debug.Log(data["players"]);
			// The casts assume the parser produced a List<object> of Dictionary<string, object>;
			// any other shape throws InvalidCastException.
			List<object> lst = (List<object>)data["players"];
			UnityEngine.Debug.Log("TROLOLO " + lst.Count + " " + lst);
			foreach(var item in lst)
			{
				Dictionary<string, object> player_dict = (Dictionary<string, object>)item;
				Player p = Player.Create(player_dict);
				if (p != null)
				{
					m_Players.Add(p);
				}
				else
				{
					UnityEngine.Debug.LogError("Failed to create player while adding to Leaderboard.");
				}
			}
		}
		else
		{
			// Without a players key the leaderboard stays empty and count is 0.
			UnityEngine.Debug.LogError("Unable create Leaderboard object: no players array.");
		}
	}
	
	public System.Collections.IEnumerable players
	{
		get
		{
			return m_Players;
		}
	}

	public int count
	{
		get
		{
			return m_Players.Count;
		}
	}
}
