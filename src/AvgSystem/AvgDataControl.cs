using UnityEngine;

namespace AvgSystem
{
    /// <summary>
    /// アドベンチャー再生（avgViews シーン）
    /// </summary>
    public class AvgDataControl : MonoBehaviour
    {
        /// <summary>回想モード
        /// </summary>
        public static bool sceneRecollectionMode = false;

        /// <summary>スキップモード
        /// </summary>
        public static bool skipMode = false;
    }
}
