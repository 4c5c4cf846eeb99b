/*
 * Shows one selectable entry: DrawList loads a sprite from Resources at path s and sets the
 * caption to t.
 */
using UnityEngine;
using UnityEngine.UI;

using CoreSystem;
using DataSet;

public class MissionSelectHandler : ComponentsBase{
	//サムネ
	//タイトル
	[SerializeField]
	private Image		m_image = null;
	[SerializeField]
	private Text		m_text =  null;
	
	void Start() {
	}

	public void DrawList(string s,string t) {
		m_image.sprite = Resources.Load (s, typeof(Sprite)) as Sprite;
		m_text.text = t;
	}
}
