/*
 * Holds one attack event of a battle as fields and converts it to and from a space-separated
 * option text. Decode splits the text on spaces and hands the tokens to the inherited Load. It
 * then walks the inherited _options list, splits each entry at '=' and fills fields according to
 * which key the left side contains. Encode clears the same _options list, writes an "attack" token
 * followed by key=value tokens that skip most empty or default fields, and returns what the
 * inherited Save makes of them. Decode appends to most lists rather than replacing them, so
 * decoding twice into one instance accumulates entries.
 */
using UnityEngine;
using System.Collections.Generic;

//==============================================================
// 戦闘データーオプションテキストからChatchを行う
//==============================================================
namespace BattleSystem {
	//攻撃データー
    public class AttackCode : OptionDecoder {

		/// <summary>
		/// Holds two single-digit entries from the unit token, side first and row second; Encode
		/// and View read both indexes without checking.
		/// </summary>
		public List<int> unit;          // [unit]  勢力番号
		/// <summary>
		/// Set in Decode, where unit=13 gives 1 * 6 + 3 = 9.
		/// </summary>
		public int       num;           // [num]  オフセット番号(勢力(0〜1) * ユニット数(6) + ユニット番号(0〜5))
		public List<int> status;        // [status] ステータス(HP-MAX,HP,力,防御,速度,魔力)     ※ 0:前HPバーのみに表示
		/// <summary>
		/// Twelve flags in this fixed order, one digit each, so the text form is a 12-character
		/// digit string such as 100000000001, with the first and last flags on.
		/// </summary>
		public List<int> ailment;       // [ailment] (愚-毒-痺-呪-魅-封-解-勇-守-速-知-吸) : 0=非表示 1=表示
		/// <summary>
		/// One entry per hit; Decode replaces the whole list when a damage token arrives and also
		/// sets viewDamage.
		/// </summary>
		public List<int> damage;        // [damage]  ダメージ値(0はダメージ無し)
		public int       dmgCount = 1;  // [dmgCount] 攻撃回数
		public int       barrier;       // [barrier] バリア量(抵抗鯉数) 表示数値はダメージ表示オプションに合わせる
		/// <summary>
		/// Gates the damage and dmgCount tokens in Encode and the damage section in View; only a
		/// decoded damage token turns it on.
		/// </summary>
		public bool      viewDamage;
		/// <summary>
		/// View splits each code into side and row, so 12 becomes side 1, row 2, and 4 stays side
		/// 0, row 4.
		/// </summary>
		public List<int> target;        // [target]  ターゲット(0〜5:味方 10〜15:敵)

		public List<string> panelAtt;   // [panelAtt] 使用したパネル名
		public List<string> panelDef;   // [panelDef] 影響をうけたパネル名
		public List<string> panelEnv;   // [panelEnv] 補正がかかったパネル名

		/// <summary>
		/// -1 means no effect; Encode writes effectA and effectD only when they are above -1.
		/// </summary>
		public int       effectA  = -1;  // [effectA] 攻撃時のエフェクト
		public int       effectD  = -1;  // [effectD] 防御時のエフェクト
		/// <summary>
		/// An empty string means no sound and keeps the soundA and soundD tokens out of Encode's
		/// output.
		/// </summary>
		public string    soundA   = "";  // [soundA] 攻撃時の効果音
		public string    soundD   = "";  // [soundD] 防御時の効果音
		/// <summary>
		/// Encode writes this only when it is something other than "none".
		/// </summary>
		public string    life     = "none";  // [life] 演出　none 通常/ dead 死亡/ revival 蘇生
		public int       recovery;       // [recovery] 再生専用復活オプション { unit(対象),num(HP回復値) }
		/// <summary>
		/// Filled from one '/'-joined token; View and the log in Decode read indexes 0 to 3, so a
		/// non-empty list needs four entries.
		/// </summary>
		public List<string> cutin;       // [cutin]  カットイン[0]パーツの有無、[1]ファイル名、[2]ボイスファイル名、[3]テキスト * 攻撃側のみ
		public List<string> script;      // [script] 集中攻撃専用セリフ
		/// <summary>
		/// Always written by Encode, even at its default, unlike the other scalar fields.
		/// </summary>
		public float     wait = 0.3f;    // [wait] 演出側の再生寿命オプション
		/// <summary>
		/// friendly and displayAll travel as bare tokens without '=' and are only ever switched on
		/// by Decode.
		/// </summary>
		public bool      friendly;       // [friendly] 同士討ち
		public bool      displayAll;     // [displayAll] 全体効果(便利関数で受けた場合に全員の士気を上げたなど）
		public string    scream = string.Empty; // [scream] 悲鳴

