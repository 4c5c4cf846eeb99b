using UnityEngine;

/// <summary>
/// For a game scene opened on its own (without the root manager's start): fills the user data
/// the way a new game does, so the scene has units, divisions and a field map to work on.
/// </summary>
public class TestMapLOader : MonoBehaviour
{
	public void SetData()
	{
		GameDatas.GetInstance().NewUserData();
	}
}
