/*
 * Holds a list of MissionView.SelectData entries and a serialized list handler reference; every
 * method body is empty, so calling them has no effect.
 */
using CoreSystem;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionListHandler : ComponentsBase{
	[SerializeField]
	private coreListHandler m_coreListHandler;
	public List<MissionView.SelectData> selectlist = new List<MissionView.SelectData>();

	public override void ResetControlComponents() {
		SetControlComponents();
	}
	
	public override void SetControlComponents() {
	}

	void Start() {
	}

	public void DrawList() {
	}

	private void clearList() {
	}
}
