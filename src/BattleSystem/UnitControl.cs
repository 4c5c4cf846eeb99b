using System.Collections;
using System.Collections.Generic;
using CoreSystem;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BattleSystem
{
	/// <summary>
	/// One unit slot on the battlefield (an entry of BattleView's sprite list, slot divi * 6 + unit).
	/// The child image carries the SpriteRenderer and the UnitMotionControl that draw the unit;
	/// this class moves the slot, shows its damage numbers, plates and lines, and plays effects.
	/// isMove stays true while any of its movements runs.
	/// </summary>
	public class UnitControl : MonoBehaviour
	{
		/// <summary>Side: 0 player, 1 enemy.</summary>
		public int divi;
		/// <summary>Row within the side, 0-5.</summary>
		public int unit;
		/// <summary>Unit sprite (SpriteRenderer and UnitMotionControl).</summary>
		public GameObject image;
		/// <summary>This unit's status panel, set by BattleView when the unit is made.</summary>
		[HideInInspector] public GameObject status;
		/// <summary>True when the slot holds a living unit that enters the field.</summary>
		[HideInInspector] public bool active;
		/// <summary>Effects and the twelve slot positions they play at.</summary>
		public EffectData effectData;
		/// <summary>DamageView prefab for damage numbers.</summary>
		public GameObject fontPrefab;
		/// <summary>PlateView prefab for skill plates.</summary>
		public GameObject platePrefab;
		/// <summary>Line shown by ViewScript.</summary>
		public Text scriptText;

		private int moving;
		private float homeX;
		private bool surprised;
		private List<int> nextAilment;
		private List<GameObject> damages = new List<GameObject>();
		private List<GameObject> plates = new List<GameObject>();
		private BattleView BV;

		public bool isMove { get { return moving > 0; } }

		private UnitMotionControl motion { get { return image.GetComponent<UnitMotionControl>(); } }

		// Target code of this unit as the effect callers write it: side * 10 + row.
		private int code { get { return divi * 10 + unit; } }

		// Toward the other side: the player's units stand on the right and face left.
		private float forward { get { return divi == 0 ? -1f : 1f; } }

		void Start()
		{
			BV = GameObject.Find("CanvasUi").GetComponent<BattleView>();
			homeX = transform.position.x;
		}

		private void Move(Tween t)
		{
			moving++;
			t.OnComplete(() => moving--);
		}

		private IEnumerator Track(IEnumerator motionRoutine)
		{
			moving++;
			yield return StartCoroutine(motionRoutine);
			moving--;
		}

		/// <summary>
		/// Shows or hides the unit sprite.
		/// </summary>
		public void SetUnitActive(bool sw = true)
		{
			image.SetActive(sw);
		}

		/// <summary>
		/// A surprised unit starts pushed back from its place; UnitSlider brings it forward.
		/// </summary>
		public void SetSurprisePositon(int i, int surprise)
		{
			surprised = true;
			Vector3 p = transform.position;
			transform.position = new Vector3(homeX - forward * surprise, p.y, p.z);
		}

		/// <summary>
		/// Moves a surprised unit back to its place.
		/// </summary>
		public void UnitSlider(int i)
		{
			if (!surprised) return;
			surprised = false;
			Move(transform.DOMoveX(homeX, BV.SetMove(0.5f, true)).SetEase(Ease.OutQuad));
		}

		/// <summary>
		/// Entry in place: the unit unfolds where it stands.
		/// </summary>
		public void UnitEntryNormal(int i)
		{
			Move(transform.DOScaleY(0, BV.SetMove(0.5f, true)).From().SetDelay(unit * BV.SetMove(0.05f)));
		}

		/// <summary>
		/// Entry from its own side of the field, one row after another.
		/// </summary>
		public void UnitEntryEncount(int i)
		{
			Move(transform.DOMoveX(transform.position.x - forward * 10f, BV.SetMove(1f, true)).From().SetEase(Ease.OutQuad).SetDelay(unit * BV.SetMove(0.1f)));
		}

		public void Idle()
		{
			motion.Idle();
		}

		/// <summary>
		/// Completes every running movement of the slot at once.
		/// </summary>
		public void MoveComplete()
		{
			transform.DOKill(true);
		}

		/// <summary>
		/// The attacker lunges toward the other side and back.
		/// </summary>
		public void Attack()
		{
			Move(transform.DOMoveX(forward * 1.5f, BV.SetMove(0.3f, true)).SetRelative().SetEase(Ease.OutQuad).SetLoops(2, LoopType.Yoyo));
		}

		/// <summary>
		/// An ally of an attacker that hits its own side flinches in place.
		/// </summary>
		public void FriendlyAttack()
		{
			Move(transform.DOMoveY(0.3f, BV.SetMove(0.2f, true)).SetRelative().SetLoops(2, LoopType.Yoyo));
		}

		/// <summary>
		/// The attacker's side presses forward with the attack.
		/// </summary>
		public void AttackSaved(int i)
		{
			Move(transform.DOMoveX(forward * 0.5f, BV.SetMove(0.3f, true)).SetRelative().SetEase(Ease.OutQuad).SetLoops(2, LoopType.Yoyo));
		}

		/// <summary>
		/// A defender steps by x and turns by r toward the attacker, then returns.
		/// </summary>
		public void DefendMove(float x, Vector3 r)
		{
			Move(transform.DOMoveX(x, BV.SetMove(0.3f, true)).SetRelative().SetEase(Ease.OutQuad).SetLoops(2, LoopType.Yoyo));
			transform.DOLocalRotate(r, BV.SetMove(0.3f, true)).SetLoops(2, LoopType.Yoyo);
		}

		public void HeelMotion()
		{
			StartCoroutine(Track(motion.HeelMotion()));
		}

		public void ParryingMotion()
		{
			motion.ParryingMotion();
		}

		public void AvoidMotion()
		{
			motion.AvoidMotion();
		}

		public void ShakeMotion(float duration, float magnitude, int vector)
		{
			motion.ShakeMotion(duration, magnitude, vector);
		}

		private void Scream(string scream)
		{
			if (!string.IsNullOrEmpty(scream))
			{
				SoundManager5.Instance.PlayVoice("voice20/" + scream);
			}
		}

		public void Death(string scream = "")
		{
			Scream(scream);
			StartCoroutine(Track(motion.Death(code, 1f, scream)));
		}

		public void Revive()
		{
			StartCoroutine(Track(motion.Revive(code, 1f)));
		}

		/// <summary>
		/// Regeneration: the fallen unit rises again and its panel counts the HP back up.
		/// </summary>
		public IEnumerator Recovery(StatusControl st, List<int> parameter, int recovery, string scream)
		{
			Scream(scream);
			yield return StartCoroutine(Track(motion.Revive(code, 1f)));
			st.Recovery(parameter, recovery);
		}

		/// <summary>
		/// Keeps the unit's new ailment flags (1 = shown) until AilmentCheck applies them.
		/// </summary>
		public void Ailment(List<int> ailment)
		{
			nextAilment = ailment;
		}

		/// <summary>
		/// Starts the look of each ailment that was added and stops each one that was removed.
		/// </summary>
		public void AilmentCheck()
		{
			UnitMotionControl m = motion;
			for (int i = 0; i < nextAilment.Count; i++)
			{
				if (nextAilment[i] > 0 && m.ailment[i] == 0)
				{
					StartCoroutine(m.PlayAilment(i));
				}
				else if (nextAilment[i] == 0 && m.ailment[i] > 0)
				{
					StartCoroutine(m.StopAilment(i));
				}
				m.ailment[i] = nextAilment[i];
			}
		}

		/// <summary>
		/// Shows one damage number over the unit; count stacks the numbers of one attack.
		/// </summary>
		public void ViewDamage(int value, string font, Camera cam, GameObject hud, bool down, int count)
		{
			var obj = Instantiate(fontPrefab);
			obj.SetActive(false);
			var dmg = obj.GetComponent<DamageView>();
			dmg.Init(cam, hud, image.transform, new Vector2(0f, 10f + count * 24f));
			dmg.name = string.Format("{0}.Damage{1} [{2}]", divi * 6 + unit, font, value);
			dmg.SetFont(font);
			dmg.SetDamage(value);
			obj.SetActive(true);
			dmg.Play(BV.SetMove(2.5f), down, count, divi);
			damages.Add(obj);
		}

		public void DelDamage()
		{
			foreach (var d in damages)
			{
				if (d != null)
				{
					d.GetComponent<DamageView>().Delete();
				}
			}
			damages.Clear();
		}

		/// <summary>
		/// Shows the named plates over the unit; mode is PlateView's kind (0 defence, 1 attack, 2
		/// field).
		/// </summary>
		public void ViewPlate(List<string> names, Camera cam, GameObject hud, int mode)
		{
			for (int i = 0; i < names.Count; i++)
			{
				var obj = Instantiate(platePrefab);
				obj.SetActive(false);
				PlateView p = obj.GetComponent<PlateView>();
				p.Init(cam, hud, image.transform, Vector2.zero);
				p.name = string.Format("type:{0}", mode);
				p.SetPlate(names[i]);
				obj.SetActive(true);
				p.Play(BV.SetMove(2.5f, true), divi, unit, i, mode);
				plates.Add(obj);
			}
		}

		public void DelPlate()
		{
			for (int i = 0; i < plates.Count; i++)
			{
				if (plates[i] != null)
				{
					plates[i].GetComponent<PlateView>().Delete(i);
				}
			}
			plates.Clear();
		}

		/// <summary>
		/// Shows the unit's line: script[0] is the speaker, the rest the words.
		/// </summary>
		public void ViewScript(List<string> script, Camera cam, GameObject hud)
		{
			scriptText.transform.SetParent(hud.transform);
			scriptText.text = string.Join("\n", script.ToArray());
			scriptText.gameObject.SetActive(true);
		}

		public void HideScript()
		{
			scriptText.gameObject.SetActive(false);
		}

		/// <summary>
		/// Plays effect id with its sound. mode 0 and 1 play at the given target codes (side * 10 +
		/// row), mode 10 over the whole side of slot target[0] and mode 11 over the other side.
		/// </summary>
		public void PlayEffect(int mode, int id, string sound, int[] target)
		{
			if (!string.IsNullOrEmpty(sound))
			{
				SoundManager5.Instance.PlaySound(string.Empty, "se/" + sound, 0f);
			}
			List<int> slots = new List<int>();
			if (mode == 10 || mode == 11)
			{
				int side = target[0] > 5 ? 1 : 0;
				if (mode == 11) side = 1 - side;
				for (int i = 0; i < 6; i++) slots.Add(side * 6 + i);
			}
			else
			{
				foreach (int t in target)
				{
					slots.Add(t > 9 ? 6 + t - 10 : t);
				}
			}
			foreach (int s in slots)
			{
				GameObject eff = Instantiate(effectData.effects[id]);
				eff.transform.position = effectData.unit[s].position;
				SetSortingOrder(s, eff);
				StartCoroutine(EffectEnd(eff));
			}
		}

		private IEnumerator EffectEnd(GameObject eff)
		{
			yield return new WaitForSeconds(3f);
			Destroy(eff);
		}

		/// <summary>
		/// Draws every renderer of obj at the given sorting order.
		/// </summary>
		public static void SetSortingOrder(int order, GameObject obj)
		{
			foreach (Renderer r in obj.GetComponentsInChildren<Renderer>())
			{
				r.sortingOrder = order;
			}
		}
	}
}
