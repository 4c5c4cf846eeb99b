using UnityEngine;

/// <summary>
/// The map picture that the main menu shows behind itself.
/// </summary>
public class MapView {
	public static Texture shot;
}
