/*
 * Skill TCS100 raises its own division's first four tactics bonus entries to at least its power
 * when it is executed.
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
	public class Skill_TCS100 : SkillBase
	{
		public Skill_TCS100():
			base()
		{
		}
		
		#region インスタンス毎の初期化処理
		/// <summary>
		/// With the power of 0 set here, execCalac leaves non-negative entries unchanged until
		/// setBase or LoadSet supplies another value.
		/// </summary>
		override public void setInfo()
		{
			id			 = "TCS100";
			type		 = SkillType.Active;
			mode 		 = SkillMode.Skill;
			name         = "全種強化";
			power        = 0;
			hierarchy    = Hierarchy;
			timing       = SkillTiming.チャージ後即発動;
			comment      = "対象陣営の能力値を威力値分％分減少させる。";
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
		
		/// <summary>
		/// 戦術：計算部分
		/// </summary>
		public override List<string> execCalac()
		{
			List<string> ret = new List<string>();
			if(execActive == true){
				for(int i=0;i<4;i++){
					// Keeps the larger of the existing entry and power, so bonuses do not add up:
					// entries [5, 20, 0, 10] with power 10 become [10, 20, 10, 10].
					divFrom.battle.tacticsStatusPlus[i] = divFrom.battle.tacticsStatusPlus[i] < power ? power : divFrom.battle.tacticsStatusPlus[i];
				}
				// "Status" is returned only when the loop ran; an inactive skill returns an empty
				// list.
				ret.Add("Status");
			}
			return ret;
		}
	}
}
