/*
 * Defines fixed-precision number wrappers. NTNewTypeDef.RATE of 1000 sets rounding to three
 * decimals, computed as Round(x * 1000) / 1000. Float and Double each hold one raw value. Rounding
 * happens on implicit conversion from float or double, on the explicit conversion back, in
 * ToString, Pow and GetHashCode, and on float or double arguments to Equals and CompareTo; the
 * constructors and arithmetic operators store raw results. Equals and CompareTo dispatch on the
 * argument's runtime type name and throw ArgumentException for null or unlisted types. Vector3S
 * and QuaternionS are plain serializable structs that copy Unity Vector3 and Quaternion components
 * and convert back explicitly.
 */
using UnityEngine;
using System;

/// <summary>
/// NTNewType定義
/// </summary>
public class NTNewTypeDef {
	public NTNewTypeDef() {}
	/// <summary>
	/// 小数点最大丸め位置（小数点以下3桁まで有効）
	/// </summary>

	public static readonly int RATE = 1000;
}

/// <summary>
/// Float is a reference type, so assigning one shares the instance, while every operator returns a
/// new one. new Float(0.12345f) keeps 0.12345, but Float f = 0.12345f goes through the implicit
/// conversion and keeps 0.123.
/// </summary>
[System.Serializable]
/// -------------------------------------------------------------------------------------------
/// <summary>
///	独自クラス Float：独自に小数点第３位で丸めを実装したfloat型用クラス
/// </summary>
/// <remarks>
/// <para>
/// 通信によるデータのやり取りを行う際の誤差による差異によって、処理分岐に差異が生じて
/// 同期が取れなくなってしまう事象を避けるために独自の型を作成し使用することになった。
/// （C#のfloat型は有効数字が７桁、十分な数字があると思われるので桁数の事は考慮しない。）
/// </para>
/// </remarks>
/// ----------------------------------------------------------------------------
public class Float : IComparable
{
// =================================================================
// フィールド＆プロパティ
// =================================================================
	//　小数点第3位以下を丸めたfloat値
	private float val;
// =================================================================
// メソッド
// =================================================================
	//　コンストラクタ群
	public Float() { this.val = 0; }
	public Float(float dat) { this.val = dat; }
	public Float(Float dat) { this.val = dat.val; }
	
	//　override EqualsメソッドはComparable<T>を継承した際に必要となる機能：2013/05/09 再指摘事項対応
	/// <summary>
	/// objとの一致判定メソッド
	/// </summary>
	/// <param name="obj">任意の型</param>
	/// <remarks>
	/// object型となっているので、受け取った際の比較は内部的にオブジェクトのハッシュコード
	/// もしくはオブジェクト自身を参照することになると考えられる（おそらく）、そのため
	/// Float型以外が渡された場合にはハッシュコードが異なっているために同一でない、と
	/// みなされると思われる。
	/// 恐らく、これはEqualsメソッドの特質なのだと思う。
	/// </remarks>
	/// <returns>一致判定</returns>
	public override bool Equals(object obj)
	{
		// Integer arguments are compared with the raw val after widening to float, float and
		// double arguments are first rounded to three decimals, and a Float argument is compared
		// raw against raw. Because val itself is not rounded, new Float(0.1234f).Equals(0.1234f)
		// is false: the argument becomes 0.123 while val stays 0.1234.
		bool res = false;
		bool throwFlag = false;
		if (obj == null)
		{	//	null参照エラー回避
			throwFlag = true;
		}
		else
		{
			//　比較対象型に応じて判定（型に準じている必要あり）
			switch (obj.GetType().ToString())
			{
			case "System.Int16":
				short shortObj = (short)obj;
				res = (this.val == shortObj);
				break;
			case "System.Int32":
				int intObj = (int)obj;
				res = (this.val == intObj);
				break;
			case "System.Int64":
				long longObj = (long)obj;
				res = (this.val == longObj);
				break;
			case "System.Single":
				float floatObj = (float)obj;
				float flRoundObj = Mathf.Round(floatObj * NTNewTypeDef.RATE) / NTNewTypeDef.RATE;
				res = (this.val == flRoundObj);
				break;
			case "System.Double":
				double doubleObj = (double)obj;
				// The double is cast to float before scaling, so its rounding runs in float
				// precision.
				float flRoundObjDbl = Mathf.Round((float)doubleObj * NTNewTypeDef.RATE) / NTNewTypeDef.RATE;
				res = (this.val == flRoundObjDbl);
				break;
			// Float sits in the global namespace, so its type name string is just "Float"; a
			// Double argument falls to the default branch and throws.
			case "Float":
				Float floatObj2 = (Float)obj;
				res = (this.val == floatObj2.val);
				break;
			default:
				throwFlag = true;
				break;
			}
		}
		if (throwFlag)
		{
			// Null and unlisted types throw instead of returning false, so callers comparing
			// against arbitrary objects must expect ArgumentException.
			throw new System.ArgumentException("別の型とは比較できません。", "obj");
		}
		
		return res;
	}
	/// <summary>
	/// オススメハッシュコード取得メソッド override GetHashCodeはComparable<T>を継承した際に必要となる機能：2013/05/09 再指摘事項対応
	/// </summary>
	/// <remarks>
	/// Floatクラスの比較方法を拡充するために、GetHashCodeメソッドを改変したが、もし問題があれば、
	/// 別途比較メソッドを用意するか、もしくはこの項目は放置でも良いと考える
	/// </remarks>
	/// <returns>ハッシュコード値</returns>
	public override int GetHashCode()
	{
		// Hashes the value scaled by 1000 and rounded, so equal raw values give equal hashes;
		// 1.2346 gives 1235, and values that differ only past the third decimal can share a hash.
		return  (int)Mathf.Round(this.val * NTNewTypeDef.RATE);
	}	

