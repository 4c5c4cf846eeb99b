/*
 * Plays battle skill cut-in overlays in three forms: a single unit portrait with a sliding line of
 * text, a set of portraits with captions built from prefabs, and a full-screen graphic that fades
 * in and out. Each form takes two calls in order: an Init method loads sprites, background and
 * voice and places elements at their start positions, then the matching coroutine builds DOTween
 * sequences that move them from start to middle, drift toward xoffset, and leave toward end.
 * isPlay is set by every Init and cleared either by the last tween of the run or by ClickSkip on
 * any key press, and CutInWait lets callers yield until then. BV.skipFlag is shared with ClickSkip
 * and tells the play coroutines to drop their title exit steps. Close restores what the tweens and
 * Init methods changed and destroys the prefab instances, so the next Init starts from the same
 * layout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CoreSystem;

namespace BattleSystem
{
	public class CutinControl : MonoBehaviour
	{
		public GameObject cutinBG;
		public GameObject line;
		public GameObject image;
		public GameObject title;
		public GameObject text;
		public GameObject graphic;
		public BattleView BV;
		public GameObject trickTitle;
		public GameObject trickImagePrefab;
		public GameObject trickScriptPrefab;
		/// <summary>
		/// HideInInspector applies to images only; scripts stays visible in the Inspector.
		/// </summary>
		[HideInInspector]
		public List<GameObject> images;
		public List<GameObject> scripts;
		/// <summary>
		/// True from any Init until the closing tween callback or a key-press skip clears it;
		/// CutInWait and ClickSkip both poll it.
		/// </summary>
		public bool isPlay;

		private int yoffset;
		private string voice;
		private CutinScriptData script;
		private CutinUnitData unit;
		private List<CutinUnitData> trick;

		/// <summary>
		/// Positions for the single text line: with d == 0 it enters at x 1280, stops at 200 and
		/// leaves to -1280, and any other d mirrors these; y is always -88 and xoffset is 0, so the
		/// drift heads to the centre.
		/// </summary>
		private class CutinScriptData
		{
			public string script;
			public Vector2 start;
			public Vector2 middle;
			public Vector2 end;
			public int xoffset;

			public CutinScriptData(string s, int d)
			{
				script = s;
				if (d == 0)
				{
					start = new Vector2(1280, -88);
					middle = new Vector2(200, -88);
					end = new Vector2(-1280, -88);
					xoffset = 0;
				}
				else
				{
					start = new Vector2(-1280, -88);
					middle = new Vector2(-200, -88);
					end = new Vector2(1280, -88);
					xoffset = 0;
				}
			}
		}

		/// <summary>
		/// Portrait placement: with d == 0 it enters at x 896, stops at 384, drifts toward 256 and
		/// leaves to -896 with flip 1; any other d mirrors all of these and sets flip -1 to mirror
		/// the sprite. For yo = 150 the start is (896, 150).
		/// </summary>
		private class CutinUnitData
		{
			public string unit;
			public int flip;
			public Vector2 start;
			public Vector2 middle;
			public Vector2 end;
			public int xoffset;

			public CutinUnitData(string s, int d, int y)
			{
				unit = "unit/" + s;
				SetPosition(d, y);
			}

			void SetPosition(int d, int yo)
			{
				if (d == 0)
				{
					flip = 1;
					start = new Vector2(896, 0 + yo);
					middle = new Vector2(384, 0 + yo);
					end = new Vector2(-896, 0 + yo);
					xoffset = 256;
				}
				else
				{
					flip = -1;
					start = new Vector2(-896, 0 + yo);
					middle = new Vector2(-384, 0 + yo);
					end = new Vector2(896, 0 + yo);
					xoffset = -256;
				}
			}
		}

		/// <summary>
		/// data needs at least four entries: data[1] is the unit sprite name, data[2] the voice
		/// name and data[3] the text line. The voice plays here and again when PlayUnit brings the
		/// text to its middle position.
		/// </summary>
		public void InitUnit(int d, List<string> data)
		{
			Debug.Log("戦術スキルカットイン(Unit)準備：" + d);
			// A skip flag left over from an earlier cut-in would end PlayUnit's wait loop at once,
			// so it is cleared before playing.
			BV.skipFlag = false;
			isPlay = true;

			string bg = data[0];
			string u = data[1];
			yoffset = CutinOffset.GetY(u);
			string sc = data[3];
			voice = data[2];
			PlayVoice();

			cutinBG.GetComponent<RawImage>().texture = Resources.Load<Texture>("cutinbg02");

			unit = new CutinUnitData(u, d, yoffset);
			// flip only sets the sign of the x scale, so d != 0 shows the sprite mirrored.
			image.transform.localScale = new Vector3(unit.flip * 1, 1, 1);
			image.GetComponent<RectTransform>().anchoredPosition = unit.start;
			image.GetComponent<Image>().sprite = BinaryLoad.LoadSprite(unit.unit, 0.5f, 0.5f, BinaryLoad.LoadType.Auto);

			script = new CutinScriptData(sc, d);
			text.GetComponent<Text>().text = script.script;
			text.GetComponent<RectTransform>().anchoredPosition = script.start;

			// Hides the graphic and trick title used by the other forms; Close switches them back
			// on.
			cutinBG.SetActive(true);
			graphic.SetActive(false);
			trickTitle.SetActive(false);
		}

		/// <summary>
		/// txt and file run in parallel: txt needs at least file.Count entries, and each caption is
		/// the first four characters of txt[i], so a shorter string makes Substring throw.
		/// </summary>
		public void InitTrick(int d, List<string> txt, List<string> file)
		{
			Debug.Log("工作スキルカットイン(Unit)準備：" + d);
			BV.skipFlag = false;
			isPlay = true;

			// The single-unit image and text are hidden because per-file instances take their
			// place.
			image.SetActive(false);
			text.SetActive(false);

			trick = new List<CutinUnitData>();
			// Clear only drops references; the objects themselves are destroyed in Close, which
			// has to run before the next InitTrick.
			images.Clear();
			scripts.Clear();

			cutinBG.GetComponent<RawImage>().texture = Resources.Load<Texture>("cutinbg01");

			for (int i = 0; i < file.Count; i++)
			{
				yoffset = CutinOffset.GetY(file[i]);
				CutinUnitData _t = new CutinUnitData(file[i], d, yoffset);
				GameObject _img = Instantiate(trickImagePrefab);
				GameObject _txt = Instantiate(trickScriptPrefab);
				_img.transform.SetParent(cutinBG.transform);
				_txt.transform.SetParent(cutinBG.transform);
				_img.transform.localScale = new Vector3(_t.flip * 1, 1, 1);
				_img.GetComponent<RectTransform>().anchoredPosition = _t.start;
				_img.GetComponent<Image>().sprite = BinaryLoad.LoadSprite(_t.unit, 0.5f, 0.5f, BinaryLoad.LoadType.Auto);
				_txt.GetComponent<Text>().text = txt[i].Substring(0, 4);
				// The caption starts at the portrait's x but at the fixed y of -88, so it ignores
				// the per-sprite y offset.
				_txt.GetComponent<RectTransform>().anchoredPosition = new Vector2(_t.start.x, -88);
				images.Add(_img);
				scripts.Add(_txt);
				trick.Add(_t);
			}

			graphic.SetActive(false);
			title.SetActive(false);
		}

		/// <summary>
		/// data[1] names the image under "advEvents/" and data[2] the voice. Scale and position are
		/// reset because playGraphic moves the graphic up to y 34.
		/// </summary>
		public void InitGraphic(int d, List<string> data)
		{
			Debug.Log("戦術スキルカットイン(Grap)準備：" + d);
			BV.skipFlag = false;
			isPlay = true;

			string bg = data[0];
			voice = data[2];
			PlayVoice();

			graphic.transform.localScale = new Vector3(1f, 1f, 1f);
			graphic.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
			graphic.GetComponent<Image>().sprite = BinaryLoad.LoadSprite("advEvents/" + data[1], 0.5f, 0.5f, BinaryLoad.LoadType.Auto, 100);

			cutinBG.SetActive(false);
			text.SetActive(false);
			trickTitle.SetActive(false);
		}

		/// <summary>
		/// Waits 0.5 s, opens the background and starts two independent sequences, one for the
		/// portrait and one for the text. The coroutine itself only follows the title: it waits
		/// until the title animator is playing, starts ClickSkip, then waits for the title to
		/// finish or a skip, and plays the title exit only when not skipped.
		/// </summary>
		public IEnumerator PlayUnit(int d)
		{
			Debug.Log("戦術スキルカットイン(Unit)開始：" + d);
			yield return new WaitForSeconds(0.5f);
			cutinBG.transform.GetComponent<UVScroll>().Play(d);
			gameObject.SetActive(true);

			title.SetActive(true);
			image.SetActive(true);
			// Duration and delay pass through BV.SetMove, as does every tween length in the play
			// coroutines.
			title.GetComponents<TypefaceAnimator>()[0].duration = BV.SetMove(1.5f);
			title.GetComponents<TypefaceAnimator>()[0].delay = BV.SetMove(0.5f, false);
			title.GetComponents<TypefaceAnimator>()[0].Play();

			SoundManager5.Instance.PlaySound("", "se/SE0045_armshoot_sword02");

			Sequence _img = DOTween.Sequence();
			// The background grows from height 0. The portrait then slides to middle.x in 0.5, and
			// a second tween on the same axis joins 0.4 s later, taking it toward xoffset. Last,
			// it leaves to end.x with InExpo.
			_img.Append(cutinBG.GetComponent<RectTransform>().DOScaleY(0, BV.SetMove(0.5f)).From())
				.Append(image.GetComponent<RectTransform>().DOAnchorPosX(unit.middle.x, BV.SetMove(0.5f)))
				.Join(image.GetComponent<RectTransform>().DOAnchorPosX(unit.xoffset, BV.SetMove(2f)).SetDelay(0.4f))
				.Append(image.GetComponent<RectTransform>().DOAnchorPosX(unit.end.x, BV.SetMove(0.75f)).SetEase(Ease.InExpo))
				.AppendInterval(0.2f);

			Sequence _tex = DOTween.Sequence();
			// The text waits BV.SetMove(1f), replays the voice when it reaches middle.x, and
			// follows the same drift and exit. The sequence ends by shrinking the background to
			// height 0 and clearing isPlay, so isPlay stays true until the text has left and the
			// background has closed.
			_tex.Append(text.GetComponent<RectTransform>().DOAnchorPosX(script.middle.x, BV.SetMove(0.5f)).SetDelay(BV.SetMove(1f)).OnComplete(PlayVoice))
				.Join(text.GetComponent<RectTransform>().DOAnchorPosX(script.xoffset, BV.SetMove(2f)).SetDelay(BV.SetMove(0.4f)))
				.Append(text.GetComponent<RectTransform>().DOAnchorPosX(script.end.x, BV.SetMove(0.75f)).SetEase(Ease.InExpo))
				.Append(cutinBG.GetComponent<RectTransform>().DOScaleY(0, BV.SetMove(0.5f)))
				.AppendCallback(() =>
				{
					isPlay = false;
				});

			while (true)
			{
				if (title.GetComponents<TypefaceAnimator>()[0].isPlaying)
				{
					StartCoroutine("ClickSkip");
					break;
				}
				yield return null;
			}
			while (true)
			{
				if (BV.skipFlag || !title.GetComponents<TypefaceAnimator>()[0].isPlaying)
				{
					break;
				}
				yield return null;
			}
			// On a skip, ClickSkip has already forced both title animators to full progress, so
			// the exit is not played again.
			if (!BV.skipFlag)
			{
				TitleEnd(title);
			}
		}

		/// <summary>
		/// Starts ClickSkip at once and staggers entry i by 0.5 * i seconds, so three files begin
		/// at 0, 0.5 and 1.0 s. Only the image sequences are polled, because each caption sequence
		/// uses the same timings as its image.
		/// </summary>
		public IEnumerator PlayTrick(int d)
		{
			Debug.Log("工作スキルカットイン開始：" + d);
			cutinBG.transform.GetComponent<UVScroll>().Play(d);
			gameObject.SetActive(true);

			trickTitle.GetComponents<TypefaceAnimator>()[0].duration = BV.SetMove(1.5f);
			trickTitle.GetComponents<TypefaceAnimator>()[0].Play();

			SoundManager5.Instance.PlaySound("", "se/SE0045_armshoot_sword02");
			StartCoroutine("ClickSkip");

			cutinBG.GetComponent<RectTransform>().DOScaleY(0, BV.SetMove(0.5f)).From();

			// comp holds "True" or "False" for each image sequence, and the loop runs while any
			// entry is "True". With no images, ConvertAll returns an empty list and the loop ends
			// on its first pass.
			List<string> comp = HDDataSetDef.SetInitialize<string>(images.Count, "True");
			List<Sequence> _img = new List<Sequence>();
			List<Sequence> _txt = new List<Sequence>();

			for (int i = 0; i < images.Count; i++)
			{
				images[i].SetActive(true);
				scripts[i].SetActive(true);
				_img.Add(DOTween.Sequence());
				_txt.Add(DOTween.Sequence());
				_img[i].AppendInterval(0.5f * i)
					.Append(images[i].GetComponent<RectTransform>().DOAnchorPosX(trick[i].middle.x, BV.SetMove(0.5f)))
					.Join(images[i].GetComponent<RectTransform>().DOAnchorPosX(trick[i].xoffset, BV.SetMove(0.75f)).SetDelay(0.1f))
					.Append(images[i].GetComponent<RectTransform>().DOAnchorPosX(trick[i].end.x, BV.SetMove(1f)).SetEase(Ease.InExpo));
				_txt[i].AppendInterval(0.5f * i)
					.Append(scripts[i].GetComponent<RectTransform>().DOAnchorPosX(trick[i].middle.x, BV.SetMove(0.5f)))
					.Join(scripts[i].GetComponent<RectTransform>().DOAnchorPosX(trick[i].xoffset, BV.SetMove(0.75f)).SetDelay(0.1f))
					.Append(scripts[i].GetComponent<RectTransform>().DOAnchorPosX(trick[i].end.x, BV.SetMove(1f)).SetEase(Ease.InExpo));
			}
			while (true)
			{
				comp = _img.ConvertAll((_img_c) =>
				{
					return _img_c.IsPlaying() ? "True" : "False";
				});
				if (comp.Contains("True"))
				{
					yield return 0;
				}
				else
				{
					break;
				}
			}
			// After a skip, ClickSkip has already completed the tweens and cleared isPlay, so the
			// closing steps are left out.
			if (!BV.skipFlag)
			{
				TitleEnd(trickTitle);
				yield return new WaitForSeconds(BV.SetMove(0.5f));
				cutinBG.GetComponent<RectTransform>().DOScaleY(0, BV.SetMove(0.5f)).OnComplete(() =>
					{
						isPlay = false;
						Debug.Log("工作スキルカットイン.localScale=" + cutinBG.GetComponent<RectTransform>().localScale);
					});
			}
		}

		/// <summary>
		/// d is only logged. The graphic fades in from alpha 0 while easing up to y 34, holds for
		/// 0.2, fades out and then clears isPlay. The coroutine ends at once, so callers wait on
		/// CutInWait instead.
		/// </summary>
		public IEnumerator playGraphic(int d)
		{
			Debug.Log("戦術スキルカットイン(Graphic)開始：" + d);
			gameObject.SetActive(true);

			title.SetActive(true);
			StartCoroutine("ClickSkip");

			SoundManager5.Instance.PlaySound("", "se/SE0045_armshoot_sword02");

			Sequence _img = DOTween.Sequence();
			_img.Append(graphic.GetComponent<Image>().DOColor(new Color(1, 1, 1, 0), BV.SetMove(0.5f))
				.SetEase(Ease.InExpo).From())
				.Join(graphic.GetComponent<RectTransform>().DOAnchorPosY(34, BV.SetMove(2.5f)).SetEase(Ease.OutExpo))
				.AppendInterval(0.2f)
				.Append(graphic.GetComponent<Image>().DOColor(new Color(1, 1, 1, 0), BV.SetMove(1.5f))
				.SetEase(Ease.OutExpo))
				.AppendCallback(() =>
				{
					isPlay = false;
				});
			yield break;
		}

		/// <summary>
		/// Null or empty names are skipped; other names are looked up under "voice20/".
		/// </summary>
		void PlayVoice()
		{
			if (!string.IsNullOrEmpty(voice))
			{
				CoreSystem.SoundManager5.Instance.PlayVoice("voice20/" + voice);
			}
		}

		/// <summary>
		/// Sets the duration of the first TypefaceAnimator and plays the second, which is the exit
		/// animation. Inactive or null objects are left alone.
		/// </summary>
		void TitleEnd(GameObject obj)
		{
			Debug.Log("タイトルエンド処理:=" + obj);
			if (obj != null)
			{
				if (obj.activeSelf)
				{
					obj.GetComponents<TypefaceAnimator>()[0].duration = BV.SetMove(0.75f);
					obj.GetComponents<TypefaceAnimator>()[1].Play();
				}
			}
		}

		/// <summary>
		/// Undoes the work of the Init and play methods: it re-enables the hidden objects, restores
		/// colour, scale and animator progress, destroys the trick instances, stops ClickSkip,
		/// clears skipFlag and deactivates this object.
		/// </summary>
		public void Close()
		{
			Debug.Log("クローズ処理");

			cutinBG.SetActive(true);
			text.SetActive(true);
			graphic.SetActive(true);
			trickTitle.SetActive(true);

			title.GetComponent<Text>().color = new Color(1, 1, 1, 1);
			title.GetComponent<Text>().color = new Color(1, 1, 1, 1);
			// Both PlayUnit and PlayTrick end with the background at y scale 0.
			cutinBG.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
			// playGraphic leaves the graphic at alpha 0.
			graphic.GetComponent<Image>().color = new Color(1, 1, 1, 1);

			title.GetComponents<TypefaceAnimator>()[0].progress = 0;
			title.GetComponents<TypefaceAnimator>()[1].progress = 0;
			trickTitle.GetComponents<TypefaceAnimator>()[0].progress = 0;
			trickTitle.GetComponents<TypefaceAnimator>()[1].progress = 0;
			if (images != null)
			{
				foreach (var i in images)
				{
					// The Unity bool conversion skips entries that have already been destroyed.
					if (i)
					{
						Destroy(i);
					}
				}
			}
			if (scripts != null)
			{
				foreach (var t in scripts)
				{
					if (t)
					{
						Destroy(t);
					}
				}
			}
			// Stopping by name matches the string-based StartCoroutine calls used to start it.
			StopCoroutine("ClickSkip");
			BV.skipFlag = false;
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Yields each frame until isPlay is false, which covers both a normal end and a skip.
		/// </summary>
		public IEnumerator CutInWait()
		{
			while (isPlay)
			{
				yield return null;
			}
		}

		/// <summary>
		/// Polls each frame while isPlay is true. On any key down it completes every running
		/// DOTween tween, not just this cut-in's, and forces the visible titles to full progress.
		/// It then sets isPlay false and skipFlag true, which ends the loop without another yield.
		/// </summary>
		IEnumerator ClickSkip()
		{
			while (isPlay)
			{
				if (Input.anyKeyDown)
				{
					Debug.Log("カットインクリックスキップ");
					DOTween.CompleteAll();
					if (title.activeSelf)
					{
						title.GetComponents<TypefaceAnimator>()[0].progress = 1;
						title.GetComponents<TypefaceAnimator>()[1].progress = 1;
					}
					if (trickTitle.activeSelf)
					{
						trickTitle.GetComponents<TypefaceAnimator>()[0].progress = 1;
						trickTitle.GetComponents<TypefaceAnimator>()[1].progress = 1;
					}
					isPlay = false;
					BV.skipFlag = true;
				}
				else
				{
					yield return null;
				}
			}
		}

		void Start()
		{
		}

		void Update()
		{
		}
	}

	/// <summary>
	/// Maps a unit sprite name to the y offset used for its cut-in portrait; names not listed get
	/// 100.
	/// </summary>
	public static class CutinOffset
	{
		public static int GetY(string fn)
		{
			switch (fn)
			{
				case "bf0063":
					return 155;
				case "bf0231":
					return 170;
				case "bf0003":
				case "bf0004":
				case "bf0051":
				case "bf0060":
				case "bf0064":
				case "bf0086":
				case "bf0102":
				case "bf0118":
				case "bf0134":
				case "bf0147":
				case "bf0154":
				case "bf0176":
				case "bf0216":
				case "bf0218":
				case "bf0295":
				case "bf0304":
				case "bf0314":
				case "bf0360":
				case "bf0395":
				case "bf0424":
				case "bf0451":
				case "bf0459":
				case "bf1033":
					return 150;
				case "bf0053":
				case "bf1003":
				case "bf1004":
				case "bf1014":
				case "bf1021":
				case "bf1022":
				case "bf1035":
				case "bf1036":
				case "bf1037":
				case "bf1038":
				case "bf1044":
				case "bf1045":
				case "bf1048":
				case "bf1049":
					return 125;
				case "bf0056":
				case "bf0324":
					return 75;
				case "bf0008":
				case "bf0012":
				case "bf0017":
				case "bf0027":
				case "bf0028":
				case "bf0031":
				case "bf0033":
				case "bf0044":
				case "bf0061":
				case "bf0071":
				case "bf0076":
				case "bf0078":
				case "bf0080":
				case "bf0082":
				case "bf0083":
				case "bf0084":
				case "bf0100":
				case "bf0144":
				case "bf0157":
				case "bf0162":
				case "bf0180":
				case "bf0181":
				case "bf0198":
				case "bf0227":
				case "bf0259":
				case "bf0264":
				case "bf0271":
				case "bf0310":
				case "bf0311":
				case "bf0340":
				case "bf0370":
				case "bf0371":
				case "bf0379":
				case "bf0380":
				case "bf0381":
				case "bf0382":
				case "bf0383":
				case "bf0384":
				case "bf0388":
				case "bf0389":
				case "bf0396":
				case "bf0401":
				case "bf0436":
				case "bf0437":
				case "bf0498":
				case "bf0504":
				case "bf0506":
				case "bf0515":
				case "bf0521":
				case "bf0541":
				case "bf0546":
				case "bf0548":
				case "bf0549":
				case "bf0552":
				case "bf0553":
				case "bf1034":
					return 50;
				case "bf0282":
				case "bf0288":
				case "bf0291":
				case "bf0303":
				case "bf0309":
				case "bf0345":
				case "bf0489":
				case "bf0532":
					return 25;
				case "bf0043":
				case "bf0128":
				case "bf0536":
					return 0;
				default:
					return 100;
			}
		}
	}
}
