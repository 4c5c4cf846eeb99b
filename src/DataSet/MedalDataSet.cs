/*
 * Holds a medal's display and price data: index, symbol, name, image, comment, price, rank and
 * limit. Every property has a private setter, so values change only through the constructors or
 * Set. The fields are ints and strings, so the memberwise Clone produces an independent copy.
 */
using LitJson;
using System;

namespace DataSet
{
    /// <summary>
    /// メダルデータセット
    /// </summary>
    [Serializable]
    public class MedalDataSet : ICloneable
    {
        /// <summary>
        /// コンストラクタ１
        /// </summary>
        public MedalDataSet()
        {
            this.index = 0;
            this.name = string.Empty;
            this.symbol = string.Empty;
            this.image = string.Empty;
            this.comment = string.Empty;
            this.price = 0;
            this.rank = 0;
            this.limit = 0;
        }

        /// <summary>
        /// コンストラクタ２
        /// </summary>
        public MedalDataSet(MedalDataSet dat) { Set(dat); }

        /* - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -
         * properties
         * - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - */
		public int index { get; private set; } 
		/// <summary>
		/// Private setters: outside code can read these values but cannot assign them.
		/// </summary>
		public string symbol { get; private set; }
		public string name { get; private set; }
		public string image { get; private set; }
		public string comment { get; private set; }
		public int price { get; private set; }
		public int rank { get; private set; }
		public int limit { get; private set; }

        /// <summary>
        /// 基本クラスのメソッドの複製
        /// </summary>
        public void Set(MedalDataSet dat)
        {
            // Copies all eight properties, so the copy constructor yields an equal instance.
            this.index = dat.index;
            this.name = dat.name;
            this.symbol = dat.symbol;
            this.image = dat.image;
            this.comment = dat.comment;
            this.price = dat.price;
            this.rank = dat.rank;
            this.limit = dat.limit;
        }

        /// <summary>
        /// 複製
        /// </summary>
        public object Clone()
        {
            return (MedalDataSet)this.MemberwiseClone();
        }
    }
}
