/*
 * Describes one terrain entry: an id, a name, two image strings, and an array of effect values
 * with one slot per STREFFECT entry by default. GameData.GetGeographEffect multiplies these
 * effects by parsed values to scale a percentage. Set and Clone give the copy its own image and
 * effect arrays, and imageList and effectList return new lists, so editing those lists leaves this
 * object unchanged.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataSet{
    [Serializable] public class GeographDataSet : ICloneable {
        public GeographDataSet() {
            _id               = -1;
            _name             = string.Empty;
            _image            = HDDataSetDef.SetInitializeArray(2, string.Empty);
            // Sized to STREFFECT.Count and filled with zeros, which matches the per-index multiply
            // in GetGeographEffect.
            _effect           = HDDataSetDef.SetInitializeArray(HDDataSetDef.STREFFECT.Count, 0);
        }
        public GeographDataSet(GeographDataSet d) { Set(d);}

        private int      _id;        public int id        {get{return _id;}   set{_id         = value;}} ///<summary>ID            </summary>
        private string   _name;      public string name   {get{return _name;}  set{_name       = value;}} ///<summary>名前          </summary>
        private string[] _image;     public string[] image{get{return _image;}  set{_image      = value;}} ///<summary>プレハブ        </summary>
        public List<string> imageList {get {return new List<string>(_image);} } ///<summary>プレハブ        </summary>
        private int[]    _effect;    public int[] effect  {get{return _effect;} set{_effect     = value;}} ///<summary>地形情報      </summary>
        public List<int> effectList {get {return new List<int>(effect);} } ///<summary>地形情報      </summary>


        /// <summary>
        /// Copying each array through a new list gives this object its own arrays; the source's
        /// arrays must be non-null, or the List constructor throws.
        /// </summary>
        public void Set(GeographDataSet d){
            _id               = d.id;
            _name             = d.name;
            _image            = new List<string>(d._image).ToArray();
            _effect           = new List<int>(d._effect).ToArray();
        }
        public object Clone() {
            // MemberwiseClone carries id and name over; both arrays are then replaced with copies.
            GeographDataSet cloneData = (GeographDataSet)this.MemberwiseClone();
            cloneData._image            = new List<string>(_image).ToArray();
            cloneData._effect           = new List<int>(_effect).ToArray();
            return cloneData;
        }
    }
}
