/*
 * Holds the battle's division rosters and the rules that act on them: ten active player divisions,
 * fifty stored player divisions used as five blocks of ten, and the enemy divisions loaded per
 * mission. GetPlayers and SetPlayers copy one block between the stored list and the active ten.
 * ReadDataSet fills the enemy list, and CreateEnemyUnits then builds each enemy unit, scales its
 * level and equipment by difficulty, turn count and flags, and writes the unit's position in the
 * shared unit list back into its division. The turn, heal, standby and cost methods loop over the
 * active players and, where stated, the enemies.
 */
namespace DataSet {
    using System.Collections.Generic;
    using UnityEngine;
    [System.Serializable]
    public class DivisionDataControl : System.ICloneable, IHealControl
    {
        //
        //  こちらは「戦場の『DataSet』をどのように扱うかを記述する『メソッド』」の定義部です。
        //

        [SerializeField]
        private List<DivisionData> _player;
        /// <summary>
        /// Fifty stored division snapshots, used in blocks of ten by GetPlayers and SetPlayers;
        /// block n spans entries n*10 to n*10+9.
        /// </summary>
        [SerializeField]
        private List<DivisionDataTemp> _players;
        /// <summary>
        /// Level bonus per difficulty2 value, filled only when CreateEnemyUnits runs; Unity does
        /// not serialize it, as it is private and has no SerializeField.
        /// </summary>
        int[] addLevel;
        [SerializeField]
        private List<DivisionData> _enemy;
        /// <summary>
        /// Lookup from enemy index to division, built lazily by UpdateEnemyDic and kept out of
        /// serialization, so it is null after a load until it is built again.
        /// </summary>
        [System.NonSerialized]
        private Dictionary<int,DivisionData> _enemyDic;

        // コンストラクタ
        public DivisionDataControl() {
            // Ten active player slots are created up front; GetPlayers, SetPlayers and the loops
            // over indices 0 to 9 rely on there being at least ten.
            this._player = new List<DivisionData>();
            for (int i = 0; i < 10; ++i) {
				this._player.Add(new DivisionData());
            }
            this._players = new List<DivisionDataTemp>();
            // Fifty stored slots give five blocks of ten, so GetPlayers and SetPlayers accept n
            // from 0 to 4.
            for (int i = 0; i < 50; ++i) {
				this._players.Add(new DivisionDataTemp());
            }
            this.selectPlayers = 0;
            this._enemy = new List<DivisionData>();
        }
        // コンストラクタ
        public DivisionDataControl(DivisionDataControl dat) {
            // Deep-copies dat through Set; the enemy lookup and the level table are left unset.
            this.Set(dat);
        }

        // player
		public List<DivisionData> player {
			get {
                // A null list is replaced by an empty one and stored, so callers never get null
                // here; players has no such guard.
                return this._player = (this._player == null) ? new List<DivisionData>() : this._player;
			}
			set {
				this._player = value;
			}
        }
        // player
		public List<DivisionDataTemp> players {
			get {
                return this._players;
			}
			set {
				this._players = value;
			}
        }
        /// <summary>
        /// Number of the current stored block; within this class it is only copied by Set and
        /// Clone.
        /// </summary>
        public int selectPlayers { get; set; }

        // enemy
        public List<DivisionData> enemy {
            get {
                return this._enemy = (this._enemy == null) ? new List<DivisionData>() : this._enemy;
            }
            set {
                this._enemy = value;
            }
        }

