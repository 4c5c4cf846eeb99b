using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the debug flag list: which flag it stands for, in the system or the user flags. Its
/// field shows the flag's value, and a value typed there is set on the flag.
/// </summary>
public class DebugSystemFlag : MonoBehaviour {
	public int index;
	public bool isSystem;

	[SerializeField]
	InputField _value;

	int[] Flags {
		get { return isSystem ? GameDatas.Instance.systemData.Flags : GameDatas.Instance.userData.Flags; }
	}

	void Start() {
		OnChange();
	}

	public void OnChange() {
		_value.text = Flags[index].ToString();
	}

	/// <summary>
	/// int.Parse throws on empty or non-numeric text.
	/// </summary>
	public void OnSet(string s) {
		Flags[index] = int.Parse(s);
		OnChange();
	}
}
