using System.Collections;
using System.Collections.Generic;
using CoreSystem;
using DataSet;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BattleSystem
{
	/// <summary>
	/// The result panel of one battle: the two divisions and the field, the damage dealt and
	/// taken, experience, money, valour, loyalty, score and rewards, the items won, and one unit of
	/// the winning side with its line.
	/// </summary>
	public class ResultControl : MonoBehaviour
	{
		public GameObject panel;
		public Text battlesText;
		public Text damagesText;
		public Text expText;
		public Text goldText;
		public Text saleText;
		public Text valorText;
		public Text loyaltyText;
		public Text scoreText;
		public Text rewardText;
		public Text itemText;
		public Image unitImage;
		public Text unitNameText;
		public Text unitScriptText;

		private int _exp;
		private int _gold;
		private int _sale;

		public int exp { get { return _exp; } set { _exp = value; expText.text = _exp.ToString(); } }
		public int gold { get { return _gold; } set { _gold = value; goldText.text = _gold.ToString(); } }
		public int sale { get { return _sale; } set { _sale = value; saleText.text = _sale.ToString(); } }

		/// <summary>
		/// Fills the fixed parts and sets the counters to zero; the panel stays hidden.
		/// </summary>
		public void Init(ResultCode result, GetItemCode getItem, ViewUnitOfBattleEnd viewUnit)
		{
			panel.SetActive(false);
			// battles: player division, enemy division, field.
			battlesText.text = string.Join(" / ", result.battles.ToArray());
			damagesText.text = string.Join(" / ", result.damages.ConvertAll(a => a.ToString()).ToArray());
			exp = 0;
			gold = 0;
			sale = 0;
			valorText.text = result.valor.ToString();
			loyaltyText.text = result.loyalty.ToString();
			scoreText.text = string.Join(" / ", result.score.ConvertAll(a => a.ToString()).ToArray());
			rewardText.text = string.Join(" / ", result.reward.ConvertAll(a => a.ToString()).ToArray());
			itemText.text = string.Empty;
			unitNameText.text = string.Empty;
			unitScriptText.text = string.Empty;
		}

		/// <summary>
		/// Opens the panel and counts experience and money up to the won amounts.
		/// </summary>
		public IEnumerator ShowResult(ResultCode result, GetItemCode getItem, ViewUnitOfBattleEnd viewUnit)
		{
			panel.SetActive(true);
			List<string> str = new List<string>();
			foreach (var i in getItem.gets)
			{
				if (string.IsNullOrEmpty(i.Key)) continue;
				// Keys are the two-digit equip type followed by the item name.
				str.Add(i.Key.Substring(2) + ((i.Value == 1) ? string.Empty : "x" + i.Value.ToString()));
			}
			itemText.text = string.Join("　", str.ToArray());
			if (!string.IsNullOrEmpty(viewUnit.file))
			{
				unitImage.sprite = BinaryLoad.LoadSprite("unit/" + viewUnit.file, 0.5f, 0f, BinaryLoad.LoadType.Auto);
			}
			// name: the unit's own name, then its titles.
			unitNameText.text = string.Join(" ", viewUnit.name.ToArray());
			unitScriptText.text = viewUnit.script;

			DOTween.To(() => exp, n => exp = n, result.exp, 1f).SetEase(Ease.OutExpo);
			DOTween.To(() => gold, n => gold = n, result.gold, 1f).SetEase(Ease.OutExpo).SetDelay(0.1f);
			DOTween.To(() => sale, n => sale = n, result.sale, 1f).SetEase(Ease.OutExpo).SetDelay(0.2f);
			yield return new WaitForSeconds(1.2f);
		}

		public IEnumerator HideResult()
		{
			panel.SetActive(false);
			yield break;
		}
	}
}
