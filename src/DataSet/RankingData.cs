/*
 * Serializable battle ranking counters: attack, strike, kill, death, battles and winner. Each
 * counter starts at its MIN constant, and setters accept any value. Each getter clamps to that
 * field's MIN and MAX constants and stores the clamped value. Set copies through the getters, so a
 * copy never holds out-of-range numbers, even when the source field does.
 */
using UnityEngine;
using System;

namespace DataSet
{
    [Serializable]
	public class RankingData : ICloneable {
		
		[SerializeField]
		private int    _attack;
		[SerializeField]
		private int    _strike;
		[SerializeField]
		private int    _kill;
		[SerializeField]
		private int    _death;

		[SerializeField]
		private int    _battles;
		[SerializeField]
		private int    _winner;

		//--------------------
		
		public RankingData() {

			_attack	= HDDataSetDef.MINATTACK;
			_strike	= HDDataSetDef.MINSTRIKE;

			_kill	= HDDataSetDef.MINKILL;
			_death	= HDDataSetDef.MINDEATH;

			_battles	= HDDataSetDef.MINBATTLES;
			_winner		= HDDataSetDef.MINWINNER;

		}
		public RankingData( RankingData dat ) {
		
			Set( dat );
		
		}

		public int	   	attack{
			set{
				_attack	= value;
			}
			// For example, a stored attack above MAXATTACK reads as MAXATTACK, and from then on
			// the field itself holds MAXATTACK.
			get{ return _attack = Math.Min( HDDataSetDef.MAXATTACK , Math.Max( HDDataSetDef.MINATTACK , _attack ) ); }
		}

		public int	   	strike{
			set{
				_strike	= value;
			}
			get{ return _strike = Math.Min( HDDataSetDef.MAXSTRIKE , Math.Max( HDDataSetDef.MINSTRIKE , _strike ) ); }
		}

		public int	   	kill{
			set{
				_kill	= value;
			}
			get{ return _kill = Math.Min( HDDataSetDef.MAXKILL , Math.Max( HDDataSetDef.MINKILL , _kill ) ); }
		}

		public int	   	death{
			set{
				_death	= value;
			}
			get{ return _death = Math.Min( HDDataSetDef.MAXDEATH , Math.Max( HDDataSetDef.MINDEATH , _death ) ); }
		}

		public int	   	battles{
			set{
				_battles	= value;
			}
			// battles and winner use the same MINBATTLES/MAXBATTLES and MINWINNER/MAXWINNER bounds
			// as DiviData.
			get{ return _battles = Math.Min( HDDataSetDef.MAXBATTLES , Math.Max( HDDataSetDef.MINBATTLES , _battles ) ); }
		}

		public int	   	winner{
			set{
				_winner	= value;
			}
			get{ return _winner = Math.Min( HDDataSetDef.MAXWINNER , Math.Max( HDDataSetDef.MINWINNER , _winner ) ); }
		}

		//--------------------

		public void Set( RankingData dat ){

			_attack	= dat.attack;
			_strike	= dat.strike;

			_kill	= dat.kill;
			_death	= dat.death;

			_battles	= dat.battles;
			_winner		= dat.winner;
		}

		//--------------------------------
		//--クローン化用
		//--------------------------------

		public object Clone(){
			return this.MemberwiseClone ();
		}

	}


}
