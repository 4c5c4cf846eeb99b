/*
 * A component whose lifecycle hooks and control-component overrides are all empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class SideInfoHandler : ComponentsBase {
	void Start() {
		
	}
	
	void Update() {
	
	}

	public override void ResetControlComponents() {
	}


	public override void SetControlComponents() {
	}
}
