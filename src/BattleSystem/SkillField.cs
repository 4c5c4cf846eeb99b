/*
 * Keeps a row of effect icons for each side, with index 0 for the player and 1 for the enemy, each
 * held in its own Icons list that Start creates. CreateIcon either updates the text of an icon
 * whose sprite is already shown or creates a new icon at the next slot. Delete removes one icon
 * and slides the remaining ones into place. The player row starts at px and grows right in 32-unit
 * steps, while the enemy row starts at 390 and grows left; for example, the third enemy icon sits
 * at 390 - 2*32 = 326.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;

namespace BattleSystem
{
	/// <summary>
	/// 天候等表示部分
	/// </summary>
	public class SkillField : MonoBehaviour
	{
		public GameObject playerField;		// [0]
		public GameObject enemyField;		// [1]
		public GameObject iconPrefab;

		/// <summary>
		/// Start creates this array, so every other method depends on Start having run first.
		/// </summary>
		private Icons[]			icon;

		private int					px;					// プレイヤー表示開始位置
		private int					ex = 390;			// 敵側の表示開始位置
		private int					sx = 32;			// 間隔

		class Icons
		{
			public List<GameObject>			skillIcon;		// [n]
			public Icons()
			{
				skillIcon = new List<GameObject>();
			}
		}
		// Use this for initialization
		void Start ()
		{
			// 勢力分の管理モジュールをインスタンス化
			icon = new Icons[]{new Icons(),new Icons()};
		}

		/// <summary>
		/// 天候等の表示
		/// </summary>
		public bool CreateIcon( int d, Sprite sprite, string value )
		{
			Debug.Log("現在の効果数(勢力：" + d + ") = " + icon[d].skillIcon.Count + " アイコン名："+sprite.name+" 内容："+value );
			// At twelve icons the oldest (index 0) is removed first, unless this sprite is already
			// shown, keeping each side at most twelve.
			if( icon[d].skillIcon.Count == 12 && icon[d].skillIcon.FindIndex(a => a.GetComponent<UnityEngine.UI.Image>().sprite == sprite) == -1 )		// すでに12個あれば
			{
				Debug.Log("###古い効果表示を消去###");
				Delete( d, icon[d].skillIcon, 0 );
			}
			// The slot position is worked out before the duplicate check below and is only used
			// when a new icon is made.
			int stand = d == 0 ? px : ex;		// プレイヤーか敵側の表示開始位置
			int gap = d == 0 ? sx : -sx;		// 表示間隔（敵側は逆）
			stand += icon[d].skillIcon.Count * gap;		// 配置位置
			// 登録中であるか
			int index;
			// Icons are matched by sprite reference; a match only gets its text replaced, and
			// false is returned.
			if( ( index = icon[d].skillIcon.FindIndex(a => a.GetComponent<UnityEngine.UI.Image>().sprite == sprite)) != -1 )
			{
				icon[d].skillIcon[index].GetComponent<FieldIconControl>().text.text = value;
				return false;
			}
			icon[d].skillIcon.Add( Instantiate(iconPrefab) );
			icon[d].skillIcon.Last().transform.SetParent( d == 0 ? playerField.transform : enemyField.transform );
			icon[d].skillIcon.Last().SetActive( false );
			icon[d].skillIcon.Last().GetComponent<UnityEngine.UI.Image>().sprite = sprite;			// 画像セット
			icon[d].skillIcon.Last().GetComponent<FieldIconControl>().text.text = value;
			icon[d].skillIcon.Last().transform.localPosition = Vector3.zero;
			icon[d].skillIcon.Last().transform.localScale = Vector3.one;
			// Each new icon starts 40 units up and drops to Y 0, while From() makes its alpha run
			// from 1 back to the image's own alpha.
			icon[d].skillIcon.Last().GetComponent<RectTransform>().anchoredPosition = new Vector3( stand, 40f, 0f );	// 表示位置調整
			icon[d].skillIcon.Last().SetActive( true );
			icon[d].skillIcon.Last().GetComponent<UnityEngine.UI.Image>().DOFade( 1f, 0.5f ).SetEase(Ease.OutExpo).From();
			icon[d].skillIcon.Last().GetComponent<RectTransform>().DOAnchorPosY( 0f, 0.5f ).SetEase(Ease.OutExpo);
			return true;
		}

		/// <summary>
		/// 登録中の効果の番号を返す
		/// </summary>
		public int GetIcons( int d, string fn )
		{
			// Unlike CreateIcon, this matches by sprite name and returns -1 when nothing is found.
			int index = icon[d].skillIcon.FindIndex((x) => x.GetComponent<UnityEngine.UI.Image>().sprite.name == fn );
			Debug.Log("登録中効果チェック　[勢力：" + d + "] 名前：" + fn + "  所在番号：" + index );
			return index;
		}

		/// <summary>
		/// 全効果を即時消去
		/// </summary>
		public void AllClear()
		{
			Debug.Log("###効果全消去###");
			for( int i = 0; i < icon.Length; i++ )
			{
				// Death is called on each icon and then the list is emptied.
				for( int j = 0; j < icon[i].skillIcon.Count; j++ )
				{
					// Remaining icons are not repositioned here because the whole list is then
					// emptied.
					icon[i].skillIcon[j].GetComponent<FieldIconControl>().Death();
				}
				icon[i].skillIcon.Clear();
			}
		}
		/// <summary>
		/// 指定効果アイコンを削除準備
		/// </summary>
		public void DelIcons( int d, int id )
		{
			Debug.Log("アイコン削除準備[勢力：" + d + "] [登録番号：" + id + "] [数：" + icon[d].skillIcon.Count  + "]" );
			Delete( d, icon[d].skillIcon, id );
		}

		/// <summary>
		/// 死亡処理後に詰める
		/// </summary>
		public void Delete( int d, List<GameObject> icon, int id )
		{
			// When id is past the end of the list, this only logs and returns, and nothing is
			// removed.
			if( icon.Count > id )
			{
				icon[id].GetComponent<FieldIconControl>().Death();
				Debug.Log("効果アイコンを削除しました。[勢力：" + d + "] [登録番号：" + id + "]" );
			}
			else
			{
				Debug.Log("効果アイコンが存在しません。[勢力：" + d + "] [(" + icon.Count + ")登録番号：" + id + "]" );
				return;
			}

			// After removal, each remaining icon slides to stand + i*gap over 0.5 s; for example,
			// removing player index 0 from three icons moves the other two to X 0 and 32.
			icon.RemoveAt(id);
			int stand = d == 0 ? px : ex;		// プレイヤーか敵側の表示開始位置
			int gap = d == 0 ? sx : -sx;		// 表示間隔（敵側は逆）
			for( int i = 0; i < icon.Count; i++ )
			{
				icon[i].GetComponent<RectTransform>().DOAnchorPosX( stand + ( i * gap ), 0.5f );
			}
			Debug.Log("残りの効果アイコン[勢力：" + d + "] [数：" + icon.Count + "]" );
		}
	}
}
