/*
 * Holds one defence event of a battle and converts it to and from the same space-separated option
 * text used for attacks, led by a "defend" token. Decode passes space-split tokens to the
 * inherited Load. It then splits each entry of the inherited _options list at '=' and sets fields
 * by which key the left side contains. Encode clears _options, writes key=value tokens that skip
 * most empty or default fields, and returns the result of the inherited Save. Unlike the attack
 * form, target, protection and cutin are single values here, and View logs every field to the
 * Unity console.
 */
using UnityEngine;
using System.Collections.Generic;

//==============================================================
// 戦闘データーオプションテキストからChatchを行う
//==============================================================
namespace BattleSystem {
    //防御データー
    public class DefendCode : OptionDecoder {

		/// <summary>
		/// Side then row, one digit each; num, Encode and View all read both entries.
		/// </summary>
		public List<int> unit;          // [unit]  勢力番号
		/// <summary>
		/// For example, unit=03 gives 0 * 6 + 3 = 3.
		/// </summary>
		public int       num;           // [num]  オフセット番号(勢力(0〜1) * ユニット数(6) + ユニット番号(0〜5))
		public List<int> status;        // [status] ステータス(HP-MAX,HP,力,防御,速度,魔力)     ※ 0:前HPバーのみに表示
		/// <summary>
		/// Twelve single-digit flags written as one string with no separator, which Decode fills
		/// back by character index.
		/// </summary>
		public List<int> ailment;       // [ailment] (愚-毒-痺-呪-魅-幻-包-勇-守-速-知-吸) : 0=非表示 1=表示
		public List<int> damage;        // [damage]  ダメージ値(0はダメージ無し)
        /// <summary>
        /// Set only when Decode reads a damage token; it decides whether Encode writes damage and
        /// dmgCount and whether View prints damage.
        /// </summary>
        public bool      viewDamage;
		public int       dmgCount = 1;  // [dmgCount] 攻撃回数
		public int       barrier;       // [barrier] バリア量(抵抗鯉数) 表示数値はダメージ表示オプションに合わせる
		/// <summary>
		/// A single unit code, with -1 meaning none; View reads codes above 9 as side 1, so 14
		/// gives side 1, row 4.
		/// </summary>
		public int       target = -1;       // [target]  ターゲット
		public List<string> panelAtt;   // [panelAtt] 使用したパネル名
		public List<string> panelDef;   // [panelDef] 影響をうけたパネル名
		public List<string> panelEnv;   // [panelEnv] 補正がかかったパネル名

		public int       effectA = -1;// [effectA] 攻撃時のエフェクト
		public int       effectD = -1;// [effectD] 防御時のエフェクト
		public string    soundA  = "";// [soundA] 攻撃時の効果音
		public string    soundD  = "";// [soundD] 防御時の効果音

		/// <summary>
		/// -1 means no protection and keeps the token out of Encode's output.
		/// </summary>
		public int       protection = -1;  // [protection]  庇う:対象のナンバー(判定の管理など)
		public string    life = "none";    // [life] 死亡蘇生演出
		public int       recovery;         // [recovery] 再生専用復活オプション { unit(対象),num(HP回復値) }
		/// <summary>
		/// Only a flag in this class, written as the bare token cutin and set whenever a decoded
		/// key contains cutin.
		/// </summary>
		public bool      cutin;        // [cutin] カットイン[0]パーツの有無
		/// <summary>
		/// Always encoded, with a default of 1 here against 0.3 in AttackCode.
		/// </summary>
		public float     wait = 1f;  // [wait] 演出側の再生寿命オプション
		public string    scream = string.Empty;// [scream] 悲鳴

