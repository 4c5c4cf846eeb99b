/*
 * Serializable plain data for one unit: identity, level, basic/max/now value triples, several
 * ability blocks, equipment, ranking statistics and lists. Nested classes group related numbers.
 * Every reference field is initialized inline, so a new instance has no null sub-objects apart
 * from the equipment entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class unitDataBase {
	[Serializable]
	public class ValueSet {
		public int basic;
		public int max;
		public int now;
	}
	[Serializable]
	public class AbilityData {
		public int POW;
		public int DEF;
		public int AGI;
		public int TEC;
		public int MND;
		public int SHE;
		/// <summary>
		/// Each AbilityData carries its own HP and MP triples, separate from the unit's top-level
		/// HP and MP.
		/// </summary>
		public ValueSet HP = new ValueSet();
		public ValueSet MP = new ValueSet();
	}
	[Serializable]
	public class EquipData {
		public int id;
		public string name = string.Empty;
		public int color;
		public int socket;
		public int stone;
		public int attribute;
	}
	[Serializable]
	public class RankingData {
		public int damageMax;
		public int repairMax;
		public int damageTotal;
		public int repairTotal;
		public int kill;
		public int dead;
		public int resuscitation;
		public int revival;
	}
	public int level {
		get; set;
	}
	public int id;

	public string name = string.Empty;
	public string job = string.Empty;

	public int jobType;
	public bool changeClass;
	public int tribe;
	public int gender;
	public int partyProper;
	public int exp;
	public int coeff_Lv;
	public ValueSet SoulPoint = new ValueSet();
	public ValueSet HP = new ValueSet();
	public ValueSet MP = new ValueSet();
	public int actCount;
	public int hateBasic;
	public int hateWartime;
	public int trapDecrease;
	public int mgType;
	public int mgRate;
	public int mgDecrease;
	public int sgType;
	public int sgRate;
	public int sgDecrease;
	public int state;
	public int skillPoint;   //Level up skill 
	public int summonID;		//傭兵ID
	public int employerID;   //傭兵元の所属部隊ID
	public int summonerID;   //傭兵召喚元のID
	public int affinity;
	public int addExpRate;
	public int addGoldRate;
	public int addItemRate;
	public AbilityData basic = new AbilityData();
	public AbilityData growth = new AbilityData();
	public AbilityData passive = new AbilityData();
	public AbilityData status = new AbilityData();
	public List<int> resist =  new List<int>();
	public List<int> raid = new List<int>();
	/// <summary>
	/// The array always has ten slots, and each slot stays null until something is assigned to it.
	/// </summary>
	public EquipData[] equip = new EquipData[10];
	public AbilityData aggregate = new AbilityData();
	public RankingData ranking = new RankingData();
	public List<int> killCount = new List<int>();
    public List<string> imageFile = new List<string>();
}
