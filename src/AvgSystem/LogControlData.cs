namespace AvgSystem
{
    /// <summary>
    /// テキストログ用データ
    /// </summary>
    public class LogControlData
    {
        /// <summary>
        /// Holds one text log entry; every field starts as an empty string rather than null.
        /// </summary>
        public string text = string.Empty;
        public string voice = string.Empty;
        public string name = string.Empty;

        /// <summary>コンストラクタ
        /// </summary>
        public LogControlData()
        { }

        /// <summary>コンストラクタ
        /// </summary>
        /// <param name="nm">キャラクター名</param>
        /// <param name="tx">テキスト</param>
        /// <param name="vc">ボイス</param>
        public LogControlData(string nm, string tx, string vc)
        {
            this.SetData(nm, tx, vc);
        }

        /// <summary>データの更新
        /// </summary>
        /// <param name="nm">キャラクター名</param>
        /// <param name="tx">テキスト</param>
        /// <param name="vc">ボイス</param>
        public void SetData(string nm, string tx, string vc)
        {
            // A "stop" voice command is stored as an empty voice, so an entry made through SetData
            // never keeps it as a voice to replay.
            if (vc == "stop")
            {
                vc = string.Empty;
            }
            text = tx;
            voice = vc;
            name = nm;
        }
    }
}
