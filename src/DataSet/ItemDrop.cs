/*
 * Turns a battle result into an item ID and updates that item's count in the shared user item
 * list. GetDrop computes a rate from the strongest enemy's level and cost, the enemy count, the
 * player division's CalcR003 and user flag 130. It then draws a value within that rate, picks a
 * rank from HDDataSetDef.DROPRATE and picks a random type, and builds the ID with MakeItemID. When
 * the chosen item's count has reached its limit, a type-11 item of the same rank is given instead.
 * OpenRankItems moves items of one rarity from max -1 to 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataSet
{
    ///<summary>
    /// アイテムドロップテーブル
    ///</summary>
    public class ItemDrop
    {
        /// <summary>
        /// Two-digit type and rank. For example, type 3 at rank 5 formats as "E03-05".
        /// </summary>
        private string baseStr = "E{0:00}-{1:00}";   // 基本構造

        private List<ItemDataSet> itemdata { get { return GameDatas.Instance.userData.itemDatas; } }

        /// <summary>
        /// ID生成
        /// </summary>
        public string MakeItemID(int typeNo, int rareCnt)       
        {
            // Types below 11 use rareCnt as the rank directly. Type 11 and above look the rank up
            // in HDDataSetDef.DROP11, so rareCnt must be a valid index into that table.
            return ((typeNo<11)? string.Format(baseStr, typeNo,rareCnt):string.Format(baseStr, typeNo, HDDataSetDef.DROP11[rareCnt]));
        }
        /// <summary>
        /// インゴット専用　ID生成
        /// </summary>
        public string MakeIngotID(int rareCnt)
        {
            // Caps the rank at 14 and always uses type 11 without the DROP11 lookup, so its result
            // can differ from MakeItemID(11, n).
            if (rareCnt > 14) { rareCnt = 14; }
            return string.Format(baseStr, 11, rareCnt);
        }

        /// <summary>
        /// 指定ランクの所持候補IDからランダムで1つを取得
        /// </summary>
        public string SearchItem(int rareCnt)
        {
            string wkID;
            List<string> wkItemIDs = new List<string>();
            // Only types 0 to 10 are searched, so type-11 IDs are never returned here.
            for (int i = 0; i < 11; i++)
            {
                wkID = MakeItemID(i, rareCnt);
                var wkDat = itemdata.Find((ItemDataSet a) => { return a.id == wkID; });
                if (wkDat != null)
                {
                    // 条件にヒットしたIDを登録
                    wkItemIDs.Add(wkID);
                }
            }
            // 条件にヒットしたデータがあったらランダムで返す、なかったらNULLを返す
            if (wkItemIDs.Count>0)
            {
                // Unity's integer Random.Range excludes its upper bound, so the index always lies
                // between 0 and Count-1.
                wkID = wkItemIDs[UnityEngine.Random.Range(0, wkItemIDs.Count)];
            }
            else
            {
                wkID = HDDataSetDef.NULL;
            }
            return wkID;
        }
        // ドロップ
        // 敵の最大レベル、最大コスト、個体の数、トレハンの差からドロップレートを計算
        // ユーザデータのフラグ130をレートに加える
        // ドロップレートの乱数を取得し段階を決定
        // 00-01 00-02 00-03 00-04 00-05 00-06 00-07 00-08 00-09 00-10 00-11 00-12 00-13 00-14 00-15 00-16
        // 10-01 10-02 10-03 10-04 10-05 10-06 10-07 10-08 10-09 10-10 10-11 10-12 10-13 10-14 10-15 10-16
        // アイテム属性はランダムで1つを抽出する
        // 所持数が上限に達している場合はインゴットを代わりに渡す
        /// <summary>
        /// アイテムドロップ/// </summary>
        /// <param name="div">自分部隊</param>
        /// <param name="enemydiv">敵部隊</param>  
        public string GetDrop(DivisionData div, DivisionData enemydiv)
        {
            List<int> wkMaxLevels = new List<int>();
            List<int> wkMaxCosts = new List<int>();
            int wkTrahn = 0;    // トレハンレベルの差
            int wkEPCount = 0;    // 有効な敵ユニット数

            /// 敵のLevel・Cost・数を取得する                               
            for (int i = 0; i < enemydiv.divs.Length; i++)
            {
                if (enemydiv.CheckUnit(i))
                {       // 排除条件もろもろ
                    wkMaxLevels.Add(enemydiv.unit[i].level);
                    wkMaxCosts.Add(enemydiv.unit[i].cost);
                    wkEPCount++;
                }
            }
            // Returning early when no enemy unit passes CheckUnit also keeps Max() from running on
            // an empty list, which would throw.
            if (wkEPCount == 0) { return HDDataSetDef.NULL; }
            /// 自分のトレハンと敵全体のトレハンの差を代入
            wkTrahn = div.battle.CalcR003;
            Debug.Log("トレハン=" + div.battle.CalcR003);
            // ドロップの初期レートを作成
            int wkDorpRate = (wkMaxLevels.Max() + wkTrahn)*(wkMaxCosts.Max() + wkEPCount*2);
            // データFLAG130を足す
            wkDorpRate = wkDorpRate + GameDatas.Instance.userData.Flags[130];
            Debug.Log("レート=" + wkDorpRate);
            // 確定トレハンレート
            int wkTRate = UnityEngine.Random.Range(wkDorpRate / 2, wkDorpRate);
            Debug.Log("確定トレハンレート＝" + wkTRate);

            // アイテム属性を抽選
            int randType = UnityEngine.Random.Range(0, HDDataSetDef.ITEMDROPCOUNT);
            string dropid=HDDataSetDef.NULL;
            // ドロップの基準レートが入っているリストを参照し段階（ランク）を判定
            int i_DorpRate = 1;
            // The scan starts at index 1, so the rank is the first index whose threshold is
            // greater than the drawn value. DROPRATE[0] is never compared.
            for (; i_DorpRate < HDDataSetDef.DROPRATE.Count; i_DorpRate+=1)
            {
                if(wkTRate < HDDataSetDef.DROPRATE[i_DorpRate]   )
                {
                    // ドロップIDを作成
                    dropid = MakeItemID(randType, i_DorpRate);
                    break;
                }
            }
            // 該当するレートが無い時は最上位の段階をドロップさせる
            if(i_DorpRate>= HDDataSetDef.DROPRATE.Count)
            {
                // ドロップIDを作成
                dropid = MakeItemID(randType, i_DorpRate);
            }

            // ドロップアイテムの判定
            var wkdata = itemdata.Find((ItemDataSet a) => { return a.id == dropid; });
            // If no item has this ID, nothing is updated, but the ID is still returned.
            if (wkdata != null)
            {
                // The substitute ID goes through MakeItemID with type 11, so its rank passes
                // through the DROP11 table.
                if (wkdata.max>=wkdata.limit)   //　所有数がインベントリに達している
                {
                    // インゴットを代わりに渡す
                    dropid = MakeItemID(11, i_DorpRate);
                    var wkdata2 = itemdata.Find((ItemDataSet a) => { return a.id == dropid; });
                    wkdata = wkdata2;
                    // If the substitute item is missing or also at its limit, the drop becomes
                    // HDDataSetDef.NULL.
                    if(wkdata2!=null && wkdata.max < wkdata.limit)
                    {
                        // 初ドロップならレアを開放
                        if(wkdata.max==-1)
                        {
                            // A count of -1 becomes 1, and every other item of that rarity is
                            // opened.
                            wkdata.max = 1;
                            OpenRankItems(wkdata.rare);
                        }
                        else
                        {
                            wkdata.max+=1;
                        }
                    }
                    else
                    {
                        // ドロップ無し
                        dropid = HDDataSetDef.NULL;
                    }
                }
                else
                {
                    // レアの開放判定
                    if(wkdata.equipType.id == 11)
                    {
                        OpenRankItems(wkdata.rare);
                    }
                    // 所持数＋１　-1の時には所持数＋２
                    wkdata.max = (wkdata.max == -1) ? 1 : wkdata.max + 1;
                }
            }
            return dropid;
        }
        /// <summary>
        /// 所持フラグを開放
        /// </summary>
        public static void OpenRankItems(int r)
        {
            // Picks items with the given rarity and max -1, skipping equipType id 13. Setting max
            // to 0 on the shared user list changes those items in place.
            List<ItemDataSet> wk = GameDatas.Instance.userData.itemDatas.FindAll((ItemDataSet a) => { return (a.rare == r) && (a.max == -1) && (a.equipType.id != 13); });
            foreach(var rr in wk)
            {
                Debug.Log("解放アイテム[R="+r+"]："+rr.name);
                rr.max = 0;
            }
        }
    }
}
