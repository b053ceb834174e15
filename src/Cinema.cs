using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Cinema stores information about cinema
/// It has ID NAME and list of halls
/// 
/// To create cinema call Cinema::Create(jsonDict) where jsonDict is a parsed
/// dictionary
/// </summary>
public class Cinema
{
    /// <summary>
    /// List of halls in this cinema
    /// </summary>
    private List<Hall> m_Halls = new List<Hall>();

    /// <summary>
    /// Initializes a new instance of the <see cref="Cinema"/> class.
    /// </summary>
    /// <param name='id_'>
    /// Cinema ID
    /// </param>
    /// <param name='name_'>
    /// Cinema name
    /// </param>
    /// <param name='halls_'>
    /// List of halls
    /// </param>
    public Cinema(int id_, string name_, List<Hall> halls_ = null)
    {
        id = id_;
        name = name_;
        if(halls_ != null)
        {
            foreach(var h in halls_)
            {
                this.AddHall(h);
            }
        }
    }

    /// <summary>
    /// Create a Cinema object from dict
    /// </summary>
    /// <returns>
    /// Cinema object
    /// </returns>
    /// <param name='dict'>
    /// Dictionary
    /// </param>
    public static Cinema Create(Dictionary<string, object> dict)
    {
        return new Cinema(System.Convert.ToInt32(dict["id"]), dict["name"].ToString());
    }

    /// <summary>
    /// Gets the ID.
    /// </summary>
    /// <value>
    /// The ID.
    /// </value>
    public int id { get; private set; }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <value>
    /// The name.
    /// </value>
    public string name { get; private set; }

    /// <summary>
    /// Gets the halls.
    /// </summary>
    /// <value>
    /// The halls.
    /// </value>
    public IEnumerable<Hall> halls
    {
        get
        {
            return m_Halls;
        }
    }

    /// <summary>
    /// Adds the hall.
    /// </summary>
    /// <returns>
    /// <c>true</c>, if hall was added, <c>false</c> otherwise.
    /// </returns>
    /// <param name='h'>
    /// Hall object
    /// </param>
    public bool AddHall(Hall h)
    {
        if(h.cinema_id == this.id)
        {
            m_Halls.Add(h);
            return true;
        }
        Debug.LogError("Can't add hall to cinema: wrong cinema_id");
        return false;
    }
}
