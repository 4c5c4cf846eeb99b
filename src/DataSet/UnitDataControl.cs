using UnityEngine;
using System;
using System.Collections.Generic;

namespace DataSet
{
	/// <summary>
	/// 全ユニットの保持 (player: 自軍の全武将、enemy: 今回の敵師団の武将)
	/// DivisionData.divs はこのリストの UnitData.index を指す。
	/// </summary>
	[Serializable]
	public class UnitDataControl
	{
		[SerializeField]
		private List<UnitData> _player;
		[SerializeField]
		private List<UnitData> _enemy;

		// コンストラクタ
		public UnitDataControl()
		{
			_player = new List<UnitData>();
			_enemy = new List<UnitData>();
		}

		public List<UnitData> player
		{
			get { return _player = _player == null ? new List<UnitData>() : _player; }
		}
		public List<UnitData> enemy
		{
			get { return _enemy = _enemy == null ? new List<UnitData>() : _enemy; }
		}

		/// <summary>
		/// ロード後、マスターデータ(UnitDataSet)の変更をユニットに反映する。
		/// Units whose id is no longer in the table keep their saved master data.
		/// </summary>
		public void UpdateSet()
		{
			List<UnitDataSet> sets = GameDatas.Instance.userData.UnitDataSet;
			if (sets == null) return;
			foreach (UnitData u in player)
			{
				UnitDataSet s = sets.Find(a => a.id == u.id);
				if (s != null)
				{
					u.UpdateSet(s);
				}
			}
		}

		/// <summary>
		/// ロード後、保存されていないスキル実体を保存リストから作り直す。
		/// </summary>
		public void RestoreSkills()
		{
			foreach (UnitData u in player)
			{
				u.skills.SetSkills(u);
			}
			foreach (UnitData u in enemy)
			{
				u.skills.SetSkills(u);
			}
		}

		/// <summary>
		/// 戦闘開始時兵力は保存されないので、ロード後に未設定(INITBATTLEHP)へ戻す。
		/// </summary>
		public void InitBattleHP()
		{
			foreach (UnitData u in player)
			{
				u.ClearBattleHP();
			}
			foreach (UnitData u in enemy)
			{
				u.ClearBattleHP();
			}
		}

		/// <summary>
		/// 雇用中の全武将の治療費
		/// </summary>
		public int GetHealthCost(float per)
		{
			int count = 0;
			foreach (UnitData u in player)
			{
				if (u.Employ)
				{
					count += u.GetHealthCost(per);
				}
			}
			return count;
		}

		/// <summary>
		/// ターン終了: 非戦行動の待機ターンを1つ進める (0 で行動可能に戻る)。
		/// </summary>
		public void TurnEnd()
		{
			foreach (UnitData u in player)
			{
				if (u.standby > 0)
				{
					u.standby--;
				}
			}
		}

		/// <summary>
		/// イベント戦闘勝利時: 倒れた武将を兵力1で復帰させる。
		/// </summary>
		public void EventBattleHP1()
		{
			foreach (UnitData u in player)
			{
				if (u.Employ && u.DEATH)
				{
					u.hp.SetNow1();
				}
			}
		}

		/// <summary>
		/// 転属: 兵舎・野営地から離れた武将(barrack 2以上)を師団から外す。
		/// </summary>
		public void Transfers()
		{
			foreach (UnitData u in player)
			{
				if (u.barrack != (int)HDDataSetDef.barrackIndex.barrack && u.barrack != (int)HDDataSetDef.barrackIndex.camp && u.division != HDDataSetDef.NONDIVISION)
				{
					GameDatas.Instance.userData.Divisions.RemovePlayerUnit(u);
				}
			}
		}
	}
}