	//　比較メソッド群（Equalsの利用を推奨）
	/// <summary>
	/// 自身が受け取ったobjより大きい場合には、正、小さい場合には負、等しい場合には、0を返却する
	/// （具体的には、-1,0,1を返却する。詳しくはCompareTo(float)のマニュアルを参照されたし。）
	/// </summary>
	/// <param name="obj">任意の型</param>
	/// <returns>自身とobjの比較結果</returns>
	public int CompareTo(object obj)
	{
		// Uses the same type dispatch as Equals and returns float.CompareTo of the raw val against
		// the converted argument, positive when val is larger. Integers are widened to float, and
		// float and double arguments are rounded, so a val of 0.1234 compares greater than the
		// float 0.1234.
		int comp = 0;
		bool throwFlag = false;
		if (obj == null)
		{
			throwFlag = true;
		}
		else
		{
			//　比較対象型に応じて判定（型に準じている必要あり）
			switch (obj.GetType().ToString())
			{
			case "System.Int16":
				short shortObj = (short)obj;
				comp = this.val.CompareTo((float)shortObj);
				break;
			case "System.Int32":
				int intObj = (int)obj;
				comp = this.val.CompareTo((float)intObj);
				break;
			case "System.Int64":
				long longObj = (long)obj;
				comp = this.val.CompareTo((float)longObj);
				break;
			case "System.Single":
				float floatObj = (float)obj;
				float flRoundObj = Mathf.Round(floatObj * NTNewTypeDef.RATE) / NTNewTypeDef.RATE;
				comp = this.val.CompareTo(flRoundObj);
				break;
			case "System.Double":
				double doubleObj = (double)obj;
				float flRoundObjDbl = Mathf.Round((float)doubleObj * NTNewTypeDef.RATE) / NTNewTypeDef.RATE;
				comp = this.val.CompareTo((float)flRoundObjDbl);
				break;
			case "Float":
				Float floatObj2 = (Float)obj;
				comp = this.val.CompareTo(floatObj2.val);
				break;
			default:
				throwFlag = true;
				break;
			}
		}
		if (throwFlag)
		{
			throw new System.ArgumentException("別の型とは比較できません。", "obj");
		}
		
		return comp;
	}

