/*
 * Holds a reward as a list of resource amounts and a list of special strings. Both lists are sized
 * and filled from the REWARDDATA constants. Set and Clone each give the target its own lists, so
 * adding to or editing one reward's lists leaves the source's unchanged.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DataSet
{
    [Serializable]
	public class RewardData : ICloneable {

		private 	 List<int> 	 _resource;
		private 	 List<string>	 _special; 

		public RewardData() {

			_resource = HDDataSetDef.SetInitialize<int>( HDDataSetDef.REWARDDATA_RESOURCE , HDDataSetDef.MINREWARDDATARESOURCE );
			_special  = HDDataSetDef.SetInitialize<string>( HDDataSetDef.REWARDDATA_SPECIAL , HDDataSetDef.NULL );

		}

		public RewardData( RewardData dat ) {

			Set( dat );

		}

		//--内容

		public List<int>   resource{
			set{
				_resource	= value;
			}
			get{ return	_resource; }
		}

		public List<string>   special{
			set{
				_special	= value;
			}
			get{ return	_special; }
		}

		//--------------------

		public void Set( RewardData dat ){

			_resource = CloneObj.CloneObject< List<int> >(    dat.resource );
			_special  = CloneObj.CloneObject< List<string>	 >( dat.special ); 

		}

		//--------------------------------
		//--クローン化用
		//--------------------------------

		public object Clone(){
        	// The default constructor first fills fresh lists, and the initializer then replaces
        	// them with copies of this instance's lists.
        	return new RewardData(){
				_resource = new List<int>(_resource),
				special   = new List<string>(_special)
			};
        }

	}

}
