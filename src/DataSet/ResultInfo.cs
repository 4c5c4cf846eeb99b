/*
 * Serializable battle result: wins, losses, kills, deaths, a rank string and a score. Numeric
 * getters clamp to their MINRESULTINFO and MAXRESULTINFO constants. The rank getter replaces null
 * with HDDataSetDef.NULL, and every getter writes its result back to the field. Set copies through
 * the getters, so the copy holds normalized values.
 */
using UnityEngine;
using System;

namespace DataSet
{
    [Serializable]
	public class ResultInfo : ICloneable {

		[SerializeField]
		private int    _win;
		[SerializeField]
		private int    _lose;
		[SerializeField]
		private int    _killed;
		[SerializeField]
		private int    _dead;

		[SerializeField]
		private string _rank;
		[SerializeField]
		private int    _score;

		//--------------------
		
		public ResultInfo() {

			_win	= HDDataSetDef.MINRESULTINFOWIN;
			_lose	= HDDataSetDef.MINRESULTINFOLOSE;

			_killed	= HDDataSetDef.MINRESULTINFOKILLED;
			_dead	= HDDataSetDef.MINRESULTINFODEAD;

			_rank	= HDDataSetDef.NULL;			
			_score	= HDDataSetDef.MINRESULTINFOSCORE;

		}
		public ResultInfo( ResultInfo dat ) {

			Set( dat );

		}

		//--戦績

		public int	   	win{
			set{
				_win	= value;
			}
			// For example, a win count set above MAXRESULTINFOWIN reads as MAXRESULTINFOWIN, and
			// the field keeps that value afterwards.
			get{ return _win = Math.Min( HDDataSetDef.MAXRESULTINFOWIN , Math.Max( HDDataSetDef.MINRESULTINFOWIN , _win ) ); }
		}
		public int	   	lose{
			set{
				_lose	= value;
			}
			get{ return _lose = Math.Min( HDDataSetDef.MAXRESULTINFOLOSE , Math.Max( HDDataSetDef.MINRESULTINFOLOSE , _lose ) ); }
		}

		//--被戦績
		public int	   	killed{
			set{
				_killed	= value;
			}
			get{ return _killed = Math.Min( HDDataSetDef.MAXRESULTINFOKILLED , Math.Max( HDDataSetDef.MINRESULTINFOKILLED , _killed ) ); }
		}
		public int	   	dead{
			set{
				_dead	= value;
			}
			get{ return _dead = Math.Min( HDDataSetDef.MAXRESULTINFODEAD , Math.Max( HDDataSetDef.MINRESULTINFODEAD , _dead ) ); }
		}

		//--スコアと評価
		public string	rank{
			set{
				_rank	= value;
			}
			get{ return	_rank  = _rank == null ? HDDataSetDef.NULL : _rank; }
		}
		public int	   	score{
			set{
				_score	= value;
			}
			// Any score below MINRESULTINFOSCORE is raised to it, and any score above
			// MAXRESULTINFOSCORE is lowered to it.
			get{ return _score = Math.Min( HDDataSetDef.MAXRESULTINFOSCORE , Math.Max( HDDataSetDef.MINRESULTINFOSCORE , _score ) ); }
		}

		//--------------------

		public void Set( ResultInfo dat ){

			_win	= dat.win;
			_lose	= dat.lose;

			_killed	= dat.killed;
			_dead	= dat.dead;

			// The copied rank is never null, because the source getter substitutes
			// HDDataSetDef.NULL.
			_rank	= dat.rank;
			_score	= dat.score;
		}

		//--------------------------------
		//--クローン化用
		//--------------------------------

		public object Clone(){
			return this.MemberwiseClone ();
		}

	}


}
