/*
 * Applies the effect of a used item, chosen by its id, to the player data held in
 * GameDatas.Instance.userData. OnExecUsed maps each known id to one helper with a fixed amount.
 * Each helper repeats its grant once per item used and keeps a running total. When that total is
 * positive, it queues one summary message through InformationCutinControl.QueueInfo as a
 * comma-separated string: the message text first, with the item id passed as the third field. One
 * id also runs a second step that turns a held resource into medals.
 */
using UnityEngine;
using System;

namespace Conditions
{
    class ItemUseFunctions : ComponentsBase
    {
        /// <summary>
        /// id selects the effect and cnt is how many items are used at once. An id not listed falls
        /// through the switch and changes nothing. With cnt of zero or less, every helper's loop is
        /// skipped, so no data changes and no message is queued.
        /// </summary>
        public void OnExecUsed(string id, int cnt)
        {
            switch (id)
            {

                // Each case logs a label, then calls one helper whose number is the amount per
                // item, here 100 HP for each eligible unit per item.
                case "E12-03":
                    {
                        Debug.Log("暗月の治癒香木");
                        UseGetHP(100, id, cnt);
                    }
                    break;
                case "E12-04":
                    {
                        Debug.Log("勇者養成ギプス");
                        UseGetExp(100, id, cnt);
                    }
                    break;
                case "E12-05":
                    {
                        Debug.Log("地獄のエリクサー");
                        UseGetHP(400, id, cnt);
                    }
                    break;
                case "E12-06":
                    {
                        Debug.Log("魔界兵法大全");
                        UseGetExp(1200, id, cnt);
                    }
                    break;
                case "E12-07":
                    {
                        Debug.Log("ハンドレッド");
                        UseGetLoyalty(50, id, cnt);
                    }
                    break;
                case "E12-08":
                    {
                        Debug.Log("世界樹の霊薬");
                        UseGetHP(4800, id, cnt);
                    }
                    break;
                case "E12-11":
                    {
                        Debug.Log("銀の勲章");
                        UseGetMedal(0, 1, id, cnt);
                    }
                    break;
                case "E12-12":
                    {
                        Debug.Log("黄金の勲章");
                        // These two steps run in this order: the fixed medal grant, then
                        // Resource2Medales, which may add more slot-0 medals by spending resource
                        // 2. Each step queues its own message.
                        UseGetMedal(0, 4, id, cnt);
                        Resource2Medales(10000, 4, cnt);
                    }
                    break;
                case "E12-13":
                    {
                        Debug.Log("携帯食料");
                        UseGetMaterial(0, 5000, id, cnt);
                    }
                    break;
                case "E12-14":
                    {
                        Debug.Log("マナの実");
                        UseGetMaterial(1, 5000, id, cnt);
                    }
                    break;
                case "E12-15":
                    {
                        Debug.Log("ソウルパウダー");
                        UseGetMaterial(2, 5000, id, cnt);
                    }
                    break;
                case "E12-16":
                    {
                        Debug.Log("食料樽");
                        UseGetMaterial(0, 25000, id, cnt);
                    }
                    break;
                case "E12-17":
                    {
                        Debug.Log("アクア・マギカ");
                        UseGetMaterial(1, 25000, id, cnt);
                    }
                    break;
                case "E12-18":
                    {
                        Debug.Log("ソウルリキッド");
                        UseGetMaterial(2, 25000, id, cnt);
                    }
                    break;
            }
        }

        /// <summary>
        /// For each item used, spends price from resource 2 and adds get medals to slot 0, but only
        /// while the stock still covers the price. Example with price 10000, get 4, c 3 and 25000
        /// held: the first two rounds pass (cost 20000, total 8), and the third finds 5000 and is
        /// skipped. No message is queued when no round passed.
        /// </summary>
        private void Resource2Medales( int price,int get , int c)
        {
            int cost = 0;
            int total = 0;

            for (int j = 0; j < c; ++j)
            {
                if (GameDatas.Instance.userData.forceData.resource[2].now >= price)
                {
                    cost += price;
                    total += get;
                    GameDatas.Instance.userData.forceData.resource[2].now -= price;
                    GameDatas.Instance.userData.forceData.medals[0] += get;
                }
            }

            if (total > 0)
            {
                InformationCutinControl.QueueInfo(String.Format("追加で霊素資源 {0} を消費して、無メダリオンを{1}個獲得。,2,ui_icon_mdr_99,se/SE0222_battlefield",cost, total), null,"cut2");
            }
        }

