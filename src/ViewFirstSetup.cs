using UnityEngine;

/// <summary>
/// ViewBaseに対してSetInitializeによって初期設定をする.
/// </summary>
public abstract class ViewFirstSetup : MonoBehaviour
{

}