        // 自身のインスタンスを、受け取ったインスタンスと、同じ状態にします。
        // 主に、「データセット」を「セーブデータから復元する際」等に使用します。
        public void Set(DivisionDataControl dat) {
            // Each list is rebuilt from element clones, so later edits to dat do not reach this
            // instance; _enemyDic and addLevel keep their current values.
            this._player = new List<DivisionData>();
			foreach (var model in dat._player) {
				this._player.Add((DivisionData)model.Clone());
			}
            this._players = new List<DivisionDataTemp>();
			foreach (var model in dat._players) {
				this._players.Add((DivisionDataTemp)model.Clone());
			}
            this.selectPlayers = dat.selectPlayers;
            this._enemy = new List<DivisionData>();
			foreach (var model in dat._enemy) {
				this._enemy.Add((DivisionData)model.Clone());
			}
        }
        // 自身のインスタンスの複製を生成して返します。
        public object Clone() {
            // MemberwiseClone copies every field, then the three lists are replaced with
            // element-wise clones; _enemyDic and addLevel still refer to the same objects as this
            // instance.
            DivisionDataControl thisDataControl = (DivisionDataControl)this.MemberwiseClone();
            thisDataControl._player = new List<DivisionData>();
			foreach (var model in _player) {
				thisDataControl._player.Add((DivisionData)model.Clone());
			}
            thisDataControl._players = new List<DivisionDataTemp>();
			foreach (var model in _players) {
				thisDataControl._players.Add((DivisionDataTemp)model.Clone());
			}
            thisDataControl.selectPlayers = this.selectPlayers;
            thisDataControl._enemy = new List<DivisionData>();
			foreach (var model in _enemy) {
				thisDataControl._enemy.Add((DivisionData)model.Clone());
			}
            return thisDataControl;
        }
        
		public void RestoreSkills() {
            // Reapplies each division's leader skill from its dominion, on both sides; divisions
            // whose leader is NONINDEX or below are skipped.
            foreach (var item in this.player) {
                if (item.leader>HDDataSetDef.NONINDEX) {
                    item.unit[item.leader].SetLeaderSkill(item.dominion);
                }
            }
            foreach (var item in this.enemy) {
                if (item.leader>HDDataSetDef.NONINDEX) {
                    item.unit[item.leader].SetLeaderSkill(item.dominion);
                }
            }
        }

        /// <summary>
        /// Returns the player's share of combined strength as a percentage, where strength is the
        /// sum of HP times cost over the six slots that CheckUnit accepts. Example: player 300 and
        /// enemy 100 give 300*100/400 = 75. When both sides sum to zero, the result is -1 to mark
        /// that there is nothing to compare.
        /// </summary>
        public float GetDifference(DivisionData pd,DivisionData ed) {
            int p = 0;
            int e = 0;

            for (int i = 0; i < 6; i++) {
                if (!pd.CheckUnit(i)) continue;
                p += (pd.unit[i].HP * pd.unit[i].cost);
            }
            for (int i = 0; i < 6; i++) {
                // ユニットの存在確認
                if (!ed.CheckUnit(i)) continue;
                e += (ed.unit[i].HP * ed.unit[i].cost);
            }
            return (p+e)==0?-1.0f: (float)((Float)(float)(p*100) / (Float)(float)(p+e));
        }

        // 指定部隊の取得
        public DivisionData GetPlayer(int n) {
            // プレイヤー確認
            return this._player[n];
        }
        // 敵部隊辞書の更新
        public void UpdateEnemyDic() {
            // Built only once, while null; later changes to _enemy, including a new ReadDataSet,
            // are not reflected until the field is null again. If two divisions share an index,
            // the last one wins.
            if (this._enemyDic==null) {
                this._enemyDic = new Dictionary<int, DivisionData>();
                foreach (var item in this._enemy) {
                    this._enemyDic[item.index] = item;
                }
            }

        }
        // 指定敵部隊の取得
        public DivisionData GetEnemy(int n) {
            // Returns the first enemy whose index equals n, or null when none matches; it searches
            // the list, not _enemyDic.
            return this._enemy.Find(
                delegate(DivisionData a) {
                    return (a.index == n);
                }
            );
        }
        // 指定敵部隊配列の取得
        public List<DivisionData> GetEnemys(int[] n) {
            List<DivisionData> d = new List<DivisionData>();
            // Logs the requested indices and every loaded enemy before the lookup.
            Debug.Log("**********  _enemy");
            
			foreach (var item in n) {
                Debug.Log("index = " + item);
            }
			foreach (var item in _enemy) {
                Debug.Log("index = " + item.index + "    " + item.unique);
            }
			
			foreach (var index_ in n) {
                // Copies the loop variable into a local so the delegate captures the value of this
                // iteration.
                int index = index_;
                DivisionData d2 = this._enemy.Find(
                    delegate (DivisionData a) {
                        return (a.index == index);
                    }
                );
                // Indices with no matching enemy are skipped, so the result can be shorter than n;
                // it keeps the order of n.
                if (d2 != null) {
                    d.Add(d2);
                    Debug.Log("DivisionData index = " + d2.index);
                }
            }
            return d;
        }
        

