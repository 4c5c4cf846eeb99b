/*
 * Holds the gallery's image entries and counts how many individual images are unlocked. Images
 * lists search keys. GetImageLists scans the data folder for .bytes files whose path contains each
 * key and stores their names as one ';'-joined entry per key in ImageList. ImageListList flattens
 * those entries into single names on first access and caches them, and GetCount and GetMaxCount
 * count over that flattened list.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;

public class ExtraCgDataHandler : MonoBehaviour
{
    [SerializeField]
    string _advImages = "advImages";
    [NonSerialized]
    public int nowCount;
    public int maxCount;
    public List<string> ImageList=new List<string>();
    public string[] Images;

    List<string> _ImageListList;
    public List<string> ImageListList
    {
        // The flattened list is only built while the cache is null, so later changes to ImageList
        // do not reach it.
        get { _ImageListList = _ImageListList ?? GetImageList();return _ImageListList; }
    }

    void Awake()
    {
        // Here maxCount is the flattened name count; GetImageLists sets it to the number of
        // matched files instead.
        GetMaxCount();
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GetImageLists()
    {
        var filepath = BinaryLoad.dataRootAs+"/" + _advImages ;

        string[] files = Directory.GetFiles(filepath, "*.bytes", SearchOption.AllDirectories);

        List<string> filelist = new List<string>(files);
        Debug.Log("filePath= " + files.Length);

        maxCount = 0;
        ImageList.Clear();

        foreach (var name in Images)
        {
            var queue = name;
            // Matches a substring of the full path, so one file can count toward several keys
            // whose text it contains.
            var fileimg = filelist.FindAll(a => a.IndexOf(queue) != -1);
            maxCount += fileimg.Count;
            string s = string.Empty;
            foreach (var img in fileimg)
            {
                s += Path.GetFileNameWithoutExtension(img) + ';';
            }
            // Drops the trailing separator; a key with no matching file yields an empty entry.
            s = s.TrimEnd(';');
            ImageList.Add(s);
        }
    }

    public void GetCount()
    {
        nowCount = 0;
        foreach (var name in ImageListList)
        {
            if (GameDatas.Instance.systemData.avgDataControl.CheckImageLog2(name))
            {
                nowCount++;
            }
        }
    }

    public void GetMaxCount()
    {
        maxCount = ImageListList.Count;
    }

    public List<string> GetImageList()
    {
        List<string> list = new List<string>();
        for (var i = 0; i < ImageList.Count; i++)
        {
            // Empty parts are skipped, so an empty entry adds no names.
            var names = ImageList[i].TrimEnd(';').Split(';');
            for (var j = 0; j < names.Length; j++)
            {
                if (!string.IsNullOrEmpty(names[j]))
                {
                    list.Add(names[j]);
                }
            }
        }
        return list;
    }

  
}