		//　Debug.Log用toStringメソッド
	public override string ToString()
	{
		// Rounds only for display: a val of 2.34567 prints as 2.346 while the field keeps 2.34567.
		return (Mathf.Round(this.val * NTNewTypeDef.RATE) / NTNewTypeDef.RATE).ToString();
	}


// =================================================================
// クラスメソッド
// =================================================================
	//　平方根関数（参照渡しで群を取得）
	public float Sqrt
	{
		// The square root comes back as a raw float, not rounded as Pow is.
		get {return Mathf.Sqrt(val); }
	}
	//　べき乗関数
	public float Pow(Float dat)
	{
		// Rounds the power to three decimals: 1.5 to the power 2 gives 2.25, and 2 to the power
		// 0.5 gives 1.414.
		return Mathf.Round(Mathf.Pow(this.val, dat.val) * NTNewTypeDef.RATE) / NTNewTypeDef.RATE;
	}
	public float Pow(float dat)
	{
		return Mathf.Round(Mathf.Pow(this.val, dat) * NTNewTypeDef.RATE) / NTNewTypeDef.RATE;
	}
	//　Sign関数
	public float Sign
	{
		// Mathf.Sign returns 1 for zero as well as for positives, so this is never 0.
		get {return Mathf.Sign(val);}
	}
// =================================================================	
// 演算子（クラスメソッド）
// =================================================================
	//　加算	
	public static Float operator +(Float a, Float b)
	{
		// Arithmetic stores the raw result with no rounding: 0.333 times 0.333 holds about
		// 0.110889, not 0.111.
		return new Float(a.val + b.val);
	}
	//　減算	
	public static Float operator -(Float a, Float b)
	{
		return new Float(a.val - b.val);
	}
	//　乗算	
	public static Float operator *(Float a, Float b)
	{
		return new Float(a.val * b.val);
	}
	//　除算
	public static Float operator /(Float a, Float b)
	{
		return new Float(a.val / b.val);
	}
	//　比較	
	//　汎用比較(等号判定)　C#の仕様に基づいて参照比較
	public static bool operator ==(Float a, Float b)
	{
		 // Two live operands compare raw values exactly, so new Float(0.1234f) and a Float
		 // converted from 0.1234f, which holds 0.123, are not equal.
		 bool val;
         
         // A null on one side only gives false; two nulls are equal.
         if ((object)a == null || (object)b == null)
            val = (object)a == (object)b;
         else if (object.ReferenceEquals(a, b))
            val = true;
         else
            val = a.val == b.val;
         return val;
	}
	//　汎用比較(不等判定)
	public static bool operator !=(Float a, Float b)
	{
		// Defined through == so that the null handling matches.
		return !(a == b);
	}
	//　汎用比較(大なり,以下同文)	
	public static bool operator >(Float a, Float b)
	{
		// The ordering operators read .val with no null check, so a null operand throws
		// NullReferenceException.
		return (a.val > b.val);
	}
	public static bool operator <(Float a, Float b)
	{
		return (a.val < b.val);
	}
	public static bool operator >=(Float a, Float b)
	{
		return (a.val >= b.val);
	}
	public static bool operator <=(Float a, Float b)
	{
		return (a.val <= b.val);
	}
	
	/// <summary>
	///                 以下からfloatや関数との演算子オーバーロード
	/// </summary>
	//　加算	
	public static Float operator +(Float a, float b)
	{
		// The float operand is used as given, without the rounding the implicit conversion would
		// apply, since this exact-match overload is chosen over converting b to Float.
		return new Float(a.val + b);
	}
	//　減算	
	public static Float operator -(Float a, float b)
	{
		return new Float(a.val - b);
	}
	//　乗算	
	public static Float operator *(Float a, float b)
	{
		return new Float(a.val * b);
	}
	//　除算
	public static Float operator /(Float a, float b)
	{
		return new Float(a.val / b);
	}
	//　比較	
	//　汎用比較(等号判定)　C#の仕様に基づいて参照比較
	public static bool operator ==(Float a, float b)
	{
		// A null Float gives false; otherwise val is compared with b exactly, with no rounding on
		// either side, so new Float(0.1234f) == 0.1234f is true although Equals(0.1234f) is false.
		bool val;
		
		if ((object)a == null || (object)b == null)
			val = false;
		else if (object.ReferenceEquals(a, b))
			val = true;
		else
			val = a.val == b;
		return val;
	}
	//　汎用比較(不等判定)
	public static bool operator !=(Float a, float b)
	{
		// Compares a.val with b directly, so a null a throws NullReferenceException.
		return !(a.val == b);
	}
	//　汎用比較(大なり,以下同文)	
	public static bool operator >(Float a, float b)
	{
		return (a.val > b);
	}
	public static bool operator <(Float a, float b)
	{
		return (a.val < b);
	}
	public static bool operator >=(Float a, float b)
	{
		return (a.val >= b);
	}
	public static bool operator <=(Float a, float b)
	{
		return (a.val <= b);
	}
	//　Increment & Decrement 演算子
	public static Float operator ++ (Float dat)
	{
		// A new instance holds the new value; the operand, which other references may share, is
		// left as it is.
		return new Float(dat.val + 1);
	}
	public static Float operator -- (Float dat)
	{
		return new Float(dat.val - 1);
	}
// =================================================================
// 暗黙的・明示的変換
// =================================================================
	//　暗黙的にfloatをFloat型に変換 この演算子を実装することによって、Float型はfloatに変換可能となる。
	//　代入文 c = a / b; を float c, Float a, Float b として実装可能。
	public static implicit operator Float(float dat)
	{
		//　丸め処理: 小数点第3位以下の処理
		return new Float( Mathf.Round(dat * NTNewTypeDef.RATE) / NTNewTypeDef.RATE );
	}	//　変換をさせると演算誤差が生じることに注意すること！！
	/// <summary>
	/// Rounds in double precision before narrowing: 2.71828 scales to 2718.28, rounds to 2718 and
	/// is stored as 2.718. Midpoints go to the even neighbour, as Math.Round does by default.
	/// </summary>
	public static implicit operator Float(double dat)
	{
		//　丸め処理: 小数点第3位以下の処理
		return new Float( (float)(Math.Round((double)(dat * NTNewTypeDef.RATE)) / NTNewTypeDef.RATE) );
	}