        // 指定部隊の確認
        public bool TestPlayer(int n) {
            // True when the active player division at n passes CheckDivision.
            return this.GetPlayer(n).CheckDivision();
        }
        // 敵部隊ユニットの生成
        public void CreateEnemyUnits(List<DivisionData> div,List<UnitData> uni) {
            // Indexes every unit definition by id; if two definitions share an id, the later one
            // wins.
            var datas = BinaryLoad.ReadDataSet<UnitDataSet>();
            Dictionary<string, UnitDataSet> hash = new Dictionary<string,UnitDataSet>();
            foreach (UnitDataSet item in datas) {
                hash[item.id] = item;
            }
            Debug.Log("ud数=" + datas.Count);
            Debug.Log("sc数=" + hash.Count);

            // The target list is emptied first, so each unit's index equals its position in uni,
            // starting from zero.
            uni.Clear();
            addLevel = new int[] { 0, 20, 40, 80, 120, 160 };
            int addChapter = 0;
            // One row per difficulty, holding a turn divisor and a cap. Example: difficulty 1 at
            // turn 45 gives 45/10 = 4, which is under the cap of 20; difficulty 0 divides by 1000
            // and caps at 0, so it adds nothing.
            int[][] kijyou = new int[][] { new int[] { 1000, 0 }, new int[] { 10, 20 }, new int[] {7, 35 }, new int[] { 5, 50 }, new int[] {4, 75 }, new int[] { 3, 100 } };
            int addTurnLevel = 0;

            // Must run before the flag check below, because it rewrites flag 135 from the current
            // mission.
            setFreeBattle();

            // The turn and chapter bonuses apply only while flag 135 is 0; the chapter bonus is
            // the sum of flags 137 to 139 and is used only while flag 136 is 0.
            if (GameDatas.Instance.userData.Flags[135] == 0) {
                addTurnLevel = GameDatas.Instance.userData.gameData.turn / kijyou[GameDatas.Instance.userData.gameData.difficulty][0];
                addTurnLevel = addTurnLevel > kijyou[GameDatas.Instance.userData.gameData.difficulty][1] ? kijyou[GameDatas.Instance.userData.gameData.difficulty][1] : addTurnLevel;

                addChapter = GameDatas.Instance.userData.Flags[136] == 0 ? GameDatas.Instance.userData.Flags[137] + GameDatas.Instance.userData.Flags[138] + GameDatas.Instance.userData.Flags[139] : 0;
            }

			Debug.Log("addTurnLevel=" + addTurnLevel);
			Debug.Log("addChapter=" + addChapter);
            List<ItemDataSet> it = BinaryLoad.ReadDataSet<ItemDataSet>();
            for (int i = 0; i < div.Count; i++) {
                for (int j = 0; j < div[i].enemyDivision.divs.Count; j++) {
                    string index = div[i].enemyDivision.divs[j].id;
                    // Entries whose id has no unit definition are skipped, and div[i].divs[j]
                    // keeps its old value.
                    if (!hash.ContainsKey(index)) continue;

                    UnitDataSet ds = hash[index];
                    // Each of the two item values selects fixed equipment by item index, or is -1
                    // to draw a random piece.
                    int[] rareIndex = { div[i].enemyDivision.divs[j].items[0], div[i].enemyDivision.divs[j].items[1] };
                    List<ItemDataSet> temp = HDDataSetDef.SetInitialize<ItemDataSet>(2, null);
                    UnitData d = new UnitData(ds);
                    UnitData d2 = (UnitData)d.Clone();
                    d2.unitDatas.Set(ds);
                    d2.division = div[i].index;
                    d2.location = j;
                    // Equipment is chosen only above difficulty 2; otherwise both slots get
                    // whatever SetInitialize put into temp.
                    if (GameDatas.Instance.userData.gameData.difficulty>2) {
                        if (rareIndex[0] == -1) {
                            temp[0] = ChoicetRandomEquip(it, d2.unitDatas.equipID[0]);
                        } else {
                            temp[0] = ChoicetRandomEquip(it, d2.unitDatas.equipID[0],rareIndex[0]);
                        }
                        if (rareIndex[1] == -1) {
                            temp[1] = ChoicetRandomEquip(it, d2.unitDatas.equipID[1]);
                        } else {
                            temp[1] = ChoicetRandomEquip(it, d2.unitDatas.equipID[1],rareIndex[1]);
                        }
                    }

                    d2.SetEquip(0,temp[0]);
                    d2.SetEquip(1,temp[1]);

                    int lv = 1;
                    
                    // The level is 1 at difficulty 0; otherwise it is the base level plus the
                    // difficulty2 bonus, the turn bonus and the chapter bonus. Example: base 10,
                    // difficulty2 of 2 (+40), turn bonus 4 and chapter bonus 3 give 57.
                    if(GameDatas.Instance.userData.gameData.difficulty>0) {
						lv = div[i].enemyDivision.divs[j].level + addLevel[GameDatas.Instance.userData.gameData.difficulty2] + addTurnLevel + addChapter;
					}

                    d2.SetExp(lv);// ランク経験値再設定
                    d2.SetStatusAll();// ステータス初期化
                    d2.hp.Full();// HP初期化

                    // Links the division slot to the unit's position in uni and gives the unit
                    // that same index, so a lookup through divs reaches this unit.
                    div[i].divs[j] = uni.Count;
                    d2.index = uni.Count;
                    d2.SetEnemy();
                    uni.Add(d2);
                }
                // SetTrick runs once per division, after all of its units are built.
                div[i].SetTrick();
            }
        }
        
