/*
 * Holds a player's id, name, link, score and fb_token as read from a parsed dictionary; score and
 * bestScore stay writable, and Gameplay writes score at the end of a round.
 */
using System;
using System.Collections.Generic;

public class Player
{
	public Player (int id_, string name_, string link_, int score_, string fb_token_)
	{
		id = id_;
		name = name_;
		link = link_;
		score = score_;
		fb_token = fb_token_;
	}
	
	public string name { get; private set; }
	public int id { get; private set; }
	public string link { get; private set; }
    public int score { get; set; }
    public int bestScore { get; set; }
	public string fb_token { get; private set; }
	
	public static Player Create (IDictionary<string, object> par)
	{
		// A missing score key defaults to 0, while id, name, link and fb_token are required and a
		// missing one throws.
		int score = par.ContainsKey("score") ? Convert.ToInt32(par["score"]) : 0;
		return new Player (System.Convert.ToInt32(par["id"]), par["name"].ToString(), par["link"].ToString(), score, par["fb_token"].ToString ());
	}
	
	public override string ToString ()
	{
		return "Player: " + id + " " + name + " " + link + " " + score + " " + fb_token;
	}
}
