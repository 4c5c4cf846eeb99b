/*
 * Fills a unit information window from a UnitData: name, stats, a loyalty-based comment or a
 * treatment cost, equipment, skill lists, portrait, and division pay totals. DrawData is the
 * single renderer, and the other public draw methods call it again with the cached _data or a cast
 * object. SetSkillInfoSwitch cycles a static page index that every instance shares; that index
 * picks which of up to four panels is visible and which page-specific texts get filled. Skill text
 * comes from one flat string array read in fixed index ranges and formatted by the static
 * GetDrawSkill helpers.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using CoreSystem;
using DataSet;
using System.Collections.Generic;
using SkillConfig;
using System.Linq;

public class UnitInfoHandler : ComponentsBase, IShowInfo, UnityEngine.EventSystems.IEventSystemHandler
{
	[ SerializeField	][ SetComponent("InfoImage/Panel")			] GameObject _Panel;
	[ SerializeField	][ SetComponent("InfoImage/Panel2")			] GameObject _Panel2;
	[ SerializeField	][ SetComponent("InfoImage/Panel3")			] GameObject _Panel3;
	[ SerializeField	][ SetComponent("InfoImage/Panel4")			] GameObject _Panel4;
	[ SerializeField	][ SetComponent("InfoImage/Panelname")		] GameObject _Panelname;

	[ SerializeField	][ SetComponent("InfoImage/Panelname/uiWindowCaption01/Text_Caption0")		] Text _unitTag;
	[ SerializeField	][ SetComponent("InfoImage/Panelname/uiWindowCaption01/Text_Caption1")		] Text _unitName;

	[ SerializeField	][ SetComponent("InfoImage/Panel/UnitInfo/Status/Level")		] valueControl _level;
	[ SerializeField	][ SetComponent("InfoImage/Panel/UnitInfo/Status/Pow")		] valueControl _pow;
	[ SerializeField	][ SetComponent("InfoImage/Panel/UnitInfo/Status/Def")		] valueControl _def;
	[ SerializeField	][ SetComponent("InfoImage/Panel/UnitInfo/Status/Spd")		] valueControl _spd;
	[ SerializeField	][ SetComponent("InfoImage/Panel/UnitInfo/Status/Wis")		] valueControl _wis;
	[ SerializeField	][ SetComponent("InfoImage/Panel/UnitInfo/Com")				] valueControl _com;
	[ SerializeField	][ SetComponent("InfoImage/Panel/UnitInfo/Tribe")			] valueControl _tribe;
	[ SerializeField	][ SetComponent("InfoImage/Panel/UnitInfo/Special")			] valueControl _special;
	[ SerializeField	][ SetComponent("InfoImage/Panel/UnitInfo/Type")			] valueControl _type;
	[ SerializeField	][ SetComponent("InfoImage/Panel/UnitInfo/Cost")			] valueControl _cost;
	[ SerializeField	][ SetComponent("InfoImage/Panel/UnitInfo/Pay")				] valueControl _pay;
	/// <summary>
	/// DrawData reads indices 0 and 1 of this array, so it needs two entries.
	/// </summary>
	[ SerializeField	][ SetComponent("InfoImage/Panel/UnitInfo/Equip{0}", 2)		] valueControl[] _equip;
	[ SerializeField	][ SetComponent("InfoImage/Panel/Skill")					] valueControl _skill;
	[ SerializeField	][ SetComponent("InfoImage/Panel2/Skill1")					] valueControl _skill21;
	[ SerializeField	][ SetComponent("InfoImage/Panel2/Skill2")					] valueControl _skill22;
	[ SerializeField	][ SetComponent("InfoImage/Panel3/Skill1")					] valueControl _skill31;
	[ SerializeField	][ SetComponent("InfoImage/Panel3/Skill2")					] valueControl _skill32;
	[ SerializeField	][ SetComponent("InfoImage/Panel3/unitCom")					] valueControl _unitCom;
	[ SerializeField	][ SetComponent("InfoImage/Panel/TrickSkill")				] valueControl _trick;
	[ SerializeField	][ SetComponent("InfoImage/Panel3/TrickSkill")				] valueControl _trick3;
	[ SerializeField	][ SetComponent("InfoImage/Panel/TacticsSkill")				] valueControl _tactics;
	[ SerializeField	][ SetComponent("InfoImage/Panel4/TacticsSkill")			] valueControl _tactics4;

	[ SerializeField	][ SetComponent("InfoImage/Panel/UnitInfo/Unit")			] GameObject _units;
	[ SerializeField	][ SetComponent("InfoImage/Panel/UnitInfo/Unit/Image/Unit")	] Image _unitImage;
	[ SerializeField	][ SetComponent("InfoImage/Panel/UnitInfo/Unit/Image/BackImage")	] Image _unitBackImage;
	/// <summary>
	/// DrawData reads indices 0 and 1 of this array to show the unit's two divine icons.
	/// </summary>
	[ SerializeField	][ SetComponent("InfoImage/Panel/UnitInfo/Unit/divine{0}", 2)			] Image[] _divine;
	[ SerializeField	][ SetComponent("InfoImage/Panel/UnitInfo/Unit/Rank")			] valueControl _rankText;
	[ SerializeField	][ SetComponent("InfoImage/Panel/UnitInfo/Unit/Life")			] valueControl _life;
	[ SerializeField	][ SetComponent("InfoImage/Panel/UnitInfo/Status/gauge")		] valueControl _gauge;
	[ SerializeField	][ SetComponent("InfoImage/Panel/UnitInfo/Unit/Life/Job")		] Image _job;
	/// <summary>
	/// SetIcons reads six entries of this array.
	/// </summary>
	[ SerializeField	][ SetComponent("InfoImage/Panel/icon_unit{0}", 6)				] GameObject[] _Icons;

	[ SerializeField	][ SetComponent("InfoImage/Panel/Add/exps")						] valueControl _exps;
	[ SerializeField	][ SetComponent("InfoImage/Panel/Add/loyalty")					] valueControl _loyalty;
	[ SerializeField	][ SetComponent("InfoImage/Panel/Add/valor")					] valueControl _valor;
	[ SerializeField	][ SetComponent("InfoImage/Panel/Add/attack")					] valueControl _attack;
	[ SerializeField	][ SetComponent("InfoImage/Panel/Add/winner")					] valueControl _winner;
	[ SerializeField	][ SetComponent("InfoImage/Panel/Add/kill")						] valueControl _kill;
	[ SerializeField	][ SetComponent("InfoImage/Panel/TCost") ] valueControl _TCost;
	[ SerializeField	][ SetComponent("InfoImage/divpays") ] GameObject _divpaysPanel;
	[ SerializeField	][ SetComponent("InfoImage/divpays/divname") ] valueControl _divname;
	/// <summary>
	/// DrawData writes three entries, one per total returned for the unit's division.
	/// </summary>
	[ SerializeField	][ SetComponent("InfoImage/divpays/divpays{0}", 3) ] valueControl[] _divpays; 

	/// <summary>
	/// When true, the panel shows the treatment cost (_TCost) instead of the comment line (_com),
	/// both in SetControlComponents and in DrawData.
	/// </summary>
	[ SerializeField ] bool lifeMode = false;

	/// <summary>
	/// Last unit passed to DrawData; the parameterless overloads redraw it.
	/// </summary>
	UnitData _data;
	#pragma warning disable 0414

	/// <summary>
	/// Page index 0 to 3, static, so a page change made through one instance affects the next draw
	/// of every instance.
	/// </summary>
	static int _SkillInfoSwitch = 0;

	#pragma warning restore 0414

	// Use this for initialization
	void Start()
	{
		// Drawing null hides all panels until a unit is supplied.
		DrawData(null, null);
	}

	// Update is called once per frame
	void Update()
	{

	}

	public override void ResetControlComponents()
	{
		SetControlComponents();
	}

	public override void SetControlComponents()
	{
		// _TCost is optional and is null-checked, while _com is assumed to be assigned.
		if(lifeMode)
		{
			if (_TCost != null)
				_TCost.gameObject.SetActive(true);
			_com.gameObject.SetActive(false);
		}
		else
		{
			if (_TCost != null)
				_TCost.gameObject.SetActive(false);
			_com.gameObject.SetActive(true);
		}
	}

	public void SetIcons(UnitData[] u)
	{
		// Always reads six slots, so both u and _Icons need at least six entries. An empty slot
		// clears its sprite and its DragData.
		for ( int i = 0; i < 6; i++ )
		{
			Image im = _Icons[ i ].GetComponent< Image >();
			if ( u[ i ] != null )
			{
				im.overrideSprite = BinaryLoad.Load< Sprite >(u[ i ].image1[ 4 ], BinaryLoad.LoadType.Resources );
				_Icons[i].GetComponent<coreButtonExpander>().DragData = u[ i ];
			}
			else
			{
				im.overrideSprite = null;
				_Icons[i].GetComponent<coreButtonExpander>().DragData = null;
			}
		}
	}

	public void InfomationDrawData(System.Object u)
	{
		// A null argument hides the panels, but a non-null object that is not a UnitData throws
		// InvalidCastException.
		DrawData( (UnitData)u, null );
	}

	public void InfomationDrawData()
	{
		DrawData( _data, null );
	}

	public void DrawData()
	{
		DrawData( _data, null );
	}

	public void DrawData( UnitData u, UnitData[] ua )
	{

		// The unit is cached before the null check, so drawing null also clears what the
		// parameterless redraws will show.
		_data = u;

		if ( u == null )
		{
			_Panelname.SetActive(false);
			_Panel.SetActive( false );
			// The secondary panels are touched only when both Panel2 and Panel3 are assigned,
			// which is the same test used when picking the visible page at the end.
			if ( _Panel2 != null && _Panel3 != null )
			{
				_Panel2.SetActive( false );
				_Panel3.SetActive( false );
				_Panel4.SetActive( false );
			}
			if ( _divpaysPanel != null ) _divpaysPanel.SetActive( false );
			return;
		}
		if ( _divpaysPanel != null ) _divpaysPanel.SetActive( false );

		// Indices 0 to 3 are power, defence, speed and wisdom; 4 and 5 are the life maximum and
		// current life.
		List< int > status = _data.GetStatus();


		//ステータス反映
		_unitTag.text = _data.title[0].name + _data.title[1].name;
		_unitName.text = _data.unique;
		_level.value1 = _data.level;
		_pow.value1 = status[0];
		_def.value1 = status[1];
		_spd.value1 = status[2];
		_wis.value1 = status[3];
		// With lifeMode on and _TCost present, the comment text is left as it is. Otherwise
		// loyalty picks one of five scripts; for example, loyalty 400 fails the <150 and <350
		// tests and passes <550, so script[2] is shown.
		if (_TCost != null && lifeMode)
			_TCost.value1 = _data.GetHealthCost(TreatmentControl.HealthPer);
		else if (_data.loyalty < 150)
			_com.text = _data.script[0];
		else if (_data.loyalty < 350)
			_com.text = _data.script[1];
		else if (_data.loyalty < 550)
			_com.text = _data.script[2];
		else if (_data.loyalty < 750)
			_com.text = _data.script[3];
		else
			_com.text = _data.script[4];
		_tribe.text = _data.tribe;
		_special.text = _data.special;
		_type.text = _data.type;
		_cost.value1 = _data.cost;
		_pay.value1 = _data.Payment(0);
		// A pay index of -1 means the payment has no resource icon.
		if (_data.pay > -1 )
			_pay.SetImage(ExValue.resourceImage[_data.pay]);
		else
			_pay.ResetImage();


		for ( int i = 0; i < 2; i++ )
		{
			// An equipID of -1 marks an empty slot, and the slot is hidden.
			if ( _data.equip[ i ].equipID != - 1 )
			{
				_equip[i].SetImage(ExValue.itemImage[_data.equip[i].equipID]);
				_equip[ i ].text = _data.equip[ i ].name;
				_equip[ i ].gameObject.SetActive( true );
			}
			else
			{
				_equip[i].gameObject.SetActive(false);
			}
		}

		//スキルを列挙
		string[] rws = _data.GetSkillAll().ToArray();

		bool isLeader = false;

		// A division of -1 means none. Otherwise the unit is leader when its side's division with
		// that index names the unit's location as leader.
		if (_data.division != -1)
		{
			List<DivisionData> dlist;
			if (_data.isEnemy)
				dlist = _userData.Divisions.enemy;
			else
				dlist = _userData.Divisions.player;

			DivisionData dx = dlist.Find(a => a.index == _data.division);

			isLeader = dx != null && dx.leader == _data.location;
		}

		string temp = string.Empty;
		// i takes the values 0, 4, …, 28. Only i=16 falls in the first range, so the leader-skill
		// row is red or grey; i=20 is purple, i=24 and 28 are dark blue, and 0 to 12 have no
		// colour tag.
		for ( int i = 0; i < 32; i += 4 )
		{
			if (i >= 16 && i <= 19)
			{
				if (isLeader)
					temp += string.Format("<color=red>{0} {1}</color>\n", GetDrawSkill(rws[i], rws[i + 1], 4), GetDrawSkill(rws[i + 2], rws[i + 3], 4));
				else
					temp += string.Format("<color=grey>{0} {1}</color>\n", GetDrawSkill(rws[i], rws[i + 1], 4), GetDrawSkill(rws[i + 2], rws[i + 3], 4));
			}
			else if (i > 19 && i <= 23)
				temp += string.Format( "<color=purple>{0} {1}</color>\n", GetDrawSkill( rws[ i ], rws[ i + 1 ], 4 ), GetDrawSkill( rws[ i + 2 ], rws[ i + 3 ], 4 ) );
			else if (i > 23)
				temp += string.Format( "<color=darkblue>{0} {1}</color>\n", GetDrawSkill( rws[ i ], rws[ i + 1 ], 4 ), GetDrawSkill( rws[ i + 2 ], rws[ i + 3 ], 4 ) );
			else
				temp += string.Format( "{0} {1}\n", GetDrawSkill( rws[ i ], rws[ i + 1 ], 4 ), GetDrawSkill( rws[ i + 2 ], rws[ i + 3 ], 4 ) );
		}

		_skill.text = temp;

		// Width mode 5 appends the power without padding the name.
		temp = GetDrawSkill( rws[ 32 ], rws[ 33 ], 5 );
		if (isLeader)
			_trick.text = string.Format("<color=red>{0}</color>\n", temp);
		else
			_trick.text = string.Format("<color=grey>{0}</color>\n", temp);

		temp = string.Empty;
		// i = 34, 37, 40, 43, 46 gives five tactics lines.
		for ( int i = 34; i < 49; i += 3 )
		{
			temp += string.Format("{0}\n", GetDrawSkillTactics( rws[ i ], rws[ i + 1 ], rws[ i + 2 ] ) );
		}
		_tactics.text = temp;

		// The back image is picked by rank modulo 3, while the rank text uses the full rank; for
		// example, rank 4 uses back image 1 and rankValue[4].
		int isRank = _data.rank % 3;
		_unitBackImage.sprite = BinaryLoad.Load< Sprite >(ExValue.rankBackImage[isRank]);
		_unitImage.sprite = BinaryLoad.Load< Sprite >(_data.image1[ 2 ]);
		// Enemy portraits are mirrored horizontally by a negative X scale.
		if ( _data.isEnemy )
		{
			_unitImage.GetComponent<RectTransform>().localScale = new Vector3( -1.0f, 1.0f, 1.0f );
		}
		else
		{
			_unitImage.GetComponent<RectTransform>().localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		}
		for ( int i = 0; i < 2; i++ )
		{
			// A value of -1 hides that divine icon.
			if ( _data.divine[ i ] != -1 )
			{
				_divine[ i ].sprite = BinaryLoad.Load< Sprite >(ExValue.divineImage[_data.divine[i]]);
				_divine[ i ].gameObject.SetActive( true );
			}
			else
			{
				_divine[ i ].gameObject.SetActive( false );
			}
		}

		_rankText.text = ExValue.rankValue[_data.rank];
		_life.max1 = status[4];
		_life.value1 = status[5];
		_job.sprite = BinaryLoad.Load< Sprite >(ExValue.jobImage[_data.job]);

		//ゲージの設定
		_gauge.value1 = _data.EXPLEVE;

		if (_loyalty != null)
		{
			_loyalty.value1 = _data.loyalty;
		}

		if (_valor != null)
		{
			_valor.value1 = _data.valor;
		}

		if (_attack != null)
		{
			// Shows the larger of strike and attack. A tie shows attack with the D label.
			if (_data.ranking.attack < _data.ranking.strike)
				_attack.text = string.Format("最大R:{0}", _data.ranking.strike);
			else
				_attack.text = string.Format("最大D:{0}", _data.ranking.attack);
		}

		if (_exps != null)
		{
			_exps.value1 = _data.exp;
		}

		if (_winner != null)
		{
			_winner.value1 = _data.ranking.winner;
		}

		if (_kill != null)
		{
			_kill.value1 = _data.ranking.kill;
		}

		//スキル画面2
		if (_SkillInfoSwitch == 0x01)
		{
			//スキル4種
			if (_skill21 != null)
			{
				temp = string.Empty;
				for (int i = 0; i < 16; i += 2)
				{
					temp += GetDrawSkill2(rws[i], rws[i + 1], "blue", _data);
				}
				_skill21.text = temp;
			}

			//隊長スキル(全員)
			if (_skill22 != null)
			{
				temp = string.Empty;
				for (int i = 16; i < 20; i += 2)
				{
					if (isLeader)
						temp += GetDrawSkill2Leader(rws[i], rws[i + 1], "red", _data);
					else
						temp += GetDrawSkill2Leader(rws[i], rws[i + 1], "grey", _data);
				}
				_skill22.text = temp;
			}

		}

		//スキル画面3
		if (_SkillInfoSwitch == 0x02)
		{
			if (_skill31 != null)
			{
				//3行目
				temp = string.Empty;
				for (int i = 20; i < 24; i += 2)
				{
					temp += GetDrawSkill2(rws[i], rws[i + 1], "purple", _data);
				}
				_skill31.text = temp;
			}

			if (_skill32 != null)
			{
				//4行目
				temp = string.Empty;
				for (int i = 24; i < 32; i += 2)
				{
					temp += GetDrawSkill2(rws[i], rws[i + 1], "darkblue", _data);
				}
				_skill32.text = temp;
			}

			//隊長奥義
			if (_trick3 != null)
			{
				if (isLeader)
					_trick3.text = GetDrawSkill2(rws[32], rws[33], "red", _data);
				else
					_trick3.text = GetDrawSkill2(rws[32], rws[33], "grey", _data);
			}

			if(_unitCom != null)
			{
				_unitCom.text = _data.comment.Replace(";", string.Empty);
			}
		}

		//スキル画面4
		if (_SkillInfoSwitch == 0x03)
		{
			if (_tactics4 != null)
			{
				temp = string.Empty;

				for (int i = 0; i < 5; i++)
				{
					string tacticsID = _data.tactics[i].id;

					if (!string.IsNullOrEmpty(tacticsID))
					{
						TacticsDataSet tactics = _data.GetSkillAllTactics2(tacticsID);
						if (tactics != null)
						{
							// The trailing ';' is trimmed so Split yields no empty last segment.
							// Segments containing 【, ＜ or 「 are dropped, and full-width
							// parentheses in the rest become ASCII.
							string[] tags = tactics.comment.TrimEnd(';').Split(';');
							List<string> draw = new List<string>();
							for (int j = 0; j < tags.Length; j++)
							{
								if (tags[j].IndexOf("【") == -1
	&& tags[j].IndexOf("＜") == -1 && tags[j].IndexOf("「") == -1)
								{
									string tag = tags[j].Replace('（', '(').Replace('）', ')');
									draw.Add(tag);
								}
							}

							// The level is cost/100 with integer division; for example, cost 350
							// shows Lv.3.
							temp += string.Format("<color=blue>Lv.{0} {1}</color>;{2};\n", tactics.cost/100 , tactics.name, string.Join(";", draw.ToArray()));
						}

					}
				}
				_tactics4.text = temp;
			}
		}

		// The division panel appears only for player units that belong to a division. It shows the
		// division's name and three pay totals, indexing the player list directly by the division
		// number.
		if (_divpaysPanel != null)
		{
			bool drawp = false;
			if (!_data.isEnemy)
			{
				var d = _data.division;
				if (d != -1)
				{
					_divname.text = _userData.Divisions.player[d].unique;
					int[] allPay = _userData.Divisions.GeePlayerPaysTotal(d);

					for (int i = 0; i < 3; i++)
					{
						_divpays[i].value1 = allPay[i];
					}

					drawp = true;
				}
			}
			_divpaysPanel.SetActive(drawp);
		}

		_Panelname.SetActive(true);

		// With the secondary panels assigned, exactly one of the four panels matches the page
		// index; otherwise the main panel is always shown.
		if (_Panel2 != null && _Panel3 != null)
		{
			_Panel.SetActive(_SkillInfoSwitch == 0);
			_Panel2.SetActive(_SkillInfoSwitch == 1);
			_Panel3.SetActive(_SkillInfoSwitch == 2);
			_Panel4.SetActive(_SkillInfoSwitch == 3);
		}
		else
		{
			_Panel.SetActive(true);
		}

	}

	public static string GetDrawSkill( SkillData sk, int x )
	{
		// Null skills and skills without a name render as empty text, so blank slots take no
		// space.
		if ( sk == null ) return string.Empty;
		if ( string.IsNullOrEmpty( sk.name ) ) return string.Empty;

		return GetDrawSkill( sk.name, sk.power, x );
	}

	public static string GetDrawSkill( string n, string p, int x )
	{
		if ( string.IsNullOrEmpty( n ) ) return string.Empty;

		// An empty power counts as 0, and a non-numeric power makes int.Parse throw.
		int temp = string.IsNullOrEmpty( p ) ? 0 : int.Parse( p );

		return GetDrawSkill( n, temp, x );
	}

	public static string GetDrawSkill( string n, int p, int x )
	{
		if ( string.IsNullOrEmpty( n ) ) return string.Empty;

		// With x == 5 the name is left unpadded and the power follows it. Any other x left-pads
		// the name with full-width spaces to exactly x characters.
		if (x == 5)
		{
			string d = string.Empty;
			if (p > 0)
				d = string.Format("[{0,3}]", p);

			return string.Format("{0}{1,-5}", n, d);
		}else
		{
			string blank = "　　　　";
			string data = string.Empty;

			blank += n;
			// Only the last x characters are kept, so a longer name is cut from the front. For
			// example, with x=4 the name "火球" becomes two full-width spaces followed by "火球".
			blank = blank.Substring( blank.Length - x, x );

			// Power 12 gives "[ 12]", exactly five characters. With power 0 or less, the {1,-5}
			// field becomes five spaces, which keeps the columns aligned.
			if ( p > 0 )
				data = string.Format( "[{0,3}]", p );

			return string.Format( "{0}{1,-5}  ", blank, data );
		}
	}

	public static string GetDrawSkill2( string n, string p, string co , UnitData u)
	{
		if ( string.IsNullOrEmpty( n ) ) return string.Empty;

		int cost = string.IsNullOrEmpty( p ) ? 0 : int.Parse( p );

		string d = cost > 0 ? string.Format( "[{0,3}]", cost ) : string.Empty;

		string temp = string.Format( "<color={0}>{1}{2}</color>\n", co, n, d );

		// The description comes from the unit's own skill set. A name it does not know adds only a
		// newline.
		SkillConfig.SkillBase skillBase = u.skills.skills.GetSkillNameSingle(n);

		if (skillBase != null)
		{
			temp += string.Empty + skillBase.comment + "\n\n";
		}else
		{
			temp += "\n";
		}

		return temp;
	}

	public static string GetDrawSkill2Leader( string n, string p, string co , UnitData u)
	{
		if ( string.IsNullOrEmpty( n ) ) return string.Empty;

		int cost = string.IsNullOrEmpty( p ) ? 0 : int.Parse( p );

		string d = cost > 0 ? string.Format( "[{0,3}]", cost ) : string.Empty;

		string temp = string.Format( "<color={0}>{1}{2}</color>\n", co, n, d );

		// Leader skills are looked up in the global user skill list rather than in the unit's own
		// skill set.
		SkillListControl list = GameDatas.Instance.userData.skillList;

		SkillBase skillBase = list.getClassFindName(n);

		if (skillBase != null)
		{
			temp += string.Empty + skillBase.comment + "\n\n";
		}else
		{
			temp += "\n";
		}

		return temp;
	}

	public static string GetDrawSkillTactics( int lv, SkillData sk )
	{
		// Null skills and unnamed skills render as empty text.
		if ( sk == null ) return string.Empty;
		if ( string.IsNullOrEmpty( sk.name ) ) return string.Empty;

		return GetDrawSkillTactics( lv, sk.name, sk.power );
	}

	public static string GetDrawSkillTactics( string lv, string n, string p )
	{
		if ( string.IsNullOrEmpty( n ) ) return string.Empty;
		// An empty level or name gives empty text, and a non-numeric level or power makes
		// int.Parse throw.
		if ( string.IsNullOrEmpty( lv ) ) return string.Empty;

		int temp = string.IsNullOrEmpty( p ) ? 0 : int.Parse( p );

		return GetDrawSkillTactics( int.Parse( lv ), n, temp );
	}

	public static string GetDrawSkillTactics( int lv, string n, int p )
	{
		if ( string.IsNullOrEmpty( n ) ) return string.Empty;

		string t = string.Empty;
		string blank = "　　　　　　　　　　";
		string data = string.Empty;
		// "Lv.{0,-2}" pads the level to two characters, so level 3 yields "Lv.3 " and the result
		// is "Lv.3  name[ 12]" for power 12.
		t = string.Format( "Lv.{0,-2}", lv );
		blank += n;
		blank = blank.Substring( blank.Length - 10, 10 );

		if ( p > 0 )
			data = string.Format( "[{0,3}]", p );

		return string.Format( "{0,5} {1}{2,-5}", t, n, data );
	}

	// ボタンのアクションイベントをここで設定する

	public void SetSkillInfoSwitch(coreButtonEventData e)
	{
		// Cycles 0→1→2→3→0, then redraws the cached unit on the new page.
		_SkillInfoSwitch++;
		_SkillInfoSwitch = _SkillInfoSwitch > 3 ? 0 : _SkillInfoSwitch;
		DrawData();
	}
}