        /// <summary>
        /// Sets flag 135 to 1 for missions yx01 to yx23 and to 0 for any other mission, which turns
        /// the turn and chapter level bonuses in CreateEnemyUnits off or on.
        /// </summary>
        private void setFreeBattle() {
            int f = 0;
            switch (GameDatas.Instance.userData.gameData.mission) {
                case "yx01": f = 1; break;
                case "yx02": f = 1; break;
                case "yx03": f = 1; break;
                case "yx04": f = 1; break;
                case "yx05": f = 1; break;
                case "yx06": f = 1; break;
                case "yx07": f = 1; break;
                case "yx08": f = 1; break;
                case "yx09": f = 1; break;
                case "yx10": f = 1; break;
                case "yx11": f = 1; break;
                case "yx12": f = 1; break;
                case "yx13": f = 1; break;
                case "yx14": f = 1; break;
                case "yx15": f = 1; break;
                case "yx16": f = 1; break;
                case "yx17": f = 1; break;
                case "yx18": f = 1; break;
                case "yx19": f = 1; break;
                case "yx20": f = 1; break;
                case "yx21": f = 1; break;
                case "yx22": f = 1; break;
                case "yx23": f = 1; break;
                default: break;
            }
            GameDatas.Instance.userData.Flags[135] = f;
        }