	/// <summary>
	/// Rounds on the way out: casting a Float that holds 0.1239 gives 0.124, while the Float keeps
	/// 0.1239.
	/// </summary>
	public static explicit operator float(Float dat)
	{
		return Mathf.Round(dat.val * NTNewTypeDef.RATE) / NTNewTypeDef.RATE;
	}

}

/// <summary>
/// Mirrors Float with a double field and Math.Round. It is a separate reference type, and its
/// Equals and CompareTo throw for Float arguments because "Float" is not among their cases.
/// </summary>
[System.Serializable]
/// -------------------------------------------------------------------------------------------
/// <summary>
///	独自クラス Double：独自に小数点第３位で丸めを実装したDouble型用クラス
/// （提供メソッド・プロパティ・演算子はFloatクラスと同等なのでそちらも参照されたし）
/// （DoubleにFloat演算を課す上では、キャストもしくはオーバーロードが必要となるので、オーバーロードを演算子に対して
///   提供することでそれを代替とした。同様の措置はFloatのメソッドに対しては行っていない。）
/// </summary>
/// <remarks>
/// <para>
/// 通信によるデータのやり取りを行う際の誤差による差異によって、処理分岐に差異が生じて
/// 同期が取れなくなってしまう事象を避けるために独自の型を作成し使用することになった。
/// （C#のdouble型は有効数字が１５桁）
/// </para>
/// </remarks>
/// ------------------------------------------------------------------------
public class Double : IComparable
{
// =================================================================
// フィールド＆プロパティ
// =================================================================
	private double val;
// =================================================================
// メソッド
// =================================================================
	public Double() { this.val = 0; }		//　コンストラクタ群
	public Double(double dat) { this.val = dat; }
	public Double(Double dat) { this.val = dat.val; }

	public override bool Equals(object obj)
	{
		bool res = false;
		bool throwFlag = false;
		if (obj == null)
		{	//	null参照エラー回避
			throwFlag = true;
		}
		else
		{
			//　比較対象型に応じて判定（型に準じている必要あり）
			switch (obj.GetType().ToString())
			{
			case "System.Int16":
				short shortObj = (short)obj;
				res = (this.val == shortObj);
				break;
			case "System.Int32":
				int intObj = (int)obj;
				res = (this.val == intObj);
				break;
			case "System.Int64":
				long longObj = (long)obj;
				res = (this.val == longObj);
				break;
			case "System.Single":
				float floatObj = (float)obj;
				// Float arguments are rounded to 3 decimals in double precision, as the implicit
				// conversion from float does, so 0.123f equals a stored 0.123.
				double flRoundObj = Math.Round((double)(floatObj * NTNewTypeDef.RATE)) / NTNewTypeDef.RATE;
				res = (this.val == flRoundObj);
				break;
			case "System.Double":
				double doubleObj = (double)obj;
				// Double arguments are rounded to three decimals before the exact comparison, so
				// 0.12349 becomes 0.123.
				double dblRoundObj = Math.Round((double)(doubleObj * NTNewTypeDef.RATE)) / NTNewTypeDef.RATE;
				res = (this.val == dblRoundObj);
				break;
			// Matches this class by its global type name "Double", which differs from
			// "System.Double" for a boxed double, so the two cases stay apart.
			case "Double":
				Double doubleObj2 = (Double)obj;
				res = (this.val == doubleObj2.val);
				break;
			// A boxed QuaternionS is never equal to a number.
			case "QuaternionS":
				res = false;
				break;
			default:
				throwFlag = true;
				break;
			}
		}
		if (throwFlag)
		{
			throw new System.ArgumentException("別の型とは比較できません。", "obj");
		}
		
		return res;
	}
	/// <summary>
	/// Floatの時と同様
	/// </summary>
	/// <returns>
	/// The hash code.
	/// </returns>
	public override int GetHashCode()
	{
		// Same scheme as Float: the value times 1000, rounded and cast to int.
		return  (int)Math.Round(this.val * NTNewTypeDef.RATE);
	}

