using System.Collections;
using CoreSystem;
using DataSet;
using UnityEngine;
using UnityEngine.UI;

namespace BattleSystem
{
	/// <summary>
	/// The talk window of the battle field (pre- and after-battle lines). It is a modal panel: the
	/// first line opens it, each line is shown by ViewScript and cleared by HideScript, and the
	/// window closes itself after the line marked end.
	/// </summary>
	public class ScriptControl : ControlBase
	{
		public GameObject panel;
		public Text nameText;
		public Text linesText;
		/// <summary>Speaker pictures for side 0 and side 1.</summary>
		public Image image0;
		public Image image1;

		private bool end;

		void Start()
		{
			panel.SetActive(false);
		}

		public override void OnOpen()
		{
			isShow = true;
			panel.SetActive(true);
			EndModelEvent();
		}

		public override void OnClose()
		{
			isShow = false;
			panel.SetActive(false);
			EndModelEvent();
		}

		public override void OnKeyUpdate()
		{
		}

		private static bool IsNone(string s)
		{
			return string.IsNullOrEmpty(s) || s == HDDataSetDef.STRTAGNONE;
		}

		/// <summary>
		/// Shows one line: the speaker's name and picture on its side, the words (';' starts a new
		/// line) and the voice.
		/// </summary>
		public IEnumerator ViewScript(ScriptCode sc)
		{
			panel.SetActive(true);
			end = sc.end;
			nameText.text = IsNone(sc.name) ? string.Empty : sc.name;
			linesText.text = sc.lines == null ? string.Empty : sc.lines.Replace(';', '\n');
			Image img = sc.side == 0 ? image0 : image1;
			image0.gameObject.SetActive(false);
			image1.gameObject.SetActive(false);
			if (!IsNone(sc.image))
			{
				img.sprite = BinaryLoad.LoadSprite("unit/" + sc.image, 0.5f, 0f, BinaryLoad.LoadType.Auto);
				img.gameObject.SetActive(true);
			}
			if (!IsNone(sc.voice))
			{
				SoundManager5.Instance.PlayVoice("voice20/" + sc.voice);
			}
			yield return null;
		}

		/// <summary>
		/// Clears the line; after the last line the window closes.
		/// </summary>
		public void HideScript()
		{
			nameText.text = string.Empty;
			linesText.text = string.Empty;
			if (end)
			{
				end = false;
				CoreModalControl.Instance.restorModal(gameObject);
			}
		}
	}
}
