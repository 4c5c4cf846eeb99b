/*
 * Lists the particle effects from the EffectData on particle in a Dropdown and plays the chosen
 * one on model through UnitControl. Start builds px, one index and name pair per effect, and Init
 * then rebuilds the options in number order or name order. effectList and px are sorted the same
 * way, so an option position points to the same effect in both. OnValueChanged plays the choice
 * and remembers it, OnRepeat plays it again, and CallBackClick opens the list and scrolls it to
 * the remembered row.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

namespace BattleSystem
{
	public class DropdownCallback : MonoBehaviour 
	{
		public GameObject particle;
		public List<GameObject> sprite;
		public GameObject repeat;
		public GameObject sort;
		public GameObject model;
		private EffectData _eff;
		private int index;
		private int posion;
		private float ysize = 20f;
		private int sorter;
		private List<GameObject> effectList;
		private GameObject MainCamera;
		/// <summary>
		/// px keeps each effect's original position, so Play can still find the effect after px has
		/// been sorted by name.
		/// </summary>
		private List<ParticleIndex> px;

		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start () 
		{
			MainCamera = GameObject.Find("Main Camera");
			_eff = particle.GetComponent<EffectData>();
			effectList = new List<GameObject>();
			sort.transform.FindChild("Text").GetComponent<Text>().text = "Sort(Name)";

			px = new List<ParticleIndex>();
			for (int i = 0; i < _eff.effects.Count; ++i) {
				px.Add(new ParticleIndex(i,_eff.effects[i].name));
			}
			Init ();
		}
		
		/// <summary>
		/// Init this instance.
		/// </summary>
		public void Init()
		{
			GetComponent<Dropdown>().options.Clear();
			effectList.Clear();
			// When sorter is 0, effectList is refilled in its data order and px is sorted back by
			// index.
			if (sorter == 0) {
				effectList.AddRange(_eff.effects);
				px.Sort((a, b) => a.index - b.index);
			}
			if (sorter == 1) {
				effectList.AddRange(_eff.effects);
				effectList.Sort((GameObject a, GameObject b)=>{return string.Compare(a.name, b.name);});
				px.Sort ((a, b) => string.Compare(a.name, b.name));
			}
			for(int i = 0; i < effectList.Count; ++i){
				GetComponent<Dropdown>().options.Add(new Dropdown.OptionData(string.Format ("[{0:000}](ID:{2:000}) {1}", i, px[i].name, px[i].index)));
			}
			GetComponent<Dropdown>().RefreshShownValue ();
			
		}
		
		/// <summary>
		/// Raises the value changed event.
		/// </summary>
		/// <param name="result">Result.</param>
		public void OnValueChanged(int result)
		{
			Play(result);
			repeat.transform.FindChild ("Text").GetComponent<Text> ().text = effectList [result].name;
			index = result;
			// posion is the row that the open list scrolls to, capped near the end. With 100
			// options, value 90 exceeds 79 and gives posion 78, while value 50 stays 50.
			posion = GetComponent<Dropdown> ().value > GetComponent<Dropdown> ().options.Count - 21  ? GetComponent<Dropdown> ().options.Count - 22 : GetComponent<Dropdown> ().value;
		}
		
		/// <summary>
		/// Raises the call back click event.
		/// </summary>
		public void CallBackClick()
		{
			// Sends a left click to this dropdown's own click handler, which opens its list.
			var pointer = new PointerEventData(EventSystem.current);
			pointer.button = PointerEventData.InputButton.Left;
			ExecuteEvents.Execute(gameObject, pointer, ExecuteEvents.pointerClickHandler);
			// The coroutine is started by its name as a string, so the method must keep this exact
			// name.
			StartCoroutine("ChangePosition");
		}

		/// <summary>
		/// 容器のポジションを変更する
		/// </summary>
		/// <returns>The position.</returns>
		private IEnumerator ChangePosition()
		{
			while (true) {
				GameObject rtf;
				// Checks once a frame until an object named Content exists, then sets its local y
				// to posion times ysize and stops; for example, row 78 gives 1560.
				if (rtf = GameObject.Find ("Content")) {
					rtf.transform.localPosition = new Vector3 (rtf.transform.localPosition.x, posion * ysize, rtf.transform.localPosition.z);
					break;
				}
				yield return 0;
			}
			yield break;
		}

		/// <summary>
		/// Raises the repeat event.
		/// </summary>
		public void OnRepeat()
		{
			Play (index);
		}

		/// <summary>
		/// Raises the sort event.
		/// </summary>
		public void OnSort()
		{
			// Switches between the two orders, and the button label names the order that the next
			// press will switch to.
			if (sorter == 0) {
				sorter = 1;
				sort.transform.FindChild ("Text").GetComponent<Text> ().text = "Sort(No.)";
			} else {
				sorter = 0;
				sort.transform.FindChild ("Text").GetComponent<Text> ().text = "Sort(Name)";
			}
			Init ();
		}
		
		/// <summary>
		/// Play Particle
		/// </summary>
		/// <param name="id">Identifier.</param>
		public void Play(int id)
		{
			// Maps the dropdown position to the effect's original index before playing.
			model.GetComponent<UnitControl>().PlayEffect (1, px[id].index, null, new int[]{8});
		}
		
		/// <summary>
		/// カメラを動かす
		/// </summary>
		/// <param name="y">The y coordinate.</param>
		/// <param name="r">Rotation.</param>
		private void CameraMotion(float y, Vector3 r)
		{
			MainCamera.transform.DOMoveY(y, 0.5f).SetEase(Ease.OutCubic);;
			MainCamera.transform.DOLocalRotate(r, 0.75f).SetEase(Ease.OutCubic);
		}

		private class ParticleIndex
		{
			public int index;
			public string name;
			public ParticleIndex(int i,string n){
				index = i;
				name = n;
			}
		}
	}
}
