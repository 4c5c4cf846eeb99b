/*
 * Shows one damage or recovery number as animated text. Init places it on screen through
 * PanelViewBase. SetDamage and SetFont prepare the value and font. Play runs ShowDamage, which
 * sets the text and alignment, plays the first TypefaceAnimator, waits for it and a
 * BV.SetWait(0.5f) pause, and, when down is true, calls Delete. Delete plays the second animator,
 * waits for it to finish and then closes the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace BattleSystem
{
	public class DamageView : PanelViewBase
	{
		public List<Font> fonts;
		private int _damage;
		private int _target;
		private Font _font;

		int damage
		{
			get { return _damage; }
			set
			{
				// Stores the magnitude only, so -30 and 30 both show as "30".
				_damage = value < 0 ? -value : value;
			}
		}

		public void SetDamage(int v)
		{
			damage = v;
		}

		public void SetFont(string f)
		{
			// Names not listed fall back to fonts[0].
			int font_n = 0;
			switch (f)
			{
				case "counter":
					font_n = 1;
					break;
				case "recovery":
					font_n = 2;
					break;
				case "restore":
					font_n = 3;
					break;
				case "damage72":
					font_n = 4;
					break;
			}
			GetComponent<Text>().font = fonts[font_n];
		}

		public void SetFont(int f)
		{
			GetComponent<Text>().font = fonts[f];
		}

		IEnumerator ShowDamage(float wait, bool down, int c, int d)
		{
			OnView(d);
			while (GetComponents<TypefaceAnimator>()[0].isPlaying)
			{
				yield return 0;
			}
			yield return new WaitForSeconds(BV.SetWait(0.5f));
			if (down)
			{
				Debug.Log("＋＋＋ダメージオートデリート＋＋＋");
				Delete();
			}
		}

		IEnumerator HideDamage()
		{
			Debug.Log("ダメージ消去");
			OnDelete(0);
			while (GetComponents<TypefaceAnimator>()[1].isPlaying)
			{
				yield return null;
			}
			OnClose();
		}

		public void Init(Camera cam, GameObject obj, Transform target, Vector2 offset)
		{
			SetCamera(cam, obj);
			OnConvert(target, offset);
		}

		new public void FixedCoordinate(int side)
		{
			base.FixedCoordinate(side);
		}

		public void Play(float wait, bool down, int c, int d)
		{
			StartCoroutine(ShowDamage(wait, down, c, d));
		}

		public void Delete()
		{
			StartCoroutine(HideDamage());
		}

		public void OnView(int d)
		{
			OnView();
			GetComponent<Text>().text = damage.ToString();
			// d == 0 anchors the text to the upper left; any other value anchors it to the upper
			// right.
			if (d == 0)
			{
				GetComponent<Text>().alignment = TextAnchor.UpperLeft;
			}
			else
			{
				GetComponent<Text>().alignment = TextAnchor.UpperRight;
			}
			gameObject.SetActive(true);
			// The duration is multiplied in place by BV.SetWait(1.5f) rather than set.
			GetComponents<TypefaceAnimator>()[0].duration = GetComponents<TypefaceAnimator>()[0].duration * BV.SetWait(1.5f);
			GetComponents<TypefaceAnimator>()[0].Play();
		}

		public void OnDelete(int count)
		{
			Debug.Log("消去");
			GetComponents<TypefaceAnimator>()[1].duration = GetComponents<TypefaceAnimator>()[1].duration * BV.SetWait(1.5f);
			GetComponents<TypefaceAnimator>()[1].Play();
		}

		new public void OnClose()
		{
			base.OnClose();
		}
	}
}
