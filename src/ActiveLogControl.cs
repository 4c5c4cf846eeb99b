/*
 * Keeps a newest-first list of log lines. Each line is stamped with the current turn plus mission
 * count, and the list is capped at a maximum length so the oldest line falls off the end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DataSet;

[Serializable]
public class ActiveLogControl
{
    [SerializeField]
    List<string> _ActiveLog;
    /// <summary>
    /// Cap on stored lines. It is 20 unless the int constructor sets another value.
    /// </summary>
    int MaxLine = 20;
    public ActiveLogControl()
    {
        _ActiveLog = new List<string>();
    }

    public ActiveLogControl(int n)
    {
        MaxLine = n;
        _ActiveLog = new List<string>();
    }

    public List<string> ActiveLog
    {
        get
        {
            return _ActiveLog;
        }
    }

    public int Count
    {
        get
        {
            return _ActiveLog.Count;
        }
    }

    public void AddActiveLog(string s)
    {
        GameData g = GameDatas.Instance.userData.gameData;
        int n = g.turn + g.missions;
        // Prefixes the sum, so turn 3 with 2 missions turns "text" into "5>text".
        string ss = string.Format("{0}>{1}", n, s);
        // Inserting at index 0 keeps the newest line first. Each call adds one line, so removing
        // index MaxLine once the count passes the cap drops exactly the oldest entry.
        _ActiveLog.Insert(0, ss);
        if (_ActiveLog.Count > MaxLine)
        {
            _ActiveLog.RemoveAt(MaxLine);
        }
    }

    public void ClearActiveLog()
    {
        _ActiveLog.Clear();
    }
}
