using UnityEngine;

/// <summary>
/// Resizes a texture in place.
/// </summary>
public static class TextureScale {
	/// <summary>
	/// Nearest-neighbour resize: each new pixel takes the source pixel under its position.
	/// </summary>
	public static void Point(Texture2D tex, int newWidth, int newHeight) {
		Color[] src = tex.GetPixels();
		int w = tex.width;
		int h = tex.height;
		Color[] dst = new Color[newWidth * newHeight];
		for (int y = 0; y < newHeight; y++) {
			int sy = y * h / newHeight;
			for (int x = 0; x < newWidth; x++) {
				dst[y * newWidth + x] = src[sy * w + x * w / newWidth];
			}
		}
		tex.Resize(newWidth, newHeight);
		tex.SetPixels(dst);
		tex.Apply();
	}
}
