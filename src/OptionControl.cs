using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Key handling of an option panel, called each frame through the panel's OnKeyUpdate: Left/Right
/// step the SideSelector that holds the selection (sliders and toggles answer the keys
/// themselves).
/// </summary>
public class OptionControl : MonoBehaviour
{
	public void OnKeyUpdate()
	{
		if (EventSystem.current == null) return;
		GameObject g = EventSystem.current.currentSelectedGameObject;
		if (g == null) return;
		SideSelector s = g.GetComponentInParent<SideSelector>();
		if (s == null) return;
		float h = Input.GetAxisRaw("Horizontal");
		if (h < 0)
		{
			s.Step(-1);
		}
		else if (h > 0)
		{
			s.Step(1);
		}
	}
}
