/*
 * Holds a screening session's id, hall id, name and start and end times, built from a parsed
 * dictionary by Create.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Session
{
	public Session (int id_, int hall_id_, string name_, DateTime begin_, DateTime end_)
	{
		id = id_;
		hall_id = hall_id_;
		name = name_;
		begin = begin_;
		end = end_;
	}
	
	/// <summary>
	/// The start and finish entries are Unix timestamps converted with DataManager.FromUnixTime;
	/// id, hall_id, name, start and finish must all be present.
	/// </summary>
	public static Session Create(Dictionary<string, object> dict)
	{
		// Logs the raw start value, its integer form and its converted date.
		Debug.Log("start time: " + dict["start"] + "  =  " + Convert.ToInt64(dict["start"]) + " = " + DataManager.FromUnixTime(Convert.ToInt64(dict["start"])));
		return new Session(System.Convert.ToInt32(dict["id"]), System.Convert.ToInt32(dict["hall_id"]), dict["name"].ToString(), DataManager.FromUnixTime(Convert.ToInt64( dict["start"] )), DataManager.FromUnixTime(Convert.ToInt64(dict["finish"])));
	}
	
	public int id { get; private set; }
	public int hall_id { get; private set; }
	public string name { get; private set; }
	public DateTime begin { get; private set; }
	public DateTime end { get; private set; }
	
	public override string ToString ()
	{
		return "Session: " + id + " " + name + " " + begin + " " + end;
	}
}
