/*
 * Holds one cinema hall's id, owning cinema id, name and sessions. Create builds an empty hall
 * from a parsed dictionary, and AddSession fills it, accepting only sessions whose hall_id matches
 * this hall.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Cinema hall
/// </summary>
public class Hall
{
	/// <summary>
	/// List of sessions in the hall
	/// </summary>
	private List<Session> m_Sessions = new List<Session>();
	
	public Hall (int id_, int cinema_id_, string name_, List<Session> sessions_ = null)
	{
		id = id_;
		cinema_id = cinema_id_;
		name = name_;
		if (sessions_ != null)
		{
			foreach (var s in sessions_)
			{
				this.AddSession(s);
			}
		}
	}
	
	public static Hall Create(Dictionary<string, object> dict)
	{
		return new Hall(System.Convert.ToInt32(dict["id"]), System.Convert.ToInt32(dict["cinema_id"]), dict["name"].ToString());
	}
	
	public int id { get; private set; }
	public int cinema_id { get; private set; }
	public string name { get; private set; }
	public IEnumerable<Session> sessions { get {return m_Sessions;} }
	
	/// <summary>
	/// Mismatched sessions are logged and rejected with false, so the list only holds this hall's
	/// sessions; duplicates are not checked.
	/// </summary>
	public bool AddSession(Session s)
	{
		if(s.hall_id == this.id)
		{
			m_Sessions.Add(s);
			return true;
		}
		Debug.LogError("Can't add session to hall: wrong hall_id");
		return false;
	}
}