		/// <summary>
		/// Lists start empty, and ailment is built by SetInitialize with 12 and 0 because Decode
		/// and View index it directly. target, protection, cutin and the other scalars keep their
		/// field defaults.
		/// </summary>
		public DefendCode () {
			unit        = new List<int>();
            status      = new List<int>();
            ailment     = HDDataSetDef.SetInitialize<int>(12, 0);

            damage      = new List<int>();
			panelAtt    = new List<string>();
			panelDef    = new List<string>();
			panelEnv    = new List<string>();
		}
		//-------------------------------
		// オプション出力
		//-------------------------------
		public void View() {
            Debug.Log("### Defend Data Class ###");
            // Like the attack view, this reads unit[0], unit[1] and status[0] to status[2]
            // directly, so unit and status must be filled first.
            Debug.Log(" [unit]　　勢力番号:" + unit[0] + "-隊列番号:" + unit[1] + " / オフセット番号：" + num );
			Debug.Log(" [status]　前HP:" + status[0] + ", 最大HP:" + status[1] + ", 攻撃:" + status[2] + ", 防御:" + status[2] + ", 速度:" + status[2] + ", 知力:" + status[2]);
            Debug.Log("ailment=" + ailment.Count);
            Debug.Log(" [ailment] 愚:" + ailment[0] + ", 毒:" + ailment[1] + ", 痺:" + ailment[2] + ", 呪:" + ailment[3] + ", 魅:" + ailment[4] + ", 封:" + ailment[5] + ",解:" + ailment[6] + ",攻:" + ailment[7] + ", 防:" + ailment[8] + ", 速:" + ailment[9] + ", 知:" + ailment[10] + ", 吸:" + ailment[11]);

			if(viewDamage) {
                string dmg = " [damage]　ダメージ値:\n";
                for(int i = 0; i < damage.Count; i++) {
                    dmg += "　" + (i+1) + "回攻撃=" + damage[i] + "\n";
                }
                Debug.Log(dmg);
            }

            Debug.Log(" [barrier] バリア吸収量:" + barrier);
            Debug.Log(" [dmgCount] 攻撃回数:" + dmgCount);
            Debug.Log(" [target] ターゲット：(勢力番号" + ((target > 9) ? 1:0) + "：隊列番号" + ((target > 9) ? target - 10:target) + ")");

			Debug.Log("[effectA] 攻撃エフェクト番号:" + effectA);
			Debug.Log("[effectD] 防御エフェクト番号:" + effectD);
			Debug.Log("[soundA] 攻撃効果音ファイル名:" + soundA);
			Debug.Log("[soundD] 防御効果音ファイル名:" + soundD);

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

			Debug.Log(" [protection] 庇う対象番号:" + protection);
			Debug.Log(" [life] 死亡蘇生演出:" + life);
			Debug.Log(" [recovery] 再生専用蘇生HP量:" + recovery);
			Debug.Log(" [cutin] カットイン再生待機:" + cutin);
			Debug.Log(" [wait] 攻撃再生待機:" + wait);
			Debug.Log(" [scream] 悲鳴:" + scream);
        }
        /// <summary>
        /// Obtains the encode.テキストエンコードを取得
        /// </summary>
        /// <returns>The encode.</returns>
		public string Encode() {
			// Clearing the shared inherited list keeps earlier tokens out of this output.
			_options.Clear();
            _options.Add("defend");
            // Digits are concatenated, so side 1, row 2 becomes unit=12, which Decode splits back
            // by character position.
            _options.Add(string.Format("unit={0}{1}", unit[0], unit[1]));
            if(status.Count > 0) { _options.Add(string.Format("status={0}", string.Join("/", status.ConvertAll<string>(delegate(int a) { return a.ToString(); } ).ToArray() ))); }
            if(ailment.Count > 0) { _options.Add(string.Format("ailment={0}", string.Join(string.Empty, ailment.ConvertAll<string>(delegate(int a) { return a.ToString(); } ).ToArray() ))); }
            if(viewDamage) { 
                _options.Add(string.Format("damage={0}", string.Join("/", damage.ConvertAll<string>(delegate(int a) { return a.ToString(); } ).ToArray() ))); 
                _options.Add(string.Format("dmgCount={0}", dmgCount));
            }
            if(target > -1) { _options.Add(string.Format("target={0}", target)); }
            if(barrier > 0) { _options.Add(string.Format("barrier={0}", barrier)); }
            if(barrier > 0) { _options.Add(string.Format("barrier={0}", barrier)); }
			if(effectA > -1) { _options.Add(string.Format("effectA={0}", effectA)); }
			if(effectD > -1) { _options.Add(string.Format("effectD={0}", effectD)); }
			if(soundA != string.Empty) { _options.Add(string.Format("soundA={0}", soundA)); }
			if(soundD != string.Empty) { _options.Add(string.Format("soundD={0}", soundD)); }
            if(panelAtt.Count > 0) { _options.Add(string.Format("panelAtt={0}", string.Join("/", panelAtt.ToArray() ))); }
            if(panelDef.Count > 0) { _options.Add(string.Format("panelDef={0}", string.Join("/", panelDef.ToArray() ))); }
            if(panelEnv.Count > 0) { _options.Add(string.Format("panelEnv={0}", string.Join("/", panelEnv.ToArray() ))); }
			if(protection >-1) { _options.Add(string.Format("protection={0}", protection)); }
			if(life != "none") { _options.Add(string.Format("life={0}", life)); }
			if(recovery > 0) { _options.Add(string.Format("recovery={0}", recovery)); }
			if(cutin) { _options.Add("cutin"); }
			_options.Add("wait="  + wait);
			if(!string.IsNullOrEmpty(scream)) { _options.Add("scream=" + scream); }
			return Save( _options.ToArray());
		}
		//-------------------------------
		// テキスト解析
		//-------------------------------
		public void Decode(string _tag) {
			// Space separates the tokens, so values such as soundA or scream cannot contain
			// spaces.
			Decode(_tag.Split(' '));
		}
		public void Decode(string[] _tag) {
			Load(_tag);
			foreach (string data in _options) {
				if (data != null) {
					string[] _elm = data.Split('=');
					// Keys are matched by Contains in this order, and the first matching branch
					// takes the token. Unlike the attack version, panelDef and panelEnv are part
					// of the else-if chain.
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
                        for(int i = 0; i < _elm [1].Length; i++) {
                            ailment[i] = int.Parse(_elm [1].Substring(i, 1));
                        }
					} else if (_elm [0].Contains("damage")) {
						string[] dmg = _elm [1].Split('/');
                        // Cleared before refilling so the last damage token replaces earlier ones,
                        // while status and the panel lists append.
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
						// Expects exactly one code, since int.Parse rejects a '/'-separated list.
						target = int.Parse(_elm [1]);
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
                        panelAtt.AddRange( _elm [1].Split('/') );
                    //---------------
                    // Panel Def
                    //---------------
					} else if (_elm [0].Contains("panelDef")) {
                        panelDef.AddRange( _elm [1].Split('/') );
                    //---------------
                    // Panel Env
                    //---------------
                    } else if (_elm [0].Contains("panelEnv")) {
                        panelEnv.AddRange( _elm [1].Split('/') );
                    } else {
                        // The remaining keys use independent ifs, so a key containing several
                        // names sets each matching field.
                        if (_elm [0].Contains("protection")) {
                            protection = int.Parse(_elm [1]);
                        }
                        if (_elm [0].Contains("life")) {
                            life = _elm [1];
                        }
                        if (_elm [0].Contains("recovery")) {
                            recovery = int.Parse(_elm [1]);
                        }
                        if (_elm [0].Contains("cutin")) {
                            // Any key containing cutin turns the flag on, with or without a value.
                            cutin = true;
                        }
                        // scream is checked only when the key is not wait.
                        if (_elm [0].Contains("wait")) {
                            wait = float.Parse(_elm [1]);
                        } else if (_elm [0].Contains("scream")) {
                            scream = _elm [1];
                        }
                    }

				}
			}

		}

	}
}
