using UnityEngine;

/// <summary>
/// A row of the debug flag list: which flag it stands for, in the system or the user flags.
/// </summary>
public class DebugSystemFlag : MonoBehaviour {
	public int index;
	public bool isSystem;
}
