/*
 * Works out post-battle rewards (medals, ingots, automatic ingot sales, unit pay) and builds the
 * tag strings that script the battle display. Tag* methods return new tags or encoded strings.
 * Set* methods append to the shared tags list, and the refresh helpers clear it first. forceOld,
 * barrierOld, wallsOld and differenceOld keep the last reported values, so the next report can be
 * skipped when nothing changed or forced with sw. battleDivision[0] is read as the player side and
 * battleDivision[1] as the enemy side throughout, so most code assumes exactly two divisions.
 */
using DataSet;
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BattleSystem
{
	public partial class BattleCalc : MonoBehaviour 
	{
		#region 報酬と飛翔章プロット
		
		/// <summary>
		/// 勲章の適用条件判定 結果の勲章ID名リストを返す
		/// </summary>
		/// <returns>The medallion.</returns>
		public List<string> CheckMedallion()
		{
			// One possible medal draw, taken when the Sqrt of (difficulty + 1) * 2.5 is at least a
			// random value between MINMEDALLIONRATE and MAXMEDALLIONRATE. Higher difficulty raises
			// the chance.
			var crushCount = ((double)(gamedata.difficulty+1) * 2.5).Sqrt() >= UnityEngine.Random.Range(HDDataSetDef.MINMEDALLIONRATE,HDDataSetDef.MAXMEDALLIONRATE) ? 1 : 0;
			// Event battles add two more draws from the same first pool, except on the missions
			// that SetFreeBattle lists.
			var KaraMedalCount = gamedata.eventBattle && !SetFreeBattle() ? 2 : 0;
			// Sets the number of 50% chances in the second pool: CalcR003 / 100 plus the Sqrt of
			// the two difficulty values added together, cast to int.
			var medalCount = battleDivision[0].battle.CalcR003/100 + (int)((double)(gamedata.difficulty + gamedata.difficulty2)).Sqrt();

			var retIDlist = new List<string>();

			// The two draw counts are merged here, so the first pool gets up to three picks in
			// total.
			crushCount = crushCount + KaraMedalCount;
			// Picks are made with replacement, so the same id can appear more than once. An empty
			// pool gives no picks at all.
			var medallion = CheckMedallionList0();
			if(medallion.Count > 0){
				for(var i=0;i<crushCount;i++){
					retIDlist.Add(medallion[UnityEngine.Random.Range(0,medallion.Count)].id);
				}
			}

			medallion = CheckMedallionList();
			if(medallion.Count > 0){
				for(var i=0;i<medalCount;i++){
					// Random.Range(0,100) returns 0–99, so each of the medalCount tries succeeds
					// with half odds.
					if(UnityEngine.Random.Range(0,100) < 50){
						retIDlist.Add(medallion[UnityEngine.Random.Range(0,medallion.Count)].id);
					}
				}
			}

			// Each awarded id that is found in itemDatas adds one to the force's medal count, at
			// the medalData index whose name matches the item. It also adds one to the item's max.
			// Ids that are not found are still returned.
			foreach(var list in retIDlist){
				var bbb =list;
			    var item = GameDatas.Instance.userData.itemDatas.Find(a => a.id == bbb);
				if(item != null){
					var medalNo = GameDatas.Instance.userData.medalData.FindIndex(a => a.name == item.name);
					GameDatas.Instance.userData.forceData.medals[medalNo]  += 1;
					item.max = item.max + 1;
				}
			}
			
			return retIDlist;
		}

		/// <summary>
		/// Returns true only for the mission ids yx01 to yx23. CheckMedallion uses this to withhold
		/// the event-battle bonus draws.
		/// </summary>
		private bool SetFreeBattle(){
			var ret = false;
			switch (GameDatas.Instance.userData.gameData.mission) {
			case "yx01":
			case "yx02":
			case "yx03":
			case "yx04":
			case "yx05":
			case "yx06":
			case "yx07":
			case "yx08":
			case "yx09":
			case "yx10":
			case "yx11":
			case "yx12":
			case "yx13":
			case "yx14":
			case "yx15":
			case "yx16":
			case "yx17":
			case "yx18":
			case "yx19":
			case "yx20":
			case "yx21":
			case "yx22":
			case "yx23":
				ret = true;
				break;
			default:
				break;
			}
			
			return ret;
		}

		/// <summary>
		/// 防具の生成IDに変換
		/// </summary>
		/// <returns>The item11 I.</returns>
		/// <param name="rareNo">Rare no.</param>
		public string MakeItem11ID(int rareNo){
			// Category 11 is the same equipType id that AutoSale filters on when selling.
			var itemDrop = new ItemDrop();
			return itemDrop.MakeItemID(11,rareNo);
		}

		/// <summary>
		/// インゴットの生成IDに変換
		/// </summary>
		/// <returns>The ingot ID.</returns>
		/// <param name="rareNo">Rare no.</param>
		public string MakeIngot(int rareNo){
			var itemDrop = new ItemDrop();
			return itemDrop.MakeIngotID(rareNo);
		}

		/// <summary>
		/// 潰れ経費をチェックしドロップ分のリストを返す
		/// </summary>
		/// <returns>The crush money.</returns>
		public System.Collections.Generic.List<string> CheckCrushMoney(){
			// Holds one counter per rarity tier, all starting at 0.
			var rarecount = HDDataSetDef.SetInitialize(HDDataSetDef.ITEMRARECOUNT,0);
			var retIDlist = new List<string>();

			for(var i=0;i<HDDataSetDef.ITEMRARECOUNT;i++){
				// Tier i gets CalcR004[i] tries. Each try succeeds when REMCRUSHMONEYRATE[i] is
				// greater than a roll of 0–99. A rate of 30 therefore succeeds on 30 of the 100
				// rolls.
				for(var prob=0;prob<battleDivision[0].battle.CalcR004[i];prob++){
					if(HDDataSetDef.REMCRUSHMONEYRATE[i] > UnityEngine.Random.Range(0,100)){
						rarecount[i]++;
					}
				}
			}
			
			for(var i=0;i<HDDataSetDef.ITEMRARECOUNT;i++){
				for(var j=0;j<rarecount[i];j++){
					// Tiers are counted from 0 here, but ingot rarities start at 1. Two successes
					// in tier 0 give two rarity-1 ingot ids.
					retIDlist.Add(MakeIngot(i + 1));
				}
			}
			
			foreach(var key in retIDlist){
				var k = key;

				var itemsingot = GameDatas.Instance.userData.itemDatas.Find(a => a.id == k);
				if(itemsingot != null){
					// A max of -1 is handled on its own: the first ingot sets it to 1 and opens
					// that rarity rank through OpenRankItems. Any later ingot just adds one.
					if(itemsingot.max == -1){
						itemsingot.max = 1;
						ItemDrop.OpenRankItems(itemsingot.rare);
					} else {
						itemsingot.max = itemsingot.max + 1;
					}
				}
			}
			return retIDlist;
		}

		/// <summary>
		/// Sells every id whose item has equipType 11 for a quarter of its price, truncated at each
		/// item. The sum is added to whatever saleIngot already holds, and that whole total is
		/// halved. Two items priced 100 give 25 + 25 = 50, then 25, which is credited to resource
		/// 3.
		/// </summary>
		public void AutoSale(List<string> retlst){
			var force = GameDatas.Instance.userData.forceData;


			foreach(var key in retlst){
				var k = key;
				var itemKey =  GameDatas.Instance.userData.itemDatas.Find(a => a.id == k && a.equipType.id == 11);
				if(itemKey != null){
					saleIngot  += (int)((float)itemKey.price / 4f);
				}
			}
			saleIngot = (int)((float)saleIngot / 2f);
			force.resource[3].now += saleIngot;
		}
		#endregion
		
		#region エピソード検索報酬
		/// <summary>
		/// Returns five entries. Entries 0–3 are the amounts taken from each resource kind, and
		/// entry 4 is set to 1 when some unit could not be paid.
		/// </summary>
		public List<int> TotalPayment()
		{
			var retlst = new List<int>{0,0,0,0,0};
			var force = GameDatas.Instance.userData.forceData;
			for(int i = 0; i < battleDivision[0].divs.Length; i++){
				if(battleDivision[0].CheckUnit(i)){
					UnitData unitView = battleDivision[0].unit[i];
					// Each present unit's cost comes from Payment with the division's CalcR005.
					var pay = unitView.Payment(battleDivision[0].battle.CalcR005);
					// A unit is paid first from its own resource kind (unitView.pay). If that
					// would go below zero, the cost comes from resource 3. If resource 3 cannot
					// cover it either, the unit loses 15 loyalty. For example, own stock 30, cost
					// 50 and resource 3 at 80 leaves resource 3 at 30 and adds 50 to entry 3.
					if (force.resource[unitView.pay].now - pay >= 0)
					{
						force.resource[unitView.pay].now -= pay;
						retlst[unitView.pay] += pay;
					}
					else if (force.resource[3].now - pay >= 0)
					{
						force.resource[3].now -= pay;
						retlst[3] += pay;
					}
					else
					{
						unitView.loyalty -= 15;
						retlst[4] = 1;
					}
				}
			}
			return retlst;
		}
		#endregion

		#region バトル報酬

		/// <summary>
		/// Covers several divisions at half cost. SkillR005ExecCalc runs for each division before
		/// its units read CalcR005.
		/// </summary>
		public List<int> TotalPayment(List<DivisionData> divisions)
		{
			var retlst = new List<int>{0,0,0,0,0};
			var force = GameDatas.Instance.userData.forceData;
			
			for(var t=0;t < divisions.Count;t++){
				divisions[t].SkillR005ExecCalc();
				
				for(var i=0;i < divisions[t].divs.Length;i++){
					if(divisions[t].CheckUnit(i)){
						UnitData unitView = divisions[t].unit[i];
						// The cost is halved and truncated, so a Payment of 45 charges 22.
						var pay = (int)((float)unitView.Payment(divisions[t].battle.CalcR005) / 2f);
						if (force.resource[unitView.pay].now - pay >= 0){
							force.resource[unitView.pay].now -= pay;
							retlst[unitView.pay] += pay;
						} else if (force.resource[3].now - pay >= 0){
							force.resource[3].now -= pay;
							retlst[3] += pay;
						} else{
							Debug.Log("士気減少："+(unitView.loyalty - pay)+ "= 士気値:"+unitView.loyalty +" - 報酬値："+pay);
							// Unlike the single-division overload, loyalty drops by the unpaid
							// amount, not by a fixed 15.
							unitView.loyalty -= pay;
							retlst[4] = 1;
						}
					}
				}
			}
			
			return retlst;
		}
		#endregion

		/// <summary>
		/// reward must hold at least six entries. Entries 0–3 are encoded as rewards and entries
		/// 4–5 as totals. The five-entry list from TotalPayment is not long enough on its own.
		/// </summary>
		public string SetFinalResult(List<int> reward)
		{

			var code = new FinalResultCode();
			code.reward.Add(reward[0]);
			code.reward.Add(reward[1]);
			code.reward.Add(reward[2]);
			code.reward.Add(reward[3]);
			code.totals.Add(reward[4]);
			code.totals.Add(reward[5]);


			return code.Encode();
		}


		public void SetTagMake()		    { tags.AddRange( TagMake()       ); }
		public void SetTagRegist()		    { tags.AddRange( TagRegist()     ); }
		/// <summary>
		/// Arguments are evaluated left to right. TagDifference therefore gets the previous
		/// differenceOld, then the new difference, which is stored in differenceOld in the same
		/// step.
		/// </summary>
		public void SetTagDifference()	    { tags.AddRange( TagDifference(differenceOld, differenceOld = (double)GameDatas.Instance.userData.Divisions.GetDifference(battleDivision[0],battleDivision[1]), -1) ); }

		/// <summary>
		/// 軍事力増減の処理
		/// </summary>
		/// <param name="pwd">Pwd.</param>
		/// <param name="sw">If set to <c>true</c> sw.</param>
		public void SetTagForce(int pwd, bool sw = false)
		{
			// Runs first so that CalcO001 and CalcO002 are current before their difference is
			// passed to TagForce.
			TacticsO001O004ExecCalc();
			int xForceNow;
			// pwd picks the side: 0 is the player, 1 is the enemy, 2 is both. A tag is made only
			// when force changed since the last report or sw forces one. forceOld is updated
			// inside the argument list, the same way as differenceOld.
			switch(pwd){ 
			case 0:
				if(forceOld[0] != battleDivision[0].force || sw){
					xForceNow = battleDivision[0].force;
					tags.AddRange( TagForce(0, forceOld[0] , forceOld[0] = xForceNow , -1,battleDivision[0].battle.CalcO002-battleDivision[0].battle.CalcO001) );
				}
				break;
			case 1:
				if(forceOld[1] != battleDivision[1].force || sw){
					xForceNow = battleDivision[1].force;
					tags.AddRange( TagForce(1, forceOld[1] , forceOld[1] = xForceNow , -1,battleDivision[1].battle.CalcO002-battleDivision[1].battle.CalcO001) );
				}
				break;
			case 2:
				if(forceOld[0] != battleDivision[0].force || sw){
					xForceNow = battleDivision[0].force;
					tags.AddRange( TagForce(0, forceOld[0] , forceOld[0] = xForceNow , -1,battleDivision[0].battle.CalcO002-battleDivision[0].battle.CalcO001) );
				}
				if(forceOld[1] != battleDivision[1].force || sw){
					xForceNow = battleDivision[1].force;
					tags.AddRange( TagForce(1, forceOld[1] , forceOld[1] =xForceNow , -1 , battleDivision[1].battle.CalcO002-battleDivision[1].battle.CalcO001) );
				}
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// 軍事力(硬直)増減の処理
		/// </summary>
		public void SetTagForceEncount(int pwd, bool sw = false)
		{
			// Always emits a tag. The old and new values are both the current force, and forceOld
			// is left alone, so a later SetTagForce still compares against the earlier value.
			TacticsO001O004ExecCalc();
			switch(pwd){ 
			case 0:
				tags.AddRange( TagForce(0, battleDivision[0].force, battleDivision[0].force, -1, battleDivision[0].battle.CalcO002-battleDivision[0].battle.CalcO001) );
				break;
			case 1:
				tags.AddRange( TagForce(1, battleDivision[1].force , battleDivision[1].force, -1, battleDivision[1].battle.CalcO002-battleDivision[1].battle.CalcO001) );
				break;
			case 2:
				tags.AddRange( TagForce(0, battleDivision[0].force, battleDivision[0].force, -1,battleDivision[0].battle.CalcO002-battleDivision[0].battle.CalcO001) );
				tags.AddRange( TagForce(1, battleDivision[1].force , battleDivision[1].force, -1,battleDivision[1].battle.CalcO002-battleDivision[1].battle.CalcO001) );
				break;
			default:
				break;
			}
		}
		
		/// <summary>
		/// 飛翔章増減の処理
		/// </summary>
		public void SetTagBarrier(int pwd, bool sw = false)
		{
			switch(pwd){
			case 0:
				// A barrier tag is also forced whenever a tactic has set tacticsBarrier, even when
				// the barrier value did not change.
				if(barrierOld[0] != battleDivision[0].barrier || sw || !string.IsNullOrEmpty(battleDivision[0].battle.tacticsBarrier)){
					tags.AddRange( TagBarrier(0, barrierOld[0] , barrierOld[0] =battleDivision[0].barrier,  -1 , battleDivision[0].battle.tacticsBarrier) );
				}
				break;
			case 1:
				if(barrierOld[1] != battleDivision[1].barrier || sw || !string.IsNullOrEmpty(battleDivision[1].battle.tacticsBarrier)){
					tags.AddRange( TagBarrier(1, barrierOld[1] , barrierOld[1] =battleDivision[1].barrier,  -1 , battleDivision[1].battle.tacticsBarrier) );
				}
				break;

			case 2:
				if(barrierOld[0] != battleDivision[0].barrier || sw || !string.IsNullOrEmpty(battleDivision[0].battle.tacticsBarrier)){
					tags.AddRange( TagBarrier(0, barrierOld[0] , barrierOld[0] =battleDivision[0].barrier,  -1 , battleDivision[0].battle.tacticsBarrier) );
				}
				if(barrierOld[1] != battleDivision[1].barrier || sw || !string.IsNullOrEmpty(battleDivision[1].battle.tacticsBarrier)){
					tags.AddRange( TagBarrier(1, barrierOld[1] , barrierOld[1] =battleDivision[1].barrier,  -1 , battleDivision[1].battle.tacticsBarrier) );
				}
				break;

			default:
				break;
			}
		}

		/// <summary>
		/// 防壁増減の処理
		/// </summary>
		public void SetTagWalls(int pwd, bool sw = false)
		{
			switch(pwd){
			case 0:
				// Same rule as SetTagBarrier, using wall, wallsOld and tacticsWall.
				if(wallsOld[0] != battleDivision[0].wall || sw || !string.IsNullOrEmpty(battleDivision[0].battle.tacticsWall)){
					tags.AddRange( TagWalls(0, wallsOld[0] , wallsOld[0] = battleDivision[0].wall,  -1 , battleDivision[0].battle.tacticsWall) );
				}
				break;
			case 1:
				if(wallsOld[1] != battleDivision[1].wall || sw || !string.IsNullOrEmpty(battleDivision[1].battle.tacticsWall)){
					tags.AddRange( TagWalls(1, wallsOld[1] , wallsOld[1] = battleDivision[1].wall,  -1 , battleDivision[1].battle.tacticsWall) );
				}
				break;
			case 2:
				if(wallsOld[0] != battleDivision[0].wall || sw || !string.IsNullOrEmpty(battleDivision[0].battle.tacticsWall)){
					tags.AddRange( TagWalls(0, wallsOld[0] , wallsOld[0] = battleDivision[0].wall,  -1 , battleDivision[0].battle.tacticsWall) );
				}
				if(wallsOld[1] != battleDivision[1].wall || sw || !string.IsNullOrEmpty(battleDivision[1].battle.tacticsWall)){
					tags.AddRange( TagWalls(1, wallsOld[1] , wallsOld[1] = battleDivision[1].wall,  -1 , battleDivision[1].battle.tacticsWall) );
				}
				break;

			default:
				break;
			}
		}

		/// <summary>
		/// An empty tactic name gives a zero-cost tag flagged true. Otherwise the cost comes from
		/// tacticsData at the tactic's index, divided by 100.
		/// </summary>
		public void SetTagTactics(int pwd)
		{
			switch(pwd){
			case 0:
				if(battleDivision[0].tactics.name == string.Empty){
					tags.AddRange( TagTactics(0,0,string.Empty,true) );
				} else {
					tags.AddRange( TagTactics(0, (tacticsData[battleDivision[0].tactics.index].cost/100), battleDivision[0].tactics.name) );
				}
				break;
			case 1:
				if(battleDivision[1].tactics.name == string.Empty){
					tags.AddRange( TagTactics(1,0,string.Empty,true) );
				} else {
					tags.AddRange( TagTactics(1, (tacticsData[battleDivision[1].tactics.index].cost/100), battleDivision[1].tactics.name , battleDivision[1].tactics.name == string.Empty ? true : false) );
				}
				break;
			case 2:
				if(battleDivision[0].tactics.name == string.Empty){
					tags.AddRange( TagTactics(0,0,string.Empty,true) );
				} else {
					tags.AddRange( TagTactics(0, (tacticsData[battleDivision[0].tactics.index].cost/100), battleDivision[0].tactics.name) );
				}
				if(battleDivision[1].tactics.name == string.Empty){
					tags.AddRange( TagTactics(1,0,string.Empty,true) );
				} else {
					tags.AddRange( TagTactics(1, (tacticsData[battleDivision[1].tactics.index].cost/100), battleDivision[1].tactics.name , battleDivision[1].tactics.name == string.Empty ? true : false) );
				}
				break;
			default:
				break;
			}
		}
		
		/// <summary>
		/// 部隊ごとのTAG作成を返す
		/// </summary>
		/// <returns>The make.</returns>
		public List<string> TagMake()
		{
			var target = new List<int>();
			var s = new List<string>();
			
			// Each side's target is worked out from the opposing side's target. The target list
			// has only two entries, so the loop below needs at most two divisions.
			target.Add ( battleDivision[0].GetTarget( battleDivision[1].target ) );
			target.Add ( battleDivision[1].GetTarget( battleDivision[0].target ) );

			Player2EnemyTarget = target[1];
			Enemy2PlayerTarget = target[0];
			
			for(var i=0;i < battleDivision.Count;i++){
				s.AddRange ( battleDivision[i].TagMake(target[i],shift[i]) );
			}
			return s;
		}

		/// <summary>
		/// 敵の国旗情報を統合文字列で返す
		/// </summary>
		/// <returns>The enemy flags.</returns>
		/// <param name="dominion">Dominion.</param>
		private string GetEnemyFlags(int dominion){
			// Dominions above 13 fall back to flag00. Others are padded to two digits, so 5 gives
			// ui_icon_flag05.
			return dominion > 13 ? "ui_icon_flag00" : "ui_icon_flag" + dominion.ToString("00");
		}
		
		/// <summary>
		/// 戦闘内容を返す
		/// </summary>
		/// <returns>The regist.</returns>
		public List<string> TagRegist()
		{
			var code = new RegistCode ();		

			var fieldNum = gamedata.battleField;
			var gFd = fieldMap.geographData[fieldNum];
			var efs = gFd.effect;
			var s = new List<string>();

			// result[1] == 1 marks an encounter battle, which adds flags and the encounter scripts
			// of both sides.
			code.encount = gamedata.result[1] == 1 ? true : false;
			if (code.encount)
			{
				code.flag[0] = "ui_icon_flag01";
				code.flag[1] = GetEnemyFlags(battleDivision[1].enemyDivision.dominion);

				var sc = new List<string>();
				var sn = new List<int>();
				
				for(int i = 0; i < 2; i++)
				{
					// sn is passed by ref, so the numbers from both divisions collect in one list,
					// in step with the script lines.
					sc.AddRange( battleDivision[i].GetEncountScript( ref sn ) );
				}
				
				code.script = sc.ToArray();
				code.num = sn.ToArray();
			}
			
			code.name.pDivi = battleDivision[0].unique;
			code.name.eDivi = battleDivision[1].unique;
			code.name.garrison =  gFd.name;
			
			// HDDataSetDef.NULL means the enemy has no own background or music. The field's first
			// image and GetBGM are used instead.
			code.scenery = battleDivision[1].enemyDivision.bg == HDDataSetDef.NULL ? gFd.image[0] : battleDivision[1].enemyDivision.bg;
			code.music = battleDivision[1].enemyDivision.bgm == HDDataSetDef.NULL ? GetBGM() : "bgm/" + battleDivision[1].enemyDivision.bgm  ;
			code.sound = GetSound(battleDivision);
			// Gives -1 when neither shift is set, 2 when both are at least 1, and 0 when only the
			// player's is. Any other case gives 1, for example shifts 0 and 1.
			code.surprise = shift[0] == 0 && shift[1] == 0 ? -1 : shift[0] >= 1 && shift[1] >= 1 ? 2 : shift[0] >= 1 && shift[1] == 0 ? 0 : 1;
			
			for(int i = 0; i < efs.Length; i++){
				// Zero effects are left out, so ground only lists the field effects that are
				// active, keyed by their STREFFECT name.
				if(efs[i] == 0) continue;
				code.ground.Add(HDDataSetDef.STREFFECT[i],efs[i]);
			}
			s.Add(code.Encode ());
			
			return s;
		}

		/// <summary>
		/// 戦闘SE音を判定して返す
		/// </summary>
		/// <returns>The sound.</returns>
		/// <param name="dv">Dv.</param>
		private string GetSound(List<DivisionData> dv){
			var hiCount = 0;
			var ret = "se/SE0013_sandboxstep";
			for(var i = 0; i < dv.Count; i++){
				for(var j = 0; j < dv[i].divs.Length; j++){
					if(dv[i].CheckUnit(j)){
						// Adds up how many times 飛 appears in the tribe of each present unit, on
						// both sides.
						hiCount +=	dv[i].unit[j].tribe.NTCountStr("飛");
					}
				}
			}
			// More than seven, for example eight, switches to the attack sound. Seven or fewer
			// keep the step sound.
			if(hiCount > 7){
				ret = "se/SE0014_attackaction_sfx";
			}
			return ret;
		}
		
		/// <summary>
		/// 戦闘BGMを判定して返す
		/// </summary>
		/// <returns>The BGM.</returns>
		private string GetBGM(){
			string ret = HDDataSetDef.STRTAGNONBGM;
			
			// Once Flags[80] is above 27, time 0 plays bgm49 and any other time plays bgm16. Below
			// that, only time 1 plays bgm16, and every other time keeps STRTAGNONBGM.
			if(GameDatas.Instance.userData.Flags[80] > 27){
				if(GameDatas.Instance.userData.gameData.weekTime.time == 0){
					ret = "bgm/td13_bgm49";
				} else {
					ret = "bgm/td13_bgm16";
				}
			} else {
				if(GameDatas.Instance.userData.gameData.weekTime.time == 1){
					ret = "bgm/td13_bgm16";
				}
			}
			
			return ret;
		}
		#region　被弾エフェクトと異常状態表示の処理

		/// <summary>
		/// 更新時のダメージエフェクト表示
		/// </summary>
		/// <returns>The refresh defens.</returns>
		/// <param name="cin">If set to <c>true</c> cin.</param>
		/// <param name="display">Display.</param>
		public List<string> TagDefensAll(bool cin=false,List<int> display = null)
		{
			var s = new List<string>();
			for(var i=0;i<battleDivision.Count;i++){
				for(var j=0;j<battleDivision[i].unit.Length;j++){
					if(battleDivision[i].CheckUnit(j)){
						var offset = battleDivision[i].unit[j].battle.BattleDamages; 
						var ailmentCount = battleDivision[i].unit[j].skills.skills.GetAilment();
						// When no damage was recorded for a living unit, the damage is taken as
						// the HP lost since the unitPre snapshot. Going from 120 to 90 gives 30.
						if(offset == 0){
							Debug.Log("["+i+"."+j+"]ダメージ処理 0:"+offset);
							// 受けたダメージを計算
							if(!battleDivision[i].unit[j].DEATH ) {
								offset = unitPre[i].unit[j].HP - battleDivision[i].unit[j].HP;
							}
						}
						// A heal with zero damage still makes a defend tag. cure is cleared here
						// so it is reported only once.
						if(offset != 0 || battleDivision[i].unit[j].battle.cure){
							Debug.Log("["+i+"."+j+"]ダメージ処理 !0:"+offset);
							s.AddRange(TagDefend(cin,i,j,new List<int>{offset},display));
							battleDivision[i].unit[j].battle.cure = false;
						}
						
						// A unit with no damage but an ailment gets an ailment-only tag, and only
						// while cut-ins are on.
						if(offset == 0 && cin && battleDivision[i].unit[j].battle.Ailment){
							Debug.Log("["+i+"."+j+"]異常付与のみ");
							s.AddRange(TagDefendAilment(cin,i,j,new List<int>{offset},display));
						}
					}
				}
			}
			return s;
		}
		#endregion

		public string TagGetItem(List<string> items){
			var code = new GetItemCode();
			code.gets = AggregateItems(items);
			return code.Encode();
		}
		
		/// <summary>
		/// アイテムIDリストを処理して連想配列を返す
		/// </summary>
		/// <returns>The items.</returns>
		/// <param name="id">Identifier.</param>
		private Dictionary<string,int> AggregateItems(List<string> id){
			var dic = new Dictionary<string, int>();
			Debug.Log("アイテム数："+id.Count);
			// Ids that are not in itemDatas are skipped.
			for (int i=0;i<id.Count;i++){
				var itemData = GameDatas.Instance.userData.itemDatas.Find(a => a.id == id[i]);
				bool isFind = false;
				if(itemData != null){
					string key;
					// The key is the two-digit equip type plus the item name. Items with the same
					// name but different types are counted apart, and several ids for the same
					// type and name share one count.
					key =itemData.equipType.id.ToString("00")+itemData.name;
					foreach (var k in dic.Keys) {
						if (k == key) {
							dic[k]++;
							Debug.Log(k+"加算："+dic[k]);
							isFind = true;
							break;
						}
					}
					if (!isFind) {
						dic.Add(key, 1);
						Debug.Log(key+"追加.");
					}
				}
			}
			
			return dic;
		}
		
		/// <summary>
		/// 勝敗によって所属部隊の生存、死亡隊の画像を返す
		/// </summary>
		/// <returns>The view unit.</returns>
		public string TagViewUnit()
		{
			var code = new ViewUnitOfBattleEnd ();
			Debug.Log ("gamedata.result[0]=" + gamedata.result [0]);
			// A negative result[0] is a player win, so the player's division is shown. Otherwise
			// the enemy's is shown.
			var div = gamedata.result [0] < 0 ? battleDivision [0] : battleDivision [1];
			string img = string.Empty, i2 = string.Empty, nm = string.Empty, sc = string.Empty;
			int r;
			// Random slots 0–5 are tried until a living unit is found. The chosen division needs
			// at least one living unit there, and winComm needs three entries.
			while (true) {
				r = UnityEngine.Random.Range (0, 6);
				if (div.CheckAlive (r)) {
					img = div.unit [r].image1 [0];
					nm = div.unit [r].title [0].name + div.unit [r].title [1].name; 
					i2 = div.unit [r].unique;
					sc = div.unit [r].winComm [UnityEngine.Random.Range (0, 3)];
					break;
				}
			}
			code.file = img;
			code.name.Add (i2);
			code.name.Add (nm);
			code.script = sc;

			return code.Encode ();
		}

		/// <summary>
		/// 戦闘終了時の部隊別情報
		/// </summary>
		/// <returns>The division result.</returns>
		public string TagDivisionResult()
		{
			var code = new ResultDivisionListCode ();
			
			code.number = gamedata.battling [0];
			
			// Six slots per side. An empty slot gives an empty string, and a dead unit's icon gets
			// a trailing *.
			for (var i = 0; i < 6; i++) {
				if (battleDivision [0].CheckUnit (i)) {
					code.playerIcon.Add (battleDivision [0].unit [i].unitDatas.image1 [4] + (battleDivision [0].unit [i].DEATH ? "*" : string.Empty));
				} else {
					code.playerIcon.Add (string.Empty);
				}
				if (battleDivision [1].CheckUnit (i)) {
					code.enemysIcon.Add (battleDivision [1].unit [i].unitDatas.image1 [4] + (battleDivision [1].unit [i].DEATH ? "*" : string.Empty));
				} else {
					code.enemysIcon.Add (string.Empty);
				}
			}
			var hp = battleDivision [0].GetDivsWisHPTotalHPMax ();
			code.hp.Add ((int)(float)hp [1]);
			code.hp.Add ((int)(float)hp [2]);
			// veteran is the HP the enemy lost, and damage is the HP the player lost.
			code.veteran = battleDivision [1].HPMAXALL - battleDivision [1].HPALL;
			code.damage = battleDivision [0].HPMAXALL - battleDivision [0].HPALL;
			// -1, -2 and -3 are the win grades, and 1, 2 and 3 are the loss grades. Any other
			// value reads as still fighting.
			code.resultText = gamedata.result [0] == -1 ? "完勝" : gamedata.result [0] == -2 ? "勝利" : gamedata.result [0] == -3 ? "勝略" : gamedata.result [0] == 1 ? "全滅" : gamedata.result [0] == 2 ? "敗北" : gamedata.result [0] == 3 ? "撤退" :"戦中";
			code.resultLog.Add(battleDivision[0].unique);
			code.resultLog.Add(battleDivision[1].unique);
			code.resultLog.Add(gamedata.baseName);
			return code.Encode ();
		}
		
		/// <summary>
		/// エンカウント終了時タグ
		/// </summary>
		/// <returns>The encount result.</returns>
		public List<string> TagEncountResult()
		{
			var s = new List<string>();
			var code = new EncountCode ();

			// The player's loss comes first and the enemy's second. TagResult uses the opposite
			// order.
			code.damages.Add (battleDivision [0].HPMAXALL - battleDivision [0].HPALL);	//自軍
			Debug.Log ("損害=" + (battleDivision [0].HPMAXALL - battleDivision [0].HPALL));
			code.damages.Add (battleDivision [1].HPMAXALL - battleDivision [1].HPALL);	//敵
			Debug.Log ("戦果=" + (battleDivision [1].HPMAXALL - battleDivision [1].HPALL));

			for (var i = 0; i < battleDivision.Count; i++) {
				for (var j = 0; j < battleDivision[i].unit.Length; j++) {
					if (battleDivision [i].CheckDeath (j)) {
						// A dead unit is encoded as side * 10 + slot, so enemy slot 3 gives 13.
						code.killed.Add (i * 10 + j);
					}
				}
			}
			
			code.result = gamedata.result [0];

			s.Add (code.Encode());
			
			// Any pending tags are dropped. The state tags are then rebuilt with sw true, so every
			// value is shown whether or not it changed.
			tags.Clear();
			SetTagDifference();
			SetTagForce(2,true);
			SetTagBarrier(2, true);
			SetTagWalls(2, true);
			s.AddRange (this.tags);
			s.Add ("wait");
			s.Add ("modal");
			// BV.SetWait(2.5f, true) gives the value placed after waitunlock.
			s.Add ("waitunlock " + BV.SetWait (2.5f,true));
			s.Add ("restore");
			s.Add ("wait");
			
			return s;
		}

		/// <summary>
		/// リザルト用タグ作成
		/// </summary>
		/// <returns>The result.</returns>
		/// <param name="exp">Exp.</param>
		/// <param name="gold">Gold.</param>
		/// <param name="sale">Sale.</param>
		/// <param name="pay">Pay.</param>
		/// <param name="vl">Vl.</param>
		public string TagResult(int exp,int gold,int sale, List<int> pay,List<int> vl)
		{
			var code = new ResultCode ();

			code.battles.Add (battleDivision [0].unique);
			code.battles.Add (battleDivision [1].unique);
			code.battles.Add (fieldMap.geographData [gamedata.battleField].name);

			// Uses the same sign rule as TagViewUnit: -2 for a player win, 2 for anything else.
			if (gamedata.result [0] < 0) {
				code.view = -2;
			} else {
				code.view = 2;
			}

			code.exp = exp;
			code.gold = gold;
			code.sale = sale;
			code.valor = vl [0];
			code.loyalty = vl [1];

			code.damages.Add (battleDivision [1].HPMAXALL - battleDivision [1].HPALL);
			code.damages.Add (battleDivision [0].HPMAXALL - battleDivision [0].HPALL);

			code.score.Add (score);
			// The second score is the sum of all force.result scores minus this battle's score.
			code.score.Add (force.result.Sum (a => a.score) - score);

			for (var i = 0; i < pay.Count; i++) {
				code.reward.Add (pay [i]);
			}

			return code.Encode ();
		}

		/// <summary>
		/// 各セット処理のタグをまとめて返す	被弾時の処理
		/// </summary>
		/// <param name="display">Display.</param>
		private void SetRefreshDefens(List<int> display)
		{
			// The tags are built before tags is cleared. The refresh sequence is added only when
			// at least one damage tag exists.
			var t = TagDefensAll(false,display);
			tags.Clear();
			if(t.Count > 0){
				tags.AddRange(t);
				SetRefreshTag();
			}
		}

		/// <summary>
		/// 上記とAIL-SETUPのセパレート参照
		/// </summary>
		/// <param name="cin">If set to <c>true</c> cin.</param>
		/// <param name="display">Display.</param>
		private void SetRefreshDefens(bool cin,List<int> display)
		{
			// Unlike the other overload, this one never adds the SetRefreshTag sequence. It leaves
			// only the damage and ailment tags.
			Debug.Log ("//カットインフラグ付き");
			var t = TagDefensAll(cin,display);
			tags.Clear();
			if(t.Count > 0){
				tags.AddRange(t);
			}
		}

		private void SetRefreshAttack()
		{
			var t = TagDefensAll();
			tags.Clear();
			if(t.Count > 0){
				tags.AddRange(t);
				SetRefreshTag();
			}
		}

		/// <summary>
		/// The state tags here add only the values that changed. The wait command uses pause or
		/// BV.waitTime, depending on BV.waitType.
		/// </summary>
		private void SetRefreshTag(){
			tags.Add ("wait");
			SetTagDifference();
			SetTagForce(2);
			SetTagBarrier(2);
			SetTagWalls(2);
			tags.Add("wait");
			tags.Add("modal");
			if(BV.waitType){
				tags.Add("waitunlock pause");
			} else {
				tags.Add("waitunlock " + BV.waitTime);
			}
			tags.Add("delete");
			// Runs last, after the barrier and wall tags have read tacticsBarrier and tacticsWall
			// for this refresh.
			battleDivision[0].battle.InitTacticsField ();
			battleDivision[1].battle.InitTacticsField ();
		}
		
		/// <summary>
		/// 最大ラウンド数をひとつ減らしてタグを返す共通
		/// </summary>
		/// <returns>The round up.</returns>
		public List<string> SetRoundUp()
		{
			var s = new List<string>();
			// The pre-decrement lowers battleRound before the tag is built, so a round of 5 is
			// stored and tagged as 4.
			s.AddRange(TagRound(--gamedata.battleRound));
			return s;
		}
		
		/// <summary>
		/// 共通backgroundに必要なセット
		/// </summary>
		/// <param name="cin">If set to <c>true</c> cin.</param>
		/// <param name="display">Display.</param>
		/// <param name="side">Side.</param>
		public void SetField(bool cin, List<int> display,int side)
		{
			var s = new List<string>();
			// Cut-ins are turned off whenever BV.viewCutin is false, whatever the caller passed.
			if(!BV.viewCutin){
				cin = false;
			}
			for(var i=0;i<battleDivision.Count;i++){
				var pow = 100;
				var div = battleDivision[i];
				
				// Only the division that GetTargetH101 names gets the H101 power. The other keeps
				// 100.
				if(GetTargetH101()==i){
					pow = GetPowerH101();
				}
				
				s.AddRange(TagField(i, div.battle.tacticsStatus[0],div.battle.tacticsStatus[1],div.battle.tacticsStatus[2],div.battle.tacticsStatus[3],pow,div.battle.cure,cin,div.battle.CalcK,display,side));
				// The tactic statuses are reset after each tag so they are reported only once.
				div.battle.TacticsStatusInit();
			}
			tags.AddRange(s);
		}
		
		/// <summary>
		/// Returns the field tags instead of adding them to tags. It never uses cut-ins and does
		/// not reset tactic statuses.
		/// </summary>
		public List<string> SetField()
		{
			var s = new List<string>();
			for(var i=0;i<battleDivision.Count;i++){
				var pow = 100;
				var div = battleDivision[i];
				Debug.Log("GetTargetH101()="+GetTargetH101());
				if (GetTargetH101() == i) {
					pow = GetPowerH101 ();
				}
				// A cure value of 1 is set back to 0 before the tag is built, so the tag carries 0
				// and not 1.
				if (div.battle.cure == 1) {
					div.battle.cure = 0;
				}
				
				s.AddRange(TagField(i, div.battle.tacticsStatus[0],div.battle.tacticsStatus[1],div.battle.tacticsStatus[2],div.battle.tacticsStatus[3],pow,div.battle.cure,false,div.battle.CalcK,null,-1));
			}
			
			
			return s;
		}
		
		public List<string> SetUpDate(bool cutin = false)
		{
			var s = new List<string>();
			for(var i=0;i<battleDivision.Count;i++){
				for(var j=0;j<battleDivision[i].unit.Length;j++){
					// Each present unit on both sides gets one update tag with its current HP,
					// stats and ailment.
					if(battleDivision[i].CheckUnit(j)){
						var unit = battleDivision[i].unit[j];
						s.AddRange(TagUpdate(i,j,unit.hp.now,unit.hp.max,unit.status.pow,unit.status.def,unit.status.spd,unit.status.wis,unit.skills.skills.GetAilment(),cutin,0.0f));
					}
				}
			}
			
			return s;
		}
		
		/// <summary>
		/// 戦術技デリートタグ
		/// </summary>
		/// <returns>The tactics delete.</returns>
		public List<string> TagTacticsDelete()
		{
			var s = new List<string>();
			s.Add("tactics powered=0 delete");
			s.Add("wait");
			return s;
		}
		
		/// <summary>
		/// 部隊詳細表示タグ
		/// </summary>
		/// <returns>The division info.</returns>
		public List<string> TagDivisionInfo()
		{
			var s = new List<string>();
			s.Add("clearDiviInfo");
			s.AddRange(TagMakeDiviInfo());
			// TagGeographic may return null, and in that case no terrain tags are added.
			var g = TagGeographic();
			if(g != null){
				s.AddRange(g);
			}
			s.Add("viewDiviInfo");
			// The pause stops the script until it is unlocked, then diviInfoEnd closes the panel.
			s.Add("waitunlock pause");
			s.Add("diviInfoEnd");
			s.Add("wait");
			
			return s;
		}
	}
}
