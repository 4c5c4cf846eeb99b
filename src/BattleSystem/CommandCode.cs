/*
 * Converts battle command records to and from space-separated text, where the first token is the
 * command word and each later token is a key=value option or a bare flag word. Each command class
 * clears the shared _options list in Encode, refills it and hands it to Save for joining. Decode
 * passes a token array to Load, which splits off the command word, then walks _options and matches
 * keys with substring tests in a fixed if-else order. Encode leaves out options still holding
 * their constructor defaults, so Decode relies on those defaults. Lists are packed inside one
 * option, joined with '/' or one character per entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BattleSystem {
	#region ###  OptionDecoder  ### //

	/// <summary>
	/// Base for the command classes in this file, holding the command word and the option tokens
	/// that Load, Save and each subclass Encode and Decode share.
	/// </summary>
	public abstract class OptionDecoder {

		#region property

		/// <summary>
		/// Command word taken from token 0 by Load; Encode methods write their own literal word
		/// into _options instead of reading this field.
		/// </summary>
		protected string _tagCode;					// 命令形式

		/// <summary>
		/// Option tokens: Load appends to this list, while Encode clears and refills it, so its
		/// contents depend on which of the two ran last.
		/// </summary>
		protected List<string> _options;		// 命令オプション

		#endregion

		#region constructor

		protected OptionDecoder () {
			
			// Created here so Load and subclass Encode can add to it without a null check.
			_options = new List<string> ();
		}

		#endregion


		#region tag

		/// <summary>
		/// 解析
		/// </summary>
		/// <param name="tag">Tag.</param>
		protected void Load (string[] tag) {

			// Token 0 is the command word; an empty array makes this index throw.
			_tagCode = tag [0];

			// Starts at 1 so only options reach _options; tokens are added after any already
			// present, without clearing.
			for (int i = 1; i < tag.Length; i ++) {

				_options.Add (tag [i]);
			}
		}

		/// <summary>
		/// エンコード
		/// </summary>
		/// <param name="tag">Tag.</param>
		protected string Save (string[] tag) {

			// Joins tokens with single spaces, e.g. {"force","powered=1","value=3/5"} gives "force
			// powered=1 value=3/5"; tokens are not escaped.
			string _msg = string.Join (" ", tag);

			// Every encoded command is logged to the Unity console before it is returned.
			Debug.Log ("Tag Encoded [ " + _msg + " ]");

			return _msg;
		}

		#endregion
	}
		
	#endregion

	#region ### TrickCode ### //

	/// <summary>
	/// Cutin命令
	/// </summary>
	public class TrickCode : OptionDecoder {

		#region property 

		/// <summary>
		/// Faction number, written as powered=N and read back with int.Parse.
		/// </summary>
		public int powered;													// 勢力番号

		/// <summary>
		/// Cut-in text lines packed into one option joined with '/', so an entry containing '/'
		/// comes back from Decode as two entries.
		/// </summary>
		public List<string> text;										// カットインテキスト

		/// <summary>
		/// Image file names, packed and unpacked the same way as text.
		/// </summary>
		public List<string> file;											// 画像

		#endregion

		#region constructor

		/// <summary>
		/// Lists start empty so View and Encode can join them; an empty list encodes as text= and
		/// decodes back to a list holding one empty string.
		/// </summary>
		public TrickCode () {
			
			text = new List<string> ();

			file = new List<string> ();
		}

		#endregion

		#region method

		/// <summary>
		/// クラスの中身を表示
		/// </summary>
		public void View () {

			Debug.Log ("### Trick Data Class ###");

			Debug.Log (" [powered]    勢力番号:" + powered);
			Debug.Log (" [text] スキル名：" + string.Join("/", text.ToArray()));
			Debug.Log (" [file] ファイル名：" + string.Join("/", file.ToArray()));

		}

		/// <summary>
		/// Builds the trickCutin command, e.g. powered=2, text {"A","B"}, file {"f"} encodes to
		/// "trickCutin powered=2 text=A/B file=f".
		/// </summary>
		public string Encode () {

			// オプションをリセット
			_options.Clear ();

			// 書き込む

			_options.Add ("trickCutin");

			_options.Add (string.Format ("powered={0}", powered));

			_options.Add (string.Format ("text={0}", string.Join("/", text.ToArray())));

			_options.Add (string.Format ("file={0}", string.Join("/", file.ToArray())));

			return Save (_options.ToArray ());
		}

		/// <summary>
		/// Reads a token array laid out as Encode writes it; keys matching no branch fall through
		/// to the empty else and are ignored.
		/// </summary>
		public void Decode (string[] _tag) {

			Load (_tag);

			foreach (string _opts in _options) {

				if (_opts == null) {

					continue;
				}

				// Splits key from value; a value containing '=' keeps only the part before its
				// first '='.
				string[] _elm = _opts.Split ('=');

				// Keys are matched with Contains, so any key containing powered, text or file is
				// taken, tested in this order.
				if (_elm [0].Contains ("powered")) {

					powered = int.Parse (_elm [1]);

				} else if (_elm [0].Contains ("text")) {

					// Replaces the list rather than appending, so the decoded value wins over
					// anything set before.
					text = _elm [1].Split ('/').ToList();

				} else if (_elm [0].Contains ("file")) {

					file = _elm [1].Split ('/').ToList();

				} else {

					// 何もしない
				}
			}
		}

		#endregion

	}
	#endregion

	#region ### RegistCode ### // 

	/// <summary>
	/// Regist命令
	/// </summary>
	public class RegistCode : OptionDecoder {

		#region property 

		/// <summary>
		/// Force names and garrison name, packed as name=p/e/g in that order.
		/// </summary>
		public Names name;										// 名称

		public string scenery;							// 背景番号

		public string music;								// 音楽

		/// <summary>
		/// Per-key integer values, encoded as key;value pairs joined by '/'.
		/// </summary>
		public Dictionary<string, int> ground;				// 地形効果

		/// <summary>
		/// -1 means unset, and Encode then omits the surprise option.
		/// </summary>
		public int surprise;									// 奇襲効果

		/// <summary>
		/// When true, Encode writes the encount, script and num options; Decode sets it only from
		/// the encount option.
		/// </summary>
		public bool encount;									// エンカウントフラグ

		/// <summary>
		/// Two entries, written as encount=a/b.
		/// </summary>
		public string[] flag;								// エンカウント旗

		/// <summary>
		/// Four entries, written as script=a/b/c/d.
		/// </summary>
		public string[] script;							// エンカウントセリフ

		/// <summary>
		/// Two entries, -1 by default, parsed as integers by Decode.
		/// </summary>
		public int[] num;										// エンカウントセリフユニット

		public string sound;									// 効果音

		#endregion

		#region constructor

		/// <summary>
		/// Fixed-size defaults let View and Encode index flag[0..1], script[0..3] and num[0..1]
		/// before any Decode.
		/// </summary>
		public RegistCode () {
			
			ground = new Dictionary<string, int> ();

			name = new Names ();

			// Default background and music stay in place when the command has no scenery or music
			// option.
			scenery = "bg_350";

			music = "bgm000";

			surprise = -1;

			flag = new string[] {
				string.Empty,
				string.Empty
			};

			script = new string[] {
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty
			};

			num = new int[]{
				-1,
				-1
			};
		}

		#endregion

		#region method

		/// <summary>
		/// クラスの中身を表示
		/// </summary>
		public void View () {

			Debug.Log ("### Regist Data Class ###");


			Debug.Log (" [name]    自軍名称:" + name.pDivi + " / 敵軍名称:"+ name.eDivi + " / 戦場拠点名："+ name.garrison);

			Debug.Log (" [bg]      背景番号:" + scenery);

			Debug.Log (" [bgm]     音楽番号:" + music);

			string _msg = " [ground]  地形効果:";

			foreach (KeyValuePair<string, int> _dataSet in ground) {

				_msg += string.Format("【{0}:{1}】", _dataSet.Key, _dataSet.Value);
			}

			Debug.Log (_msg);

			Debug.Log (" [surprise]奇襲効果:" + surprise);

			Debug.Log (" [encount]エンカウントフラグ:" + encount);

			Debug.Log (" [flag]エンカウント旗ファイル:" + flag[0] + " / " + flag[1]);

			Debug.Log (" [script]エンカウントセリフ:" + script[0] + " / " + script[1]);

			Debug.Log (" [script]エンカウントセリフ:" + script[2] + " / " + script[3]);

			Debug.Log (" [num]エンカウントセリフユニット:" + num[0] + " / " + num[1]);

			Debug.Log (" [suond]登場効果音:" + sound);

		}

		public string Encode () {

			// オプションをリセット
			_options.Clear ();

			// 書き込む

			_options.Add ("regist");

			// Names are always written, e.g. A, B and C give name=A/B/C; a name containing '/'
			// shifts the later parts when decoded.
			_options.Add (string.Format ("name={0}/{1}/{2}", name.pDivi, name.eDivi, name.garrison));

			_options.Add (string.Format ("scenery={0}", scenery));

			_options.Add (string.Format ("music={0}", music));

			// 地形効果だけバラバラである
			string _ground = "ground=";

			List<string> _list = new List<string> ();

			foreach (KeyValuePair<string, int> _dataSet in ground) {

				// Each entry becomes key;value, e.g. {a:120, b:90} gives ground=a;120/b;90 in the
				// dictionary's enumeration order.
				_list.Add (_dataSet.Key + ";" + _dataSet.Value);
			}

			// An empty dictionary writes no option, since Decode could not split an empty ground=
			// value into key and value.
			if (_list.Count > 0) {

				_options.Add (string.Format ("{0}{1}", _ground, string.Join ("/", _list.ToArray ())));
			}

			// Omitted at the -1 default so Decode keeps the constructor's -1.
			if (surprise != -1) {

				_options.Add (string.Format ("surprise={0}", surprise));
			}

			// The three encounter options go together; Decode sets encount only from the encount
			// option, so script and num alone leave the flag off.
			if (encount) {

				_options.Add (string.Format ("encount={0}/{1}", flag [0], flag [1]));

				_options.Add (string.Format ("script={0}/{1}/{2}/{3}", script [0], script [1], script [2], script [3]));

				_options.Add (string.Format ("num={0}/{1}", num[0], num[1]));
			}

			// Always written; a null sound formats as sound= and decodes to an empty string.
			_options.Add (string.Format ("sound={0}", sound));

			return Save (_options.ToArray ());
		}

		/// <summary>
		/// Options are applied on top of constructor defaults, so any option missing from the tags
		/// leaves its default in place.
		/// </summary>
		public void Decode (string[] _tag) {

			Load (_tag);

			foreach (string _opts in _options) {

				if (_opts == null) {

					continue;
				}

				string[] _elm = _opts.Split ('=');

				// Order matters: tests use Contains, so a key is taken by the first branch whose
				// word it contains.
				if (_elm[0].Contains("name")) {

					// Expects three parts; fewer makes the indexing throw.
					string[] _divi = _elm [1].Split ('/');

					name.pDivi = _divi [0];

					name.eDivi = _divi [1];

					name.garrison = _divi [2];

				} else if (_elm[0].Contains("scenery")) {

					scenery = _elm [1];

				} else if (_elm[0].Contains("music")) {

					music = _elm [1];

				} else if (_elm[0].Contains("sound")) {

					sound = _elm [1];

				} else if (_elm[0].Contains("ground")) {

					// Array

					string[] _grounds = _elm [1].Split ('/');

					List<string> _aryWord = new List<string> ();

					_aryWord.AddRange (_grounds);

					// Each entry is key;value, e.g. a;120 adds a with 120; a key already in the
					// dictionary makes Add throw.
					foreach (string _eff in _aryWord) {

						string[] _data = _eff.Split (';');

						Debug.Log ("_eff[0]=" + _data[0] + " _eff[1]=" + _data[1]);

						ground.Add (_data[0], int.Parse(_data[1]));
					}

				} else if (_elm[0].Contains("surprise")) {

					surprise = int.Parse (_elm [1]);


				} else if (_elm[0].Contains("encount")) {

					// Array
					flag = _elm [1].Split ('/');

					// The encount option both replaces flag and turns the flag on; the array
					// length follows the tag rather than the two-entry default.
					encount = true;

				} else if (_elm[0].Contains("script")) {

					// Array
					script = _elm [1].Split ('/');

				} else if (_elm[0].Contains("num")) {

					// Array
					string[] _list = _elm [1].Split ('/');

					// e.g. num=3/-1 gives {3, -1}.
					num = _list.ToList ().ConvertAll (a => int.Parse (a)).ToArray ();

				} else {

					// 何もしない
				}
			}
		}

		#endregion

		#region ### Names ###

		/// <summary>
		/// 名称情報
		/// </summary>
		public class Names {

			public string pDivi;					// 自軍部隊名

			public string eDivi;					// 敵軍部隊名

			public string garrison;				// 戦場拠点名
		}

		#endregion
	}

	#endregion

	#region ### MakeCode ### // 

	/// <summary>
	/// Make命令
	/// </summary>
	public class MakeCode : OptionDecoder {

		#region property 

		public int powered;									// 勢力番号

		public int unit;										// 今回呼ばれる情報。

		public string file;

		public string rank;

		public string image;

		public string name;											// ユニット名

		/// <summary>
		/// Decode appends to this list; View reads five entries, so it needs at least five.
		/// </summary>
		public List<int> status;								// ステータス補正

		public int job;												// ジョブアイコン

		/// <summary>
		/// One-character entries: Encode joins them with no separator and Decode splits per
		/// character.
		/// </summary>
		public List<string> divine;							// 神格補正

		/// <summary>
		/// Bare flag word in the tags; its presence means true.
		/// </summary>
		public bool leader;									// リーダー情報

		/// <summary>
		/// Bare flag word in the tags; its presence means true.
		/// </summary>
		public bool target;									// ターゲット情報

		/// <summary>
		/// Written only when above zero, so 0 and negatives are never encoded.
		/// </summary>
		public int surprise;									// 奇襲効果

		#endregion

		#region constructor

		/// <summary>
		/// Only the lists are set here; the other fields start at the language defaults of 0, null
		/// and false.
		/// </summary>
		public MakeCode () {

			status = new List<int> ();

			divine = new List<string> ();
		}

		#endregion

		#region method

		/// <summary>
		/// クラスの中身を表示
		/// </summary>
		public void View () {

			Debug.Log ("### Make Data Class ###");

			Debug.Log (" [powered]    勢力番号:" + powered);

			Debug.Log (" [unit]       登録番号:" + unit);


			Debug.Log (" [file]       画像ファイル:" + file);

			Debug.Log (" [rank]       ランク画像:" + rank);

			Debug.Log (" [rank]       ステ画像:" + image);

			Debug.Log (" [name]       ユニット名:" + name);

			// Requires status to hold at least five entries.
			Debug.Log (" [status]     ステータス:"
				+ "<戦時最大HP:"+ status[0]
				+ ">"
				+ "<攻撃:"+ status[1]
				+ ">"
				+ "<防御:"+ status[2]
				+ ">"
				+ "<速度:"+ status[3]
				+ ">"
				+ "<知力:"+ status[4]
				+ ">"
			);

			Debug.Log (" [job]        職業:" + job);

			string _msg = " [divine]     加護：";

			foreach (string _idx in divine) {

				_msg += _idx + ",";
			}

			Debug.Log(_msg);



			Debug.Log (" [leader]     リーダー:" + leader);

			Debug.Log (" [target]     ターゲット:" + target);

			Debug.Log (" [surprise]   奇襲効果:" + surprise);
		}

		public string Encode () {

			// オプションをリセット
			_options.Clear ();

			// 書き込む

			_options.Add ("make");

			_options.Add (string.Format ("powered={0}", powered));

			_options.Add (string.Format ("unit={0}", unit));

			_options.Add (string.Format ("file={0}", file));
			_options.Add (string.Format ("rank={0}", rank));
			_options.Add (string.Format ("image={0}", image));

			_options.Add (string.Format ("name={0}", name));

			// e.g. status {10,5,3} gives status=10/5/3; an empty list gives status=, which Decode
			// skips.
			_options.Add (string.Format ("status={0}", string.Join ("/", status.ConvertAll (a => a.ToString ()).ToArray ())));

			_options.Add (string.Format ("job={0}", job));

			// e.g. divine {"a","b"} gives divine=ab; an entry longer than one character comes back
			// from Decode as separate characters.
			_options.Add (string.Format ("divine={0}", string.Join ("", divine.ToArray ())));

			// Flags are bare words with no '=', so Decode reads only the key for them.
			if (leader) {

				_options.Add ("leader");
			}

			if (target) {

				_options.Add ("target");
			}

			if (surprise > 0) {

				_options.Add (string.Format ("surprise={0}", surprise));
			}

			return Save (_options.ToArray ());
		}

		public void Decode (string[] _tag) {

			// Most branches here skip an empty value with continue, leaving the field as it was.
			Load (_tag);

			foreach (string _opts in _options) {

				if (_opts == null) {

					continue;
				}

				string[] _elm = _opts.Split ('=');

				// With Contains matching, the order of these tests decides which branch takes a
				// key.
				if (_elm [0].Contains("powered")) {

					powered = int.Parse (_elm [1]);

				} else if (_elm [0].Contains("unit")) {

					unit = int.Parse (_elm [1]);

				} else if (_elm [0].Contains("file")) {

					file = _elm [1];

				} else if (_elm [0].Contains("rank")) {

					// continue moves on to the next option and leaves rank unchanged.
					if (_elm [1] == string.Empty) {

						continue;
					}

					rank = _elm [1];

				} else if (_elm [0].Contains("image")) {

					if (_elm [1] == string.Empty) {

						continue;
					}

					image = _elm [1];

				} else if (_elm [0].Contains("name")) {

					if (_elm [1] == string.Empty) {

						continue;
					}

					name = _elm [1];

				} else if (_elm [0].Contains("status")) {

					if (_elm [1] == string.Empty) {

						continue;
					}

					// Array
					string[] _list = _elm [1].Split ('/');

					// Values are appended, so status keeps any earlier entries.
					foreach(string _dat in _list) {

						status.Add (int.Parse (_dat));
					}

				} else if (_elm [0].Contains("job")) {

					if (_elm [1] == string.Empty) {

						continue;
					}

					job = int.Parse (_elm [1]);

				} else if (_elm [0].Contains("divine")) {

					if (_elm [1] == string.Empty) {

						continue;
					}

					// One entry per character, e.g. divine=ab gives {"a","b"}.
					for (int i = 0; i < _elm[1].Length; i++) {

						divine.Add(_elm[1].Substring(i, 1));
					}


				} else if (_elm [0].Contains("leader")) {

					leader = true;

				} else if (_elm [0].Contains("target")) {

					target = true;

				} else if (_elm [0].Contains("surprise")) {

					if (_elm [1] == string.Empty) {

						continue;
					}

					surprise = int.Parse (_elm [1]);

				} else {

					// 何もしない
				}
			}
		}

		#endregion
	}
	#endregion


	#region ### FieldCode ### //

	public class FieldCode : OptionDecoder {

		#region property 

		public int powered;												// 勢力番号

		/// <summary>
		/// Modifiers default to 100 and Encode omits any still at 100, so Decode must start from
		/// the same defaults.
		/// </summary>
		public int pow;													// 攻撃補正

		public int def;													// 防御補正

		public int spd;													// 速度補正

		public int wis;													// 知力補正

		public int fool;												// 愚者効果

		public int cure;												// 癒し効果

		/// <summary>
		/// -1 means unset; written only when zero or above.
		/// </summary>
		public int side;													// 発動者側

		/// <summary>
		/// Indexed per position; View reads one entry per label, so it needs at least 17 entries.
		/// </summary>
		public List<int> sp;											// 特攻補正

		/// <summary>
		/// Decode appends to this list; Encode writes it '/'-joined when it is not empty.
		/// </summary>
		public List<int> effect;										// 画面効果

		/// <summary>
		/// Encoded as the bare word cutin when true.
		/// </summary>
		public bool cutin;												// Fieldカットイン

		#endregion

		#region constructor

		public FieldCode () {

			pow = 100;

			def = 100;

			spd = 100;

			wis = 100;

			fool = 100;

			cure = 100;

			side = -1;

			// Filled by HDDataSetDef.SetInitialize with 21 and 100; Encode treats entries equal to
			// 100 as the value to leave out.
			sp = HDDataSetDef.SetInitialize (21, 100);

			effect = new List<int> ();
		}

		#endregion

		#region method

		/// <summary>
		/// クラスの中身を表示
		/// </summary>
		public void View () {

			// Labels for the first 17 sp entries, shown in this order.
			List<string> _dmg = new List<string>{

				"男",
				"女",
				"人",
				"魔",
				"神",

				"蟲",
				"器",
				"竜",
				"獣",
				"死",

				"霊",
				"夜",

				"陸",
				"海",
				"飛",

				"超",

				"全"
			};

			Debug.Log ("### Field Data Class ###");
			Debug.Log (" [powered]    勢力番号:" + powered);

			Debug.Log (" [pow]        攻撃補正:" + pow);
			Debug.Log (" [def]        防御補正:" + def);
			Debug.Log (" [spd]        速度補正:" + spd);
			Debug.Log (" [wis]        知力補正:" + wis);

			Debug.Log (" [fool]       愚者効果数:" + fool);

			string _msg = " [sp]         特攻効果：";

			for (int i = 0; i < _dmg.Count; i++) {

				_msg += string.Format("<{0}:{1}>", _dmg [i], sp [i]);
			}

			// Logged only with two or more entries, since both indexes are read.
			if (effect != null && effect.Count > 1) {

				Debug.Log (" [effect]   画面効果0:" + effect [0] + "画面効果1:" + effect [1]);
			}

			Debug.Log (" [side]       発動者側:" + side);

			Debug.Log (_msg);
		}

		public string Encode () {

			// オプションをリセット
			_options.Clear ();

			// 書き込む

			_options.Add ("field");

			_options.Add (string.Format ("powered={0}", powered));

			// e.g. pow 120 writes pow=120, while pow 100 writes nothing.
			if (pow != 100) {

				_options.Add (string.Format ("pow={0}", pow));
			}

			if (def != 100) {

				_options.Add (string.Format ("def={0}", def));
			}

			if (spd != 100) {

				_options.Add (string.Format ("spd={0}", spd));
			}

			if (wis != 100) {

				_options.Add (string.Format ("wis={0}", wis));
			}

			if (fool != 100) {

				_options.Add (string.Format ("fool={0}", fool));
			}

			if (cure != 100) {

				_options.Add (string.Format ("cure={0}", cure));
			}

			// sp is written only if some entry differs from 100.
			if (sp.FindIndex (a => a != 100) != -1) {

				// Each 100 becomes A and any other value its decimal text, joined without
				// separator, e.g. {100,5,100} gives sp=A5A; Decode reads one character per entry,
				// so only 100 and 0 to 9 come back unchanged.
				_options.Add (string.Format ("sp={0}", string.Join ("", sp.ConvertAll (a => (a == 100) ? "A" : a.ToString ()).ToArray ())));
			}
				
			if (cutin) {

				_options.Add ("cutin");
			}

			if (effect != null && effect.Count > 1) {

				Debug.Log (" [effect]   画面効果0:" + effect [0] + "画面効果1:" + effect [1]);
			}

			// e.g. effect {3,7} gives effect=3/7.
			if (effect != null && effect.Count > 0) {

				_options.Add (string.Format ("effect={0}", string.Join ("/", effect.ConvertAll (a => a.ToString ()).ToArray ())));
			}

			if (side > -1) {

				_options.Add (string.Format ("side={0}", side));
			}

			return Save (_options.ToArray ());
		}

		public void Decode (string[] _tag) {

			Load (_tag);

			foreach (string _opts in _options) {

				if (_opts == null) {

					continue;
				}

				string[] _elm = _opts.Split ('=');
					
				// powered is tested before pow because Contains("pow") also matches powered;
				// likewise spd comes before sp.
				if (_elm [0].Contains("powered")) {

					powered = int.Parse (_elm [1]);

				} else if (_elm [0].Contains("pow")) {

					pow = int.Parse (_elm [1]);

				} else if (_elm [0].Contains("def")) {

					def = int.Parse (_elm [1]);

				} else if (_elm [0].Contains("spd")) {

					spd = int.Parse (_elm [1]);

				} else if (_elm [0].Contains("wis")) {

					wis = int.Parse (_elm [1]);

				} else if (_elm [0].Contains("fool")) {

					fool = int.Parse (_elm [1]);

				} else if (_elm [0].Contains("cure")) {

					cure = int.Parse (_elm [1]);

				} else if (_elm [0].Contains("sp")) {

					// Character i sets sp[i], e.g. sp=A5A sets entries 0 and 2 to 100 and entry 1
					// to 5; the string may be no longer than sp.
					for (int i = 0; i < _elm[1].Length; i++) {

						string _spe = _elm[1].Substring(i, 1);

						if (_spe == "A") {

							sp [i] = 100;

						} else {

							Debug.Log ("_elm[1]=" + _elm[1]);

							sp [i] = int.Parse (_elm[1].Substring(i, 1));

						}
					}

				} else if (_elm [0].Contains("effect")) {

					// An empty list encodes to no option, and an explicit empty effect= is skipped
					// here as well.
					if (string.IsNullOrEmpty (_elm [1])) {

						continue;
					}

					Debug.Log ("_elm[1]=" + _elm[1]);

					string[] _list = _elm [1].Split ('/');

					foreach (string _eff in _list) {
							
						// Appended, so earlier entries stay in front.
						effect.Add (int.Parse (_eff));
					}

				} else if (_elm [0].Contains("side")) {

					side = int.Parse (_elm [1]);

				} else if (_elm [0].Contains("cutin")) {

					cutin = true;

				} else {

					// 何もしない
				}
			}
		}
	
		#endregion
	}

	#endregion		
		
	#region ### DifferenceCode ### //

	/// <summary>
	/// DifferenceValue命令
	/// </summary>
	public class DifferenceCode : OptionDecoder {

		#region property 

		/// <summary>
		/// Two-entry range; Encode and View read value[0] and value[1].
		/// </summary>
		public List<float> value;									// 勢力値

		/// <summary>
		/// -1 means none, and Encode omits the option then.
		/// </summary>
		public int effect;												// スキルエフェクト

		public bool cutin;												// 軍勢カットイン

		#endregion

		#region constructor

		public DifferenceCode () {

			value = new List<float> ();

			effect = -1;
		}

		#endregion

		#region method

		/// <summary>
		/// クラスの中身を表示
		/// </summary>
		public void View () {

			Debug.Log ("### Difference Data Class ###");

			Debug.Log (" [value]    勢力値:" + value [0] + " ～ " + value [1]);

			Debug.Log (" [effect]   エフェクト番号:" + effect);
		}

		public string Encode () {

			// オプションをリセット
			_options.Clear ();

			// 書き込む

			_options.Add ("difference");

			// Requires at least two entries; any further entries are not written.
			_options.Add (string.Format ("value={0}/{1}", value [0], value [1]));

			if (effect > -1) {

				_options.Add (string.Format ("effect={0}", effect));
			}

			if (cutin) {

				_options.Add ("cutin");
			}

			return Save (_options.ToArray ());
		}

		public void Decode (string[] _tag) {

			Load (_tag);

			foreach (string _opts in _options) {

				if (_opts == null) {

					continue;
				}

				string[] _elm = _opts.Split ('=');

				if (_elm[0].Contains("value")) {

					string[] _ary = _elm [1].Split ('/');

					foreach(string _v in _ary) {

						// Float text written by string.Format and read by float.Parse both follow
						// the current culture.
						value.Add(float.Parse(_v));
					}

				} else if (_elm[0].Contains("effect")) {

					effect = int.Parse (_elm [1]);

				} else if (_elm[0].Contains("cutin")) {

					cutin = true;

				} else {
					
					// 何もしない
				}
			}
		}
	#endregion
	}

	#endregion

	#region ### BarrierValueCode ### //

	/// <summary>
	/// Change Barrier
	/// </summary>
	public class BarrierValueCode : OptionDecoder {
		#region property 

		public int powered;														// 勢力番号

		/// <summary>
		/// Two entries, written as value=a/b in the order View labels to and from.
		/// </summary>
		public List<int> value;												// 勢力値

		/// <summary>
		/// No constructor default, so it starts at 0 and Encode writes it unless set below zero.
		/// </summary>
		public int effect;														// スキルエフェクト

		/// <summary>
		/// Written only when not null or empty.
		/// </summary>
		public string panel;													// パネル

		public bool cutin;														// 軍勢カットイン

		#endregion

		#region constructor

		public BarrierValueCode () {
			
			value = new List<int> ();
		}

		#endregion

		#region method

		/// <summary>
		/// クラスの中身を表示
		/// </summary>
		public void View () {

			Debug.Log ("### Barrier Value Data Class ###");

			Debug.Log (" [powered]  勢力番号:" + powered);

			Debug.Log (" [value]    バリア値:to=" + value [0] + " from=" + value [1]);

			Debug.Log (" [effect]   エフェクト番号:" + effect);

			Debug.Log (" [panel]   パネル名:" + panel);
		}

		public string Encode () {

			// オプションをリセット
			_options.Clear ();

			// 書き込む

			_options.Add ("barrier");

			_options.Add (string.Format ("powered={0}", powered));

			_options.Add (string.Format ("value={0}/{1}", value [0], value [1]));

			if (effect > -1) {

				_options.Add (string.Format ("effect={0}", effect));
			}

			if (!string.IsNullOrEmpty (panel)) {

				_options.Add (string.Format ("panel={0}", panel));
			}

			if (cutin) {

				_options.Add ("cutin");
			}

			return Save (_options.ToArray ());
		}

		public void Decode (string[] _tag) {

			Load (_tag);

			foreach (string _opts in _options) {

				if (_opts == null) {

					continue;
				}

				string[] _elm = _opts.Split ('=');

				if (_elm[0].Contains("powered")) {

					powered = int.Parse (_elm [1]);

				} else if (_elm[0].Contains("value")) {

					// Appended, e.g. value=30/10 adds 30 then 10.
					string[] _ary = _elm [1].Split ('/');

					foreach(string _v in _ary) {

						value.Add(int.Parse(_v));
					}

				} else if (_elm[0].Contains("effect")) {

					effect = int.Parse (_elm [1]);

				} else if (_elm[0].Contains("panel")) {

					panel = _elm [1];

				} else if (_elm[0].Contains("cutin")) {

					cutin = true;

				} else {

					// 何もしない
				}
			}
		}

	#endregion
	}

	#endregion

	#region ### WallsValueCode ### //

	/// <summary>
	/// Change Walls
	/// </summary>
	public class WallsValueCode : OptionDecoder {

		#region property 

		public int powered;														// 勢力番号

		public List<int> value;												// 勢力値

		public int effect;														// スキルエフェクト

		public string panel;													// パネル

		public bool cutin;														// 軍勢カットイン

		#endregion

		#region constructor

		public WallsValueCode () {

			value = new List<int> ();
		}

		#endregion

		#region method

		/// <summary>
		/// クラスの中身を表示
		/// </summary>
		public void View () {

			Debug.Log ("### Walls Value Data Class ###");

			Debug.Log (" [powered]  勢力番号:" + powered);

			Debug.Log (" [value]    城壁値:to=" + value [0] + " from=" + value [1]);

			Debug.Log (" [effect]   エフェクト番号:" + effect);

			Debug.Log (" [panel]   パネル名:" + panel);
		}

		/// <summary>
		/// Same option layout as the barrier command but with the word walls; effect starts at 0
		/// here too, so it is written unless set below zero.
		/// </summary>
		public string Encode () {

			// オプションをリセット
			_options.Clear ();

			// 書き込む

			_options.Add ("walls");

			_options.Add (string.Format ("powered={0}", powered));

			_options.Add (string.Format ("value={0}/{1}", value [0], value [1]));

			if (effect > -1) {

				_options.Add (string.Format ("effect={0}", effect));
			}

			if (!string.IsNullOrEmpty (panel)) {

				_options.Add (string.Format ("panel={0}", panel));
			}

			if (cutin) {

				_options.Add ("cutin");
			}

			return Save (_options.ToArray ());
		}

		public void Decode (string[] _tag) {

			Load (_tag);

			foreach (string _opts in _options) {

				if (_opts == null) {

					continue;
				}

				string[] _elm = _opts.Split ('=');

				if (_elm [0].Contains ("powered")) {

					powered = int.Parse (_elm [1]);

				} else if (_elm [0].Contains ("value")) {

					string[] _ary = _elm [1].Split ('/');

					foreach (string _v in _ary) {

						value.Add (int.Parse (_v));
					}

				} else if (_elm [0].Contains ("effect")) {

					effect = int.Parse (_elm [1]);

				} else if (_elm [0].Contains ("panel")) {

					panel = _elm [1];

				} else if (_elm [0].Contains ("cutin")) {

					cutin = true;

				} else {

					// 何もしない
				}
			}
		}

	#endregion
	}
	#endregion

	#region ### ForceValueCode ### //

	public class ForceValueCode : OptionDecoder {

		#region property 

		public int powered;														// 勢力番号

		public List<int> value;												// 勢力値

		/// <summary>
		/// Starts at 0 without a constructor default, so Encode writes it unless negative.
		/// </summary>
		public int effect;															// スキルエフェクト

		/// <summary>
		/// Omitted by Encode while 0.
		/// </summary>
		public int skill;														// スキル名

		public bool cutin;														// 軍勢カットイン

		#endregion

		#region constructor

		public ForceValueCode () {
			
			value = new List<int> ();
		}

		#endregion

		#region method

		/// <summary>
		/// クラスの中身を表示
		/// </summary>
		public void View () {

			Debug.Log ("### Force Value Data Class ###");

			Debug.Log (" [powered]  勢力番号:" + powered);

			Debug.Log (" [value]    フォース値:to=" + value [0] + " from=" + value [1]);

			Debug.Log (" [effect]   エフェクト番号:" + effect);
		}

		public string Encode () {

			// オプションをリセット
			_options.Clear ();

			// 書き込む

			_options.Add ("force");

			_options.Add (string.Format ("powered={0}", powered));

			_options.Add (string.Format ("value={0}/{1}", value [0], value [1]));

			if (skill != 0) {

				_options.Add (string.Format ("skill={0}", skill));
			}

			if (effect > -1) {

				_options.Add (string.Format ("effect={0}", effect));
			}

			if (cutin) {

				_options.Add ("cutin");
			}

			return Save (_options.ToArray ());
		}

		public void Decode (string[] _tag) {

			Load (_tag);

			foreach (string _opts in _options) {

				if (_opts == null) {

					continue;
				}

				string[] _elm = _opts.Split ('=');

				if (_elm[0].Contains("powered")) {

					powered = int.Parse (_elm [1]);

				} else if (_elm[0].Contains("value")) {

					string[] _ary = _elm [1].Split ('/');

					foreach(string _v in _ary) {
						
						value.Add(int.Parse(_v));
					}

				} else if (_elm [0].Contains("skill")) {

					skill = int.Parse (_elm [1]);

				} else if (_elm[0].Contains("effect")) {

					effect = int.Parse (_elm [1]);

				} else if (_elm[0].Contains("cutin")) {

					cutin = true;

				} else {

					// 何もしない
				}
			}
		}
		#endregion
	}
	#endregion
}
