/*
 * Builds the data for a debug battle and then switches to the battle scene. Start begins loading
 * "BattleScene" in the background with activation held back, and shows a summary of the player
 * division read from a difficulty-specific data file. Inspector values and UI handlers set the
 * week, day or night, battle type, two difficulty values, enemy division and battlefield numbers.
 * BattleStart writes all of these into GameDatas and builds the player and enemy divisions. It
 * then clears m_sceneChanged, so the next Update that sees the load far enough along lets the
 * scene activate.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System.Text;

using CoreSystem;
using DataSet;

namespace BattleSystem
{
	/*戦闘データ作成シーン用クラス
　　------------------------*/
	public class BattleSelecter : MonoBehaviour
	{
		/// <summary>
		/// Starts true so Update cannot activate the loaded scene until BattleStart has written the
		/// battle data and set this to false.
		/// </summary>
		bool m_sceneChanged = true;
		/// <summary>
		/// Background load of BattleScene started in Start; its allowSceneActivation stays false
		/// until Update releases it.
		/// </summary>
		AsyncOperation m_AsyncOpe;
		
		public DataSet.UnitDataControl unitdata
		{ get { return GameDatas.Instance.userData.UnitData; } }
		
		/*デバッグモードスイッチ*/
		bool debugWindow;
		
		/*初期敵軍師団*/
		[HeaderAttribute("初期敵軍師団番号---")]
		public int enemyNumber = 10;
		/// <summary>
		/// Level shared by all six inspector-defined units; CheckPlayerData clamps it to 1..999.
		/// </summary>
		public int level = 1;
		
		/// <summary>
		/// Set once activation is released, which stops Update from overwriting txt with load
		/// progress.
		/// </summary>
		bool loadend;
		
		/*戦闘終了時にリザルト写すかどうか*/
		bool logEnabled = true;
		
		/*曜日スイッチ*/
		public bool time;
		
		/*ボタンフラグむき出し*/
		bool selected;

		/// <summary>
		/// Set together with loadend when the scene is released, so Update does nothing after that.
		/// </summary>
		GameObject BG;

		public DivisionSelecter divisionSelecter;

		public FieldSelecter fieldSelecter;

		/*ユニットデータのリスト*/
		public List<DataSet.UnitDataSet> unitDataSet;
		
		/*師団データのリスト*/
		[HideInInspector]
		public List<DataSet.DivisionDataSet> divisionDataSet = new List<DataSet.DivisionDataSet>();
		/// <summary>
		/// Player divisions read from "DivisionDataSet_" plus a difficulty number; PlayerDatas(int)
		/// and SetPlayerDivision(int) both replace this list.
		/// </summary>
		[HideInInspector]
		public List<DataSet.DivisionDataSet> divPlayer = new List<DataSet.DivisionDataSet>();

		/*ユニット達*/
		bool[] checker = new bool[6];

		/*最終結果を画面に出力*/
		public Text clearText;
		public Text txt;
		public Button StartButton;
		public Image backs;
		public Dropdown selectEnemy;
		public Toggle day;
		public Toggle night;
		public Toggle main;
		public Toggle encount;
		[HideInInspector]
		public int battle;
		public InputField enemyLevel;
		/// <summary>
		/// Parsed and clamped by InputEnemyLevel.
		/// </summary>
		int lv;
		[HideInInspector]
		public int D1;
		[HideInInspector]
		public int D2;

		[HeaderAttribute("自軍ユニット設定---")]
		public Text playerDataText;

		/*自クラン名*/
		public string divisionName;

		/*自クラン*/
		public List<string> unit;		//ユニット
		public List<string> Equip0;	//装備0
		public List<string> Equip1;	//装備1
		public List<string> Suffix;	//接頭
		public List<string> Prefix;	//接尾
		public int leader;			//部隊長

		/*師団役割*/
		[HeaderAttribute("師団役割(0=攻撃/2=工作)")]
		public List<int> state;

		/*戦場データ*/
		[HeaderAttribute("戦場設定---([0]=player/[1]=enemy)")]
		[Range(0, 500)]
		public int[] force = new int[2];
		[Range(0, 5000)]
		public int[] barrier = new int[2];
		[Range(0, 5000)]
		public int[] wall = new int[2];

		[HeaderAttribute("最終結果表示---")]
		public bool LastResult;
		/// <summary>
		/// Guards OnValidate so the inspector preview runs only after Start has wired the UI and
		/// loaded the first summary.
		/// </summary>
		bool initializeEnd;
		[HideInInspector]
		public int enemys;
		[HideInInspector]
		public int fields;
		[HideInInspector]
		public int week;

		SoundManager5 sounds;

		void Start ()
		{
			if (time) 
			{
				day.isOn = true;
				night.isOn = false;
			}
			else
			{
				day.isOn = true;
				night.isOn = false;
			}

			// While activation is disallowed, Unity stops reporting load progress at 0.9, which is
			// why Update waits for 0.9 rather than 1.
			m_AsyncOpe = SceneManager.LoadSceneAsync("BattleScene");
			m_AsyncOpe.allowSceneActivation = false;
			selected = false;

			D1 = GameDatas.Instance.userData.gameData.difficulty;
			D2 = GameDatas.Instance.userData.gameData.difficulty2;

			/*リソースフォルダの中から画像読み込み*/
			backs.sprite = BinaryLoad.LoadSprite("advBgs/bg_909", 0.5f, 0.5f);

			initializeEnd = true;
			// The preview uses the difficulty saved in gameData, so the summary matches the file
			// BattleStart will read if D1 is not changed.
			PlayerDatas(D1);
			selectEnemy.value = enemyNumber;
		}
		void Update()
		{
			// The progress text is written every frame until BattleStart clears m_sceneChanged and
			// the load reaches 0.9; after that all three flags flip together and this block stops
			// running.
			if(!selected) 
			{
				if(!loadend)
				{
					txt.text = "ロード：" + m_AsyncOpe.progress;
				}
				/*ロード完了*/
				if(!m_sceneChanged && m_AsyncOpe.progress >= 0.9f)
				{
					m_AsyncOpe.allowSceneActivation = true;
					m_sceneChanged = true;
					loadend = true;
					selected = true;
				}
			}
		}

		/// <summary>
		/// Unity calls this in the editor when an inspector value changes; it rebuilds the summary
		/// from the inspector-defined units instead of the file.
		/// </summary>
		void OnValidate()
		{
			if(initializeEnd)
			{
				PlayerDatas();
				selectEnemy.value = enemyNumber;
			}
		}

		/*部隊データのチェック*/
		void CheckPlayerData()
		{
			// Marks each of the six slots as resolvable or not; unit must hold at least six
			// entries.
			for (int i = 0; i < 6; i++)
			{
				if(GetUnitIndex(unit[i]) == -1)
				{
					checker[i] = false;
				}
				else
				{
					checker[i] = true;
				}
			}
			if(leader < 0 || leader > 5)
			{
				leader = 0;
			}
			if(!checker[leader])
			{
				// There is no break, so the last valid slot wins: with slots 1 and 4 valid, leader
				// becomes 4. If no slot is valid, leader stays unchanged.
				for (int i = 0; i < 6; i++)
				{
					if(checker[i])
					{
						leader = i;
					}
				}
			}
			if(level < 1)
			{
				level = 1;
			}
			if(level > 999)
			{
				level = 999;
			}
		}
		/// <summary>
		/// Shows only divPlayer[0], the first division in the file. Unresolved slots keep null
		/// names and level 0, so they print as a blank line with "Lv:000".
		/// </summary>
		void PlayerDatas(int diff)
		{
			StringBuilder sb = new StringBuilder();

			divPlayer = BinaryLoad.ReadDataSet<DataSet.DivisionDataSet>("DivisionDataSet_" + diff);	//diffに応じて師団データリード
			string[] NAME = new string[6];
			int[] lvs = new int[6];
			string[] equip0Name = new string[6];
			string[] equip1Name = new string[6];
			string[] leaderName = new string[6];
			for (int i = 0; i < 6; i++) 
			{
				if(divPlayer[0].divs[i].name != string.Empty && GetUnitIndex(divPlayer[0].divs[i].name) != -1)
				{
					NAME[i] = unitdata.player[GetUnitIndex(divPlayer[0].divs[i].name)].unitDatas.name;	//ユニットの名前
					lvs[i] = divPlayer[0].divs[i].level;	//レベル取得
					Debug.Log("name["+ i + "]：" + NAME[i] + " level=" + lvs[i]);
					if(GetItemIndex(divPlayer[0].divs[i].items[0].ToString()) != -1)
					{
						equip0Name[i] = GameDatas.Instance.userData.itemDatas[GetItemIndex(divPlayer[0].divs[i].items[0].ToString())].name;
						// Pads with full-width spaces up to 10 characters so the columns line up:
						// a 4-character item name gets 6 spaces appended.
						for (int m = equip0Name[i].Length; m < 10; m++) 
						{
							equip0Name[i] += "　";
						}
					}
					if(GetItemIndex(divPlayer[0].divs[i].items[1].ToString()) != -1)
					{
						equip1Name[i] = GameDatas.Instance.userData.itemDatas[GetItemIndex(divPlayer[0].divs[i].items[1].ToString())].name;
						for (int m = equip1Name[i].Length; m < 10; m++) 
						{
							equip1Name[i] += "　";
						}
					}
					if(i == divPlayer[0].leader)//===部隊長反映===//
					{
						leaderName[i] = "(Ｌ)";
					}
					else
					{
						leaderName[i] = string.Empty;
					}
				}
				
				// {1:D3} pads the level to three digits, e.g. level 7 prints as "007".
				sb.Append(string.Format
				(
					"<size=18>No.{0}　Lv:{1:D3}{2} {3}</size>\n　　装備0:{4} 装備1:{5} \n",i, lvs[i],NAME[i], leaderName[i], equip0Name[i], equip1Name[i]
				));
			}
			playerDataText.text = sb.ToString();
		}
		void PlayerDatas()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			// Must run first so leader is a valid slot before the (Ｌ) marker is placed.
			CheckPlayerData();

			string[] NAME = new string[6];
			string[] equip0Name = new string[6];
			string[] equip1Name = new string[6];
			string[] suffxName = new string[6];
			string[] prefxName = new string[6];
			string[] leaderName = new string[6];

			for (int i = 0; i < 6; i++) 
			{
				if(unit[i] != string.Empty && GetUnitIndex(unit[i]) != -1)
				{
					NAME[i] = unitdata.player[GetUnitIndex(unit[i])].unitDatas.name;	//ユニットの名前

					if(GetItemIndex(Equip0[i]) != -1)
					{
						equip0Name[i] = GameDatas.Instance.userData.itemDatas[GetItemIndex(Equip0[i])].name;
						for (int m = equip0Name[i].Length; m < 10; m++) 
						{
							equip0Name[i] += "　";
						}
					}
					if(GetItemIndex(Equip1[i]) != -1)
					{
						equip1Name[i] = GameDatas.Instance.userData.itemDatas[GetItemIndex(Equip1[i])].name;
						for (int m = equip1Name[i].Length; m < 10; m++) 
						{
							equip1Name[i] += "　";
						}
					}
					if(GetTitleIndex(Suffix[i]) != -1)
					{
						suffxName[i] = GameDatas.Instance.userData.titelData[GetTitleIndex(Suffix[i])].name;
						for (int m = suffxName[i].Length; m < 10; m++) 
						{
							suffxName[i] += "　";
						}
					}
					if(GetTitleIndex(Prefix[i]) != -1)
					{
						prefxName[i] = GameDatas.Instance.userData.titelData[GetTitleIndex(Prefix[i])].name;
						for (int m = prefxName[i].Length; m < 10; m++) 
						{
							prefxName[i] += "　";
						}
					}
					if(i == leader)//===部隊長反映===//
					{
						leaderName[i] = "(Ｌ)";
					}
					else
					{
						leaderName[i] = string.Empty;
					}
				}
				
				// Every slot prints the shared level field, not a per-unit level.
				sb.Append(string.Format
				(
					"<size=18>No.{0}　Lv:{1:D3}{2} {3}</size>\n　　装備0:{4} 装備1:{5} 接頭:{6} 接尾:{7}\n",
					i, level, NAME[i], leaderName[i], equip0Name[i], equip1Name[i], suffxName[i], prefxName[i]
				));
			}
			playerDataText.text = sb.ToString();
		}
		public void setPlayerLevel()
		{
			
		}
		public void hpmpFull()
		{
		}
		/// <summary>
		/// Each week handler ignores its bool and stores a fixed index; BattleStart copies week
		/// into gameData.weekTime.week.
		/// </summary>
		public void ChangeWeek0(bool d)
		{
			week = 0;
		}
		public void ChangeWeek1(bool d)
		{
			week = 1;
		}
		public void ChangeWeek2(bool d)
		{
			week = 2;
		}
		public void ChangeWeek3(bool d)
		{
			week = 3;
		}
		public void ChangeWeek4(bool d)
		{
			week = 4;
		}
		public void ChangeWeek5(bool d)
		{
			week = 5;
		}
		/*入力レベルから変更*/
		public void InputEnemyLevel()
		{
			lv = int.Parse(enemyLevel.text);
			lv = lv < 0? 1 : lv > 999? 999 : lv;
		}
		/// <summary>
		/// time false means day and true means night; BattleStart saves it as 0 or 1.
		/// </summary>
		public void SetDay(bool d)
		{
			time = false;
			fieldSelecter.Init();
		}
		public void SetNight(bool d)
		{
			time = true;
			fieldSelecter.Init();
		}
		public void SetMain()
		{
			battle = 0;
			fieldSelecter.Init();
		}
		public void SetEncount()
		{
			battle = 1;
			fieldSelecter.Init();
		}
		/// <summary>
		/// Changing D1 changes which DivisionDataSet_ file is read, so the division selecter is
		/// reinitialised.
		/// </summary>
		public void SetD11(bool d)
		{
			D1 = 1;
			divisionSelecter.Init();
		}
		public void SetD12(bool d)
		{
			D1 = 2;
			divisionSelecter.Init();
		}
		public void SetD13(bool d)
		{
			D1 = 3;
			divisionSelecter.Init();
		}
		public void SetD14(bool d)
		{
			D1 = 4;
			divisionSelecter.Init();
		}
		public void SetD15(bool d)
		{
			D1 = 5;
			divisionSelecter.Init();
		}
		public void SetD20(bool d)
		{
			D2 = 0;
		}
		public void SetD21(bool d)
		{
			D2 = 1;
		}
		public void SetD22(bool d)
		{
			D2 = 2;
		}
		public void SetD23(bool d)
		{
			D2 = 3;
		}
		public void SetD24(bool d)
		{
			D2 = 4;
		}
		public void SetD25(bool d)
		{
			D2 = 5;
		}
		public void SetFinalMode(bool b)
		{
			LastResult = b;
		}
		/// <summary>
		/// Stores the opposite of the toggle, so a checked toggle turns result logging off.
		/// </summary>
		public void SetLogEnabled(bool b)
		{
			logEnabled = b? false: true;
		}
		public void ClearFinalViewData()
		{
			GameDatas.Instance.userData.gameData.ClearFinalViewData();
			clearText.text = "戦果データリストを初期化しました。";
		}
		/// <summary>
		/// The order matters. The settings are written first, then the enemy divisions are filled
		/// before CreateEnemyUnits reads them, and enemy[0] must exist before the battlefield
		/// values are applied to it. m_sceneChanged is cleared last, so the scene cannot activate
		/// with partial data.
		/// </summary>
		public void BattleStart()
		{
			/*曜日・昼夜データ保存*/
			GameDatas.Instance.userData.gameData.weekTime.week = week;
			GameDatas.Instance.userData.gameData.weekTime.time = time? 1: 0;
			Debug.Log(week + "曜日＝" + GameDatas.Instance.userData.gameData.weekTime.week);
			Debug.Log(time + "昼夜＝" + GameDatas.Instance.userData.gameData.weekTime.time);

			/*難易度情報*/
			GameDatas.Instance.userData.gameData.difficulty = D1;
			GameDatas.Instance.userData.gameData.difficulty2 = D2;

			/*Game戦闘初期化*/
			GameDatas.Instance.userData.gameData.battleSettingData.Clear();		//バトルデータの初期化
			DataSet.GameData.BattleSettingData setting = new DataSet.GameData.BattleSettingData();
			setting.battling[0] = 0;
			setting.battling[1] = 0;
			setting.battleField = fields;
			setting.result[1] = battle;
			GameDatas.Instance.userData.gameData.battleSettingData.Add(setting);	//戦況データセット
			GameDatas.Instance.userData.gameData.battleRound = 5;
			GameDatas.Instance.userData.gameData.finalView = LastResult;			//最終結果表示モード
			GameDatas.Instance.userData.gameData.logEnabled = logEnabled;			//ログ表示

			GameDatas.Instance.userData.gameData.debugBattle = true;
			SetPlayerDivision(D1);//--->ファイルから
			Debug.Log("敵師団データ作成:" + (enemys + 10));
			// A single division number is passed, so enemy ends up holding one division.
			SetEnemyDivision(enemys + 10);
			/*Unitを作る*/
			Debug.Log("敵ユニットデータ作成　師団番号:" + (enemys + 10));
			GameDatas.Instance.userData.Divisions.CreateEnemyUnits
					(GameDatas.Instance.userData.Divisions.enemy, GameDatas.Instance.userData.UnitData.enemy);

			/*戦場データ*/
			GameDatas.Instance.userData.Divisions.enemy[0].force = force[1];
			GameDatas.Instance.userData.Divisions.enemy[0].barrier = barrier[1];
			GameDatas.Instance.userData.Divisions.enemy[0].wall = wall[1];

			m_sceneChanged = false;
		}
		private void SetEnemyDivision(params int[] no)
		{
			// An empty argument list falls back to divisions 0 through 10.
			if (no.Length == 0)
			{
				no = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
			}
			
			GameDatas.Instance.userData.Divisions.enemy.Clear();

			// Position i in the enemy list corresponds to no[i]; divisionDataSet must contain
			// every requested number.
			for (int i = 0; i < no.Length; i++)
			{
				Debug.Log("divisionDataSet["+ no[i] + "]=" + divisionDataSet[no[i]].unique + " leader=" + divisionDataSet[no[i]].leader);
				GameDatas.Instance.userData.Divisions.enemy.Add(new DivisionData(divisionDataSet[no[i]]));	//師団データ
				Debug.Log("師団データ：" + GameDatas.Instance.userData.Divisions.enemy[i].unique);
			}
		}
		/// <summary>
		/// Builds one enemy UnitData for each division slot whose id exists in unitDataSet. Slots
		/// with unknown ids are skipped, so the location values can have gaps.
		/// </summary>
		private void SetEnemyUnits(params int[] no)
		{
			if (no.Length == 0)
			{
				no = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
			}
			GameDatas.Instance.userData.UnitData.enemy.Clear();

			int temp;
			DataSet.UnitData set;	//ユニットデータ
			for (int i = 0; i < no.Length; i++)
			{
				for (int j = 0; j < divisionDataSet[no[i]].divs.Count; j++)
				{
					temp = unitDataSet.FindIndex(a => a.id == divisionDataSet[no[i]].divs[j].id);	//ユニットデータチェック
					if (temp == -1)continue;

					int[] toolID = { divisionDataSet[no[i]].divs[j].items[0], divisionDataSet[no[i]].divs[j].items[1] };

					set = new DataSet.UnitData(unitDataSet[temp]);
					set.unitDatas.Set(unitDataSet[temp]);
					set.division = no[i];
					set.location = j;
					set.SetEquip(0, toolID[0]);
					set.SetEquip(1, toolID[1]);
					set.SetExp(divisionDataSet[no[i]].divs[j].level);
					set.hp.Full();
					GameDatas.Instance.userData.UnitData.enemy.Add(set);
					Debug.Log("[" + divisionDataSet[no[i]].divs[j].id + "](" + temp + ")CreateEnemyUnitData.end = " + set.id + " /division=" + set.division + " /location=" + set.location);
				}
			}
		}
		/// <summary>
		/// Reads the file chosen by diff and fills player slots 0..9 from its first ten entries;
		/// the file must have at least ten, and state at least ten values.
		/// </summary>
		private void SetPlayerDivision(int diff)
		{
			divPlayer = BinaryLoad.ReadDataSet<DataSet.DivisionDataSet>("DivisionDataSet_" + diff);

			for (int i = 0; i < 10; i++) 
			{
				if(string.IsNullOrEmpty(divPlayer[i].name))continue;
				DataSet.DivisionData div = new DataSet.DivisionData();	//師団名
				div.index = i;
				div.unique = divPlayer[i].unique;
				div.dominion = 1;

				Debug.Log(div.unique);

				for (int j = 0; j < 6; j++)
				{
					// Empty slots are skipped before SetUnit; a slot whose unit id is not in
					// unitdata.player is skipped after it, by the divs[j] check.
					if(divPlayer[i].divs[j].id == HDDataSetDef.NULL)continue;
					div.SetUnit(j, unitdata.player.Find(a => a.id == divPlayer[i].divs[j].id));

					if(div.divs[j] == -1)continue;
					div.unit[j].SetExp(divPlayer[i].divs[j].level);
					/*holder[i].divs[j].items[s]が-1だった場合、装備外要素番号を指定してしまう*/
					int items0 = GetItemIndex(divPlayer[i].divs[j].items[0].ToString());
					int items1 = GetItemIndex(divPlayer[i].divs[j].items[1].ToString());
					if (items0 > -1)div.unit[j].SetEquip(0, items0);
					if (items1 > -1)div.unit[j].SetEquip(1, items1);
					div.unit[j].hp.Full();
					
					div.unit[j].division = div.index;
					div.unit[j].location = j;
				}
				/*enemyDataから師団長ID取得*/
				leader = divPlayer[i].leader;

				if(div.divs[leader] == -1)leader = System.Array.FindIndex(div.divs, a => a > -1);

				div.leader = leader;
				div.trick = div.unit[leader].trick;
				// A force of 0 in the file falls back to the inspector's player force.
				div.force = divPlayer[i].force == 0? force[0]: divPlayer[i].force;
				div.barrier = barrier[0];
				div.wall = wall[0];
				div.state = state[i];

				GameDatas.Instance.userData.Divisions.player[i] = div;
			}
		}
		
		/// <summary>
		/// Builds player division 0 from the inspector lists. If no name is given, a random
		/// two-digit number from 00 to 99 is put into the default name.
		/// </summary>
		private void SetPlayerDivision()
		{
			DataSet.DivisionData div = new DataSet.DivisionData();	//師団名
			div.index = 0;
			div.unique = divisionName == string.Empty? "第" + UnityEngine.Random.Range(0, 100).ToString("00") + "装甲擲弾兵師団": divisionName;
			div.dominion = 1;
			level = level < 0? 1: level > 999? 999: level;
			
			for (int i = 0; i < 6; i++)
			{
				if(unit[i] == string.Empty)continue;

				int temp;
				div.SetUnit(i, unitdata.player.Find(a => a.id == unit[i] || a.unitDatas.name == unit[i]));

				if(div.divs[i] == -1)
				{
					temp = 0;

					// If no unit matches by id or name, a numeric text is passed straight to
					// SetUnit as the slot value.
					if(int.TryParse(unit[i], out temp))
					{
						div.SetUnit(i, temp);
					}
				}

				if(div.divs[i] == -1)continue;

				div.unit[i].SetExp(level);

				temp = GetItemIndex(Equip0[i]);
				if (temp > -1)div.unit[i].SetEquip(0, temp);
				temp = GetItemIndex(Equip1[i]);
				if (temp > -1)div.unit[i].SetEquip(1, temp);
				temp = GetTitleIndex(Suffix[i]);
				if (temp > -1)div.unit[i].SetSkillTitleSkill(0, temp, GameDatas.Instance.userData.titelData[temp]);
				temp = GetTitleIndex(Prefix[i]);
				if (temp > -1)div.unit[i].SetSkillTitleSkill(1, temp, GameDatas.Instance.userData.titelData[temp]);
				
				div.unit[i].hp.Full();
				
				div.unit[i].division = div.index;
				div.unit[i].location = i;
			}
			
			// The leader is clamped to 0..5 before the empty-slot fallback.
			leader = leader > 5? 5: leader < 0? 0: leader;
			if(div.divs[leader] == -1)leader = System.Array.FindIndex(div.divs, a => a > -1);

			div.leader = leader;
			div.trick = div.unit[leader].trick;
			div.force = force[0];
			div.barrier = barrier[0];
			div.wall = wall[0];
			
			GameDatas.Instance.userData.Divisions.player[0] = div;
		}
		/// <summary>
		/// Returns a position in UnitData.player, or -1. It first matches by id or display name,
		/// then by the unit's index field: "12" with no id match finds the unit whose index is 12.
		/// </summary>
		private static int GetUnitIndex(string name)
		{
			int index = -1;
			if(string.IsNullOrEmpty(name))
			{
				Debug.Log("IsNullOrEmpty(" + name + ")");
				return index;
			}
			index = GameDatas.Instance.userData.UnitData.player.FindIndex(a => a.id == name || a.unitDatas.name == name);
			if(index == -1)
			{
				int temp = 0;
				if(int.TryParse(name, out temp))
				{
					index = GameDatas.Instance.userData.UnitData.player.FindIndex(a => a.index == temp);
				}
			}
			return index;
		}
		/// <summary>
		/// Same two-step lookup as GetUnitIndex over itemDatas; only an empty string is rejected up
		/// front.
		/// </summary>
		private static int GetItemIndex(string name)
		{
			int index = -1;
			if(name == string.Empty)return index;
			index = GameDatas.Instance.userData.itemDatas.FindIndex(a => a.name == name || a.id == name);
			if(index == -1)
			{
				int temp = 0;
				if(int.TryParse(name, out temp))
				{
					index = GameDatas.Instance.userData.itemDatas.FindIndex(a => a.index == temp);
				}
			}
			return index;
		}
		/// <summary>
		/// Same two-step lookup over titelData.
		/// </summary>
		private static int GetTitleIndex(string name)
		{
			int index = -1;
			if(name == string.Empty)return index;
			index = GameDatas.Instance.userData.titelData.FindIndex(a => a.name == name || a.id == name);
			if(index == -1)
			{
				int temp = 0;
				if(int.TryParse(name, out temp))
				{
					index = GameDatas.Instance.userData.titelData.FindIndex(a => a.index == temp);
				}
			}
			return index;
		}
		/// <summary>
		/// Collects effect numbers referenced by the units (effects[0..1]) and tactics
		/// (display[0..1]). It then lists which of 0..270 are never referenced and writes both
		/// lists to text files.
		/// </summary>
		void Test()
		{
			List<UnitDataSet> unitDataSet = BinaryLoad.ReadDataSet<DataSet.UnitDataSet>();
			List<TacticsDataSet> tacticsDataSet = BinaryLoad.ReadDataSet<DataSet.TacticsDataSet>();
			List<int> used = new List<int>();
			foreach (var item in unitDataSet)
			{
				for (int i = 0; i < 2; i++)
				{
					if(!used.Contains(item.effects[i]))
					{
						used.Add(item.effects[i]);
					}
				}
			}
			foreach (var item in tacticsDataSet)
			{
				for (int i = 0; i < 2; i++)
				{
					if(!used.Contains(item.display[i]))
					{
						used.Add(item.display[i]);
					}
				}
			}

			List<int> deused = new List<int>();
			for (int i = 0; i < 271; i++)
			{
				deused.Add(i);
			}

			for (int i = 0; i < used.Count; i++)
			{
				deused.Remove(used[i]);
			}


			Debug.Log(".Count=" + used.Count);
			textSave(used,"useEff.txt");
			textSave(deused,"deuseEff.txt");
		}
		/// <summary>
		/// Writes to the parent of the working directory and overwrites any existing file. It sorts
		/// the caller's list in place, ascending, before writing it one number per line.
		/// </summary>
		public void textSave(List<int> txt, string fn)
		{
			System.IO.StreamWriter writer = new System.IO.StreamWriter("../" + fn, false);
			txt.Sort((a,b) => (a-b));
			string list_json = string.Join("\n", txt.ConvertAll(a => a.ToString()).ToArray());
			writer.WriteLine(list_json);
			writer.Flush();
			writer.Close();
		}
	}
}
