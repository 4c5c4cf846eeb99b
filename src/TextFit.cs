/*
 * Resizes the target RectTransform to the inherited uiText's preferred width and/or height each
 * time text is set, according to the two flags.
 */
using UnityEngine;

public class TextFit : ComponentsBase {

	[SerializeField]
	private bool HorizontalFit;
	[SerializeField]
	private bool VerticalFit;

	[SerializeField]
	private RectTransform target;

	public string text { get {return uiText.text;} set { uiText.text = value; SetFit();}}
	public Color color { get {return uiText.color;} set { uiText.color = value;}}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Axes whose flag is off keep their current size; changing color does not refit.
	/// </summary>
	public void SetFit(){
		Vector2 org = target.sizeDelta;
		target.sizeDelta = new Vector2 ( HorizontalFit ? uiText.preferredWidth : org.x, VerticalFit ? uiText.preferredHeight : org.y);
	}
}
