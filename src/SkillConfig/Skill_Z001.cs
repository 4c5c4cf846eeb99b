/*
 * Skill Z001 is a round-timed attack that picks a target in the opposing division and hands the
 * attack to the battle calculator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DataSet;
using BattleSystem;

namespace SkillConfig
{
	/// <summary>
	/// スキルインスタンスクラス
	/// </summary>
	[System.Serializable]
	[SkillClassSetup()]
	public class Skill_Z001 : SkillBase
	{
		public Skill_Z001():
			base()
		{
		}
		
		#region インスタンス毎の初期化処理
		override public void setInfo()
		{
			id			 = "Z001";
			type		 = SkillType.Passive9;
			mode 		 = SkillMode.Skill;
            name         = "攻撃";
            power        = 0;
			hierarchy    = Hierarchy;
			timing       = SkillTiming.ラウンド;
			comment      = "敵を攻撃する";
			count        = MAXCOUNT;
			dominion     = -1;
			index        = -1;
		}
		
		override public void LoadSet( object dat )
		{
			SkillBase d = (SkillBase)dat;
			
			power        = d.power;
			count        = d.count;
			dominion     = d.dominion;
			index        = d.index;
		}
		override public string GetTypeName()
		{
			return this.GetType().FullName;
		}
		#endregion
		
		public override List<string> execCalac()
		{
			if(execActive == true){
				// Refreshes btlCalc, because the target tables and the attack routine below are
				// read from it.
				GetBattleCalcObj();
				List<UnitData> toUnits;
				// This local hides the toDiv field. divTo in the next line still reads the field,
				// while the out result goes into the local.
				DivisionData toDiv;
				// The target table depends on divTo.dominions: 1 selects Player2EnemyTarget, and
				// any other value selects Enemy2PlayerTarget.
				int result = divFrom.SetSelectTarget( unitFrom.location, divTo, divTo.dominions == 1 ? btlCalc.Player2EnemyTarget : btlCalc.Enemy2PlayerTarget, out toDiv, out toUnits );
				// A result of -1 skips the attack. In that case, and when execActive is false,
				// null is returned rather than an empty list.
				if(result != -1){
					return btlCalc.SkillExecAttack( divFrom, toDiv, unitFrom, toUnits );
				}
			}
			return null;
		}
	}
}