		/// <summary>
		/// Every list starts non-null so Encode's Count checks and Decode's Add calls work on a
		/// fresh instance; ailment is built by SetInitialize with 12 and 0 because Decode and View
		/// use it by index rather than adding to it.
		/// </summary>
		public AttackCode () {
			unit        = new List<int>();
            status      = new List<int>();
            ailment     = HDDataSetDef.SetInitialize<int>(12, 0);

            target      = new List<int>();
			damage      = new List<int>();
			panelAtt  = new List<string>();
			panelDef  = new List<string>();
			panelEnv  = new List<string>();
			cutin     = new List<string>();            // カットイン有
			script    = new List<string>();
			recovery  = 0;  // HP回復量
		}
		//-------------------------------
		// オプション出力
		//-------------------------------
		public void View() {
            Debug.Log("### Attack Data Class ###");
            // Reads unit[0], unit[1] and status[0] to status[2] directly, so call View only after
            // unit and status have been filled.
            Debug.Log(" [unit]　　勢力番号:" + unit[0] + "-隊列番号:" + unit[1] + " / オフセット番号：" + num );
			Debug.Log(" [status]　前HP:" + status[0] + ", 最大HP:" + status[1] + ", 攻撃:" + status[2] + ", 防御:" + status[2] + ", 速度:" + status[2] + ", 知力:" + status[2]);
            Debug.Log(" [ailment] 愚:" + ailment[0] + ", 毒:" + ailment[1] + ", 痺:" + ailment[2] + ", 呪:" + ailment[3] + ", 魅:" + ailment[4] + ", 封:" + ailment[5] + ",解:" + ailment[6] + ",攻:" + ailment[7] + ", 防:" + ailment[8] + ", 速:" + ailment[9] + ", 知:" + ailment[10] + ", 吸:" + ailment[11]);
			if(viewDamage) {
                string dmg = " [damage]　ダメージ値:\n";
                for(int i = 0; i < damage.Count; i++) {
                    dmg += "　" + (i+1) + "回攻撃=" + damage[i] + "\n";
                }
                Debug.Log(dmg);
            }
            string tar = " [target]\n";
            for(int i = 0; i < target.Count; i++) {
                tar += "　(" + (i+1) + "番-- 勢力番号" + ((target[i] > 9) ? 1:0) + "：隊列番号" + ((target[i] > 9) ? target[i] - 10:target[i]) + ")\n";
            }
			Debug.Log(tar);
            Debug.Log(" [dmgCount] 攻撃回数:" + dmgCount);
			Debug.Log(" [barrier] バリア吸収量:" + barrier);

			Debug.Log(" [effectA] 攻撃エフェクト番号:" + effectA);
			Debug.Log(" [effectD] 防御エフェクト番号:" + effectD);
			Debug.Log(" [soundA] 攻撃効果音ファイル名:" + soundA);
			Debug.Log(" [soundD] 防御効果音ファイル名:" + soundD);

			string panels = " [panelAtt] パネル数(" + panelAtt.Count + ")：";
            foreach (string pan in panelAtt) {
                panels += pan + ",";
            }
            Debug.Log(panels);

            panels = " [panelDef] パネル数(" + panelDef.Count + ")：";
            foreach (string pan in panelDef) {
                panels += pan + ",";
            }
            Debug.Log(panels);

            panels = " [panelEnv] パネル数(" + panelEnv.Count + ")：";
            foreach (string pan in panelEnv) {
                panels += pan + ",";
            }
			Debug.Log(panels);

			Debug.Log(" [life] 死亡蘇生演出:" + life);
			Debug.Log(" [recovery] 再生専用蘇生HP量:" + recovery);
            if(cutin.Count > 0) { Debug.Log(" [cutin]   タイプ:" + cutin[0] + ", ファイル名:" + cutin[1] + ", ボイスファイル:" + cutin[2] + ", テキスト:" + cutin[3]); }
            if(script.Count > 0) { Debug.Log(" [script]  名称:" + script[0] + ", セリフ:" + script[1]); }
			Debug.Log(" [wait] 攻撃再生待機:" + wait);

			Debug.Log(" [friendly] 友軍攻撃:" + friendly);
			Debug.Log(" [displayAll] 全体効果:" + displayAll);

			Debug.Log(" [scream] 悲鳴:" + scream);

		}
        /// <summary>
        /// Obtains the encode.テキストエンコードを取得
        /// </summary>
        /// <returns>The encode.</returns>
        public string Encode() {

            // _options is the inherited list that Decode iterates after Load; clearing it keeps
            // anything left from earlier use out of this output.
            _options.Clear();
            // The leading keyword marks the record as an attack; DefendCode writes defend in the
            // same slot.
            _options.Add("attack");
            // Side and row are joined with no separator, so 1 and 3 give unit=13. Decode reads
            // this back one character at a time, so both values must be single digits to
            // round-trip.
            _options.Add(string.Format("unit={0}{1}", unit[0], unit[1]));
            if(status.Count > 0) { _options.Add(string.Format("status={0}", string.Join("/", status.ConvertAll<string>(delegate(int a) { return a.ToString(); } ).ToArray() ))); }
            // Joined with no separator, so twelve flags of 0 or 1 become one 12-character string
            // that Decode parses character by character.
            if(ailment.Count > 0) { _options.Add(string.Format("ailment={0}", string.Join(string.Empty, ailment.ConvertAll<string>(delegate(int a) { return a.ToString(); } ).ToArray() ))); }
            if(viewDamage) { 
                _options.Add(string.Format("damage={0}", string.Join("/", damage.ConvertAll<string>(delegate(int a) { return a.ToString(); } ).ToArray() ))); 
                _options.Add(string.Format("dmgCount={0}", dmgCount));
            }
            if(target.Count > 0) { _options.Add(string.Format("target={0}", string.Join("/", target.ConvertAll<string>(delegate(int a) { return a.ToString(); } ).ToArray() ))); }
            // Zero or less is treated as no barrier and omitted, and Decode then leaves barrier at
            // 0.
            if(barrier > 0) { _options.Add(string.Format("barrier={0}", barrier)); }
			if(effectA > -1) { _options.Add(string.Format("effectA={0}", effectA)); }
			if(effectD > -1) { _options.Add(string.Format("effectD={0}", effectD)); }
			if(soundA != string.Empty) { _options.Add(string.Format("soundA={0}", soundA)); }
			if(soundD != string.Empty) { _options.Add(string.Format("soundD={0}", soundD)); }
			if(panelAtt.Count > 0) { _options.Add(string.Format("panelAtt={0}", string.Join("/", panelAtt.ToArray() ))); }
            if(panelDef.Count > 0) { _options.Add(string.Format("panelDef={0}", string.Join("/", panelDef.ToArray() ))); }
            if(panelEnv.Count > 0) { _options.Add(string.Format("panelEnv={0}", string.Join("/", panelEnv.ToArray() ))); }
			if(life != "none") { _options.Add(string.Format("life={0}", life)); }
			if(recovery > 0) { _options.Add(string.Format("recovery={0}", recovery)); }
			if(script.Count > 0) { _options.Add(string.Format("script={0}", string.Join("/", script.ToArray() ))); }
			if(cutin.Count > 0) { _options.Add(string.Format("cutin={0}", string.Join("/", cutin.ConvertAll<string>(delegate(string a) { return a.ToString(); } ).ToArray() ))); }

			_options.Add("wait="  + wait);
			if(friendly) { _options.Add("friendly"); }
			if(displayAll) { _options.Add("displayAll"); }
			if(!string.IsNullOrEmpty(scream)) { _options.Add("scream=" + scream); }
			// The encoded text is whatever the inherited Save produces from the token array.
			return Save( _options.ToArray());
		}
		//-------------------------------
		// テキスト解析
		//-------------------------------
		public void Decode(string _tag) {
			// Tokens are split on single spaces, so no value may contain a space; soundA, script
			// or scream text with one would be cut apart.
			Decode(_tag.Split(' '));
		}
		public void Decode(string[] _tag) {
			Load(_tag);
			foreach (string data in _options) {
				// Null entries in _options are skipped.
				if (data != null) {
					// A bare flag such as friendly gives a one-element array, and only branches
					// that read _elm[1] need an '='. Anything after a second '=' is dropped.
					string[] _elm = data.Split('=');
					// Keys are matched with Contains, not equality, and tested top to bottom, so a
					// key whose text contains an earlier key's text goes to that earlier branch.
					if (_elm [0].Contains("unit")) {
						unit.Add(int.Parse(_elm [1].Substring(0, 1)));
						unit.Add(int.Parse(_elm [1].Substring(1, 1)));
						num = ((unit[0] * 6) + unit[1]);
					} else if (_elm [0].Contains("status")) {
						string[] stas = _elm [1].Split('/');
						foreach (string sta in stas) {
							status.Add(int.Parse(sta));
						}
					} else if (_elm [0].Contains("ailment")) {
                        // Writes into the existing slots by index; a shorter string leaves the
                        // later flags unchanged.
                        for(int i = 0; i < _elm [1].Length; i++) {
                            ailment[i] = int.Parse(_elm [1].Substring(i, 1));
                        }
					} else if (_elm [0].Contains("damage")) {
						string[] dmg = _elm [1].Split('/');
                        // Cleared first so the last damage token wins, unlike status, target and
                        // the panel lists, which append.
                        damage.Clear();
						foreach (string d in dmg) {
							damage.Add(int.Parse(d));
						}
                        viewDamage = true;
					} else if (_elm [0].Contains("dmgCount")) {
						dmgCount = int.Parse(_elm [1]);
					} else if (_elm [0].Contains("barrier")) {
						barrier = int.Parse(_elm [1]);
					} else if (_elm [0].Contains("target")) {
						string[] tars = _elm [1].Split('/');
						foreach (string t in tars) {
                            target.Add(int.Parse(t));
						}
					} else if (_elm [0].Contains("effectA")) {
						effectA = int.Parse(_elm [1]);
					} else if (_elm [0].Contains("effectD")) {
						effectD = int.Parse(_elm [1]);
					} else if (_elm [0].Contains("soundA")) {
						soundA = _elm [1];
					} else if (_elm [0].Contains("soundD")) {
						soundD = _elm [1];
                    //---------------
                    // Panel Atk
                    //---------------
                    } else if (_elm [0].Contains("panelAtt")) {
                        // Panel names stay strings, and a '/'-separated value adds one name per
                        // part.
                        panelAtt.AddRange( _elm [1].Split('/') );
                    } else {
                        //---------------
                        // Panel Def
                        //---------------
                        if (_elm [0].Contains("panelDef")) {
                            panelDef.AddRange( _elm [1].Split('/') );
                        }
                        //---------------
                        // Panel Env
                        //---------------
                        if (_elm [0].Contains("panelEnv")) {
                            panelEnv.AddRange( _elm [1].Split('/') );
                        }
                        if (_elm [0].Contains("life")) {
                            life = _elm [1];
                        }
                        if (_elm [0].Contains("recovery")) {
                            recovery = int.Parse(_elm [1]);
                        }
                        //---------------
                        // Cutin Atk
                        //---------------
                        if (_elm [0].Contains("cutin")) {
                            Debug.Log("_elm[1]=" + _elm [1]);
                            cutin.AddRange(_elm [1].Split('/'));
                            Debug.Log("AttackOptions => [cutin] カットインタイプ:"+cutin[0]+ "ファイル名:" + cutin [1] + "/ボイスファイル:" + cutin [2] + "/テキスト:" + cutin [3]);
                        }
                        if (_elm [0].Contains("script")) {
                            script.AddRange(_elm [1].Split('/'));
                        }

                        // friendly, displayAll and scream are tested only when the key is not
                        // wait.
                        if (_elm [0].Contains("wait")) {
                            wait = float.Parse(_elm [1]);
                        } else {
                            if (_elm [0].Contains("friendly")) {
                                // Set from the key alone; any value after '=' is ignored.
                                friendly = true;
                            }
                            if (_elm [0].Contains("displayAll")) {
                                displayAll = true;
                            }
                            if (_elm [0].Contains("scream")) {
                                scream = _elm [1];
                            }
                        }
                    }
				}
			}
		}
	}
}
