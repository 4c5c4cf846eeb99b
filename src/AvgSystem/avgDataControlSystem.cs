/*
 * Holds three name lists, for scenes, images and BGM, filled through the Set methods, which never
 * add a name twice. Most checks match exact names, but CheckImageLog2 and GetImageLogCount match
 * by substring: with "ev01a.png" and "ev01b.png" logged, "ev01" counts 2.
 */
using System;
using System.Collections.Generic;

namespace AvgSystem
{
    /// <summary>
    /// 全セーブ共通の既読記録（システムデータに入る）：シーン、画像、BGM
    /// </summary>
    [Serializable]
    public class avgDataControlSystem
    {
        List<string> sceneLog = new List<string>();
        List<string> imageLog = new List<string>();
        List<string> bgmLog = new List<string>();

        public bool GetSceneLogCheck(string name) { return sceneLog.Contains(name); }
        /// <summary>
        /// Returns the same result as GetSceneLogCheck.
        /// </summary>
        public bool CheckSceneLog2(string name) { return sceneLog.Contains(name); }
        public void SetSceneLog(string name) { if (!sceneLog.Contains(name)) sceneLog.Add(name); }

        /// <summary>その画像そのものを見たか</summary>
        public bool CheckImageLog(string name) { return imageLog.Contains(name); }
        /// <summary>名前を含む画像（差分）を1枚でも見たか</summary>
        public bool CheckImageLog2(string name) { return imageLog.Exists(a => a.IndexOf(name) != -1); }
        /// <summary>名前を含む画像（差分）を何枚見たか</summary>
        public int GetImageLogCount(string name) { return imageLog.FindAll(a => a.IndexOf(name) != -1).Count; }
        public void SetImageLog(string name) { if (!imageLog.Contains(name)) imageLog.Add(name); }
        /// <summary>
        /// Set never stores a name twice, so a single Remove clears it completely.
        /// </summary>
        public void RemoveImageLog(string name) { imageLog.Remove(name); }

        public bool CheckBgmLog(string name) { return bgmLog.Contains(name); }
        public void SetBgmLog(string name) { if (!bgmLog.Contains(name)) bgmLog.Add(name); }
        public void RemoveBgmLog(string name) { bgmLog.Remove(name); }
    }
}