        // 敵部隊の生成
        public void ReadDataSet(string s) {
            if (!string.IsNullOrEmpty(s)) {
                // The data name joins s and the difficulty; for example, s of m at difficulty 2
                // reads m_2.
                string str=s + "_" + GameDatas.Instance.userData.gameData.difficulty;
                List<DivisionDataSet> ds = BinaryLoad.ReadDataSet<DivisionDataSet>(str);
                // Enemies are replaced only when the load succeeds; a null result or an empty s
                // keeps the current list. _enemyDic is not rebuilt here.
                if (ds!=null) {
                    this._enemy.Clear();
                    for (int i = 0; i < ds.Count; i++) {
                        DivisionData temp=new DivisionData(ds[i]);
                        this._enemy.Add(new DivisionData(ds[i]));
                        Debug.Log("_enemy[" + i + "]= " +temp.unique);
                    }
                }
            }
        }

        // プレイヤーリストの情報セット
        private void SetPlayerDivisionList(List<DivisionData> playerList) {
            // Renumbers the ten active divisions by position and points each unit's division at
            // that position; ExchangeUnit passes _player itself, so the copied fields come from
            // the same object.
            for (int i = 0; i < 10; i++) {
                DivisionData pd = this._player[i];
                DivisionData r = playerList[i];
                pd.index = i;
                pd.unique = r.unique;
                pd.leader = r.leader;
                pd.divs = r.divs;
                pd.trick = pd.trick;
                for (int j = 0; j < 6; j++) {
                    if (pd.unit[j] != null) {
                        pd.unit[j].division = i;
                    }
                }
            }
        }

        /// <summary>
        /// Resets division and location to -1 for every non-null unit in ud, then loads stored
        /// block n into the active ten. Example: n = 2 reads stored entries 20 to 29.
        /// </summary>
        public void GetPlayers(int n,List<UnitData> ud) {
            // 格納先クリア
            for (int i = 0; i < ud.Count; i++) {
                if (ud[i]!=null) {
                    ud[i].division = -1;
                    ud[i].location = -1;
                }
            }
            int ntmp = n * 10;
            for (int i = 0; i < 10; i++) {
                _player[i].GetTemp(this._players[ntmp+i]);
            }
        }
        public void SetPlayers(int n) {
            // Writes the active ten back into stored block n, the reverse of GetPlayers.
            int ntmp=n*10;
            for (int i = 0; i < 10; i++) {
                _player[i].SetTemp(this._players[ntmp+i]);
            }
        }

        public void ExchangeUnit(int pos0,int pos1) {
            var division=_player;
            // Positions outside 0 to 9 skip the swap, but the renumbering below still runs.
            if (0 <= pos0 && pos0 < 10 && 0 <= pos1 && pos1 < 10) {
                DivisionData temp = division[pos0];
                division[pos0] = division[pos1];
                division[pos1] = temp;
            }
            // Gives the swapped divisions their new index and updates the division of their units.
            SetPlayerDivisionList(_player);
        }

        /// <summary>
        /// Sums the heal cost of every division that has a leader; GetHealthCost2 does the same but
        /// leaves out divisions on standby.
        /// </summary>
        public int GetHealthCost(float per) {
            int count=0;
            foreach (var item in this.player) {
				if (item.leader != -1) {
					count += item.GetHealthCost(per);
				}
			}
            return count;
        }

        public int GetHealthCost2(float per) {
            int count=0;
            foreach (var item in this.player) {
				if (item.leader != -1 && !item.IsStandby()) {
					count += item.GetHealthCost(per);
				}
			}
            return count;
        }

        /// <summary>
        /// Heals every division that has a leader; Heal2 also skips divisions on standby, matching
        /// GetHealthCost2.
        /// </summary>
        public void Heal(float per) {
			foreach (var item in this.player) {
                if (item.leader!=-1) {
					item.Heal(per);
				}
			}
        }

        public void Heal2(float per) {
			foreach (var item in this.player) {
                if (item.leader != -1 && !item.IsStandby()) {
					item.Heal(per);
				}
			}
        }