	/// <summary>
	/// Floatの時と同様
	/// </summary>
	/// <returns>
	/// The to.
	/// </returns>
	/// <param name='obj'>
	/// Object.
	/// </param>
	public int CompareTo(object obj)
	{
		// Has no QuaternionS case, so a QuaternionS argument throws ArgumentException here even
		// though Equals accepts it and returns false.
		int comp = 0;
		bool throwFlag = false;
		if (obj == null)
		{
			throwFlag = true;
		}
		else
		{
			//　比較対象型に応じて判定（型に準じている必要あり）
			switch (obj.GetType().ToString())
			{
			case "System.Int16":
				short shortObj = (short)obj;
				comp = this.val.CompareTo((double)shortObj);
				break;
			case "System.Int32":
				int intObj = (int)obj;
				comp = this.val.CompareTo((double)intObj);
				break;
			case "System.Int64":
				long longObj = (long)obj;
				comp = this.val.CompareTo((double)longObj);
				break;
			case "System.Single":
				float floatObj = (float)obj;
				// The float is multiplied by RATE in float precision before widening and rounding,
				// matching Equals and the implicit conversion from float.
				double flRoundObj = Math.Round((double)(floatObj * NTNewTypeDef.RATE)) / NTNewTypeDef.RATE;
				comp = this.val.CompareTo(flRoundObj);
				break;
			case "System.Double":
				double doubleObj = (double)obj;
				double dblRoundObj = Math.Round(doubleObj * NTNewTypeDef.RATE) / NTNewTypeDef.RATE;
				comp = this.val.CompareTo(dblRoundObj);
				break;
			case "Double":
				Double doubleObj2 = (Double)obj;
				comp = this.val.CompareTo(doubleObj2.val);
				break;
			default:
				throwFlag = true;
				break;
			}
		}
		if (throwFlag)
		{
			throw new System.ArgumentException("別の型とは比較できません。", "obj");
		}
		
		return comp;
	}

	public override string ToString()	//　Debug.Log用toStringメソッド
	{
		// Display rounding only, done in double precision.
		return (Math.Round(this.val * NTNewTypeDef.RATE) / NTNewTypeDef.RATE).ToString();
	}
// =================================================================
// クラスメソッド
// =================================================================
	//　平方根関数（参照渡しで群を取得）
	public double Sqrt
	{
		// Raw square root, not rounded.
		get {return Math.Sqrt(val); }
	}
	//　べき乗関数
	public double Pow(Double dat)
	{
		// Rounds the result as Float.Pow does, but in double: 2 to the power 0.5 gives 1.414.
		return Math.Round(Math.Pow(this.val, dat.val) * NTNewTypeDef.RATE) / NTNewTypeDef.RATE;
	}
	public double Pow(double dat)
	{
		return Math.Round(Math.Pow(this.val, dat) * NTNewTypeDef.RATE) / NTNewTypeDef.RATE;
	}
	//　Sign関数
	public double Sign
	{
		// Math.Sign returns 0 for zero, unlike the Mathf.Sign in Float.Sign, which gives 1; the
		// int result is widened to double, and a NaN val throws ArithmeticException.
		get {return Math.Sign(val);}
	}
// =================================================================	
// 演算子（クラスメソッド）
// =================================================================
	//　加算	
	public static Double operator +(Double a, Double b)
	{
		// Raw arithmetic with no rounding, as in Float.
		return new Double(a.val + b.val);
	}
	//　減算	
	public static Double operator -(Double a, Double b)
	{
		return new Double(a.val - b.val);
	}
	//　乗算	
	public static Double operator *(Double a, Double b)
	{
		return new Double(a.val * b.val);
	}
	//　除算
	public static Double operator /(Double a, Double b)
	{
		return new Double(a.val / b.val);
	}
	//　比較	
	//　汎用比較(等号判定)　C#の仕様に基づいて参照比較
	public static bool operator ==(Double a, Double b)
	{
		 bool val;
		 
		 // A null on one side only gives false; two nulls are equal.
		 if ((object)a == null || (object)b == null)
			val = (object)a == (object)b;
		 else if (object.ReferenceEquals(a, b))
			val = true;
		 else
			val = a.val == b.val;
		 return val;
	}
	//　汎用比較(不等判定)
	public static bool operator !=(Double a, Double b)
	{
		return !(a == b);
	}
	//　汎用比較(大なり,以下同文)	
	public static bool operator >(Double a, Double b)
	{
		// No null check: a null operand throws NullReferenceException.
		return (a.val > b.val);
	}
	public static bool operator <(Double a, Double b)
	{
		return (a.val < b.val);
	}
	public static bool operator >=(Double a, Double b)
	{
		return (a.val >= b.val);
	}
	public static bool operator <=(Double a, Double b)
	{
		return (a.val <= b.val);
	}

