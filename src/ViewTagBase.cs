using UnityEngine;

/// <summary>
/// ViewBaseにタグ処置を追加.
/// </summary>
public abstract class ViewTagBase : ViewBase
{

}