        /// <summary>
        /// Random equipment for slot type poss: draws a rarity from the mission's rank range, then
        /// picks a random item of that rarity and type, and returns a clone of it.
        /// </summary>
        private ItemDataSet ChoicetRandomEquip(List<ItemDataSet> item,int poss) {
            ItemDataSet i;
            int[] range=GetRandomRank(GameDatas.Instance.userData.gameData.missionData.id);
            // Random.Range with ints excludes the upper bound, so adding 1 makes the maximum rank
            // reachable. Example: a range of {8,10} draws 8, 9 or 10.
            int rnk = UnityEngine.Random.Range(range[0], range[1]+1);
            
            List<ItemDataSet> tr = item.FindAll(
                delegate(ItemDataSet a) {
                    return (a.rare == rnk) && (a.equipType.id == poss);
                }
            );
            i = tr[UnityEngine.Random.Range(0, tr.Count)];

            if (i!=null) {
                Debug.Log("選択装備：" + i.name);
            }
            return (ItemDataSet)i.Clone();
        }
        
        /// <summary>
        /// Fixed equipment: finds the item with this index and slot type and returns a clone of it,
        /// or null when none matches.
        /// </summary>
        private ItemDataSet ChoicetRandomEquip(List<ItemDataSet> item, int poss,int index) {
            ItemDataSet i;
            i = item.Find(
                delegate(ItemDataSet a) {
                    return (a.index == index) && (a.equipType.id == poss);
                }
            );

            if (i!=null) {
            	Debug.Log("選択装備：" + i.name);
            }
            return (i == null) ? null : (ItemDataSet)i.Clone();
        }

        /// <summary>
        /// Maps the mission id to a stage from 1 to 10, with unlisted ids using 4, then returns the
        /// min and max rarity from the table for the current difficulty and game mode. Example: id
        /// 36 gives stage 7, and at difficulty 5 with game mode 0 the result is {8, 10}.
        /// </summary>
        private int[] GetRandomRank(int stage) {
            switch (stage) {
                case 11: stage = 1; break;
                case 12: stage = 2; break;
                case 13: stage = 3; break;
                case 14: stage = 3; break;
                case 15: stage = 4; break;
                case 16: stage = 4; break;
                case 17: stage = 5; break;
                case 18: stage = 3; break;
                case 19: stage = 3; break;
                case 20: stage = 4; break;
                case 21: stage = 4; break;
                case 22: stage = 5; break;
                case 23: stage = 5; break;
                case 24: stage = 3; break;
                case 25: stage = 3; break;
                case 26: stage = 4; break;
                case 27: stage = 4; break;
                case 28: stage = 5; break;
                case 29: stage = 3; break;
                case 30: stage = 3; break;
                case 31: stage = 4; break;
                case 32: stage = 4; break;
                case 33: stage = 5; break;
                case 34: stage = 6; break;
                case 35: stage = 6; break;
                case 36: stage = 7; break;
                case 37: stage = 7; break;
                case 38: stage = 8; break;
                case 39: stage = 9; break;
                case 40: stage = 7; break;
                case 41: stage = 8; break;
                case 42: stage = 9; break;
                case 43: stage = 10; break;
                case 76: stage = 5; break;
                case 141: stage = 5; break;
                case 161: stage = 5; break;
                case 198: stage = 1; break;
                case 199: stage = 3; break;
                case 200: stage = 5; break;
                case 201: stage = 2; break;
                case 202: stage = 4; break;
                case 203: stage = 6; break;
                case 204: stage = 2; break;
                case 205: stage = 4; break;
                case 206: stage = 6; break;
                case 207: stage = 2; break;
                case 208: stage = 4; break;
                case 209: stage = 6; break;
                case 210: stage = 2; break;
                case 211: stage = 4; break;
                case 212: stage = 6; break;
                case 213: stage = 5; break;
                case 214: stage = 6; break;
                case 215: stage = 7; break;
                case 216: stage = 8; break;
                case 217: stage = 9; break;
                case 218: stage = 8; break;
                case 219: stage = 9; break;
                case 220: stage = 10; break;
                default: stage = 4; break;
            }
            int[] minRank, maxRank;
            // Difficulties 4 and 5 have their own tables, and every other difficulty shares the
            // default; game mode 0 uses the lower row of each pair.
            switch (GameDatas.Instance.userData.gameData.difficulty) {
                case 4:
                    if (GameDatas.Instance.userData.gameData.gameMode == 0) {
                        minRank = new int[] { 3, 3, 4, 4, 5, 5, 6, 6, 7, 7 };
                        maxRank = new int[] { 5, 6, 6, 7, 7, 8, 8, 9, 9, 10 };
                    } else {
                        minRank=new int[]{4,4,5,5,6,6,7,7,8,8};
                        maxRank=new int[]{6,7,7,8,8,9,9,10,10,11};
                    }
                    break;
                case 5:
                    if (GameDatas.Instance.userData.gameData.gameMode == 0) {
                        minRank=new int[]{5,5,6,6,7,7,8,8,9,9};
                        maxRank=new int[]{7,8,8,9,9,10,10,11,11,12};
                    } else {
                        minRank=new int[]{6,6,7,7,8,8,9,9,10,10};
                        maxRank=new int[]{9,9,10,11,11,12,12,13,13,14};
                    }
                    break;
                default:
                    if (GameDatas.Instance.userData.gameData.gameMode == 0) {
                        minRank=new int[]{1,1,2,2,3,3,4,4,5,5};
                        maxRank=new int[]{2,3,3,4,4,5,5,6,6,7};
                    } else {
                        minRank=new int[]{2,2,3,3,4,4,5,5,6,6};
                        maxRank=new int[]{3,4,4,5,5,6,6,7,7,8};
                    }
                    break;
            }
            // The stage is 1-based, so stage-1 indexes the ten-entry tables.
            int[] rr = new int[]{minRank[stage-1],maxRank[stage-1]};
            return     rr;
        }