	/// <summary>
	///                 以下からfloatや関数との演算子オーバーロード
	/// </summary>
	//　加算	
	public static Double operator +(Double a, double b)
	{
		// The double operand is applied as given, without the rounding the implicit conversion
		// would add.
		return new Double(a.val + b);
	}
	//　減算	
	public static Double operator -(Double a, double b)
	{
		return new Double(a.val - b);
	}
	//　乗算	
	public static Double operator *(Double a, double b)
	{
		return new Double(a.val * b);
	}
	//　除算
	public static Double operator /(Double a, double b)
	{
		return new Double(a.val / b);
	}
	//　比較	
	//　汎用比較(等号判定)　C#の仕様に基づいて参照比較
	public static bool operator ==(Double a, double b)
	{
		// A null Double gives false; otherwise the values compare exactly, without rounding.
		bool val;
		
		if ((object)a == null || (object)b == null)
			val = false;
		else if (object.ReferenceEquals(a, b))
			val = true;
		else
			val = a.val == b;
		return val;
	}
	//　汎用比較(不等判定)
	public static bool operator !=(Double a, double b)
	{
		// Dereferences a, so a null a throws NullReferenceException.
		return !(a.val == b);
	}
	//　汎用比較(大なり,以下同文)	
	public static bool operator >(Double a, double b)
	{
		return (a.val > b);
	}
	public static bool operator <(Double a, double b)
	{
		return (a.val < b);
	}
	public static bool operator >=(Double a, double b)
	{
		return (a.val >= b);
	}
	public static bool operator <=(Double a, double b)
	{
		return (a.val <= b);
	}
	//　Increment & Decrement 演算子
	public static Double operator ++ (Double dat)
	{
		// Returns a new instance and leaves the operand as it is.
		return new Double(dat.val + 1);
	}
	public static Double operator -- (Double dat)
	{
		return new Double(dat.val - 1);
	}
// =================================================================
// 暗黙的・明示的変換
// =================================================================
	//　暗黙的にfloatやdoubleをDouble型に変換 この演算子を実装することによって、Double型はfloat・doubleに変換可能となる。
	//　代入文 c = a / b; を float/double c, Double a, Double b として実装可能。
	public static implicit operator Double(float dat)
	{
		//　丸め処理: 小数点第3位以下の処理
		return new Double(  Math.Round((double)(dat * NTNewTypeDef.RATE)) / NTNewTypeDef.RATE  );
	}
	/// <summary>
	/// Rounds to three decimals in double: 1.23456 scales to 1234.56, rounds to 1235 and is stored
	/// as 1.235. A float argument uses the float overload instead, whose multiplication by RATE
	/// runs in float before widening.
	/// </summary>
	public static implicit operator Double(double dat)
	{
		//　丸め処理: 小数点第3位以下の処理
		return new Double(  Math.Round(dat * NTNewTypeDef.RATE) / NTNewTypeDef.RATE  );
	}
		//　変換をさせると演算誤差が生じることに注意すること！！
	public static explicit operator double(Double dat)
	{
		// Rounds on the way out without changing the stored value.
		return Math.Round(dat.val * NTNewTypeDef.RATE) / NTNewTypeDef.RATE;
	}
}

