using UnityEngine;
using UnityEngine.UI;

namespace BattleSystem
{
	/// <summary>
	/// Scrolls the texture of this object's RawImage sideways, toward the side that plays.
	/// </summary>
	public class UVScroll : MonoBehaviour
	{
		/// <summary>Texture widths per second.</summary>
		public float speed = 0.5f;

		private float direction;

		/// <summary>
		/// d == 0 scrolls to the left, any other d to the right.
		/// </summary>
		public void Play(int d)
		{
			direction = d == 0 ? 1f : -1f;
		}

		void Update()
		{
			if (direction == 0f) return;
			RawImage raw = GetComponent<RawImage>();
			Rect r = raw.uvRect;
			raw.uvRect = new Rect((r.x + direction * speed * Time.deltaTime) % 1f, r.y, r.width, r.height);
		}
	}
}
