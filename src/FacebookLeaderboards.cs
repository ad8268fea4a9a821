/*
 * Keeps a friend leaderboard as a list of user and score entries, re-sorted after every Add so
 * that indexing and enumeration follow the entries' own ordering. Lookups scan the list from start
 * to end: Contains and Remove match the exact user object, while UserFromId matches by Id. Parse
 * walks a dictionary response, builds a new user for each well-formed entry and adds it through
 * Add, so the board it returns is already sorted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FacebookLeaderboards : IEnumerable, IEnumerable<FacebookLeaderboardsEntry>
{
    List<FacebookLeaderboardsEntry> data;

    FacebookLeaderboards()
    {
        data = new List<FacebookLeaderboardsEntry>();
    }
    
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
    
    public int Count
    {
        get
        {
            return data.Count;
        }
    }

    public FacebookLeaderboardsEntry this [int i]
    {
        get
        {
            return data[i];
        }
        
        internal set
        {
            data[i] = value;
        }
    }

    public void Add(FacebookUser user, FacebookScore score)
    {
        data.Add(new FacebookLeaderboardsEntry(user, score));
        // Sorting the whole list on each insert costs O(n log n) per Add, and entry order comes
        // only from the entries' default comparison.
        data.Sort();
    }

    public void Clear()
    {
        data.Clear();
    }

    public bool Contains(FacebookUser user)
    {
        foreach (var element in data)
        {
            // This is reference equality, so a separately built user with the same Id does not
            // match here.
            if (element.User == user)
            {
                return(true);
            }
        }
        
        return(false);
    }
    
    public void Remove(FacebookUser user)
    {
        // Walking backwards lets RemoveAt shift later items without skipping any, so every entry
        // for that user is removed.
        for (int i = data.Count - 1; i >= 0; i--)
        {
            FacebookLeaderboardsEntry entry = data[i];

            if (entry.User == user)
            {
                data.RemoveAt(i);
            }
        }
    }
    
    public void RemoveAt(int index)
    {
        data.RemoveAt(index);
    }

    public FacebookUser UserFromId(string id)
    {
        foreach (var element in data)
        {
            if (element.User.Id == id)
            {
                return(element.User);
            }
        }
        
        return(null);
    }

    public IEnumerator<FacebookLeaderboardsEntry> GetEnumerator()
    {
        foreach (FacebookLeaderboardsEntry entry in data)
        {
            yield return(entry);
        }
    }
    
    public static FacebookLeaderboards Parse(IDictionary<string, object> data)
    {
        FacebookLeaderboards result = new FacebookLeaderboards();
        
        // A missing "data" key throws, while a value that is not a List gives an empty board.
        List<object> entries = data["data"] as List<object>;
        if (entries != null)
        {
            foreach (object obj in entries)
            {
                IDictionary<string, object> entryDict = obj as IDictionary<string, object>;
                if (entryDict != null)
                {
                    FacebookUser user = new FacebookUser();
                    // Entries whose "user" value is not a concrete Dictionary are skipped
                    // silently.
                    Dictionary<string, object> userDict = entryDict["user"] as Dictionary<string, object>;
                    if (userDict != null)
                    {
                        user.Id = userDict["id"] as string;
                        user.Name = userDict["name"] as string;
                        
                        var scoreObj = entryDict["score"];
                        // The score must be a boxed long, so a stored 250L becomes 250u, but a
                        // boxed int or double throws InvalidCastException.
                        uint score = (uint)(long)scoreObj;

                        result.Add(user, new FacebookScore(score));
                    }
                }
            }
        }
        
        return(result);
    }
}
