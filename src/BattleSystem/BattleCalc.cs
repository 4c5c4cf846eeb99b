/*
 * Keeps the state of a two-sided battle, where index 0 is the player and index 1 the enemy, and
 * computes per-turn values from it: targets, the turn order, the current attacker and defender
 * pair, and combined skill percentages. Start creates the two division slots and the empty tag
 * lists. GetInitiative must run once battleDivision is filled, and SetAttackTarget must set att
 * and def before the Check methods read them. Decoded tag messages build up in five lists, which
 * MargeCode merges per unit or side, encodes and empties. TagMakeDiviInfo encodes a per-side
 * summary of passive counts, assist tricks and unit icons.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DataSet;

using System.Linq;

using SkillConfig;

namespace BattleSystem
{
	// バトル内計算処理クラス
	public partial class BattleCalc : MonoBehaviour
	{
		// [1]DBを表示するか
		public GameObject DBtext;
		// [2]内容を表示するTextオブジェクト
		public Text text;

		/// <summary>
		/// Each access reads GameDatas.Instance.userData again, so these values follow whatever
		/// user data is current; nothing is cached in this component.
		/// </summary>
		public  DataSet.UnitDataControl unitData { get { return GameDatas.Instance.userData.UnitData; } }
		public  DataSet.DivisionDataControl divisionData { get { return GameDatas.Instance.userData.Divisions; } }
		public  FieldMapSaveSet fieldMap { get { return GameDatas.Instance.userData.fieldMap; } }

		// １対数値変動計算用予備変数
		public int Player2EnemyTarget = -1;
		/// <summary>
		/// -1 means no target is held yet; SetTarget replaces -1 or a dead unit's index with a
		/// fresh pick.
		/// </summary>
		public int Enemy2PlayerTarget = -1;

		/// <summary>
		/// Keeps each stored target while that unit is alive, and otherwise asks the targeted
		/// division's GetTarget, passing the other side's target setting. The -1 test comes first,
		/// so unit[-1] is never read. For example, Enemy2PlayerTarget 2 with player unit 2 dead
		/// becomes battleDivision[0].GetTarget(battleDivision[1].target).
		/// </summary>
		public void SetTarget()
		{
			Enemy2PlayerTarget = Enemy2PlayerTarget == -1 || battleDivision[0].unit[Enemy2PlayerTarget].DEATH ? battleDivision[0].GetTarget(battleDivision[1].target) : Enemy2PlayerTarget;	// 敵→自部隊
			Player2EnemyTarget = Player2EnemyTarget == -1 || battleDivision[1].unit[Player2EnemyTarget].DEATH ? battleDivision[1].GetTarget(battleDivision[0].target) : Player2EnemyTarget;	// 自部隊→敵
		}

		/// <summary>
		/// The setter writes straight back into the shared user data, so replacing gamedata here
		/// replaces it for every reader of GameDatas.
		/// </summary>
		public GameData gamedata { get { return GameDatas.Instance.userData.gameData; } set { GameDatas.Instance.userData.gameData = value; } }

		public List<DataSet.TacticsDataSet> tacticsData { get { return GameDatas.Instance.userData.tacticsDatas; } }

		public List<ItemDataSet> itemdata { get { return GameDatas.Instance.userData.itemDatas; } }

		/// <summary>
		/// Like gamedata, assigning force replaces the shared force data object.
		/// </summary>
		public DataSet.ForceData force { get { return GameDatas.Instance.userData.forceData; } set { GameDatas.Instance.userData.forceData = value; } }

		// 先行評価する差、現在の数値
		private List<int> shift = HDDataSetDef.SetInitialize(2, 0);

		double differenceOld = 0f;
		// 部隊数値比較 過去
		List<int> forceOld = HDDataSetDef.SetInitialize(2, 0);
		List<int> barrierOld = HDDataSetDef.SetInitialize(2, 0);
		List<int> wallsOld = HDDataSetDef.SetInitialize(2, 0);

		public int targetH101 = -1;

		// バトル開始のトリガーを引いたかどうか
		public bool battleStartFlg = false;

		// テキストコードデコード結果
		public List<DivisionData> battleDivision;

		// バトル前のデータをバックアップしておく
		public List<UnitBackUp> unitPre; // バトル前の兵数に戻す用のバックアップ

		// 行動している兵科・兵・兵ID
		public int attDiv;
		public int attIdx;
		public UnitData att;

		// 防御している兵科・兵・兵ID
		public int defDiv;
		public int defIdx;
		public UnitData def;

		// バトルコマンド
		public List<BattleCommand> btlCmd;
		public int btlCmdNow = 0;

		#region テキスト通信コード

		// テキストコード
		public List<string> tags;

		public HDDataSetDef.ENUMTIMINGNOW timingNow;

		public int saleIngot;		//売却金運
		public int powerH101;		//collectroの打撃力
		public bool flgJ020 = false;		//【任務完了】柵修復系スキル
		bool H104 = false;      //【鹵獲心得】戦果増加

		#endregion

		public List<string> countPassiveListId;		// 発動回数保存する汎用的パッシブリスト パッシブデータセットから作成 作成コストが高いので必要になるまでコール無し [SetCountPassiveListId]

		[HideInInspector]public int	attack;
		[HideInInspector]public int	damage;
		[HideInInspector]public int	score;

		public List<string> margeTag;		// テキストで送るタグ 同名タグをマージしたもの 末尾に~eが付く

		/// <summary>
		/// Filled by TagDecode, one entry per decoded tag, and drained by the matching Marge
		/// method; Start creates them through NewCodeList.
		/// </summary>
		List<DefendCode> defendCode;
		List<BarrierValueCode> barrierCode;
		List<WallsValueCode> wallsCode;
		List<ForceValueCode> forceCode;
		List<UpdateCode> updateCode;

		List<InitiativeData> initiativeList;
		public int initiativeListNo;	// DebugText対応中
		// バトルエンド　ヒット回数が満たないので暫定
		public bool unitBattleEndFlg;		// お互いの戦闘ユニット有無確認フラグ
		// バトルエンド　戦闘時不意撃ちなどの撃破時に使われている
		public bool unLockFlag;

		#region 戦術画面用変数
		// 戦術計算用部隊格納
		public List<UnitData> tacticsUD;
		public List<int> tacticsCost;
		#endregion

		public int attackCount = 0;		//戦闘勝利時撃破数カウント

		//-------------------
		// バトルステータス
		//-------------------

			// 攻撃
		bool critical;	//決定打が発生しているか？
		/// <summary>
		/// Set by CheckCritical; critical is true exactly when this value is above zero.
		/// </summary>
		int criticalUp;	//決定打の「＊10%相手の防御数値無視」の数値
		bool parring;	//先読みが発動しているか？
		bool evade;		//刺し違いが発生しているか？

		/// <summary>
		/// Taken from the same GameObject in Start.
		/// </summary>
		BattleView BV;

		#region キャラクターテキスト送信用
		public bool flgCalcE001002 = false;
		public bool flgCalcJ023024 = false;
		#endregion
		
		public int preAttackSide = -1;
		public int preAttackIndex = -1;
		/// <summary>
		/// One entry per side, in the same order as battleDivision; SetCountPassoveList fills each
		/// entry's count list.
		/// </summary>
		public List<BattleCountPassiveList> countPassiveList = HDDataSetDef.SetInitialize<BattleCountPassiveList>(2);

		void Start()
		{
			// The two division slots must exist before any other method indexes battleDivision[0]
			// or battleDivision[1].
			battleDivision = HDDataSetDef.SetInitialize<DivisionData>(2);
			NewCodeList();
			BV = GetComponent<BattleView>();

			battleStartFlg = true;
		}

		// コード群(主にメッセージ記載用)の初期化
		void NewCodeList()
		{
			// Replacing the lists drops any decoded tags that have not been merged yet.
			defendCode = new List<DefendCode>();
			barrierCode = new List<BarrierValueCode>();
			wallsCode = new List<WallsValueCode>();
			forceCode = new List<ForceValueCode>();
			updateCode = new List<UpdateCode>();
		}

		/// <summary>
		/// tag[0] selects the kind of code and the whole array goes to that code's Decode; unknown
		/// kinds are ignored. Start must run first, or Add is called on a null list and throws
		/// NullReferenceException.
		/// </summary>
		void TagDecode(string[] tag)
		{
			switch (tag[0])
			{
				case "defense":
					defendCode.Add(new DefendCode());
					defendCode[defendCode.Count - 1].Decode(tag);
					break;
				case "barrier":
					barrierCode.Add(new BarrierValueCode());
					barrierCode[barrierCode.Count - 1].Decode(tag);
					break;
				case "walls":
					wallsCode.Add(new WallsValueCode());
					wallsCode[wallsCode.Count - 1].Decode(tag);
					break;
				case "force":
					forceCode.Add(new ForceValueCode());
					forceCode[forceCode.Count - 1].Decode(tag);
					break;
                case "update":
                    updateCode.Add(new UpdateCode());
                    updateCode[updateCode.Count - 1].Decode(tag);
                    break;
            }
		}

		/// <summary>
		/// Merges defend codes per unit. It clones the first remaining entry and folds its own
		/// damage values into damage[0]. For each later entry with the same unit, status[0] keeps
		/// the larger value, status[2] to status[5] and ailments are added, and every damage value
		/// is added into damage[0]. status[1] keeps the first entry's value. Example: [10,5] and
		/// [7] for one unit give damage[0] = 22. All entries for that unit are then removed, so
		/// defendCode is empty afterwards.
		/// </summary>
		List<string> MargeDefendCode()
		{
			List<string> text = new List<string>();
			List<DefendCode> wkcode = new List<DefendCode>();

			if (defendCode != null)
			{
                while (defendCode.Count > 0)
				{
                    wkcode.Add(CloneObj.CloneObject(defendCode[0]));
                    for (int i = 1; i < wkcode[wkcode.Count - 1].damage.Count; i++)
                    {
                        wkcode[wkcode.Count - 1].damage[0] += wkcode[wkcode.Count - 1].damage[i];
                    }
                    for (int i = 1; i < defendCode.Count; i++)
	                {
		                if (wkcode[wkcode.Count-1].unit!=defendCode[i].unit){continue;}
		                // 矢弾低下を優先する
		                if (wkcode[wkcode.Count - 1].status[0]<defendCode[i].status[0]){wkcode[wkcode.Count - 1].status[0]=defendCode[i].status[0];}
		                // 決定打、先読み、刺違いは＋
		                wkcode[wkcode.Count - 1].status[2]+=defendCode[i].status[2];
		                wkcode[wkcode.Count - 1].status[3]+=defendCode[i].status[3];
                   		wkcode[wkcode.Count - 1].status[4] += defendCode[i].status[4];
                   		wkcode[wkcode.Count - 1].status[5] += defendCode[i].status[5];
                    	// ダメージはすべて足す
                    	for (int ii= 0; ii < defendCode[i].damage.Count; ii++)
                    	{
                        	wkcode[wkcode.Count - 1].damage[0] += defendCode[i].damage[ii];
                   		}
                    	// Ailments are added index by index, so the first entry's ailment list
                    	// must be at least as long as each later one for the same unit.
                    	for (int ii = 0; ii < defendCode[i].ailment.Count; ii++)
                    	{
                        	wkcode[wkcode.Count - 1].ailment[ii] += defendCode[i].ailment[ii];
                    	}
                	}
					defendCode.RemoveAll(a => a.unit == wkcode[wkcode.Count - 1].unit);
				}
				foreach (var a in wkcode)
				{
					text.Add(a.Encode());
				}
			}

			return text;
		}

		/// <summary>
		/// Merges barrier codes per powered value: value[0] keeps the smallest and value[1] the
		/// largest. Example: (50,80) and (40,90) with the same powered value give (40,90).
		/// barrierCode is empty afterwards.
		/// </summary>
		List<string> MargeBarrierCode()
		{
			List<string> text = new List<string>();
			List<BarrierValueCode> wkcode = new List<BarrierValueCode>();

			if (barrierCode != null)
			{
				while (barrierCode.Count > 0)
				{
                    wkcode.Add(CloneObj.CloneObject(barrierCode[0]));
                    for (int i = 1; i < barrierCode.Count; i++)
                    {
                        if (wkcode[wkcode.Count - 1].powered != barrierCode[i].powered) { continue; }
                        wkcode[wkcode.Count - 1].value[0] = wkcode[wkcode.Count - 1].value[0] > barrierCode[i].value[0] ? barrierCode[i].value[0] : wkcode[wkcode.Count - 1].value[0];
                        wkcode[wkcode.Count - 1].value[1] = wkcode[wkcode.Count - 1].value[1] < barrierCode[i].value[1] ? barrierCode[i].value[1] : wkcode[wkcode.Count - 1].value[1];
                    }
                    barrierCode.RemoveAll(a => a.powered == wkcode[wkcode.Count - 1].powered);
				}
				foreach (var a in wkcode)
				{
					text.Add(a.Encode());
				}
			}

			return text;
		}

		/// <summary>
		/// Walls codes are merged the same way as barrier codes: grouped by powered, minimum in
		/// value[0] and maximum in value[1].
		/// </summary>
		List<string> MargeWallsCode()
		{
			List<string> text = new List<string>();
			List<WallsValueCode> wkcode = new List<WallsValueCode>();

			if (wallsCode != null)
			{
				while (wallsCode.Count > 0)
				{
                    wkcode.Add(CloneObj.CloneObject(wallsCode[0]));
                    for (int i = 1; i < wallsCode.Count; i++)
                    {
                        if (wkcode[wkcode.Count - 1].powered != wallsCode[i].powered) { continue; }
                        wkcode[wkcode.Count - 1].value[0] = wkcode[wkcode.Count - 1].value[0] > wallsCode[i].value[0] ? wallsCode[i].value[0] : wkcode[wkcode.Count - 1].value[0];
                        wkcode[wkcode.Count - 1].value[1] = wkcode[wkcode.Count - 1].value[1] < wallsCode[i].value[1] ? wallsCode[i].value[1] : wkcode[wkcode.Count - 1].value[1];
                    }
                    wallsCode.RemoveAll(a => a.powered == wkcode[wkcode.Count - 1].powered);
				}
				foreach (var a in wkcode)
				{
					text.Add(a.Encode());
				}
			}

			return text;
		}

		/// <summary>
		/// Force codes are merged with the same per-powered minimum and maximum rule.
		/// </summary>
		List<string> MargeForceCode()
		{
			List<string> text = new List<string>();
			List<ForceValueCode> wkcode = new List<ForceValueCode>();

			if (forceCode != null)
			{
				while (forceCode.Count > 0)
				{
                    wkcode.Add(CloneObj.CloneObject(forceCode[0]));
                    for (int i = 1; i < forceCode.Count; i++)
                    {
                        if (wkcode[wkcode.Count - 1].powered != forceCode[i].powered) { continue; }
                        wkcode[wkcode.Count - 1].value[0] = wkcode[wkcode.Count - 1].value[0] > forceCode[i].value[0] ? forceCode[i].value[0] : wkcode[wkcode.Count - 1].value[0];
                        wkcode[wkcode.Count - 1].value[1] = wkcode[wkcode.Count - 1].value[1] < forceCode[i].value[1] ? forceCode[i].value[1] : wkcode[wkcode.Count - 1].value[1];
                    }
                    forceCode.RemoveAll(a => a.powered == wkcode[wkcode.Count - 1].powered);
				}
				foreach (var a in wkcode)
				{
					text.Add(a.Encode());
				}
			}

			return text;
		}

		/// <summary>
		/// Groups by both powered and unit, unlike the value codes. status[0] to status[3] and the
		/// ailments are summed across each group.
		/// </summary>
		List<string> MargeUpdateCode()
		{
			List<string> text = new List<string>();
			List<UpdateCode> wkcode = new List<UpdateCode>();

			if (updateCode != null)
			{
				while (updateCode.Count > 0)
				{
                    wkcode.Add(CloneObj.CloneObject(updateCode[0]));
                    for (int i = 1; i < updateCode.Count; i++)
                    {
                        if (wkcode[wkcode.Count - 1].powered != updateCode[i].powered || wkcode[wkcode.Count - 1].unit != updateCode[i].unit) { continue; }
                        wkcode[wkcode.Count - 1].status[0] += updateCode[i].status[0];
                        wkcode[wkcode.Count - 1].status[1] += updateCode[i].status[1];
                        wkcode[wkcode.Count - 1].status[2] += updateCode[i].status[2];
                        wkcode[wkcode.Count - 1].status[3] += updateCode[i].status[3];
                        for (int ii = 0; ii < updateCode[i].ailment.Count; ii++)
                        {
                            wkcode[wkcode.Count - 1].ailment[ii] += updateCode[i].ailment[ii];
                        }
                    }
                    updateCode.RemoveAll(a => a.powered == wkcode[wkcode.Count - 1].powered && a.unit == wkcode[wkcode.Count - 1].unit);
				}
				foreach (var a in wkcode)
				{
					text.Add(a.Encode());
				}
			}

			return text;
		}

		/// <summary>
		/// Output order is defend, barrier, walls, force, then update codes. Every source list is
		/// empty after the call, so a second call returns nothing new.
		/// </summary>
		List<string> MargeCode()
		{
			List<string> code;
			List<string> text = new List<string>();

			if ((code = MargeDefendCode()) != null)
			{
				text.AddRange(code);
			}

			if ((code = MargeBarrierCode()) != null)
			{
				text.AddRange(code);
			}

			if ((code = MargeWallsCode()) != null)
			{
				text.AddRange(code);
			}

			if ((code = MargeForceCode()) != null)
			{
				text.AddRange(code);
			}

			if ((code = MargeUpdateCode()) != null)
			{
				text.AddRange(code);
			}

			return text;
		}

		/// <summary>
		/// Keeps the ids of passives whose type is above zero, in data set order. An id's position
		/// here is the index used by every count list.
		/// </summary>
		public void SetCountPassiveListId()
		{
			List<DataSet.PassiveDataSet> passiveData = BinaryLoad.ReadDataSet<DataSet.PassiveDataSet>();
			countPassiveListId = new List<string>();

			foreach (var item in passiveData)
			{
				if (item.type <= 0) continue;
				countPassiveListId.Add(item.id);
			}
		}

		/// <summary>
		/// SetCountPassiveListId must have run first. Each side's count list is reset to zeros, one
		/// per id, and GetCountPassive then adds into it by reference.
		/// </summary>
		public void SetCountPassoveList()
		{
			for (int i = 0; i < battleDivision.Count; i++)
			{
				countPassiveList[i].count = HDDataSetDef.SetInitialize(countPassiveListId.Count, 0);

				// リストを取得比較して加算する
				battleDivision[i].GetCountPassive(countPassiveListId, ref countPassiveList[i].count);
			}
		}

		/// <summary>
		/// Builds one encoded summary per side. Passives with a positive count become skills with
		/// their type, name plus a full-width space, and count. Each assist trick is added with
		/// type 6 and a value that depends on its id. Every unit slot adds an icon, or
		/// HDDataSetDef.NULL when the slot is empty, so the icon count equals unit.Length.
		/// </summary>
		public List<string> TagMakeDiviInfo()
		{
			List<string> text = new List<string>();
			List<DiviSionInfoCode> code = new List<DiviSionInfoCode> { new DiviSionInfoCode(), new DiviSionInfoCode() };
			List<DataSet.PassiveDataSet> passiveData = BinaryLoad.ReadDataSet<DataSet.PassiveDataSet>();

			SetCountPassiveListId();
			SetCountPassoveList();

			for (int i = 0; i < countPassiveList.Count; i++)
			{
				for (int ii = 0; ii < countPassiveList[i].count.Count; ii++)
				{
					if (countPassiveList[i].GetCount(ii) <= 0) continue;

					code[i].skills.Add(new DiviSionInfoCode.Skills(
					passiveData.Find(a => a.id == countPassiveListId[ii]).type,
					passiveData.Find(a => a.id == countPassiveListId[ii]).name + "　", 
					countPassiveList[i].GetCount(ii)));
					// powerd is set to the side only when at least one counted passive exists;
					// otherwise the code keeps its default.
					code[i].powerd = i;
				}

				// 闘術分の戦果増加効果を加算する
				for (int ii = 0; ii < battleDivision[i].battle.trick.assist.Count; ii++)
				{
					// T039があるか
					if (battleDivision[i].battle.trick.assist[ii].trick[0].id == "T039")
					{
						// T039's value comes from GetT039, a position and not a sum.
						code[i].skills.Add(new DiviSionInfoCode.Skills(6,
						battleDivision[i].battle.trick.assist[ii].trick[0].name, GetT039(battleDivision[i].battle.trick.assist[ii].BTL_CalcTrickSkillT039())));
						continue;
					}
					// T038があるか
					if (battleDivision[i].battle.trick.assist[ii].trick[0].id == "T038")
					{
						code[i].skills.Add(new DiviSionInfoCode.Skills(6,
						battleDivision[i].battle.trick.assist[ii].trick[0].name, battleDivision[i].battle.trick.assist[ii].BTL_CalcTrickSkillPower(HDDataSetDef.STRT038, 1)));
						continue;
					}

					// Other tricks report base power plus WIS_T, truncated to int.
					code[i].skills.Add(new DiviSionInfoCode.Skills(6,
					battleDivision[i].battle.trick.assist[ii].trick[0].name, battleDivision[i].battle.trick.assist[ii].trick[0].power + (int)battleDivision[i].battle.trick.assist[ii].WIS_T));
				}

				// ユニットアイコン
				for (int ii = 0; ii < battleDivision[i].unit.Length; ii++)
				{
					if(battleDivision[i].CheckUnit(ii)){
						code[i].icon.Add(battleDivision[i].unit[ii].unitDatas.image1[4]);
					} else {
						code[i].icon.Add(HDDataSetDef.NULL);
					}
				}
				text.Add(code[i].Encode());
			}
			return text;
		}

		/// <summary>
		/// Returns the 1-based position of the last positive entry, or 0 when none is positive.
		/// Example: [5,0,3,0] gives 3.
		/// </summary>
		int GetT039(List<int> t039)
		{
			int power = 0;
			// 【戦術】対象（３・５・７）で影響のある戦果増加
			Debug.Log("t039.Count=" + t039.Count);
			for (int i = 0; i < t039.Count; i++)
			{
				Debug.Log("　撃破金運[" + i + "]=" + t039[i]);
				if (t039[i] > 0) power = i + 1;
			}
			return power;
		}

		#region バトル

		// ---------------------------
		// 必殺技・特殊スキル計算処理
		// ---------------------------

		public void MainCalc()
		{

		}

		#region 仮

		// 攻撃目標対象兵科(兵科番号)
		void InitAttackTarget()
		{
			// -1 and null mark that no attacker or defender is selected.
			attDiv = -1;
			attIdx = -1;
			att = null;
			defDiv = -1;
			defIdx = -1;
			def = null;
		}

		/// <summary>
		/// 攻撃目標を設定する
		/// </summary>
		/// <returns>攻撃、防御対象が指定できたら true, 片方できなかったら false</returns>
		public bool SetAttackTarget(int attackSide, int attackIndex)
		{
			// attDiv and attIdx are stored even when validation fails, while att and def stay
			// null. A slot is valid when it is in range, non-null and has divs above -1. The
			// defender is on the other side, at the index the defending division's GetTarget
			// chooses from the attacker's target setting.
			bool ret = false;

			InitAttackTarget();

			attDiv = attackSide;		// 攻撃している兵科(0:player/1:enemy)
			attIdx = attackIndex;

			if (attDiv < 2)
			{
				if (attIdx < battleDivision[attDiv].unit.Length && battleDivision[attDiv].unit[attIdx] != null && battleDivision[attDiv].divs[attIdx] > -1)
				{
					att = battleDivision[attDiv].unit[attIdx];

					// ここから防御側処理
					defDiv = attDiv == 0 ? 1 : 0;
					defIdx = battleDivision[defDiv].GetTarget(battleDivision[attDiv].target);

					if (defIdx < battleDivision[defDiv].unit.Length && battleDivision[defDiv].unit[defIdx] != null && battleDivision[defDiv].divs[defIdx] > -1)
					{
						def = battleDivision[defDiv].unit[defIdx];
						ret = true;
					}
				}
			}

			return ret;
		}

		#endregion

		/// <summary>
		/// Selection sort by value, highest first, working on copies, so the input list is left
		/// unchanged. The strict &lt; keeps the earlier entry first on ties. Example: values
		/// [3,7,7,1] give 7 (first), 7 (second), 3, 1.
		/// </summary>
		List<InitiativeData> SortInitiative(List<InitiativeData> dat)
		{
			List<InitiativeData> wk = new List<InitiativeData>();
			List<InitiativeData> ret = new List<InitiativeData>();

			foreach (var item in dat)
			{
				wk.Add(new InitiativeData(item));
			}
			while (wk.Count > 0)
			{
				var tmp_info = wk[0];
				int tmp_index = 0;
				for (int i = 1; i < wk.Count; i++)
				{
					if (tmp_info.value < wk[i].value)
					{
						tmp_info = wk[i];
						tmp_index = i;
					}
				}
				ret.Add(new InitiativeData(tmp_info));
				wk.RemoveAt(tmp_index);
			}

			return ret;
		}

		/// <summary>
		/// For each entry, sums the power of its active I007 skills. Extra turns are power / 100,
		/// plus one more with a chance of power % 100 percent. Example: power 250 gives 2 extra
		/// turns and a 50% chance of a third, since Random.Range(0,100) returns 0 to 99.
		/// </summary>
		public void SetI007()
		{
			for (int i = 0; i < initiativeList.Count; i++)
			{
				List<SkillBase> I007 = new List<SkillBase>();

				I007 = initiativeList[i].unit.skills.skills.GetSkillId("I007");
				I007.RemoveAll(a => a.execActive == false);
				if (I007.Count == 0) continue;

				int power = 0;
				foreach (var item in I007)
				{
					power += item.Power;
				}
				int plus = 0;
				if(power > 0) plus = power % 100 > Random.Range(0, 100) ? (1 + (power / 100)) : (power / 100);
				for (int ii = 0; ii < plus; ii++)
				{
					var ini = new InitiativeData(initiativeList[i]);
					// The copy goes right after its source, and ++i moves past it, so inserted
					// copies are not expanded again.
					initiativeList.Insert(++i, ini);
				}
			}
		}

		public void GetInitiative()
		{
			// The player's pick, copied in just before, is the player's target while it lives.
			if (battleDivision[1].CheckAlive(battleDivision[0].battle.selectTarget)) Player2EnemyTarget = battleDivision[0].battle.selectTarget;
			SetH101();
			// The list is rebuilt each call from units that have model data and are alive;
			// SetInitiative is called on each unit before its initiative value is read.
			initiativeList = new List<InitiativeData>();

			for (int side = 0; side < battleDivision.Count; side++)
			{
				for (int ii = 0; ii < battleDivision[side].unit.Length; ii++)
				{
					if (!battleDivision[side].CheckUnit(ii) || battleDivision[side].unit[ii].DEATH) continue;	// モデル情報が無い or 死亡は非表示
					battleDivision[side].unit[ii].SetInitiative();
					initiativeList.Add(new InitiativeData(side, ii, battleDivision[side].unit[ii], battleDivision[side].unit[ii].battle.initiative));
				}
			}
			initiativeList = SortInitiative(initiativeList);

			// Runs after sorting, so extra turns sit next to the unit's own turn.
			SetI007();

			// Resets the turn cursor, end flags and the previous attacker for a new round; DBtext
			// must be assigned, or SetActive throws.
			initiativeListNo = 0;
			unitBattleEndFlg = false;
			unLockFlag = false;

			preAttackIndex = -1;
			preAttackSide = -1;

			DBtext.SetActive(true);
		}

		// DebugText対応用
		//--------------
		public void ViewInitiativeList(int no)
		{
			// Rich-text list of the turn order. The current entry is red and bold, enemy entries
			// are cyan and player entries white. Dead units turn black even when current. M shows
			// battle.CalcH104.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			for (int i = 0; i < initiativeList.Count; i++)
			{
				string clr;
				string strbf;
				string strbe;

				if (i == no) { clr = "red"; strbf = "<b>"; strbe = "</b>"; }
				else { clr = initiativeList[i].side == 1 ? "cyan" : "white"; strbf = string.Empty; strbe = string.Empty; }
				// 死亡
				if (initiativeList[i].unit.DEATH) clr = "black";

				sb.Append(string.Format("<color={0}>{1}{2:00}順. 勢力：{3}　val:{4:000}　【{5}(HP{6}/M:{8})】{7}</color>\n", clr,
					strbf, i, (initiativeList[i].side == 0)?"自軍":"敵軍", initiativeList[i].value, initiativeList[i].unit.unique, initiativeList[i].unit.hp.now, strbe, initiativeList[i].unit.battle.CalcH104));
			}
			sb.Append(string.Format("\n戦果：" + attack + "  被害：" + damage + "　スコア" + score));

			text.text = sb.ToString();
		}
		//--------------

		// 決定打処理
		public bool CheckCritical()
		{
			// Also stores criticalUp and critical in fields, which CheckParring reads later.
			return ((critical = (criticalUp = att.BTL_CriticalDamageUp(def)) > 0) ? true : false);
		}
		// 受け流し処理
		public bool CheckParring()
		{
			// Parrying is tried only when the current attack is not critical and the attacker's
			// special contains no STRSPECIAL[9]. CheckCritical must run first, because this reads
			// the critical field.
			return parring = ((!critical && MyStringExtensions.NTCountStr(att.special, HDDataSetDef.STRSPECIAL[9]) == 0) ? def.BTL_CheckParrying(0) : false);
		}
		// 刺違え処理
		public bool CheckEvade(string skillname, int corval)
		{
			// Only the named skill can trigger evasion; every other skill name gives false and
			// stores false.
			return evade = (skillname == "次元斬撃" ? def.BTL_CheckEvade(battleDivision[defDiv], att, corval) : false);
		}
		#endregion
		#region 連続技用
		/// <summary>
		/// Combines the percentages of all units on a side as independent chances: value is the
		/// product of (100 - p), d is 100 to the power of (n - 1), and v is 100 - value / d.
		/// Example: 20 and 50 give value 4000 and d 100, so v = 60. Both products stay within ulong
		/// for up to nine contributing units.
		/// </summary>
		public void CalcC001()
		{
			for (int side = 0; side < battleDivision.Count; side++)
			{
				ulong value = 0;
				ulong d = 0;
				for (int ii = 0; ii < battleDivision[side].unit.Length; ii++)
				{
					if (battleDivision[side].CheckUnit(ii) && battleDivision[side].unit[ii].battle.CalcC001 > 0)
					{
						value = value == 0 ? (ulong)((100) - battleDivision[side].unit[ii].battle.CalcC001) : value * (ulong)((100) - battleDivision[side].unit[ii].battle.CalcC001);
						d = d == 0 ? 1 : d * 100;
					}
				}
				// slv進化後は自動変換で0になる
				double v = d == 0 ? 0 : ((d * 100d) - value) / (double)d;
				// The result goes to every occupied slot, including units whose own CalcC001 is 0;
				// with no contributors it is 0.
				for (int ii = 0; ii < battleDivision[side].divs.Length; ii++)
				{
					if (!battleDivision[side].CheckUnit(ii)) continue;
					battleDivision[side].unit[ii].battle.CalcC001_2 = v;
				}
			}
		}
		#endregion
		#region 孤立無援
		// 陣形兵科が無い場合でも動かす必要あり
		public void CalcE003()
		{
			for (int side = 0; side < battleDivision.Count; side++)
			{
				ulong value = 0;
				ulong d = 0;
				for (int ii = 0; ii < battleDivision[side].unit.Length; ii++)
				{
					if (battleDivision[side].CheckUnit(ii) && battleDivision[side].unit[ii].battle.CalcE003 > 0)
					{
						value = value == 0 ? (ulong)((100) - battleDivision[side].unit[ii].battle.CalcE003) : value * (ulong)((100) - battleDivision[side].unit[ii].battle.CalcE003);
						d = d == 0 ? 1 : d * 100;
					}
				}
				// slv進化後は自動変換で0になる
				double v = d == 0 ? 0 : ((d * 100d) - value) / (double)d;
				for (int ii = 0; ii < battleDivision[side].divs.Length; ii++)
				{
					if (!battleDivision[side].CheckUnit(ii)) continue;
					battleDivision[side].unit[ii].battle.CalcE003_2 = v;
				}
			}
		}
		#endregion

		public void CalcE004()
		{
			for (int side = 0; side < battleDivision.Count; side++)
			{
				// The division-level CalcE004 is reset to 0 before the per-unit combination, which
				// matches CalcC001 and is written to CalcE004_2.
				battleDivision[side].battle.CalcE004 = 0;
				ulong value = 0;
				ulong d = 0;
				for (int ii = 0; ii < battleDivision[side].unit.Length; ii++)
				{
					if (battleDivision[side].CheckUnit(ii) && battleDivision[side].unit[ii].battle.CalcE004 > 0)
					{
						value = value == 0 ? (ulong)((100) - battleDivision[side].unit[ii].battle.CalcE004) : value * (ulong)((100) - battleDivision[side].unit[ii].battle.CalcE004);
						d = d == 0 ? 1 : d * 100;
					}
				}
				double v = d == 0 ? 0 : ((d * 100d) - value) / (double)d;
				for (int ii = 0; ii < battleDivision[side].divs.Length; ii++)
				{
					if (!battleDivision[side].CheckUnit(ii)) continue;
					battleDivision[side].unit[ii].battle.CalcE004_2 = v;
				}
			}
		}
	}
}
