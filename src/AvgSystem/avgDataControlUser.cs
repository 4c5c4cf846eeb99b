/*
 * Holds the scenario playback state that goes into a save: the file and position in it, a jump
 * target file and label, whether play resumed from a load, and the scene names seen. CheckSceneLog
 * looks a name up in that log.
 */
using System;
using System.Collections.Generic;

namespace AvgSystem
{
    /// <summary>
    /// シナリオ再生の状態（セーブに入る）：どのファイルのどこからか、飛び先、この周回で見たシーン
    /// </summary>
    [Serializable]
    public class avgDataControlUser
    {
        /// <summary>再生するシナリオファイル</summary>
        public string filename = string.Empty;
        /// <summary>ファイル内の位置</summary>
        public int indexNum;
        public string jumpfile = string.Empty;
        public string jumplabel = string.Empty;
        /// <summary>ロードから再開したか</summary>
        public bool onLoaded;
        /// <summary>見たシーン名</summary>
        public List<string> scenarioLog = new List<string>();

        public bool CheckSceneLog(string name)
        {
            // Exact, case-sensitive match; a name logged twice still just gives true.
            return scenarioLog.Contains(name);
        }
    }
}