        /// <summary>
        /// Adds val experience per item to every player unit whose barrack is 0 or 2. total counts
        /// val per item however many units matched, so with val 100 and c 3 each matching unit
        /// gains 300 and the message reports 300.
        /// </summary>
        private void UseGetExp(int val,string fn, int c)
        {
            int total = 0;
            for (int j = 0; j < c; ++j)
            {
                foreach (var u in GameDatas.Instance.userData.UnitData.player)
                {
                    if (u.barrack == 0 || u.barrack == 2)
                    {
                        u.exp += val;
                    }
                }
                total += val;
            }

            if ( total > 0 )
            {
                InformationCutinControl.QueueInfo(String.Format("全ユニットの経験値が、{0}増えた。,1,{1},se/SE0222_battlefield", total, fn), null,"cut2");
            }
        }

        /// <summary>
        /// Adds val to hp.now per item for each player unit whose division is above -1. isFlag
        /// records whether any unit matched, and the message is queued only then.
        /// </summary>
        private void UseGetHP(int val, string fn, int c)
        {
            bool isFlag = false;
            int total = 0;
            for (int j = 0; j < c; ++j)
            {
                foreach (var u in GameDatas.Instance.userData.UnitData.player)
                {
                    if (u.division > -1)
                    {
                        u.hp.now += val;
                        isFlag = true;
                    }
                }
                total += val;
            }
            if (isFlag && total > 0)
            {
                InformationCutinControl.QueueInfo(String.Format("師団内ユニットのＨＰが、{0}増えた。,1,{1},se/SE0222_battlefield", total, fn), null, "cut2");
            }
        }
        /// <summary>
        /// Follows the same pattern as UseGetHP for loyalty, but skips a unit in a division when
        /// its skills report a nonzero active count for the skill name checked here.
        /// </summary>
        private void UseGetLoyalty(int val, string fn, int c)
        {
            bool isFlag = false;
            int total = 0;
            for (int j = 0; j < c; ++j)
            {
                foreach (var u in GameDatas.Instance.userData.UnitData.player)
                {
                    if (u.division > -1 && u.skills.skills.GetSkillNameActiveCount("思考停止") == 0)
                    {
                        u.loyalty += val;
                        isFlag = true;
                    }
                }
                total += val;
            }
            if (isFlag && total > 0)
            {
                InformationCutinControl.QueueInfo(String.Format("師団内ユニットの士気が、{0}増えた。,1,{1},se/SE0222_battlefield", total, fn), null, "cut2");
            }
        }
        /// <summary>
        /// Adds val per item to forceData.resource[m].now. m also indexes HDDataSetDef.STRPAY for
        /// the name shown, so the 25000 item used twice on index 0 adds 50000.
        /// </summary>
        private void UseGetMaterial(int m, int val, string fn, int c)
        {
            int total = 0;
            for (int j = 0; j < c; ++j)
            {
                GameDatas.Instance.userData.forceData.resource[m].now += val;
                total += val;
            }
            if (total > 0)
            {
                InformationCutinControl.QueueInfo(String.Format("{0}が、{1}増えた。,1,{2},se/SE0222_battlefield", HDDataSetDef.STRPAY[m], total, fn), null, "cut2");
            }
        }

        /// <summary>
        /// Loads the medal data set on each call only to read medalList[m].name for the message.
        /// The count itself goes straight into forceData.medals[m], val per item.
        /// </summary>
        private void UseGetMedal(int m, int val, string fn, int c)
        {
            var medalList = BinaryLoad.ReadDataSet<DataSet.MedalDataSet>();

            int total = 0;
            for (int j = 0; j < c; ++j)
            {
                GameDatas.Instance.userData.forceData.medals[m] += val;
                total += val;
            }
            if (total > 0)
            {
                InformationCutinControl.QueueInfo(String.Format("{0}のメダリオン、{1}個獲得。,1,{2},se/SE0222_battlefield", medalList[m].name, total, fn), null, "cut2");
            }
        }
    }
}