        // 全部隊の待機状態をクリアする
        public void ClearStandby() {
            // Clears standby on every division, both player and enemy.
            for (int i = 0; i < player.Count; i++) {
                player[i].ClearStandby();
            }
            for (int i = 0; i < enemy.Count; i++) {
                enemy[i].ClearStandby();
            }
        }
        /// <summary>
        /// Steps the relocation counter of every enemy division.
        /// </summary>
        public void SubRelocationCounter() {
            for (int i = 0; i < enemy.Count; i++) {
                enemy[i].SubRelocationCounter();
            }
        }
        public void AddProgress() {
            for (int i = 0; i < enemy.Count; i++) {
                // Only enemies whose reinforcements value is 0 advance their invasion rate.
                if (enemy[i].reinforcements == 0) {
                    // 再侵攻進行度の加算
                    enemy[i].AddInvasionRate();
                }
            }
        }
        //返還可能な部隊一覧
        public List<int> GetPlayerToBaseActiveMach() {
            // Lists the index of each player division that is not on standby and has state 1.
            List<DivisionData> tempPlayer=player.FindAll(
                delegate(DivisionData a) {
                    return (!a.IsStandby() && a.state == 1);
                }
            );
            List<int> temp = new List<int>();
            for (int i = 0; i < tempPlayer.Count; i++) {
                temp.Add(tempPlayer[i].index);
            }
            return temp;
        }
        // プレイヤー部隊より指定ユニットの削除
        public void RemovePlayerUnit(UnitData un) {
            // A division of -1 means the unit is in no division, and nothing happens; otherwise
            // the unit is removed from its slot and that division's dominion is set to 1.
            if (un.division != -1) {
                int div = un.division;
                player[div].RemoveUnit(un.location);
                player[div].dominion=1;
            }
        }

        // 出撃していないか
        public bool IsStandby() {
            // Returns true as soon as any of the ten divisions that have a leader is on standby.
            for (int i = 0; i < 10; i++) {
                if (player[i].leader != -1) {
                    if (player[i].IsStandby()) {
                        return true;
                    }
                }
            }
            return false;
        }

