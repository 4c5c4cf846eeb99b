/*
 * Carries division panel data, meaning a side number, icon names and coloured skill lines, and
 * terrain name/value pairs through the same option text as the battle records. Each Encode fills
 * the inherited _options with a command word and key=value entries for Save. Each Decode runs Load
 * and then assigns through the first branch whose name the key contains. Skills turns one skill
 * into a Unity rich-text colour line, and GeographicCode keeps two parallel lists.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BattleSystem
{
	/// <summary>
	/// 部隊情報コードクラス
	/// </summary>
	public class DiviSionInfoCode : OptionDecoder  
	{
		/// <summary>
		/// スキルコードクラス
		/// </summary>
		public class Skills
		{
			/// <summary>
			/// color selects the rich-text tag in SetText; 1 to 6 each have their own tag and any
			/// other value uses the default.
			/// </summary>
			public int color;
			public string name;
			public int value;

			public Skills( int c , string n , int v )
			{
				this.color = c;
				this.name = n;
				this.value = v;
			}

			/// <summary>
			///　有効なスキルのテキストを生成する 
			/// </summary>
			public string SetText()
			{
				string clo;
				// E.g. color 2, name Atk and value 7 give <color=#00bfff>Atk：  7</color>, because
				// {1,3} right-aligns the value in three characters.
				switch( color )
				{
				case 1:
					clo = "<color=#ffd700>";
					break;
				case 2:
					clo = "<color=#00bfff>";
					break;
				case 3:
					clo = "<color=#fa8072>";
					break;
				case 4:
					clo = "<color=#90ee90>";
					break;
				case 5:
					clo = "<color=#00fa9a>";
					break;
				case 6:
					clo = "<color=#ffc0cb>";
					break;
				default:
					clo = "<color=#EEEEEE>";
					break;
				}
				return clo + string.Format( "{0}：{1,3}</color>" , name , value );
			}
		}

		public int						powerd;				// 表示サイド
		public List<string>				icon;				// 表示アイコン
		public List<Skills>				skills;				// 表示スキル
		
		public DiviSionInfoCode()
		{
			icon = new List<string>();
			skills = new List<Skills>();
		}
		
		/// <summary>
		/// データ表示
		/// </summary>
		public void View()
		{
			Debug.Log( "### DiviSion Information Class ###" );
			Debug.Log( " [powerd]　　表示サイド:" + powerd );
			string temp = null;
			for( int i = 0 ; i < icon.Count ; i ++ )
			{
				temp += string.Format( "[{0}]" , icon[ i ] );
			}
			Debug.Log( " [icon]   アイコン：" + temp );
			foreach( Skills s in skills )
			{
				Debug.Log( " [" + s.name + "] 色番号：" + s.color + "値：" + s.value );
			}
		}
		
		/// <summary>
		/// テキスト出力
		/// </summary>
		public string Encode()
		{
			_options.Clear();
			_options.Add( "makeDiviInfo" );
			_options.Add( string.Format( "powerd={0}" , this.powerd ) );
			_options.Add( string.Format( "icon={0}" , string.Join( "/" , icon.ConvertAll<string>( delegate( string a ){ return a.ToString(); } ).ToArray() ) ) );
			// スキルテキスト化
			List<string> temp = new List<string>();
			foreach( Skills s in skills )
			{
				// Each skill becomes color;name;value and the skills are joined with '/', e.g. (1,
				// Atk, 12) gives 1;Atk;12, so names must not contain ';' or '/'.
				temp.Add( string.Format( "{0};{1};{2}" , s.color , s.name , s.value ) );
			}
			if( temp.Count > 0 )
				_options.Add( string.Format( "skills={0}" , string.Join( "/" , temp.ToArray() ) ) );
			
			return Save( _options.ToArray() );
		}
		
		/// <summary>
		/// テキスト入力
		/// </summary>
		public void Decode( string _tag )
		{
			// Splits on spaces before calling the array overload, so each space-separated token
			// reaches Load on its own.
			Decode( _tag.Split( ' ' ) );
		}
		
		/// <summary>
		/// テキスト入力
		/// </summary>
		public void Decode( string[] _tag )
		{
			Load( _tag );
			foreach( string o in _options )
			{
				if( o == null ) continue;
				string[] x = o.Split('=');
				if( x[ 0 ].Contains( "powerd" ) )
				{
					this.powerd = int.Parse( x[ 1 ] );
				}
				else if( x[ 0 ].Contains( "icon" ) )
				{
					string[] data = x[ 1 ].Split('/');
					foreach( string s in data ) icon.Add( s );
				}
				else if( x[ 0 ].Contains( "skills" ) )
				{
					string[] data = x[ 1 ].Split('/');
					foreach( string s in data ) 
					{
						// 色;名称;値 に分割して追加
						string[] t = s.Split(';');
						// Each skill piece needs three ';' parts, with color and value read by
						// int.Parse.
						skills.Add( new Skills( int.Parse( t[ 0 ] ) , t[ 1 ] , int.Parse( t[ 2 ] ) ) );
					}
				}
			}
		}
	}


	/// <summary>
	/// 地形コードクラス
	/// </summary>
	public class GeographicCode : OptionDecoder  
	{
		//[0] 地勢名称
		public List<string>				name;
		//[1] 能力値
		public List<int>				value;
		
		/// <summary>
		/// name and value are parallel lists: index i of each belongs to the same terrain entry.
		/// </summary>
		public GeographicCode()
		{
			name	= new List<string>();
			value	= new List<int>();
		}

		/// <summary>
		/// データ表示
		/// </summary>
		public void View()
		{
			Debug.Log( "### Geographic Class ###" );
			string temp = "[Geographic]";
			for( int i = 0 ; i < name.Count ; i ++ )
			{
				// The "+##;-##" format gives +5 for 5 and -3 for -3; 0 gives "+", because the
				// first section covers zero and # prints no insignificant digits.
				temp += string.Format( "【{0}:{1}】" , name[ i ] , value[ i ].ToString("+##;-##") );
			}
			Debug.Log( temp );
		}

		/// <summary>
		/// テキスト出力
		/// </summary>
		public string Encode()
		{
			_options.Clear();
			_options.Add( "makeGeographic" );
			List<string> temp = new List<string>();
			// The loop runs over name.Count and reads value[i], so value needs at least as many
			// entries as name.
			for( int i = 0 ; i < name.Count ; i ++ )
			{
				temp.Add( name[ i ] + ";" + value[ i ] );
			}
			if( temp.Count > 0 )
				_options.Add( string.Format( "cell={0}" , string.Join( "/" , temp.ToArray() ) ) );
			
			return Save( _options.ToArray() );
		}
		
		/// <summary>
		/// テキスト入力
		/// </summary>
		public void Decode( string[] _tag )
		{
			// Both lists are cleared before Load, so decoding replaces earlier entries instead of
			// adding to them.
			name.Clear();
			value.Clear();
			Load( _tag );
			foreach( string o in _options )
			{
				if( o == null ) continue;
				string[] x = o.Split('=');
				if( x[ 0 ].Contains( "cell" ) )
				{
					string[] data = x[ 1 ].Split('/');
					foreach( string c in data )
					{
						string[] temp = c.Split(';');
						this.name.Add( temp[ 0 ] );
						this.value.Add( int.Parse( temp[ 1 ] ) );
					}
				}
			}
		}


	}
}
