/*
 * Fills and animates a modal info panel that shows terrain or weather entries and, for each
 * division, up to six icons plus its skill text. Init first clears every text slot, then writes
 * the terrain entries and each division's data. A division whose powerd is 0 uses the _div0/_txt0
 * widgets and any other value uses the _div1/_txt1 widgets. ShowMotion slides the plate in and
 * fades the panel up, then locks through CoreModalControl. HideMotion saves system data, slides
 * the plate out and hands the object back through restorModal. The isShow flag is shared by the
 * motions and OnOpen/OnClose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;
using DG.Tweening;

namespace BattleSystem
{
	/// <summary>
	/// 師団情報画面管理用スクリプト
	/// </summary>
	public class SkillCheckControl : ControlBase
	{
		[SerializeField] BattleView	m_ViewBase;
		// 背織板
		public GameObject plate;
		// 表示用師団オブジェクト表示場所
		public List<GameObject>		_div0,			_div1;
		// 表示用テキスト表示場所
		public List<Text>			_txt0,			_txt1;
		// 天候員数等テキスト
		public List<Text>			_geog;

		public override void ResetControlComponents()
		{
			SetControlComponents();
		}
		public override void OnAddModal()
		{
		}

		// Use this for initialization
		void Start ()
		{
		}

		/// <summary>
		/// 初期設定
		/// </summary>
		/// <param name="_div">師団情報</param>
		public void Init( List<DiviSionInfoCode> _div, GeographicCode _geo )
		{
			// Skill lines are appended with +=, so without this clearing, text from an earlier
			// Init call would remain.
			foreach( var it in _txt0 ) { it.text = string.Empty; }
			foreach( var it in _txt1 ) { it.text = string.Empty; }
			foreach( var it in _geog ) { it.text = string.Empty; }
			Debug.Log("_geo.name.Count=" + _geo.name.Count);
			Debug.Log("__geo.value.Count=" + _geo.value.Count);
			// _geog needs at least as many slots as _geo.name, and _geo.value is read at the same
			// index as each name.
			for( int i = 0; i < _geo.name.Count; i++ )
			{
				Debug.Log("_geo.name[i]" + _geo.name[i]);
				Debug.Log("__geo.value[i]=" + _geo.value[i]);
				// Negative values use the pink hex colour, and zero or positive values use cyan;
				// for example, -2 is pink and 3 is cyan.
				var txtColor =  _geo.value[i] < 0 ? "#ffc0cb" : "cyan";
				_geog[i].text = string.Format("<color={0}>{1}</color>", txtColor, _geo.name[i] ) + '\n' +
						string.Format("<color={0}>{1}</color>", txtColor, _geo.value[i] );
			}
			Debug.Log("師団数：" + _div.Count);
			foreach( var dv in _div )
			{
				// Assumes six icon slots, so dv.icon, _div0 and _div1 each need at least six
				// entries. A skipped slot keeps whatever sprite it had before.
				for( int i = 0; i < 6; i++ )
				{
					if( dv.icon[i] == string.Empty ) continue;	// 画像ファイル名が無ければ表示しない
					Debug.Log("dv.icon[" + i + "]=" + dv.icon[i]);
					var image = dv.powerd == 0 ? _div0[i].GetComponent<Image>() : _div1[i].GetComponent<Image>();
					image.sprite = Resources.Load<Sprite>(dv.icon[i]);
				}
				// Holds this side's two text columns, so skills from several divisions on the same
				// side all add to the same pair.
				List<Text> doc = new List<Text>();
				for( int i = 0; i < 2; i++ )
					doc.Add(dv.powerd == 0 ? _txt0[i] : _txt1[i]);
				for( int i = 0; i < dv.skills.Count; i++ )
				{
					Debug.Log(dv.powerd + ") スキルテキスト[" + i + "]：" + dv.skills[i].SetText() );
					string str = dv.skills[i].SetText() + '\n';
					// Skills 0 to 15 go to the first column and the rest go to the second; for
					// example, 20 skills give 16 lines in doc[0] and 4 in doc[1].
					if( i < 16 )	// ２つに分ける
						doc[0].text += str;
					else
						doc[1].text += str;
				}
			}
		}
		public void onTestCallback()
		{
			OnUnlockInput();
		}

		/// <summary>
		/// 表示アニメ
		/// </summary>
		public IEnumerator ShowMotion()
		{
			isShow = true;
			gameObject.SetActive(true);		// ビューをアクティブ化
			// Pixel snapping is turned off while the tweens move the plate and is turned back on
			// after the wait.
			GetComponent<Canvas>().pixelPerfect = false;
			canvasGroup.alpha = 0.0f;
			// The plate slides to Y 100 over 0.5 s with a bounce while the group fades in over 0.2
			// s, and the 0.5 s wait below covers both.
			plate.GetComponent<RectTransform>().DOAnchorPosY(100f, 0.5f).SetEase(Ease.OutBounce);
			canvasGroup.DOFade( 1f, 0.2f ).SetEase(Ease.Linear);
			yield return new WaitForSeconds(0.5f);
			GetComponent<Canvas>().pixelPerfect = true;
			CoreModalControl.Instance.setLock(true );				// 対象がロックできるようになれば解除される（鍵オブジェクト復帰）
			Debug.Log("師団情報表示終了");
			yield break;
		}

		/// <summary>
		/// クリアアニメ
		/// </summary>
		public IEnumerator HideMotion()
		{
			// Data is saved before the panel starts leaving.
			GameDatas.Instance.saveSystemDatas();				// 位置情報記録
			GetComponent<Canvas>().pixelPerfect = false;
			plate.GetComponent<RectTransform>().DOAnchorPosY(620f, 1.0f).SetEase(Ease.OutCubic);
			canvasGroup.DOFade( 0f, 0.2f ).SetEase(Ease.Linear);
			// This one-second wait matches the slide-out duration, so isShow turns false and the
			// modal is restored only after the plate has left.
			yield return new WaitForSeconds(1f);
			GetComponent<Canvas>().pixelPerfect = true;
			isShow = false;
			CoreModalControl.Instance.restorModal(this.gameObject);
			Debug.Log("師団情報消去終了");
		}

		//-----------------------------------------------------------
		// ControlManagerに関わるもの
		/// <summary>
		/// （ControlManagerから）ウィンドウ開く時の処理
		/// </summary>
		public override void OnOpen()
		{
			// On the first open, isShow is set and the battle view is initialised; if the panel is
			// already showing, input is only unlocked. Both paths end with EndModelEvent.
			if (isShow != true)
			{
				isShow = true;
				m_ViewBase.SetInitialize();
			}
			else OnUnlockInput();
			EndModelEvent();
		} // OnOpen();
		/// <summary>
		/// （ControlManagerから）ウィンドウ閉じる時の処理
		/// </summary>
		public override void OnClose(){ isShow = false; EndModelEvent(); }
		/// <summary>
		/// （ControlBaseから）毎フレーム実行される処理
		/// </summary>
		public override void OnKeyUpdate(){}
		/// <summary>
		/// （ControlBaseから）右クリック時の処理
		/// </summary>
		public override void OnRightClick(){}
		/// <summary>
		/// （ControlBaseから）左クリック時の処理
		/// </summary>
		public override void OnClick(){}
	}
}