        // 全部隊の行動力の合計
        public int GetPlayerFoece() {
            int count = 0;
            // Sums force over the divisions that have a leader.
            for (int i = 0; i < 10; i++) {
                if (player[i].leader != -1) {
                    count += player[i].force;
                }
            }
            return count;
        }
        
        // 再出撃、再侵攻カウンター初期化
        public void InitReinforcementsAll() {
            foreach (var item in player) {
                item.InitReinforcements();
            }
            foreach (var item in enemy) {
                item.InitReinforcements();
            }
        }
        /// <summary>
        /// At turn end, each player division with units gains TURNENDADDFORCE and, if its leader is
        /// alive, resets its trick; enemies get the same only when their position is above -1.
        /// </summary>
        public void TurnEnd() {
            // 部隊回復
            // 特殊効果
			foreach (var item in player) {
                if (item.CheckUnit() > 0) {
                    item.force += HDDataSetDef.TURNENDADDFORCE;
                    if (item.CheckAlive(item.leader)) {
                        item.SetTrick();
                    }
                }
            }
            foreach (var item in enemy) {
                if (item.position > -1) {// 出撃部隊かどうか
                    if (item.CheckUnit() > 0) {
                        item.force += HDDataSetDef.TURNENDADDFORCE;
                        if (item.CheckAlive(item.leader)) {
                            item.SetTrick();
                        }
                    }
                }
            }
        }

        // 出撃プレイヤー部隊数の確認
        public int CheckActivePlayer() {
            int count = 0;
            foreach (var item in player) {
                if (item.CheckDivision()) {
                    count++;
                }
            }
            return count;
        }

        // 全滅チェック
        public bool CheckAllDeathPlayer() {
            // testB counts the divisions that pass CheckDivision, and testA counts those among
            // them that are wiped out or on standby; the result is true when the two match,
            // including when no division passes.
            int testA=0;
            int testB=0;
            for (int i = 0; i < player.Count; i++) {
                if (player[i].CheckDivision()){
                    testB++;
                    if (player[i].CheckAllDeath() || player[i].IsStandby()) {
                        testA++;
                    }
                }
            }
            return testA==testB?true:false;
        }

        // 全プレイヤー部隊の全回復
        public void FullAllPlayer() {
            foreach (var item in player) {
                item.FullAll();
            }
        }

        // 全プレイヤー部隊の行動力クリア
        public void ClearForceAll() {
            foreach (var item in player) {
                item.ClearForce();
            }
        }

        // 大将のいない部隊の行動力クリア
        public void UpdateForceAll() {
            // Only divisions without a leader lose their force.
            foreach (var item in player) {
                if (item.leader == -1) {
                    item.ClearForce();
                }
            }
        }

        // 全プレイヤー部隊のミッションクリア
        public void ClearMissionAll() {
            foreach (var item in player) {
                item.ClearMission();
            }
        }

        // 再侵攻待ちの敵部隊数
        public int GetEnemyBackStandby() {
            int count = 0;
            for (int i = 0; i < enemy.Count; i++) {
                // Counts enemies waiting to re-invade, that is, those whose reinforcements value
                // is above 0.
                if (enemy[i].reinforcements > 0) {
                    count++;
                }
            }
            return count;
        }

        // 指定部隊の支払い合計
        public int[] GeePlayerPaysTotal(int n) {
            // Three totals indexed by each unit's pay value, which must be 0, 1 or 2; null slots
            // and units with pay -1 add nothing. An n of -1 or of 10 and above returns all zeros,
            // as does a division without a leader.
            int[] total = new int[3];
            if (n != -1 && n < 10) {
                DivisionData pd = player[n];
                if (pd.leader != -1) {
                    for (int i = 0; i < 6; i++) {
                        UnitData u = pd.unit[i];
                        if (u != null && u.pay != -1) {
                            total[u.pay] += u.Payment(0);
                        }
                    }
                }
            }
            return total;
        }
    }
}
