/*
 * Builds one enemy division and its units in the shared GameDatas store from the first entry of
 * divisionDataSet, and looks up each slot's unit in unitDataSet. SetEnemyUnits reads the enemy
 * division list that SetEnemyDivision fills, so SetEnemyDivision must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using DG.Tweening;
using DataSet;

namespace BattleSystem
{
	/// <summary>
	/// ダミー隊＆ユニット生成機
	/// </summary>
	public class DummyUnits: MonoBehaviour 
	{
		public List<UnitDataSet> unitDataSet;
		public List<DivisionDataSet> divisionDataSet = new List<DivisionDataSet>();
		
		void Awake()
		{
		}
		
		/// <summary>
		/// 敵用隊生成
		/// </summary>
		private void SetEnemyDivision()
		{
			GameDatas.Instance.userData.Divisions.enemy.Clear ();
			Debug.Log ("divisionDataSet[0]="+divisionDataSet[0].unique+" leader="+divisionDataSet[0].leader);
			GameDatas.Instance.userData.Divisions.enemy.Add (new DivisionData(divisionDataSet[0]));
		}

		private void SetEnemyUnits()
		{
			GameDatas.Instance.userData.UnitData.enemy.Clear ();
			for (int div = 0; div < divisionDataSet[0].divs.Count; ++div)
			{
				int ud = unitDataSet.FindIndex(a => a.id == divisionDataSet[0].divs[div].id);
				// A slot whose id matches no unit is skipped, so location keeps the slot number
				// and the unit list can have gaps.
				if (ud == -1) { continue; }
				int[] iee = new int[]{divisionDataSet[0].divs[div].items[0], divisionDataSet[0].divs[div].items[1]};
				
				UnitData c = new UnitData(unitDataSet[ud]);
				c.unitDatas.Set(unitDataSet[ud]);
				c.division = 0;
				Debug.Log ("c.division="+c.division);
				c.location = div;
				c.SetEquip (0, iee[0]);
				c.SetEquip (1, iee[1]);
				c.SetExp (divisionDataSet[0].divs[div].level);
				// Battle stats depend on the enemy division at battling[1] and the player division
				// at battling[0]. After SetEnemyDivision the enemy list holds one entry, so
				// battling[1] must be 0.
				c.SetBattleStatusAll(GameDatas.Instance.userData.Divisions.enemy[GameDatas.Instance.userData.gameData.battling[1]],GameDatas.Instance.userData.Divisions.player[GameDatas.Instance.userData.gameData.battling[0]]);
				c.hp.Full();
				GameDatas.Instance.userData.UnitData.enemy.Add (c);
				Debug.Log ("[" + divisionDataSet[0].divs[div].id + "](" + ud + ")CreateEnemyUnitData.end = "+c.id+" /division="+c.division+" /location="+c.location);
			}
		}

		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start()
		{
		}
	}
}
