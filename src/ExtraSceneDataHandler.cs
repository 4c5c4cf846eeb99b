/*
 * Inspector-set list of scene names with matching titles. nowCount counts how many names the scene
 * log marks as seen and is recomputed on each read; maxCount is the list length.
 */
using System.Collections.Generic;
using AvgSystem;
using UnityEngine;

public class ExtraSceneDataHandler : MonoBehaviour
{
    public int nowCount
    {
        get
        {
            int count = 0;
            // Queries the log for every name on each read, so the cost grows with the list size.
            for(var i=0;i<maxCount;i++)
            {
                if(GameDatas.Instance.systemData.avgDataControl.CheckSceneLog2(scneData[i]))
                {
                    count++;
                }
            }
            return count;
        }
    }

    public int maxCount
    {
        get
        {
            return scneData.Count;
        }
    }
    public List<string> scneData;

    public List<string> scneTitle;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
