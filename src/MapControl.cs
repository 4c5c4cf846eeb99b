using UnityEngine;

/// <summary>
/// State the map screen is left with: how the menu was entered, whether an attack was ordered and
/// the picture behind an event battle.
/// </summary>
public class MapControl {
	/// <summary>
	/// 1 after the menu or an occupation, 2 after a battle order.
	/// </summary>
	public static int menumode;
	public static bool GoAttack;
	public static RenderTexture backImage;
}