/// ----------------------------------------------------------
/// <summary>
///	独自クラス Vector3
///		Float型の同時利用を想定して、Unity標準提供のVector3クラスを改造した。
///		利用に際してはUnity標準クラスを暗黙的にキャストすることで処理が可能な部分le
///		あるものとする（このクラスの利用時にはキャスト方法もドキュメント化しておき、混乱が生じないように注意する）
/// </summary>
/// <remarks>
/// <para>
/// 通信によるデータのやり取りを行う際の誤差による差異によって、処理分岐に差異が生じて
/// 同期が取れなくなってしまう事象を避けるために独自の型を作成し使用することになった。
/// </para>
/// </remarks>
/// ----------------------------------------------------------
[System.Serializable]
public struct Vector3S {
	/// <summary>
	/// Components are plain floats, copied without any rounding or Float conversion.
	/// </summary>
	public float x;
	public float y;
	public float z;
	
	//　コンストラクタ群
	public Vector3S(float vx, float vy, float vz) { this.x = vx; this.y = vy; this.z = vz; }
	public Vector3S(Vector3 v3) { this.x = v3.x; this.y = v3.y; this.z = v3.z; }
	public Vector3S(Vector3S v3) { this.x = v3.x; this.y = v3.y; this.z = v3.z; }
	
	//　セッター群　任意の値を渡す場合にはVector3で渡さなければ、他はVector3S・Vector3どちらでも可
	public void Set(float vx, float vy, float vz) {this.x = vx; this.y = vy; this.z = vz;}
	/// <summary>
	/// Set changes this struct in place; called on a value read from a property, it changes only
	/// that temporary copy.
	/// </summary>
	public void Set(Vector3 v3) {this.x = v3.x; this.y = v3.y; this.z = v3.z;}
	public void Set(Vector3S v3) {this.x = v3.x; this.y = v3.y; this.z = v3.z;}

	//　明示的にVector3型に変換するオーバーロード
	public static explicit operator Vector3(Vector3S v3){
		// The conversion is explicit only, so turning a Vector3S back into a Vector3 needs a cast;
		// components pass through unchanged.
		return new Vector3(v3.x, v3.y, v3.z);
	}
}
/// -------------------------------------------------------------------------
/// <summary>
///	独自クラス Quaternion
///		Double型の同時利用を想定して、Unity標準提供のQuaternionクラスを改造した。
///		利用に際してはUnity標準クラスを暗黙的にキャストすることで処理が可能な部分
///		あるものとする（このクラスの利用時にはキャスト方法もドキュメント化しておき、混乱が生じないように注意する）
/// </summary>
/// <remarks>
/// <para>
/// 通信によるデータのやり取りを行う際の誤差による差異によって、処理分岐に差異が生じて
/// 同期が取れなくなってしまう事象を避けるために独自の型を作成し使用することになった。
/// </para>
/// </remarks>
/// -------------------------------------------------------------------------
[System.Serializable]
public struct QuaternionS {
	/// <summary>
	/// Components are stored as given, and nothing normalizes the quaternion.
	/// </summary>
	public float x;
	public float y;
	public float z;
	public float w;
	
	//　コンストラクタ群
	public QuaternionS(float qx, float qy, float qz, float qw) { this.x = qx; this.y = qy; this.z = qz; this.w = qw; }
	public QuaternionS(Quaternion q) { this.x = q.x; this.y = q.y; this.z = q.z; this.w = q.w; }
	public QuaternionS(QuaternionS q) { this.x = q.x; this.y = q.y; this.z = q.z; this.w = q.w; }
	
	//　セッター群　任意の値を渡す場合にはQuaternionで渡さなければ、他はQuaternionS・Quaternionどちらでも可
	public void Set(float qx, float qy, float qz, float qw) {this.x = qx; this.y = qy; this.z = qz; this.w = qw;}
	public void Set(Quaternion q) {this.x = q.x; this.y = q.y; this.z = q.z; this.w = q.w;}
	public void Set(QuaternionS q) {this.x = q.x; this.y = q.y; this.z = q.z; this.w = q.w;}

	//　明示的にQuaternion型に変換するオーバーロード
	public static explicit operator Quaternion(QuaternionS q){
		// Passes the four components to the Quaternion constructor unchanged, so a non-unit
		// QuaternionS stays non-unit.
		return new Quaternion(q.x, q.y, q.z, q.w);
	}
}
