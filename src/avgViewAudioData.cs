/*
 * Serializable audio state for one step: a list of sound effects plus single voice, BGM and atoms
 * slots, each described by a ValueData holding a file name, delay and flag. Clear and the
 * constructor start every slot empty, and the copy constructor duplicates the slots while sharing
 * the sound entries.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// オーディオデータ
/// </summary>
[Serializable]
public class avgViewAudioData
{

    /// <summary>
    /// One audio slot: the file to play, its delay and a hold flag.
    /// </summary>
    [Serializable]
    public class ValueData
    {
        /// <summary>再生ファイル名
        /// </summary>
        public string file;

        /// <summary>再生遅延
        /// </summary>
        public float delay;

        /// <summary>ホールド
        /// </summary>
        public bool next;

        /// <summary>コンストラクタ
        /// </summary>
        public ValueData()
        {
            this.Clear();
        }

        /// <summary>コピーコンストラクタ
        /// </summary>
        /// <param name="d"></param>
        public ValueData(ValueData d)
        {
            this.file = d.file;
            this.delay = d.delay;
            this.next = d.next;
        }

        /// <summary>データをリセットする
        /// </summary>
        public void Clear()
        {
            file = String.Empty;
            delay = 0;
            next = false;
        }

        /// <summary>ファイル名が有効かを判定
        /// </summary>
        public bool isEmpty()
        {
            return !String.IsNullOrEmpty(file);
        }

        /// <summary>終了チェック
        /// </summary>
        public bool CheckStop()
        {
            // The match is exact and case-sensitive: only "Stop" or "stop" count, so "STOP" does
            // not.
            return file == "Stop" || file == "stop";
        }
    }

    /// <summary>効果音配列
    /// </summary>
    public List<ValueData> sound;

    /// <summary>ボイス
    /// </summary>
    public ValueData voice;

    /// <summary>BGM
    /// </summary>
    public ValueData bgm;

    /// <summary>都合時消去型
    /// </summary>
    public ValueData atoms;

    /// <summary>コンストラクタ
    /// </summary>
    public avgViewAudioData()
    {
        this.Clear();
    }

    /// <summary>コピーコンストラクタ
    /// </summary>
    /// <param name="d">対象データ</param>
    public avgViewAudioData(avgViewAudioData d)
    {
        // The list is new, but it holds the same ValueData objects as d.sound, so changing an
        // element changes both copies.
        this.sound = new List<ValueData>();
        this.sound.AddRange(d.sound);
        this.voice = new ValueData(d.voice);
        this.bgm = new ValueData(d.bgm);
        this.atoms = new ValueData(d.atoms);
    }

    /// <summary>データのクリア
    /// </summary>
    public void Clear()
    {
        // New objects replace the old ones instead of being reset, so references held elsewhere
        // keep their old values.
        this.sound = new List<ValueData>();
        this.voice = new ValueData();
        this.bgm = new ValueData();
        this.atoms = new ValueData();
    }
}
