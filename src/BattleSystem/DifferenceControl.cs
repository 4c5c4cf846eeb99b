/*
 * Animates a two-sided percentage display from a DifferenceCode. text[0] counts from value[0] to
 * value[1], text[1] from 100 down to 100 - value[1], and the gauge fill moves with text[0]. Each
 * runs for 2 × |change| / 100 seconds, so going from 40 to 70 takes 0.6 s and ends with text[1] at
 * 30.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace BattleSystem
{
	public class DifferenceControl : MonoBehaviour
	{
		public Image gauge;
		public List<Text> text;

		private float _diff0;
		public float Diff0
		{
			get { return _diff0; }
			set
			{
				_diff0 = value;
				// Two integer digits and two decimals, so 5.5 shows as "05.50%".
				text[0].GetComponent<Text>().text = string.Format("{0:00.00}%", _diff0);
			}
		}
		private float _diff1;
		public float Diff1
		{
			get { return _diff1; }
			set
			{
				_diff1 = value;
				text[1].GetComponent<Text>().text = string.Format("{0:00.00}%", _diff1);
			}
		}
		private float enemys;

		public void Set(DifferenceCode _b)
		{
			enemys = 100 - _b.value[1];
			float _dif = (_b.value[1] - _b.value[0]) / 100f;
			_dif = _dif < 0 ? -_dif : _dif;
			Diff0 = _b.value[0];
			DOTween.To(() => Diff0, n => Diff0 = n, _b.value[1], 2 * _dif).SetEase(Ease.OutExpo);
			Diff1 = 100;
			DOTween.To(() => Diff1, n => Diff1 = n, enemys, 2 * _dif).SetEase(Ease.OutExpo);
			gauge.GetComponent<Image>().fillAmount = _b.value[0] / 100f;
			gauge.GetComponent<Image>().DOFillAmount(_b.value[1] / 100f, 2 * _dif).SetEase(Ease.OutExpo);
		}

		void Start()
		{
		}

		void Update()
		{
		}
	}
}
