/*
 * Lists every .bytes file under the scenario folder in StreamingAssets as a button on
 * Canvas/Panel, and starts the scenario that is picked from its first entry. Each button is named
 * after its file, so the click handlers read the selected object's name into the shared
 * avgDataUser record before they load the avgViews scene or move the root node.
 */
using UnityEngine;
using System.IO;

using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using RootManagers;
using AvgSystem;

public class AvgCheckControl : MonoBehaviour {
	public GameObject btn;

	// Use this for initialization
	void Start () {
		string path = Application.streamingAssetsPath + "/scenario";
        // Subfolders are searched too, but only the bare file name is kept, so files with the same
        // name in different folders give buttons with the same name.
        string[] files = Directory.GetFiles(path, "*.bytes", SearchOption.AllDirectories);

		for(int i = 0; i < files.Length; i++){
			string fileName = Path.GetFileNameWithoutExtension(files[i]);
			GameObject obj = Instantiate(btn);
			obj.transform.parent = GameObject.Find("Canvas/Panel").transform;
			obj.name = fileName;

			Transform tra = obj.transform.Find("Text");
			Text text = tra.transform.GetComponent<Text>();
			text.text = fileName;
		}
	}

	// Update is called once per frame
	void Update () {
	}

	public void OnAvg (BaseEventData eventData) {
		avgDataControlUser avc = GameDatas.Instance.avgDataUser;
		avc.filename = eventData.selectedObject.name;
		avc.indexNum = 0;
		SceneManager.LoadScene("avgViews");
	}

	public void OnAvgRoot(BaseEventData eventData) {
		avgDataControlUser avc = GameDatas.Instance.avgDataUser;
		avc.filename = eventData.selectedObject.name;
		avc.indexNum = 0;
		RootManager.GoRootNode("next");
	}

	public void OnDebugMain() {
		RootManager.GoRootNode("back");
	}
}
