/*
 * Converts battle records to and from option text, one class per kind: round, unit update, tactic,
 * encounter, result, items, unit view, division result and final result. Each Encode clears the
 * inherited _options, adds a command word and then key=value entries, with lists joined by '/' and
 * flags as bare keys, and passes them to Save. Each Decode calls Load on the tag tokens, splits
 * every entry at '=' and assigns through the first branch whose name the key contains. Most list
 * branches in Decode append without clearing, so they expect a fresh instance. The View methods
 * only log fields to the Unity console.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BattleSystem
{
	/// <summary>
	/// ラウンドコードクラス
	/// </summary>
	public class RoundCode : OptionDecoder
	{
		/// <summary>
		/// value defaults to 5 and is always encoded, so an instance decoded from text without a
		/// value entry keeps 5.
		/// </summary>
		public int			value	= 5;		// ラウンド数
		public int			week;				// 曜日
		public int			time;				// 時刻
		/// <summary>
		/// plate defaults to empty, and Encode leaves out the plate entry while it is null or
		/// empty.
		/// </summary>
		public string		plate	= string.Empty;	// 表示プレート
		public bool			cutin;				// カットイン再生

		/// <summary>
		/// View indexes these labels by week, so week must be 0 to 5 or W[week] throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		List<string>		W    = new List<string>(){
							"火","水","風","土","光","闇"
							};
		

		/// <summary>
		/// データ表示
		/// </summary>
		public void View()
		{
			Debug.Log( "### Round Data Class ###" );
			Debug.Log( " [value]  ラウンド数:" + value );
			Debug.Log( " [week]   曜日:" + W[week] );
			// A time of 0 shows the first label, and any other value shows the second.
			Debug.Log( " [time]   時刻:" + ( ( time == 0 )? "昼": "夜" ) );
			Debug.Log( " [plate]  表示プレート:" + plate );
		}
		
		/// <summary>
		/// テキスト出力
		/// </summary>
		public string Encode()
		{
			// _options is inherited state shared by Encode and Decode, so clearing it first keeps
			// entries from an earlier call out of the output.
			_options.Clear();
			// The command word goes first, ahead of the key=value pairs; e.g. value 5, week 2,
			// time 1 with cutin set gives round, value=5, week=2, time=1, cutin before Save.
			_options.Add( "round" );
			_options.Add( string.Format( "value={0}" , this.value ) );
			_options.Add( string.Format( "week={0}" , this.week ) );
			_options.Add( string.Format( "time={0}" , this.time ) );
			// cutin is written as a bare key with no '=', and Decode sets it true when it sees the
			// key, so false is expressed only by its absence.
			if( this.cutin == true ) _options.Add( "cutin" );
			if( !string.IsNullOrEmpty( plate ) ) _options.Add( string.Format( "plate={0}" , this.plate ) );
			
			return Save( _options.ToArray() );
		}
		
		/// <summary>
		/// テキスト入力
		/// </summary>
		public void Decode( string[] _tag )
		{
			// Load runs first so that _options holds the entries taken from _tag for the loop
			// below.
			Load( _tag );
			foreach( string o in _options )
			{
				if( o == null ) continue;
				// Only the text between the first and second '=' is kept, so a value containing
				// '=' is cut there; a valued key arriving without '=' makes x[1] throw
				// IndexOutOfRangeException.
				string[] x = o.Split('=');
				// Keys are matched by substring and the first matching branch wins, so a new key
				// whose name contains an existing one must be tested before it; an entry matching
				// no name is ignored.
				if( x[ 0 ].Contains( "value" ) )
				{
					this.value = int.Parse( x[ 1 ] );
				}
				else if( x[ 0 ].Contains( "week" ) )
				{
					this.week = int.Parse( x[ 1 ] );
				}
				else if( x[ 0 ].Contains( "time" ) )
				{
					this.time = int.Parse( x[ 1 ] );
				}
				else if( x[ 0 ].Contains( "plate" ) )
				{
					this.plate = x[ 1 ];
				}
				else if( x[ 0 ].Contains( "cutin" ) )
				{
					this.cutin = true;
				}
			}
		}
		
	}

	/// <summary>
	/// 更新コードクラス
	/// </summary>
	public class UpdateCode : OptionDecoder
	{
		public int						powered;			// 勢力番号
		public int						unit;				// ユニット番号
		public List<int>				status;				// ステータス
		public List<int>				ailment;			// 状態異常
		public bool						cutin;				// カットイン再生
		/// <summary>
		/// wait defaults to 1.5 and is always written; both the concatenation in Encode and
		/// float.Parse in Decode use the current culture's number format.
		/// </summary>
		public float					wait		= 1.5f;	// モーション後自動入力

		public UpdateCode()
		{
			status = new List<int>();
			// Decode writes ailment by index, so this list must already hold an entry for every
			// digit it receives, while status starts empty and Decode appends to it.
			ailment = HDDataSetDef.SetInitialize<int>( 12 , 0 );
		}

		/// <summary>
		/// データ表示
		/// </summary>
		public void View()
		{
			Debug.Log( "### Update Data Class ###" );
			Debug.Log( " [powered]  勢力番号:" + powered );
			Debug.Log( " [unit]     ユニット番号:" + unit );
			// View reads status[0] to status[5] and ailment[0] to ailment[10], so it needs at
			// least six status values and eleven ailment values.
			Debug.Log( " [status]     ステータス:<最大HP:"+ status[ 0 ] +
							 		    "><現在HP:"+ status[ 1 ] +
							 		    "><攻撃:"+ status[ 2 ] +
							 		    "><防御:"+ status[ 3 ] +
							 		    "><速度:"+ status[ 4 ] +
							 		    "><知力:"+ status[ 5 ] +
									   ">");
			Debug.Log( " [ailment] 毒:" + ailment[ 0 ] +
								 ", 痺:" + ailment[ 1 ] +
								 ", 呪:" + ailment[ 2 ] +
								 ", 魅:" + ailment[ 3 ] +
								 ", 封:" + ailment[ 4 ] +
								 ",解:" + ailment[ 5 ] +
								 ",攻:" + ailment[ 6 ] +
								 ", 防:" + ailment[ 7 ] +
								 ", 速:" + ailment[ 8 ] +
								 ", 知:" + ailment[ 9 ] +
								 ", 吸:" + ailment[ 10 ] );
			Debug.Log( " [cutin] カットイン再生待機:" + cutin );
			Debug.Log( " [wait] 攻撃再生待機:" + wait );
		}
		
		/// <summary>
		/// テキスト出力
		/// </summary>
		public string Encode()
		{
			_options.Clear();
			_options.Add( "update" );
			_options.Add( string.Format( "powered={0}" , this.powered ) );
			_options.Add( string.Format( "unit={0}" , this.unit ) );
			// Status values are joined with '/', e.g. [120, 80, 30, 25, 10, 12] becomes
			// status=120/80/30/25/10/12.
			_options.Add( string.Format( "status={0}" , string.Join( "/" , status.ConvertAll<string>( delegate( int a ){ return a.ToString(); } ).ToArray() ) ) );
			// Ailment values are concatenated with no separator, one character per value, so they
			// round-trip only while each is a single digit; e.g. [0, 2, 0, 1] becomes
			// ailment=0201.
			if( ailment.Count > 0 )
				_options.Add( string.Format( "ailment={0}" , string.Join( string.Empty , ailment.ConvertAll<string>( delegate( int a ){ return a.ToString(); } ).ToArray() ) ) );
			if( this.cutin == true ) _options.Add( "cutin" );
			_options.Add( "wait=" + wait );

			return Save( _options.ToArray() );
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
				if( x[ 0 ].Contains( "powered" ) )
				{
					this.powered = int.Parse( x[ 1 ] );
				}
				else if( x[ 0 ].Contains( "unit" ) )
				{
					this.unit = int.Parse( x[ 1 ] );
				}
				else if( x[ 0 ].Contains( "status" ) )
				{
					string[] data = x[ 1 ].Split('/');
					// Appends to status without clearing it, so decoding into an instance that
					// already holds status values makes the list longer.
					foreach( string f in data ) status.Add( int.Parse( f ) );
				}
				else if( x[ 0 ].Contains( "ailment" ) )
				{
					// Each character of the ailment text is parsed as one digit into the same
					// index; e.g. ailment=0201 sets indexes 0 to 3, and later indexes keep their
					// earlier values.
					for( int i = 0 ; i < x[ 1 ].Length ; i++ )
						this.ailment[ i ] = int.Parse( x[ 1 ].Substring( i , 1 ) );
				}
				else if( x[ 0 ].Contains( "cutin" ) )
				{
					this.cutin = true;
				}
				else if( x[ 0 ].Contains( "wait" ) )
				{
					wait = float.Parse( x[ 1 ] );
				}
			}
		}
	}

	/// <summary>
	/// 戦術コードクラス
	/// </summary>
	public class TacticsCode : OptionDecoder
	{
		public int						powered;			// 勢力番号
		public int						unit;				// 使用者番号
		/// <summary>
		/// level defaults to 1, and Encode leaves out the level entry at that value.
		/// </summary>
		public int						level		= 1;	// 使用フォース量
		public string					skill;				// スキル名
		public bool 					delete;				// 消去フラグ

		/// <summary>
		/// データ表示
		/// </summary>
		public void View()
		{
			Debug.Log( "### Tactics Data Class ###" );
			Debug.Log( " [powered]  勢力番号:" + powered );
			Debug.Log( " [unit]  使用者番号:" + unit );
			Debug.Log( " [level]    使用フォース量:" + level );
			Debug.Log( " [skill]    スキル名:" + skill );
			Debug.Log( " [delete]    消去フラグ:" + this.delete );
		}
		
		/// <summary>
		/// テキスト出力
		/// </summary>
		public string Encode()
		{
			_options.Clear();
			_options.Add( "tactics" );
			_options.Add( string.Format( "powered={0}" , this.powered ) );
			_options.Add( string.Format( "unit={0}" , this.unit ) );
			if( level != 1 ) _options.Add( string.Format( "level={0}" , this.level ) );
			if( skill != null ) _options.Add( string.Format( "skill={0}" , this.skill ) );
			if( delete == true ) _options.Add( "delete" );
			
			// The view entry always repeats level and skill, e.g. level 3 and skill Slash give
			// level=3, skill=Slash, view=3/Slash; with a null skill it becomes view=1/.
			_options.Add( "view=" + level + "/" + skill );
			
			return Save( _options.ToArray() );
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
				if( x[ 0 ].Contains( "powered" ) )
				{
					this.powered = int.Parse( x[ 1 ] );
				}
				else if( x[ 0 ].Contains( "unit" ) )
				{
					this.unit = int.Parse( x[ 1 ] );
				}
				else if( x[ 0 ].Contains( "level" ) )
				{
					this.level = int.Parse( x[ 1 ] );
				}
				else if( x[ 0 ].Contains( "skill" ) )
				{
					this.skill = x[ 1 ];
				}
				else if( x[ 0 ].Contains( "delete" ) )
				{
					this.delete = true;
				}
				else if( x[ 0 ].Contains( "view" ) )
				{
					// チェック用
					string[] tact = x[ 1 ].Split('/');
					// view is written last, so these values overwrite any earlier level and skill
					// entries, and a null skill encoded as view=1/ decodes to an empty string
					// rather than null.
					this.level	= int.Parse( tact[ 0 ] );
					this.skill	= tact[ 1 ];
				}
			}
		}
	}

	///　<summary>
	/// エンカウントコードクラス
	/// </summary>
	public class EncountCode : OptionDecoder
	{
		/// <summary>
		/// damages must hold at least two values before View or Encode runs; View labels index 0 as
		/// the own side and index 1 as the enemy side.
		/// </summary>
		public List<int>				damages;			// ダメージ値
		public List<int>				player;				// 自軍死亡ユニット番号
		public List<int>				enemy;				// 敵軍死亡ユニット番号
		public List<int>				killed;				// 討ち取ったユニットの番号
		public int						result;				// 戦闘勝者番号

		public EncountCode()
		{
			damages = new List<int>();
			player	= new List<int>();
			enemy	= new List<int>();
			killed	= new List<int>();
		}

		/// <summary>
		/// データ表示
		/// </summary>
		public void View()
		{
			Debug.Log( "### Encount Data Class ###" );
			Debug.Log( " [damages]  ダメージ:自軍=" + damages[ 0 ] + " 敵軍=" + damages[ 1 ] );
			// temp starts null, and C# concatenation treats null as empty, so with no kills the
			// log line ends with nothing after the label.
			string temp = null;
			for( int i = 0 ; i < killed.Count ; i ++ )
			{
				temp += string.Format( "[{0}]" , killed[ i ] );
			}
			Debug.Log( " [killed]   死亡ユニット:" + temp );
			Debug.Log( " [result]   戦闘結果:" + result );
		}

		/// <summary>
		/// テキスト出力
		/// </summary>
		public string Encode()
		{
			_options.Clear();
			_options.Add( "encount" );
			_options.Add( string.Format( "damages={0}/{1}" , this.damages[ 0 ] , this.damages[ 1 ] ) );
			// killed is left out when empty, and its list then stays empty after Decode.
			if( killed.Count > 0 ) _options.Add( string.Format( "killed={0}" , string.Join( "/" , killed.ConvertAll<string>( delegate( int a ){ return a.ToString(); } ).ToArray() ) ) );
			_options.Add( string.Format( "result={0}" , this.result ) );
			
			return Save( _options.ToArray() );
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
				if( x[ 0 ].Contains( "damages" ) )
				{
					string[] data = x[ 1 ].Split('/');
					// Appends each '/' piece, so damages=150/90 adds 150 and then 90 after any
					// values already present.
					foreach( string d in data ) damages.Add( int.Parse( d ) );
				}
				else if( x[ 0 ].Contains( "killed" ) )
				{
					string[] data = x[ 1 ].Split('/');
					foreach( string k in data ) killed.Add( int.Parse( k ) );
				}
				else if( x[ 0 ].Contains( "result" ) )
				{
					result = int.Parse( x[ 1 ] );
				}
			}
		}
	}


	/// <summary>
	/// リザルトコードクラス
	/// </summary>
	public class ResultCode : OptionDecoder
	{
		public List<string>				battles;			// 戦闘結果
		public int 						view;				// 常時表示ユニット番号
		public List<int>				damages;			// ダメージ
		public int						exp;				// 獲得経験値
		public int						gold;				// 獲得軍資金予定金額
		public int						sale;				// 獲得戦利品予定金額
		public int						valor;				// 武勲
		public int						loyalty;			// 忠誠度
		public List<int>				score;				// 勢力別獲得点数
		public List<int>				reward;				// 獲得ボーナス額

		public ResultCode()
		{
			battles = new List<string>();
			damages = new List<int>();
			score	= new List<int>();
			reward	= new List<int>();
		}

		/// <summary>
		/// テキスト出力
		/// </summary>
		public string Encode()
		{
			_options.Clear();
			_options.Add( "result" );
			// Battles are joined with '/', so a battle text containing '/' comes back as extra
			// entries after Decode.
			_options.Add( string.Format( "battles={0}" , string.Join( "/" , battles.ToArray() ) ) );
			_options.Add( string.Format( "view={0}" , this.view ) );
			// An empty int list still writes an entry such as damages= ; on Decode the empty text
			// splits into one empty piece and int.Parse throws FormatException.
			_options.Add( string.Format( "damages={0}" , string.Join( "/" , damages.ConvertAll<string>( delegate( int a ){ return a.ToString(); } ).ToArray() ) ) );
			_options.Add( string.Format( "exp={0}" , this.exp ) );
			_options.Add( string.Format( "gold={0}" , this.gold ) );
			_options.Add( string.Format( "sale={0}" , this.sale ) );
			_options.Add( string.Format( "valor={0}" , this.valor ) );
			_options.Add( string.Format( "loyalty={0}" , this.loyalty ) );
			_options.Add( string.Format( "score={0}" , string.Join( "/" , score.ConvertAll<string>( delegate( int a ){ return a.ToString(); } ).ToArray() ) ) );
			_options.Add( string.Format( "reward={0}" , string.Join( "/" , reward.ConvertAll<string>( delegate( int a ){ return a.ToString(); } ).ToArray() ) ) );

			return Save( _options.ToArray() );
		}

		/// <summary>
		/// テキスト入力
		/// </summary>
		public void Decode( string[] _tag )
		{
			Load( _tag );
			// Every list branch below appends, so values decoded into a reused instance are added
			// after the old ones.
			foreach( string o in _options )
			{
				if( o == null ) continue;
				string[] x = o.Split('=');
				if( x[ 0 ].Contains( "battles" ) )
				{
					string[] data = x[ 1 ].Split('/');
					foreach( string b in data ) battles.Add( b );
				}
				else if( x[ 0 ].Contains( "view" ) )
				{
					this.view = int.Parse( x[ 1 ] );
				}
				else if( x[ 0 ].Contains( "damages" ) )
				{
					string[] data = x[ 1 ].Split('/');
					foreach( string d in data ) damages.Add( int.Parse( d ) );
				}
				else if( x[ 0 ].Contains( "exp" ) )
				{
					this.exp = int.Parse( x[ 1 ] );
				}
				else if( x[ 0 ].Contains( "sale" ) )
				{
					this.sale = int.Parse( x[ 1 ] );
				}
				else if( x[ 0 ].Contains( "gold" ) )
				{
					this.gold = int.Parse( x[ 1 ] );
				}
				else if( x[ 0 ].Contains( "valor" ) )
				{
					this.valor = int.Parse( x[ 1 ] );
				}
				else if( x[ 0 ].Contains( "loyalty" ) )
				{
					this.loyalty = int.Parse( x[ 1 ] );
				}
				else if( x[ 0 ].Contains( "score" ) )
				{
					string[] data = x[ 1 ].Split('/');
					foreach( string s in data ) score.Add( int.Parse( s ) );
				}
				else if( x[ 0 ].Contains( "reward" ) )
				{
					string[] data = x[ 1 ].Split('/');
					foreach( string r in data ) reward.Add( int.Parse( r ) );
				}
			}
		}
	}

	/// <summary>
	/// 獲得アイテム情報コードクラス
	/// </summary>
	public class GetItemCode : OptionDecoder
	{
		public Dictionary<string, int>	gets;

		public GetItemCode()
		{
			gets = new Dictionary<string, int>();
		}
		
		/// <summary>
		/// テキスト出力
		/// </summary>
		public string Encode()
		{
			_options.Clear();
			_options.Add( "makeGetItem" );
			// This local holds the key prefix and hides the field, which is why the loop reads the
			// dictionary through this.gets.
			string gets = "gets=";
			List<string> items = new List<string>();
			foreach( KeyValuePair<string, int> pair in this.gets )
			{
				// A count of 1 is written as the bare key and other counts as key;count, e.g. Herb
				// with 1 and Ore with 3 give gets=Herb/Ore;3, in the dictionary's enumeration
				// order.
				if( pair.Value == 1 )
				{
					items.Add( pair.Key );
				}
				else {
					items.Add( pair.Key + ";"+pair.Value );
				}
			}
			_options.Add( string.Format( "{0}{1}" , gets , string.Join( "/" , items.ToArray() ) ) );
			
			return Save( _options.ToArray() );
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
				if( x[ 0 ].Contains( "gets" ) )
				{
					string[] data = x[ 1 ].Split('/');
					List<string> list = new List<string>();
					list.AddRange(data);
					foreach( string f in list )
					{
						string[] p = f.Split(';');
						// Empty pieces are skipped, which covers an empty dictionary encoded as
						// gets= that splits into one empty piece.
						if( !string.IsNullOrEmpty( p[ 0 ] ) )
						{
							if( p.Length == 1 )
							{
								// Dictionary.Add throws ArgumentException on a key already
								// present, so a repeated item key, or a second Decode into the
								// same instance, fails.
								this.gets.Add( p[ 0 ] , 1 );
							}else {
								this.gets.Add( p[ 0 ] , int.Parse ( p[ 1 ] ) );
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 見る戦闘終了後ユニットコードクラス
	/// </summary>
	public class ViewUnitOfBattleEnd : OptionDecoder
	{
		public string 					file;				// ファイル名
		public List<string>				name;				// ユニット名
		public string 					script;				// 見る終了後台詞

		public ViewUnitOfBattleEnd()
		{
			name = new List<string>();
		}
		
		/// <summary>
		/// テキスト出力
		/// </summary>
		public string Encode()
		{
			_options.Clear();
			_options.Add( "makeViewUnit" );
			// file and script are always written; a null value formats as empty and decodes to an
			// empty string rather than null.
			_options.Add( string.Format( "file={0}" , file ) );
			_options.Add( string.Format( "name={0}" , string.Join( "/" , name.ToArray() ) ) );
			_options.Add( string.Format( "script={0}" , script ) );
			
			return Save( _options.ToArray() );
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
				if( x[ 0 ].Contains( "file" ) )
				{
					this.file = x[ 1 ];
				}
				else if( x[ 0 ].Contains( "name" ) )
				{
					string[] data = x[ 1 ].Split('/');
					// Names are split on '/', so a name containing '/' becomes two entries, and
					// name= from an empty list decodes to one empty name.
					foreach( string n in data ) name.Add( n );
				}
				else if( x[ 0 ].Contains( "script" ) )
				{
					this.script = x[ 1 ];
				}
			}
		}
	}
	
	/// <summary>
	/// 部隊戦闘終了後リストコードクラス
	/// </summary>
	public class ResultDivisionListCode : OptionDecoder
	{
		public List<string>				enemysIcon;				// 敵リストアイコン
		public List<string>				playerIcon;				// 味方リストアイコン
		public List<int>				hp;				// HPデータ
		public int 						number;				// 表示数
		public int 						veteran;			// 古参
		public int 						damage;				// 総合被害
		public string 					resultText;			// 結果文
		public List<string>				resultLog;			// 戦闘ログ
		public string					basesResult;		// 基地戦の結果

		public ResultDivisionListCode()
		{
			enemysIcon = new List<string>();
			playerIcon = new List<string>();
			hp = new List<int>();
			resultLog = new List<string>();
		}
		
		/// <summary>
		/// テキスト出力
		/// </summary>
		public string Encode()
		{
			_options.Clear();
			_options.Add( "makeDivisionResult" );
			// number is written one higher than the field, e.g. number 2 gives number=3, and
			// Decode stores the written value as it is.
			_options.Add( string.Format( "number={0}" , this.number + 1 ) );
			_options.Add( string.Format( "enemysIcon={0}" , string.Join( "/" , enemysIcon.ToArray() ) ) );
			_options.Add( string.Format( "playerIcon={0}" , string.Join( "/" , playerIcon.ToArray() ) ) );
			_options.Add( string.Format( "hp={0}" , string.Join( "/" , hp.ConvertAll<string>( delegate( int a ){ return a.ToString(); } ).ToArray() ) ) );
			_options.Add( string.Format( "veteran={0}" , this.veteran ) );
			_options.Add( string.Format( "damage={0}" , this.damage ) );
			_options.Add( string.Format( "resultText={0}" , this.resultText ) );
			_options.Add( string.Format( "resultLog={0}" , string.Join( "/" , resultLog.ToArray() ) ) );
			// basesResult is the only optional entry here; it is left out when null or empty and
			// then stays null after Decode.
			if( !string.IsNullOrEmpty( basesResult ) ) _options.Add( string.Format( "basesResult={0}" , this.basesResult ) );
			
			return Save( _options.ToArray() );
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
				if( x[ 0 ].Contains( "number" ) )
				{
					this.number = int.Parse( x[ 1 ] );
				}
				else if( x[ 0 ].Contains( "enemysIcon" ) )
				{
					string[] data = x[ 1 ].Split('/');
					foreach( string n in data ) enemysIcon.Add( n );
				}
				else if( x[ 0 ].Contains( "playerIcon" ) )
				{
					string[] data = x[ 1 ].Split('/');
					foreach( string n in data ) playerIcon.Add( n );
				}
				else if( x[ 0 ].Contains( "hp" ) )
				{
					string[] data = x[ 1 ].Split('/');
					// hp values go through int.Parse, so an empty hp list, encoded as hp=, throws
					// FormatException here.
					foreach( string f in data ) hp.Add( int.Parse( f ) );
				}
				else if( x[ 0 ].Contains( "veteran" ) )
				{
					this.veteran = int.Parse( x[ 1 ] );
				}
				else if( x[ 0 ].Contains( "damage" ) )
				{
					this.damage = int.Parse( x[ 1 ] );
				}
				else if( x[ 0 ].Contains( "resultText" ) )
				{
					this.resultText = x[ 1 ];
				}
				else if( x[ 0 ].Contains( "resultLog" ) )
				{
					string[] data = x[ 1 ].Split('/');
					foreach( string l in data ) resultLog.Add( l );
				}else if( x[ 0 ].Contains( "basesResult" ) )
				{
					this.basesResult = x[ 1 ];
				}
			}
		}
	}

	/// <summary>
	/// 最終リザルトコードクラス
	/// </summary>
	public class FinalResultCode : OptionDecoder
	{
		public List<int>				reward;				// 獲得ボーナス
		public List<int>				totals;				// ボーナス×スコア

		public FinalResultCode()
		{
			reward = new List<int>();
			totals = new List<int>();
		}
		
		/// <summary>
		/// テキスト出力
		/// </summary>
		public string Encode()
		{
			_options.Clear();
			_options.Add( "finalResult" );
			// reward and totals are encoded as two separate '/' lists; neither is computed from
			// the other here.
			_options.Add( string.Format( "reward={0}" , string.Join( "/" , reward.ConvertAll<string>( delegate( int a ){ return a.ToString(); } ).ToArray() ) ) );
			_options.Add( string.Format( "totals={0}" , string.Join( "/" , totals.ConvertAll<string>( delegate( int a ){ return a.ToString(); } ).ToArray() ) ) );
			
			return Save( _options.ToArray() );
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
				if( x[ 0 ].Contains( "reward" ) )
				{
					string[] data = x[ 1 ].Split('/');
					// Appends each piece, e.g. reward=100/50 adds 100 and then 50 after any
					// existing entries.
					foreach( string r in data ) reward.Add( int.Parse( r ) );
				}
				else if( x[ 0 ].Contains( "totals" ) )
				{
					string[] data = x[ 1 ].Split('/');
					foreach( string t in data ) totals.Add( int.Parse( t ) );
				}
			}
		}
	}

}
