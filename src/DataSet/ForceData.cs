/*
 * Holds the player side's progress: six resources with their growth, domestic data, medallion
 * counts, research levels and open flags, missions, and per-chapter and current-mission results.
 * The constructor builds every list at its fixed size. TurnEnd adds each resource's per-turn gain,
 * taken from the domestic city at the same index.
 */
using System;
using System.Collections.Generic;

namespace DataSet
{
    /// <summary>
    /// 勢力（プレイヤー側）のデータ：資源、国内、メダリオン、研究、戦績
    /// </summary>
    [Serializable]
    public class ForceData
    {
        /// <summary>資源の数（STRPAY と同じ並び）</summary>
        public const int RESOURCES = 6;
        /// <summary>メダリオンの種類（0は無地、1～41は MEDALENUM）</summary>
        public const int MEDALS = 42;
        /// <summary>研究の枠</summary>
        public const int LABS = 100;
        /// <summary>新規ゲームの資源</summary>
        static readonly int[] StartResource = { 500, 500, 1000, 0, 0, 0 };

        /// <summary>
        /// Indexed like STRPAY. TurnEnd reads domestic.city at the same index, so the city list
        /// must have at least as many entries as this list.
        /// </summary>
        public List<ResourceData> resource;
        public DomesticData domestic;
        /// <summary>所持数。-1は未解放</summary>
        public List<int> medals;
        public int killing;
        public int labExp;
        public List<int> labLevels;
        public List<bool> labOpens;
        public List<MissionInfo> missions;
        /// <summary>章ごとの戦績</summary>
        public List<ResultInfo> result;
        /// <summary>今回のミッション：勝ち、負け、撃破、被撃破、経験</summary>
        public List<int> resultNow;

        public ForceData()
        {
            InitResource();
            domestic = new DomesticData();
            // Every medallion starts locked at -1 except index 0, which starts unlocked with 0
            // held.
            medals = HDDataSetDef.SetInitialize(MEDALS, -1);
            medals[0] = 0;
            killing = 0;
            labExp = 0;
            labLevels = HDDataSetDef.SetInitialize(LABS, 0);
            labOpens = HDDataSetDef.SetInitialize(LABS, false);
            missions = new List<MissionInfo>();
            // MAXCHAPTER + 1 = 11 entries, so chapters 0 through 10 each have a slot.
            result = HDDataSetDef.SetInitialize<ResultInfo>(HDDataSetDef.MAXCHAPTER + 1);
            // Five counters, in the order given in the summary above.
            resultNow = HDDataSetDef.SetInitialize(5, 0);
        }

        /// <summary>メダリオンnが解放済みか</summary>
        public bool IsMedals(int n)
        {
            // The List indexer throws for n outside 0 to 41.
            return medals[n] >= 0;
        }

        /// <summary>資源を新規ゲームの値に戻す</summary>
        public void InitResource()
        {
            // Builds a fresh list, so earlier ResourceData objects are dropped rather than reset.
            // StartResource has exactly RESOURCES entries. Example: resource[2].now becomes 1000.
            resource = HDDataSetDef.SetInitialize<ResourceData>(RESOURCES);
            for (int i = 0; i < RESOURCES; i++) {
                resource[i].now = StartResource[i];
            }
            // 資金（3）の上限は、ロード時（userDataSet の OnDeserialized）と同じ最大値
            resource[3].MaxLimit();
        }

        /// <summary>ターン終了：各資源に都市の増加量を足す</summary>
        public void TurnEnd()
        {
            for (int i = 0; i < resource.Count; i++) {
                BaseInfo city = domestic.city[i];
                // GetAdd must run first so that add holds this turn's gain. The value stays stored
                // in add after the sum. Example: now 500 with add 120 becomes 620.
                resource[i].GetAdd(city.rank, city.baseCountValueCof, i);
                resource[i].now += resource[i].add;
            }
        }
    }
}
