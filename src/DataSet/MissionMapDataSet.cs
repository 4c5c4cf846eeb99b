/*
 * Keeps the saved state of one stage: id, head flag, wall, corps array, dominion, material array,
 * occupation, condition and memo. No property clamps or replaces values. Getters return fields as
 * stored, and the array getters hand out the live arrays. Set and Clone both copy the two arrays,
 * so a copy can be edited without touching the source's arrays.
 */
using System;

using UnityEngine;

namespace DataSet
{
	/// --------------------------------------------------
	/// <summary>
	/// ミッションマップデータ
	/// </summary>
	/// <remarks>
	/// 各ステージの占領状況を保存する
	/// </remarks>
	/// --------------------------------------------------
	[Serializable]
	public class MissionMapDataSet : System.ICloneable
	{
		// Valiables
		
		[SerializeField]
		private int _id;
		[SerializeField]
		private bool _head;
		[SerializeField]
		private int _wall;
		[SerializeField]
		private int[] _corps;
		[SerializeField]
		private int _dominion;
		[SerializeField]
		private int[] _material;
		[SerializeField]
		private int _occupation;
		[SerializeField]
		private int _condition;
		[SerializeField]
		private string _memo;

		// ------------------------------------------------
		// Constructor
		// ------------------------------------------------
		public MissionMapDataSet ()
		{
			// Defaults: id and occupation -1, condition 1, an empty memo, and four material slots
			// at zero.
			this._id =-1;
			this._head = false;
			this._wall = 0;
			this._corps=HDDataSetDef.SetInitializeArray<int>(10,-1);
			this._dominion = 0;
			this._material = new int[4];
			this._occupation = -1;
			this._condition = 1;
			this._memo = String.Empty;
		}

		public MissionMapDataSet (MissionMapDataSet d)
		{
			this.Set(d);
		}

		// ------------------------------------------------
		// Property
		// ------------------------------------------------
		
		//ステージID
		public int id 
		{
			get 
			{
				return this._id;
			}
			set { this._id = value; }
		}
		//ボスステージであるか
		public bool head 
		{
			get 
			{
				return this._head;
			}
			set { this._head = value; }
		}
		//ステージの防衛を行っているか
		public int wall 
		{
			get 
			{
				return this._wall;
			}
			set { this._wall = value; }
		}
		//配備情報
		public int[] corps 
		{
			get 
			{
				// Returns the live array, so writes into it change this instance; the setter
				// stores the caller's array without copying.
				return this._corps;
			}
			set { this._corps = value; }
		}
		//防衛軍支配度
		public int dominion 
		{
			get 
			{
				return this._dominion;
			}
			set { this._dominion = value; }
		}
		//ステージの採掘量
		public int[] material 
		{
			get 
			{
				return this._material;
			}
			set { this._material = value; }
		}
		//ステージの占領状態
		public int occupation 
		{
			// occupation, condition and memo have no setters, so after construction they change
			// only through Set, Clone or serialization.
			get 
			{
				return this._occupation;
			}
		}
		//ステージの状態
		public int condition 
		{
			get 
			{
				return this._condition;
			}
		}
		//メモ
		public string memo 
		{
			get 
			{
				return _memo;
			}
		}

		// ------------------------------------------------
		// Method
		// ------------------------------------------------		
		public void Set(MissionMapDataSet d)
		{
			this._id = d._id;
			this._head = d._head;
			this._wall = d._wall;
			// Array.Clone gives the copy its own corps and material arrays; the remaining fields
			// are value types or strings copied as they are.
			this._corps = (int[])d.corps.Clone();
			this._dominion = d._dominion;
			this._material = (int[])d.material.Clone();
			this._occupation = d._occupation;
			this._condition = d._condition;
			this._memo = d._memo;
		}

		public object Clone ()
		{
			// MemberwiseClone alone would share both arrays with the original, so each is replaced
			// with its own clone.
			MissionMapDataSet temp = (MissionMapDataSet)this.MemberwiseClone();
			temp._corps = (int[])this._corps.Clone();
			temp._material = (int[])this._material.Clone();
			return temp;
		}

	}
}
