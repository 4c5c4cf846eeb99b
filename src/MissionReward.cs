/*
 * Computes mission-clear rewards from live game, force and field-map data, read again on every
 * property access. DiffTurn, the turns left against the goal, drives two values. EvaluateTurn
 * indexes the REMSTONE and REMPOINT tables for stones and medallions. RateMaterialEvaluate clamps
 * DiffTurn+1 to scale mined materials.
 */
using CoreSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MissionReward : MonoBehaviour {
	public MissionReward() {
	}

	DataSet.GameData    gamedata{
		get{
			return GameDatas.Instance.userData.gameData;
		}
	}
	DataSet.ForceData   force{
		get{
			return GameDatas.Instance.userData.forceData;
		}
	}
	DataSet.FieldMapSaveSet field{
		get{
			return GameDatas.Instance.userData.fieldMap;
		}
	}
	public int DiffTurn {
		get{
			// With goal 10 and missions 7 this gives 10-6 = 4 turns to spare; it goes negative
			// when the mission ran past its goal.
			return gamedata.missionData.goal - (gamedata.missions-1);
		}
	}
	public int EvaluateTurn {
		get{
			int ev = 0;
			// Returns the first band whose REMBORDER threshold is at or below DiffTurn, or the
			// last index if none is, so the thresholds are expected in descending order.
			for(;ev<HDDataSetDef.REMBORDER.Count-1;ev++){
				if(HDDataSetDef.REMBORDER[ev] <= DiffTurn){break;}
			}
			return ev;
		}
	}
	public int AddKilling{
		get{
			int ev = (gamedata.missionData.attacks<=force.killing ? 1 : 0);
			return ev;
		}
	}
	public int AddField {
		get{
			int indexmax = 3;
			int x = force.domestic.mapOverrideCount[0];
			int y = force.domestic.mapOverrideCount[indexmax];
			Debug.Log("x="+x+" y="+y);
			int ev = (x==y ? 1 : 0);
			return ev;
		}
	}
	public Double RateField {
		get{
			int indexmax = 3;
			// Ratio of entry 0 to entry 3 of mapOverrideCount. A zero at index 3 gives infinity or
			// NaN in Double arithmetic rather than an exception.
			Double ev = (Double)(float)force.domestic.mapOverrideCount[0] / (Double)(float)force.domestic.mapOverrideCount[indexmax];
			return ev;
		}
	}

	//アイテムゲット関係
	//基本猶予ターン(HDDataSetDef.REMSTONE[ev])
	//＋超過生産数gamedata.difficulty-2
	//-必要猶予ターン(HDDataSetDef.REMGETMATERIAL[i])
	//0～10
	public List<int> GetStone() {
		List<int> ret = HDDataSetDef.SetInitialize(HDDataSetDef.REMGETMATERIAL.Count,0);
		for ( int i = 0 ; i < HDDataSetDef.REMGETMATERIAL.Count ; i++ ) {
			int ev = EvaluateTurn;
			// E.g. REMSTONE[ev] 6, difficulty 3 and REMGETMATERIAL[i] 2 give 6+3-2-2 = 5, which is
			// then clamped to 0..10.
			ret[i] =  HDDataSetDef.REMSTONE[ev]
			 + gamedata.difficulty - 2
			 - HDDataSetDef.REMGETMATERIAL[i];
			ret[i] = ret[i] > 10 ? 10 : (ret[i] < 0 ? 0 : ret[i]);
		}
		return ret;
	}

	//メダル取得量
	public int RewardMedallion {get{
		// The square root of the band's REMPOINT plus half the square root of RateField,
		// truncated; e.g. 16 and 0.64 give 4 + 0.4, which yields 4.
		return	(int)(Math.Sqrt((double)(Double)(float)HDDataSetDef.REMPOINT[EvaluateTurn])
			+ Math.Sqrt((double)RateField)/2);
		}
	}

	public int RateMaterialEvaluate {
		get{	
			int rateret =
			 DiffTurn+1 > HDDataSetDef.MAXMEDALLIONREWARD ? HDDataSetDef.MAXMEDALLIONREWARD :
			(DiffTurn+1 < HDDataSetDef.MINMEDALLIONREWARD ? HDDataSetDef.MINMEDALLIONREWARD : DiffTurn+1);
			Debug.Log("倍率：" + rateret+" ClearTurn："+DiffTurn);
			return rateret;
		}
	}

	//採掘数
	public List<int> GetRewardMaterial() {
		var retlst = field.GetMapBaseOverrideMaterial();//占領地による
		for ( int i = 0 ; i < retlst.Count ; i++ ) {
			Debug.Log("retlst["+i+"]="+retlst[i]
				+ " force.domestic.city["+i+"].adds="+force.domestic.city[i].adds
				+ " RateMaterialEvaluate="+RateMaterialEvaluate);
			// Each material's occupied-land base plus the matching city bonus is multiplied by the
			// clamped rate, in place in the list from the field map.
			retlst[i] = (retlst[i] + force.domestic.city[i].adds) * RateMaterialEvaluate;
		}
		return retlst;
	}

	public Double ScoreRate{get{
			// Score divided by the square of (turn+missions+1), times difficulty, divided by
			// difficulty2+1; the *100 and /100 cancel out.
			Double ret = (Double)(float)force.result[gamedata.chapter].score
                               /(Double)(gamedata.turn+gamedata.missions+1)
			/(Double)(gamedata.turn+gamedata.missions+1)
			*(Double)gamedata.difficulty
			*100.0
			/(Double)((gamedata.difficulty2+1)*100);
			return ret;
		}
	}
	public int EvaluateScoreRate{get{
			int ev = 0;
			// Same banding as EvaluateTurn: the first index whose REMSCORERATE entry the score
			// rate reaches, else the last.
			for(;ev<HDDataSetDef.REMSCORERATE.Count-1;ev++){
				if(ScoreRate>=HDDataSetDef.REMSCORERATE[ev]){break;}
			}
			return ev;
		}
	}
}
