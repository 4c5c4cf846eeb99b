/*
 * Sets the battle background sprite from the advBgs folder, and starts the stage BGM through
 * SoundManager5.
 */
using UnityEngine;
using CoreSystem;

namespace BattleSystem
{
	/// <summary>
	/// 戦争画面の背景処理
	/// </summary>
	public class StageData : MonoBehaviour
	{
		BattleView		BV;

		// Use this for initialization
		void Awake ()
		{
			BV = GameObject.Find("CanvasUi").GetComponent<BattleView>();
		}

		public void CreateStage( string fn )
		{
			Sprite spri = BinaryLoad.LoadSprite( "advBgs/" + fn, 0.5f, 0.5f, BinaryLoad.LoadType.Auto );
			GetComponent<SpriteRenderer>().sprite = spri;
		}

		/// <summary>
		/// 戦闘画面の場所ごとのBGMを演奏開始
		/// </summary>
		public void MusicPlay( string fn )
		{
			// An empty name leaves the current music untouched.
			if( fn == string.Empty )
				return;
			SoundManager5.Instance.bgm.Play( fn, 0f, true, false, BinaryLoad.LoadType.Auto );
		}
	}
}
