/*
 * Holds one line of speech (display side, speaker name, image, voice, text and a last-line flag)
 * and converts it to and from option text. Encode leaves out fields that still hold their
 * constructor defaults, and Decode sets only the keys it finds, so omitted entries keep those
 * defaults after a round trip.
 */
using UnityEngine;

namespace BattleSystem
{
	/// <summary>
	/// スクリプトコードクラス
	/// </summary>
	public class ScriptCode : OptionDecoder
	{
		public int						side;				// 表示サイド
		public string					name;				// 名称
		public string					image;				// char
		public string					voice;				// char
		public string					lines;				// キャプション
		public bool						end;				// 最終行

		public ScriptCode()
		{
			// Side 2 is the default that Encode leaves out; only values below 2 are written, so a
			// side of 3 or more is not encoded and decodes back as 2.
			side			= 2;
			name			= string.Empty;
			image			= string.Empty;
			voice			= string.Empty;
			end				= false;
		}
		
		/// <summary>
		/// データ表示
		/// </summary>
		public void View()
		{
			Debug.Log( "### Script Data Class ###" );
			Debug.Log( " [side]　　表示サイド:" + side );
			Debug.Log( " [name]　　名称:" + name );
			Debug.Log( " [image]　　表示画像:" + image );
			Debug.Log( " [voice]　　再生音声:" + voice );
			Debug.Log( " [lines]　　台詞文:" + lines );
			Debug.Log( " [end] 　　最終行:" + end );
		}
		
		/// <summary>
		/// テキスト出力
		/// </summary>
		public string Encode()
		{
			_options.Clear();
			_options.Add( "script" );
			if( this.side < 2 ) _options.Add( string.Format( "side={0}" , this.side ) );
			if( this.name != string.Empty ) _options.Add( string.Format( "name={0}" , this.name ) );
			if( this.image != string.Empty ) _options.Add( string.Format( "image={0}" , this.image ) );
			if( this.voice != string.Empty ) _options.Add( string.Format( "voice={0}" , this.voice ) );
			// end is written as end=True using bool formatting, but Decode sets it true for any
			// key containing end, whatever the value.
			if( this.end == true ) _options.Add( string.Format( "end={0}" , this.end ) );
			// lines is always written and comes last; a null lines formats as empty and decodes to
			// an empty string.
			_options.Add( string.Format( "lines={0}" , this.lines ) );
			return Save( _options.ToArray() );
		}
		
		/// <summary>
		/// テキスト入力
		/// </summary>
		public void Decode( string _tag )
		{
			// Because the tag is split on spaces, a lines value containing spaces leaves only the
			// text before the first space in the lines= token.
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
				if( x[ 0 ].Contains( "side" ) )
				{
					this.side = int.Parse( x[ 1 ] );
				}
				else if( x[ 0 ].Contains( "name" ) )
				{
					this.name = x[ 1 ];
				}
				else if( x[ 0 ].Contains( "image" ) )
				{
					this.image = x[ 1 ];
				}
				else if( x[ 0 ].Contains( "voice" ) )
				{
					this.voice = x[ 1 ];
				}
				else if( x[ 0 ].Contains( "lines" ) )
				{
					this.lines = x[ 1 ];
				}
				else if( x[ 0 ].Contains( "end" ) )
				{
					this.end = true;
				}
			}
		}

	}

}
