/*
 * Holds an editable list of track entries, each pairing a track string with a display name, plus a
 * current position counter. maxCount exposes the list length so callers can bound nowCount.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExtraBgmDataHandler : MonoBehaviour
{
    /// <summary>
    /// Current position in trakData; nothing here keeps it inside 0 to maxCount - 1.
    /// </summary>
    public int nowCount = 0;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public List<TrackDatas> trakData;

    public int maxCount
    {
        get
        {
            return trakData.Count;
        }
    }

    /// <summary>
    /// Serializable so Unity can show and save the trakData list in the inspector.
    /// </summary>
    [System.Serializable]
    public class TrackDatas
    {
        public string track;
        public string name;

        public TrackDatas()
        {
            track = string.Empty;
            name = string.Empty;
        }

        public TrackDatas(string t, string n)
        {
            track = t;
            name = n;
        }
    }
}
