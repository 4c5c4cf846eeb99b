using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DataSet;

namespace BattleSystem
{
	public class DropdownCallback2 : MonoBehaviour 
	{
		public BattleControl BC;
		private int index;
		private int posion;
		private float ysize = 20f;
		private List<DataSet.UnitDataSet> unitList;
		private GameObject MainCamera;

		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start () 
		{
			MainCamera = GameObject.Find("Main Camera");
			unitList = BinaryLoad.ReadDataSet<DataSet.UnitDataSet>();
			Init ();
		}
		
		/// <summary>
		/// Init this instance.
		/// </summary>
		public void Init()
		{
			GetComponent<Dropdown>().options.Clear();
			for(int i = 0; i < unitList.Count; ++i){
				GetComponent<Dropdown>().options.Add(new Dropdown.OptionData(string.Format ("[{0:000}](ID:{1:000}) {2}", i, unitList[i].id, unitList[i].name)));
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
			index = result;
			// Same clamp as the effect picker: values past Count - 21 scroll to Count - 22.
			posion = GetComponent<Dropdown> ().value > GetComponent<Dropdown> ().options.Count - 21  ? GetComponent<Dropdown> ().options.Count - 22 : GetComponent<Dropdown> ().value;
		}
		
		/// <summary>
		/// Raises the call back click event.
		/// </summary>
		public void CallBackClick()
		{
			var pointer = new PointerEventData(EventSystem.current);
			pointer.button = PointerEventData.InputButton.Left;
			ExecuteEvents.Execute(gameObject, pointer, ExecuteEvents.pointerClickHandler);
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
				// Polls each frame until the opened dropdown's "Content" list exists, then
				// positions it once.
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
		/// Sets the cut-in unit.
		/// </summary>
		/// <param name="id">Identifier.</param>
		public void Play(int id)
		{
			// Stores the unit's first image id as the cut-in key rather than the list index.
			BC.cutinUnitID = unitList [id].image1[0];
		}

		/// <summary>
		/// Sets the script.
		/// </summary>
		public void SetScript()
		{
			Debug.Log("BC.cutinUnitID="+BC.cutinUnitID);
			// Finds the unit again from the image id, so two units sharing image1[0] resolve to
			// the first.
			int unit = unitList.FindIndex(a => a.image1[0] == BC.cutinUnitID);
			// Random.Range with ints excludes 3, so one of winComm 0 to 2 is picked; ";" marks a
			// line break.
			BC.cutinUnitScript = unitList [unit].winComm[Random.Range(0,3)].Replace (";", "\n");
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
	}
}
