using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Debug root manager.
/// 直でゲームシーンを開いた場合、 Rootmanagerから立ち上げる
/// </summary>
public class DebugRootManagerStart : MonoBehaviour {


	[SerializeField]
	private int _number;

	[SerializeField]
	private string _file;

	private static bool IsStart=false;
	// Use this for initialization
	void Start () {
		// Runs only when the root manager has not started, and the static flag stops repeat loads
		// after DebugInitGameScene has loaded.
		if(!IsStart && !RootManagers.RootManager.isStart){
			// Data is set before the scene load so it is ready when DebugInitGameScene starts.
			GetComponent<TestMapLOader>().SetData();

			SceneManager.LoadScene("DebugInitGameScene");
			IsStart=true;
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
