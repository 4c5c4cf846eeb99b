/*
 * Fills a unit detail panel for one of twelve battle slots: player units at indices 0 to 5 and
 * enemy units at 6 to 11. Start loads data, hides the panels and starts a coroutine that waits for
 * the battle view's makeEnd flag before building the units list. Init and ShowPanel rely on that
 * list being filled first. ShowPanel calls Init, which clears every widget and then writes the
 * portrait, stats, equipment, ailment animations and skill lines for the chosen slot. HidePanel
 * stops the ailment coroutines that Init started, and Update closes the panel whenever the battle
 * calculator's unLockFlag is false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DataSet;
using CoreSystem;
using SkillConfig;

namespace BattleSystem
{
    public class UnitViewerControl : MonoBehaviour
    {
        /// <summary>
        /// Battle view whose makeEnd flag gates building the units list.
        /// </summary>
        [SerializeField]
        private BattleView m_ViewBase = null;
        /// <summary>
        /// Battle calculator, queried for the H101 skill-greying rule and for unLockFlag, which
        /// closes the panel when false.
        /// </summary>
        [SerializeField]
        private BattleCalc bc = null;
        /// <summary>
        /// Holds twelve entries once CreateUnitList has run; an empty slot holds a new UnitData so
        /// that indices stay aligned with slot numbers.
        /// </summary>
        public List<UnitData> units;

        public GameObject status, skills, clause, battleStart;

        public RectTransform imageRect;
        public Image image;
        public List<GameObject> divines;
        public Text title;
        public Image job;
        public Text unique;
        public GameObject leader;
        public Text division;
        public Text parameter;
        /// <summary>
        /// Ailment icon objects; Init addresses slots 0 to 9, one for each ailment it checks.
        /// </summary>
        public List<GameObject> abnormals;
        /// <summary>
        /// Coroutines started for the ailment animations, kept so HidePanel can stop them.
        /// </summary>
        public List<Coroutine> abnormalCoroutine;
        public Text skillName;
        public Text skillText;
        public Text level;
        public GameObject hp;
        public List<GameObject> items;
        public Text rank;
        public Text exp;
        public Text tribe;
        public Text special;
        public Text script;
        public Text comment;
        public Text cost;
        public Text loyalty;
        public Text categorize;

        public bool isShow;
        public Material grayscale;
        private Material normal;

        /// <summary>
        /// Skill names and skill descriptions, rebuilt on every Init and filled by ViewSkillList.
        /// </summary>
        private StringBuilder sk;
        private StringBuilder st;

        private List<PassiveDataSet> passive = new List<PassiveDataSet>();

        void Start()
        {
            units = new List<UnitData>();
            // Allocated before HidePanel below, because HidePanel iterates this list.
            abnormalCoroutine = new List<Coroutine>();
            passive = BinaryLoad.ReadDataSet<PassiveDataSet>();
            HidePanel();
            StartCoroutine(SetUnitList());
        }

        /// <summary>
        /// Polls once per frame until the battle view reports makeEnd, then builds the list once.
        /// </summary>
        private IEnumerator SetUnitList()
        {
            while (!m_ViewBase.makeEnd) yield return 0;
            CreateUnitList();
        }

        /// <summary>
        /// Mirrors the portrait horizontally for enemy slots (u above 5). It sets the pivot's x to
        /// the sprite's pixel pivot divided by 512, adding 0.1 on the mirrored side; a sprite pivot
        /// x of 256 gives 0.5 for a player and 0.6 for an enemy.
        /// </summary>
        private void SetFlip(int u)
        {
            var piv = image.GetComponent<RectTransform>().pivot;
            if (u > 5)
            {
                imageRect.localScale = new Vector3(-1, 1, 1);
                piv.x = (image.GetComponent<Image>().sprite.pivot.x / 512) + 0.1f;
            }
            else
            {
                imageRect.localScale = new Vector3(1, 1, 1);
                piv.x = (image.GetComponent<Image>().sprite.pivot.x / 512);
            }
            image.GetComponent<RectTransform>().pivot = piv;
        }

        /// <summary>
        /// Expects eight values: current attack, defence, speed and intelligence at 0 to 3, and
        /// their base values at 4 to 7. Each line shows the current value and its difference from
        /// base. The custom format signs non-zero differences and pads a zero, so 120 against a
        /// base of 100 shows +20, and 90 against 100 shows -10.
        /// </summary>
        private string SetParams(params int[] sta)
        {
            var txt = string.Format("<color=red>攻撃[{0,3} ({1,3})]</color>\n", sta[0], (sta[0] - sta[4]).ToString("+###;-###; ##0"));
            txt += string.Format("<color=orange>防御[{0,3} ({1,3})]</color>\n", sta[1], (sta[1] - sta[5]).ToString("+###;-###; ##0"));
            txt += string.Format("<color=lime>速度[{0,3} ({1,3})]</color>\n", sta[2], (sta[2] - sta[6]).ToString("+###;-###; ##0"));
            txt = txt + string.Format("<color=cyan>知力[{0,3} ({1,3})]</color>\n", sta[3], (sta[3] - sta[7]).ToString("+###;-###; ##0"));
            return txt;
        }

        /// <summary>
        /// Collects six slots from the player division chosen by battling[0], then six from the
        /// enemy division chosen by battling[1], so enemy slot k lands at index k + 6.
        /// </summary>
        private void CreateUnitList()
        {
            DivisionData div = GameDatas.Instance.userData.Divisions.player[GameDatas.Instance.userData.gameData.battling[0]];
            for (int i = 0; i < 6; i++)
            {
                // Slots that fail CheckUnit get a blank UnitData as a placeholder.
                if (!div.CheckUnit(i))
                    units.Add(new UnitData());
                else
                    units.Add(div.unit[i]);
            }

            div = GameDatas.Instance.userData.Divisions.enemy[GameDatas.Instance.userData.gameData.battling[1]];
            for (int i = 0; i < 6; i++)
            {
                if (!div.CheckUnit(i))
                    units.Add(new UnitData());
                else
                    units.Add(div.unit[i]);
            }
        }

        /// <summary>
        /// Resets every widget to an empty or zero state so that fields Init leaves unset, such as
        /// unused divine or item slots, do not keep the previous unit's values; the parameter block
        /// is built from eight zeros.
        /// </summary>
        private void Clear()
        {
            image.sprite = null;
            foreach (var item in divines)
            {
                item.GetComponent<Image>().sprite = null;
                item.SetActive(false);
            }
            title.text = string.Empty;
            job.sprite = null;
            unique.text = string.Empty;
            leader.SetActive(false);
            division.text = string.Empty;
            parameter.text = SetParams(new int[8]);
            foreach (var item in abnormals)
            {
                // Stops the sprite animation on each ailment icon; the coroutines themselves are
                // stopped in HidePanel.
                item.GetComponent<SpriteAnims>().Stop();
            }
            skillName.text = string.Empty;
            level.text = "Lv.0";
            hp.transform.FindChild("gauge").GetComponent<Image>().fillAmount = 0f;
            hp.transform.FindChild("text").GetComponent<Text>().text = string.Format("HP:{0,5}", 0);
            foreach(var item in items)
            {
                item.GetComponent<Image>().sprite = null;
                item.transform.FindChild("text").GetComponent<Text>().text = string.Empty;
                item.SetActive(false);
            }
            rank.text = "E";
            exp.text = string.Format("Ex:{0,8}", 0);
            tribe.text = "属性：";
            special.text = "特攻：";
            script.text = string.Empty;
            comment.text = string.Empty;
            cost.text = string.Empty;
            loyalty.text = string.Empty;
            categorize.text = string.Empty;
        }
        
        /// <summary>
        /// Requires CreateUnitList to have filled units; u is a slot index from 0 to 11.
        /// </summary>
        public void Init(int u)
        {
            Clear();
            UnitData un = units[u];
            DivisionData div;
            // The division is looked up by the unit's division field rather than by position, in
            // the enemy list for slots above 5 and in the player list otherwise.
            if (u > 5) div = GameDatas.Instance.userData.Divisions.enemy.Find(a => a.index == un.division);
            else div = GameDatas.Instance.userData.Divisions.player.Find(a => a.index == un.division);
            image.sprite = BinaryLoad.LoadSprite("unit/" + un.unitDatas.image1[0],0.5f,0.5f,BinaryLoad.LoadType.Auto);
            // Sizes the portrait before SetFlip, which reads the newly loaded sprite's pivot.
            ChangeScale(un.unitDatas.id);
            // A dead unit is drawn with the grayscale material; null restores the image's default.
            if (un.DEATH) image.material = grayscale;
            else image.material = null;
            SetFlip(u);
            title.text = un.title[0].name + un.title[1].name;
            unique.text = un.unique;
            job.sprite = Resources.Load<Sprite>("battles/job0" + un.job);
            // Divine entries of -1 are skipped, and entry i fills divine icon i, so the divines
            // list needs at least as many slots as un.divine.
            for (int i = 0; i < un.divine.Count; i++)
            {
                if (un.divine[i] == -1) continue;
                divines[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("battles/divine0" + un.divine[i]);
                divines[i].SetActive(true);
            }
            parameter.text = SetParams(un.status.pow, un.status.def, un.status.spd, un.status.wis, un.battle.baseStatus[0], un.battle.baseStatus[1], un.battle.baseStatus[2], un.battle.baseStatus[3]);
            division.text = div.unique;
            // The leader field holds a slot within its own division, so an enemy at u = 8 is
            // compared as slot 2; leader.activeSelf later decides whether leader skills are
            // listed.
            if (div.leader == (u > 5 ? u - 6 : u)) leader.SetActive(true);
            level.text = "Lv." + un.level;
            exp.text = string.Format("Ex:{0,8}", un.exp);
            hp.transform.FindChild("gauge").GetComponent<Image>().fillAmount = un.hp.Per;
            hp.transform.FindChild("text").GetComponent<Text>().text = string.Format("HP:{0,5}", un.hp.now);
            // Equipment IDs of -1 are skipped; other IDs pick an icon named with two digits, so ID
            // 3 loads ui_icon_item03.
            for (int i = 0; i < un.equip.Count; i++)
            {
                if (un.equip[i].equipID == -1) continue;
                items[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("battles/ui_icon_item" + un.equip[i].equipID.ToString("00"));
                items[i].transform.FindChild("text").GetComponent<Text>().text = un.equip[i].name;
                items[i].SetActive(true);
            }
            cost.text = "cost：" + un.cost;
            // Loyalty below 250 is shown in red and 250 or above in white, followed by the valor
            // value.
            loyalty.text = "士気：" + string.Format("<color={0}>{1}</color>", (un.loyalty < 250 ? "red" : "white"), un.loyalty) + "　武勲：" + un.valor;
            rank.text = SetRank(un.rank);
            tribe.text = "種族：" + un.tribe;
            special.text = "特攻：" + un.special;
            // Picks a line by loyalty, then strips semicolons and full-width spaces from both it
            // and the comment text.
            script.text = GetScriptText(un);
            script.text = script.text.Replace(";", string.Empty);
            script.text = script.text.Replace("　", string.Empty);
            comment.text = un.comment.Replace(";", string.Empty);
            comment.text = comment.text.Replace("　", string.Empty);
            categorize.text = un.unitDatas.type + "　：" + un.unitDatas.name;

            //うわ！状態異常！？
            var ail = un.skills.skills.GetAilment();
            // The amount shown with the poison icon is the summed power of every H103 skill the
            // unit holds; two such skills of power 10 and 5 give 15.
            var ploison = 0;
            List<SkillBase> hs = un.skills.skills.GetSkillId("H103");
            foreach (var i in hs)
            {
                ploison += i.power;
            }
            // Each check reads one entry of ail, where 1 means active, and starts that icon's
            // animation, passing an amount where one is shown. The coroutine is recorded so
            // HidePanel can stop it. Icon slots follow the order of these checks, not the ail
            // indices.
            if (ail[4] == 1)
            {
                abnormalCoroutine.Add(StartCoroutine(abnormals[0].GetComponent<SpriteAnims>().Play("魅",un.battle.CalcH106)));
            }
            if (ail[3] == 1)
            {
                abnormalCoroutine.Add(StartCoroutine(abnormals[1].GetComponent<SpriteAnims>().Play("呪")));
            }
            if (ail[2] == 1)
            {//麻痺
                abnormalCoroutine.Add(StartCoroutine(abnormals[2].GetComponent<SpriteAnims>().Play("痺",un.battle.CalcH104)));
            }
            if (ail[1] == 1)
            {
                abnormalCoroutine.Add(StartCoroutine(abnormals[3].GetComponent<SpriteAnims>().Play("毒",ploison)));
            }
            if (ail[6] == 1)
            {
                abnormalCoroutine.Add(StartCoroutine(abnormals[4].GetComponent<SpriteAnims>().Play("解")));
            }
            if (ail[5] == 1)
            {//封
                abnormalCoroutine.Add(StartCoroutine(abnormals[5].GetComponent<SpriteAnims>().Play("封")));
            }
            if (ail[7] == 1)
            {//攻
                abnormalCoroutine.Add(StartCoroutine(abnormals[6].GetComponent<SpriteAnims>().Play("攻", un.battle.CalcH109)));
            }
            if (ail[8] == 1)
            {
                abnormalCoroutine.Add(StartCoroutine(abnormals[7].GetComponent<SpriteAnims>().Play("防", un.battle.CalcH110)));
            }
            if (ail[9] == 1)
            {
                abnormalCoroutine.Add(StartCoroutine(abnormals[8].GetComponent<SpriteAnims>().Play("速", un.battle.CalcH111)));
            }
            if (ail[10] == 1)
            {
                abnormalCoroutine.Add(StartCoroutine(abnormals[9].GetComponent<SpriteAnims>().Play("知", un.battle.CalcH112)));
            }
            //うわ！スキル！？
            sk = new StringBuilder();
            // Both builders are new for each Init, so lines from the previous unit are dropped.
            st = new StringBuilder();

            // c counts the entries written so far across all four lists, so only the very first
            // entry gets no newline.
            var c = 0;
            // d is the unit's side, 0 for player and 1 for enemy, and ViewSkillList compares it
            // with the H101 target; the other three lists pass -2 instead of the side.
            var d = u > 5 ? 1 : 0;
            c = ViewSkillList(d, c, un.unitDatas.skillBase, "white", un);
            c = ViewSkillList(-2, c, un.skillTitle, "magenta", un);
            c = ViewSkillList(-2, c, un.skillEquip, "cyan", un);
            // Leader skills are listed only when the leader marker was turned on above.
            if (leader.activeSelf) c = ViewSkillList(-2, c, un.unitDatas.leader, "red", un);
            skillText.text = st.ToString();
            skillName.text = sk.ToString();
        }

        /// <summary>
        /// Prepends each named skill to sk and its description to st, so the finished text lists
        /// entries with the last added first: adding A, then B, then T yields T, B, A from top to
        /// bottom. Returns c plus the number of entries written, and the next call continues from
        /// that value.
        /// </summary>
        private int ViewSkillList(int d, int c, List<SkillData> skill, string color,UnitData u)
        {
            string col = color;
            for (int i = 0; i < skill.Count; i++)
            {
                // Entries with an empty name are skipped and do not advance c.
                if (skill[i].name == string.Empty) continue;
                List<SkillBase> sb = u.skills.skills.GetSkillName(skill[i].name);
                // && binds tighter than ||, so an entry is grey in three cases: it falls within
                // the first GetPowerH101 entries of a list whose d matches GetTargetH101, the unit
                // is dead, or the unit holds no skill by this name.
                if ( i < bc.GetPowerH101() && d == bc.GetTargetH101() || (u.DEATH || sb.Count == 0)) color = "#808080";
                else color = col;
                // The newline trails the entry; since entries are prepended, the first one written
                // ends up last and has no trailing newline.
                var space = c == 0 ? string.Empty : "\n";
                // Power 0 shows the name alone; otherwise the name is padded to five characters
                // and the power is right-aligned in three, as in [ 12].
                if(skill[i].power == 0)
                    sk.Insert(0, string.Format("<color={0}>{1,-5}{2}</color>", color, skill[i].name, space));
                else
                    sk.Insert(0, string.Format("<color={0}>{1,-5}[{2,3}]{3}</color>", color, skill[i].name, skill[i].power, space));
                // The description comes from the first matching skill; when there is none, an
                // empty line keeps st aligned with sk.
                if(sb.Count > 0)
                    st.Insert(0, color == "#808080" ? "<color=#808080>" + sb[0].comment + "</color>" + space : sb[0].comment + space);
                else
                    st.Insert(0, string.Empty + space);
                c++;
            }
            return c;
        }

        /// <summary>
        /// Picks one of five script lines by loyalty using strict thresholds: 760 gives index 4,
        /// 600 gives index 3, exactly 550 falls to index 2, and 150 or below gives index 0.
        /// </summary>
        private string GetScriptText(UnitData un)
        {
            if (un.loyalty > 750) return un.script[4];
            if (un.loyalty > 550) return un.script[3];
            if (un.loyalty > 350) return un.script[2];
            if (un.loyalty > 150) return un.script[1];
            return un.script[0];
        }
        /// <summary>
        /// Maps 0 to 17 onto E, D, C, B, A and S, three steps per letter as plain, + and ++, so 7
        /// gives C+; any other value, negative ones included, gives R.
        /// </summary>
        private string SetRank(int r)
        {
            string rank;
            switch (r)
            {
                case 0:
                    rank = "E";
                    break;
                case 1:
                    rank = "E+";
                    break;
                case 2:
                    rank = "E++";
                    break;
                case 3:
                    rank = "D";
                    break;
                case 4:
                    rank = "D+";
                    break;
                case 5:
                    rank = "D++";
                    break;
                case 6:
                    rank = "C";
                    break;
                case 7:
                    rank = "C+";
                    break;
                case 8:
                    rank = "C++";
                    break;
                case 9:
                    rank = "B";
                    break;
                case 10:
                    rank = "B+";
                    break;
                case 11:
                    rank = "B++";
                    break;
                case 12:
                    rank = "A";
                    break;
                case 13:
                    rank = "A+";
                    break;
                case 14:
                    rank = "A++";
                    break;
                case 15:
                    rank = "S";
                    break;
                case 16:
                    rank = "S+";
                    break;
                case 17:
                    rank = "S++";
                    break;
                default:
                    rank = "R";
                    break;
            }
            return rank;
        }

        /// <summary>
        /// The listed unit IDs get a 384 by 384 portrait raised 50 units; every other ID gets 512
        /// by 512 raised 105.
        /// </summary>
        private void ChangeScale(string id)
        {
            bool f = false;
            switch (id)
            {
                case "m0043":
                case "m0282":
                case "m0288":
                case "m0291":
                case "m0303":
                case "m0309":
                case "m0489":
                case "m0008":
                case "m0162":
                case "m0340":
                case "m0345":
                case "m0382":
                case "m0504":
                case "m1034":
                case "m0157":
                case "m0310":
                case "m0081":
                case "m0082":
                case "m0220":
                case "m0292":
                case "m0293":
                case "m0304":
                case "m0512":
                case "m0158":
                case "m0179":
                case "m0181":
                case "m0380":
                case "m0383":
                case "m0384":
                case "m0388":
                case "m0389":
                case "m0486":
                case "m0498":
                case "m0515":
                case "m0546":
                case "m0553":
                case "m0521":
                case "m1019":
                case "m0054":
                case "m0128":
                case "m0259":
                case "m0264":
                case "m0271":
                case "m0287":
                case "m0305":
                case "m0297":
                case "m0298":
                case "m0301":
                case "m0308":
                case "m0354":
                case "m0506":
                case "m0532":
                case "m0536":
                case "m0548":
                case "m0618":
                case "m1058":
                case "m1059":
                    f = true;
                    break;
            }
            if (f)
            {
                image.GetComponent<RectTransform>().sizeDelta = new Vector2(384, 384);
                image.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 50);
            }
            else
            {
                image.GetComponent<RectTransform>().sizeDelta = new Vector2(512, 512);
                image.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 105);
            }
        }

        /// <summary>
        /// Sets isShow before filling and showing the panels, which arms the auto-close check in
        /// Update.
        /// </summary>
        public void ShowPanel(int u)
        {
            isShow = true;
            Init(u);
            status.SetActive(true);
            skills.SetActive(true);
            clause.SetActive(true);
        }

        /// <summary>
        /// Stops every ailment coroutine recorded by Init, then hides the icons and all three
        /// panels.
        /// </summary>
        public void HidePanel()
        {
            foreach (var item in abnormalCoroutine) StopCoroutine(item);
            foreach (var item in abnormals) item.SetActive(false);
            status.SetActive(false);
            skills.SetActive(false);
            clause.SetActive(false);
            isShow = false;
            Debug.Log("ユニット詳細パネル消去");
        }

        /// <summary>
        /// Moves the selection to the battle start object before hiding; the event argument is not
        /// read, so Update passes null.
        /// </summary>
        public void OnClose(coreButtonEventData b)
        {
            CoreModalControl.Instance.SetSelect(battleStart);
            HidePanel();
        }

        /// <summary>
        /// Closes the panel as soon as it is shown while the calculator's unLockFlag is false.
        /// </summary>
        private void Update()
        {
            if (isShow && !bc.unLockFlag)
            {
                OnClose(null);
            }
        }
    }
}
