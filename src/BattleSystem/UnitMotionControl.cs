/*
 * Plays DOTween animations on one unit's sprite: idle breathing, hit shake, heal squash, dodge,
 * guard, death and revive, along with looping color tints and particle objects for ailment indices
 * up to 11. Start caches the sprite's resting position, scale, sorting order and material, and
 * DefaultPostion, EndColor and the ailment code restore from those values. The motion methods set
 * isShake or isMove and clear them in tween callbacks. The ailment coroutines wait for isShake to
 * drop before they change the renderer, and the coroutines that poll isMove let a caller yield
 * until their animation ends. The parent's UnitControl supplies divi and unit, which set guard
 * direction and particle sorting order.
 */
using CoreSystem;
using DG.Tweening;
using DG.Tweening.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BattleSystem
{
	public class UnitMotionControl : MonoBehaviour
	{
		/// <summary>
		/// Resting local position from Start; DefaultPostion puts it back, which undoes the
		/// relative moves made by ParryingMotion and Idle.
		/// </summary>
		private Vector3 vec3;

		private Vector3 scale;

		/// <summary>
		/// Resting sortingOrder from Start, restored by DefaultPostion.
		/// </summary>
		private int oderInLayer;

		/// <summary>
		/// Plain white, set in Start; EndColor and EndAilment reset the sprite to it after a tint
		/// tween is killed.
		/// </summary>
		private Color normalColor;

		/// <summary>
		/// The sprite's material as it was in Start; ChangeMaterial(normal) and Revive switch back
		/// to it from nega or grayscale.
		/// </summary>
		private Material normal;

		/// <summary>
		/// Set by ShakeMotion, AvoidMotion and ParryingMotion and cleared by EndColor when their
		/// tween ends. PlayAilment and StopAilment spin on it so ailment visuals never start
		/// mid-hit.
		/// </summary>
		private bool isShake;

		/// <summary>
		/// Set by HeelMotion, Death and Revive and cleared in their tween callbacks; each of those
		/// coroutines keeps yielding until it goes false.
		/// </summary>
		private bool isMove;

		/// <summary>
		/// One flag per ailment index, marking that a particle is already spawned (or, for 11, that
		/// the ailment was played). SetParticle skips an index whose flag is set, so an ailment
		/// never gets two particles.
		/// </summary>
		public bool[] isAilment = new bool[12];

		private BattleView BV;

		[HideInInspector]
		public List<int> ailment = HDDataSetDef.SetInitialize<int>(12, 0);

		/// <summary>
		/// Indexed by ailment number; a null entry means that ailment has no particle.
		/// </summary>
		public List<GameObject> ailmentPrefab;

		/// <summary>
		/// Live particle instance per ailment index, filled by SetParticle and destroyed by
		/// StopAilment or EndAilment.
		/// </summary>
		public GameObject[] particle = new GameObject[12];

		public Material grayscale;

		public Material nega;

		/// <summary>
		/// Must run before DefaultPostion or any motion: it fills the cached resting values and
		/// finds BV on the object named CanvasUi.
		/// </summary>
		private void Start()
		{
			vec3 = base.transform.localPosition;
			scale = base.transform.localScale;
			oderInLayer = base.GetComponent<SpriteRenderer>().sortingOrder;
			normal = base.GetComponent<SpriteRenderer>().material;
			BV = GameObject.Find("CanvasUi").GetComponent<BattleView>();
			normalColor = new Color(1f, 1f, 1f);
		}

		/// <summary>
		/// Snaps the sprite back to the transform and render state cached in Start. It does not
		/// kill running tweens, so a looping tween still running afterwards will keep moving it.
		/// </summary>
		public void DefaultPostion()
		{
			base.transform.localPosition = vec3;
			base.transform.localScale = scale;
			base.GetComponent<SpriteRenderer>().sortingOrder = oderInLayer;
			base.GetComponent<SpriteRenderer>().color = normalColor;
		}

		/// <summary>
		/// DOKill(true) completes the transform's and the renderer's running tweens before the new
		/// loops start, so repeated calls never stack breathing loops or ailment tints.
		/// </summary>
		public void Idle()
		{
			base.transform.DOKill(true);
			base.GetComponent<SpriteRenderer>().DOKill(true);
			// Breathes by yoyo-scaling to (1.01, 1.02, 1) over 3 to 3.5 seconds and bobbing 0.001
			// world units up over 4 to 4.5 seconds. The random durations and 0 to 0.25 second
			// delays keep several units from moving in step.
			Tweener tweener = base.transform.DOScale(new Vector3(1.01f, 1.02f, 1f), UnityEngine.Random.Range(3f, 3.5f)).SetDelay(UnityEngine.Random.Range(0f, 0.25f)).SetLoops(-1, LoopType.Yoyo);
			Tweener tweener2 = base.transform.DOMoveY(0.001f, UnityEngine.Random.Range(4f, 4.5f)).SetDelay(UnityEngine.Random.Range(0f, 0.25f)).SetRelative().SetLoops(-1, LoopType.Yoyo);
			// Because EndAilment does not clear the ailment list, this loop re-tints the sprite
			// for every ailment still marked active.
			for (int i = 0; i < ailment.Count; i++)
			{
				if (ailment[i] > 0)
				{
					PlayAilmentColor(i);
				}
			}
		}

		public void ShakeMotion(float duration, float magnitude, int vector)
		{
			isShake = true;
			duration = BV.SetMove(duration, false);
			Vector3 vector2 = Vector3.zero;
			// Picks the shake axes: 0 shakes x and y, 1 only y, 2 only x, and any other value
			// leaves a zero vector. For example, vector 2 with magnitude 0.3 gives (0.3, 0, 1).
			switch (vector)
			{
			case 0:
				vector2 = new Vector3(magnitude, magnitude, 1f);
				break;
			case 1:
				vector2 = new Vector3(0f, magnitude, 1f);
				break;
			case 2:
				vector2 = new Vector3(magnitude, 0f, 1f);
				break;
			}
			Debug.Log("UMC.揺らし[" + base.gameObject.transform.parent.name + ":" + duration + "]" + vector2);
			if (!(duration <= BV.miniWait))
			{
				// Runs only when the duration from BV.SetMove is above BV.miniWait. Otherwise
				// no tween calls EndColor, so isShake is cleared at once.
				base.transform.DOShakePosition(duration, vector2, 60, 60f, false, true).SetEase(Ease.Linear).OnComplete(delegate
				{
					EndColor();
				});
				// Pulses toward dark red every 0.1 seconds with no end; EndColor in the shake's
				// OnComplete kills it and restores white.
				base.GetComponent<SpriteRenderer>().DOColor(new Color(0.5f, 0f, 0f), 0.1f).SetLoops(-1, LoopType.Yoyo);
			}
			else
			{
				isShake = false;
			}
		}

		public IEnumerator HeelMotion()
		{
			isMove = true;
			Debug.Log("UMC.回復[" + base.gameObject.transform.parent.name + "]");
			// When the wait is at or below BV.miniWait, no tween is built and the coroutine ends
			// at once.
			if (BV.waitTime <= BV.miniWait)
			{
				yield break;
			}
			base.GetComponent<SpriteRenderer>().DOColor(new Color(0f, 0.5f, 0f), BV.SetMove(0.05f, false)).SetLoops(-1, LoopType.Yoyo);
			Sequence _seq = DOTween.Sequence();
			int i = 0;
			// Eight rounds of four 0.1-second steps: squash to x 0.95 and y 1.05, back to 1,
			// stretch to x 1.05 and y 0.95, back to 1. That makes 3.2 seconds in total, whatever
			// value BV.SetMove returned.
			while (i < 8)
			{
				_seq.Append(base.transform.DOScaleX(0.95f, 0.1f).SetEase(Ease.Linear)).Join(base.transform.DOScaleY(1.05f, 0.1f).SetEase(Ease.Linear)).Append(base.transform.DOScaleY(1f, 0.1f).SetEase(Ease.Linear)).Join(base.transform.DOScaleX(1f, 0.1f).SetEase(Ease.Linear))
					.Append(base.transform.DOScaleY(0.95f, 0.1f).SetEase(Ease.Linear))
					.Join(base.transform.DOScaleX(1.05f, 0.1f).SetEase(Ease.Linear))
					.Append(base.transform.DOScaleY(1f, 0.1f).SetEase(Ease.Linear))
					.Join(base.transform.DOScaleX(1f, 0.1f).SetEase(Ease.Linear));
				int num = i + 1;
				i = num;
			}
			// Runs after all eight rounds: stops the green pulse and releases the wait loop below.
			_seq.AppendCallback(delegate
			{
				EndColor();
				isMove = false;
			});
			while (isMove)
			{
				yield return 0;
			}
		}

		public void AvoidMotion()
		{
			isShake = true;
			float num = BV.SetMove(1f, true);
			Debug.Log("UMC.回避[" + base.gameObject.transform.parent.name + ":" + num + "]");
			if (!(num <= BV.miniWait))
			{
				// A punch returns to its start position, so the dodge leaves no offset; elasticity
				// 1 and vibrato 10 make it swing back and forth before settling.
				base.transform.DOPunchPosition(new Vector3(0.5f, 0f, 0f), num, 10, 1f).SetEase(Ease.OutQuad).OnComplete(delegate
				{
					EndColor();
				});
			}
			else
			{
				isShake = false;
			}
		}

		public void ParryingMotion()
		{
			isShake = true;
			float num = BV.SetMove(1f, true);
			Debug.Log("UMC.防御[" + base.gameObject.transform.parent.name + ":" + num + "]");
			float num2 = 0.15f;
			// Guard direction comes from the parent's divi: 0 steps +0.15 on x and any other value
			// steps -0.15. The relative move is not undone here; DefaultPostion restores the
			// position.
			num2 = ((base.transform.parent.gameObject.GetComponent<UnitControl>().divi != 0) ? (-0.15f) : 0.15f);
			if (!(num <= BV.miniWait))
			{
				base.transform.DOMoveX(num2, num).SetEase(Ease.OutQuad).SetRelative().OnComplete(delegate
				{
					EndColor();
				});
			}
			else
			{
				isShake = false;
			}
		}

		/// <summary>
		/// Spawns ailment n's particle as a child 1.5 units above the sprite, but only when a
		/// prefab exists and none is live for n.
		/// </summary>
		private void SetParticle(int n)
		{
			if (!(ailmentPrefab[n] == null) && !isAilment[n])
			{
				isAilment[n] = true;
				particle[n] = UnityEngine.Object.Instantiate(ailmentPrefab[n]);
				particle[n].transform.SetParent(base.gameObject.transform);
				particle[n].transform.localPosition = new Vector3(0f, 1.5f, 0f);
				particle[n].transform.localScale = new Vector3(1f, 1f, 1f);
				// The sorting order comes from divi * 6 + unit, so divi 1 and unit 2 give 8.
				UnitControl.SetSortingOrder(base.transform.parent.GetComponent<UnitControl>().divi * 6 + base.transform.parent.GetComponent<UnitControl>().unit, particle[n]);
			}
		}

		/// <summary>
		/// Assigns only when the material differs, so reapplying the current one does nothing.
		/// </summary>
		private void ChangeMaterial(Material mat)
		{
			if (base.GetComponent<SpriteRenderer>().material != mat)
			{
				base.GetComponent<SpriteRenderer>().material = mat;
			}
		}

        /// <summary>
        /// Removes only ailment n's particle and clears its flag. The looping tint is left running;
        /// EndAilment or EndColor resets the color.
        /// </summary>
        public IEnumerator StopAilment(int n)
        {
            while (isShake)
                yield return null;

            if (particle[n] != null)
            {
                particle[n].GetComponent<ParticleSystem>().Stop();
                UnityEngine.Object.Destroy(particle[n]);
                isAilment[n] = false;
            }
            yield break;
        }
        /// <summary>
        /// Tints without spawning a particle, for Idle to reapply existing ailments. Each case
        /// loops a 1-second yoyo from the current color to its target; case 3 also switches to the
        /// nega material. Index 11 only sets its flag, and 0 or any other index does nothing.
        /// </summary>
        private void PlayAilmentColor(int n)
        {
            switch (n)
            {
                case 1:
                    this.ChangeMaterial(this.normal);
                    this.GetComponent<SpriteRenderer>().DOColor(new Color(0.07843138f, 0.5019608f, 0.1490196f, 1f), 1f).SetLoops(-1, LoopType.Yoyo);
                    break;
                case 2:
                    this.ChangeMaterial(this.normal);
                    this.GetComponent<SpriteRenderer>().DOColor(new Color(0.6117647f, 0.5686275f, 0.07450981f, 1f), 1f).SetLoops(-1, LoopType.Yoyo);
                    break;
                case 3:
                    this.ChangeMaterial(this.nega);
                    this.GetComponent<SpriteRenderer>().DOColor(new Color(0.1568628f, 1f, 0.9411765f, 1f), 1f).SetLoops(-1, LoopType.Yoyo);
                    break;
                case 4:
                    this.ChangeMaterial(this.normal);
                    this.GetComponent<SpriteRenderer>().DOColor(new Color(0.6392157f, 0.4470588f, 0.6392157f, 1f), 1f).SetLoops(-1, LoopType.Yoyo);
                    break;
                case 5:
                    this.ChangeMaterial(this.normal);
                    this.GetComponent<SpriteRenderer>().DOColor(new Color(0.7294118f, 0.7294118f, 0.7294118f, 1f), 1f).SetLoops(-1, LoopType.Yoyo);
                    break;
                case 6:
                    this.ChangeMaterial(this.normal);
                    this.GetComponent<SpriteRenderer>().DOColor(new Color(0.5019608f, 0.3764706f, 0.3764706f, 1f), 1f).SetLoops(-1, LoopType.Yoyo);
                    break;
                case 7:
                    this.ChangeMaterial(this.normal);
                    this.GetComponent<SpriteRenderer>().DOColor(new Color(0.5019608f, 0.2509804f, 0.2509804f, 1f), 1f).SetLoops(-1, LoopType.Yoyo);
                    break;
                case 8:
                    this.ChangeMaterial(this.normal);
                    this.GetComponent<SpriteRenderer>().DOColor(new Color(0.5019608f, 0.3607843f, 0.2509804f, 1f), 1f).SetLoops(-1, LoopType.Yoyo);
                    break;
                case 9:
                    this.ChangeMaterial(this.normal);
                    this.GetComponent<SpriteRenderer>().DOColor(new Color(0.2509804f, 0.5019608f, 0.2509804f, 1f), 1f).SetLoops(-1, LoopType.Yoyo);
                    break;
                case 10:
                    this.ChangeMaterial(this.normal);
                    this.GetComponent<SpriteRenderer>().DOColor(new Color(0.2509804f, 0.5019608f, 0.5019608f, 1f), 1f).SetLoops(-1, LoopType.Yoyo);
                    break;
                case 11:
                    this.isAilment[n] = true;
                    break;
            }
        }
        /// <summary>
        /// Waits out any hit motion, spawns the particle when BV.particle is true, then starts the
        /// same tints as PlayAilmentColor. Unlike Idle, it does not kill earlier tweens first.
        /// </summary>
        public IEnumerator PlayAilment(int n)
        {
            while (this.isShake)
                yield return null;

            Debug.Log("異常再生開始（" + n + "）");
            if (this.BV.particle)
            {
                this.SetParticle(n);
            }
            switch (n)
            {
                case 1:
                    this.ChangeMaterial(this.normal);
                    this.GetComponent<SpriteRenderer>().DOColor(new Color(0.07843138f, 0.5019608f, 0.1490196f, 1f), 1f).SetLoops(-1, LoopType.Yoyo);
                    break;
                case 2:
                    this.ChangeMaterial(this.normal);
                    this.GetComponent<SpriteRenderer>().DOColor(new Color(0.6117647f, 0.5686275f, 0.07450981f, 1f), 1f).SetLoops(-1, LoopType.Yoyo);
                    break;
                case 3:
                    this.ChangeMaterial(this.nega);
                    this.GetComponent<SpriteRenderer>().DOColor(new Color(0.1568628f, 1f, 0.9411765f, 1f), 1f).SetLoops(-1, LoopType.Yoyo);
                    break;
                case 4:
                    this.ChangeMaterial(this.normal);
                    this.GetComponent<SpriteRenderer>().DOColor(new Color(0.6392157f, 0.4470588f, 0.6392157f, 1f), 1f).SetLoops(-1, LoopType.Yoyo);
                    break;
                case 5:
                    this.ChangeMaterial(this.normal);
                    this.GetComponent<SpriteRenderer>().DOColor(new Color(0.7294118f, 0.7294118f, 0.7294118f, 1f), 1f).SetLoops(-1, LoopType.Yoyo);
                    break;
                case 6:
                    this.ChangeMaterial(this.normal);
                    this.GetComponent<SpriteRenderer>().DOColor(new Color(0.5019608f, 0.3764706f, 0.3764706f, 1f), 1f).SetLoops(-1, LoopType.Yoyo);
                    break;
                case 7:
                    this.ChangeMaterial(this.normal);
                    this.GetComponent<SpriteRenderer>().DOColor(new Color(0.5019608f, 0.2509804f, 0.2509804f, 1f), 1f).SetLoops(-1, LoopType.Yoyo);
                    break;
                case 8:
                    this.ChangeMaterial(this.normal);
                    this.GetComponent<SpriteRenderer>().DOColor(new Color(0.5019608f, 0.3607843f, 0.2509804f, 1f), 1f).SetLoops(-1, LoopType.Yoyo);
                    break;
                case 9:
                    this.ChangeMaterial(this.normal);
                    this.GetComponent<SpriteRenderer>().DOColor(new Color(0.2509804f, 0.5019608f, 0.2509804f, 1f), 1f).SetLoops(-1, LoopType.Yoyo);
                    break;
                case 10:
                    this.ChangeMaterial(this.normal);
                    this.GetComponent<SpriteRenderer>().DOColor(new Color(0.2509804f, 0.5019608f, 0.5019608f, 1f), 1f).SetLoops(-1, LoopType.Yoyo);
                    break;
                case 11:
                    this.isAilment[n] = true;
                    break;
            }
            
            yield break;
        }

		/// <summary>
		/// This destroys every ailment particle and resets the material and color. It also
		/// clears isAilment, so SetParticle can spawn those particles again.
		/// </summary>
		public void EndAilment()
		{
			GameObject[] array = particle;
			foreach (GameObject gameObject in array)
			{
				if (gameObject != null)
				{
					gameObject.GetComponent<ParticleSystem>().Stop();
					UnityEngine.Object.Destroy(gameObject);
				}
			}
			// Runs after the loop, so the flags are cleared even for slots whose particle had
			// already been destroyed.
			Array.Clear(isAilment, 0, isAilment.Length);
			ChangeMaterial(normal);
			// Completing the color tweens before setting white stops a finishing tween from
			// overwriting the reset.
			base.GetComponent<SpriteRenderer>().DOKill(true);
			base.GetComponent<SpriteRenderer>().color = normalColor;
			Idle();
		}

		/// <summary>
		/// Shared end of ShakeMotion, AvoidMotion, ParryingMotion and HeelMotion: it ends every
		/// color tween on the renderer, including ailment tints, and releases isShake for the
		/// waiting ailment coroutines.
		/// </summary>
		private void EndColor()
		{
			base.GetComponent<SpriteRenderer>().DOKill(true);
			base.GetComponent<SpriteRenderer>().color = normalColor;
			isShake = false;
		}

        /// <summary>
        /// Grays the sprite and flattens its y scale to 0 with an InExpo ease while it shakes
        /// sideways. After the scale tween finishes, the coroutine resumes on a later frame and
        /// deactivates this GameObject.
        /// </summary>
        public IEnumerator Death(int no, float wait, string scream)
        {
            isMove = true;
            float w = BV.SetMove(wait, true);
            Debug.Log("-死亡演出(" + w + ")-");
            if (BV.particle)
                base.transform.parent.GetComponent<UnitControl>().PlayEffect(1, 48, string.Empty, new int[]{ no });
            base.GetComponent<SpriteRenderer>().material = grayscale;
            SoundManager5.Instance.PlaySound(string.Empty, "se/SE0003_explosion_minimum", 0f);
            DG.Tweening.Sequence _seq = DG.Tweening.DOTween.Sequence();
            // Only the scale tween's OnComplete clears isMove; the joined shake loops, so it
            // cannot mark the end.
            _seq.Append(base.transform.DOScaleY(0f, w).SetEase(Ease.InExpo).OnComplete(delegate
            {
                isMove = false;
                return;
            })).Join(base.transform.DOShakePosition(w, new Vector3(0.5f, 0f, 0f), 30, 30f, false, true).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart));
            while (isMove)
            {
                yield return 0;
            }
            base.GetComponent<SpriteRenderer>().gameObject.SetActive(false);
            Debug.Log("+死亡演出終了+");
            yield break;
        }

        /// <summary>
        /// Reverses Death: it restores the normal material, reactivates the GameObject and grows y
        /// scale from 0 back to its current value with an OutExpo ease.
        /// </summary>
        public IEnumerator Revive(int no, float wait)
        {
            this.isMove = true;
            float w = this.BV.SetMove(wait, true);
            Debug.Log("-蘇生演出(" + w + ")-");
            CoreSystem.SoundManager5.Instance.PlaySound(string.Empty, "se/SE0342_light.magic08", 0f);
            this.GetComponent<SpriteRenderer>().material = this.normal;
            if (this.BV.particle)
            {
                this.transform.parent.GetComponent<UnitControl>().PlayEffect(1, 26, string.Empty, new int[]{no});
            }
            this.GetComponent<SpriteRenderer>().gameObject.SetActive(true);
            Sequence _seq = DG.Tweening.DOTween.Sequence();
            // From() starts the scale at 0 and tweens toward the value it had before this call, so
            // the sprite must keep its full y scale while inactive.
            _seq.Append(this.transform.DOScaleY(0f, w).From().SetEase(Ease.OutExpo).OnComplete(delegate
            {
                this.isMove = false;
            })).Join(this.transform.DOShakePosition(w, new Vector3(0.5f, 0f, 0f), 30, 30f, false, true).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo));
            while (this.isMove)
            {
                yield return 0;
            }
            Debug.Log("+蘇生演出終了+");
            yield break;
        }
	}
}
