/*
 * Keeps one persistent instance that holds the window at 1280 by 720. Later copies destroy their
 * own GameObject, and every frame the resolution is reset whenever it differs, keeping the current
 * full-screen mode.
 */
using UnityEngine;

/// <summary>
/// Full screen Check
/// </summary>
[AddComponentMenu("Core/FullScreenCheck")]
public class FullScreenCheck : MonoBehaviour {

	public static FullScreenCheck Instance;

	public bool debugOutput;

	public bool startCheck = true;

	public void Awake() {

		if (Instance != null && Instance != this) {
			Destroy (gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);

		if (startCheck) {
			Screen.SetResolution (1280, 720, Screen.fullScreen);
		}
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Check();
	}

	private void Check(){
		if (Screen.width != 1280 || Screen.height != 720) {
			Screen.SetResolution (1280, 720, Screen.fullScreen);
		}
	}
}
