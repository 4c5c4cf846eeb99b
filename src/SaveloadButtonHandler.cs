/*
 * Fills one save slot row. DataDraw with null data falls back to DataDrawInit, which shows the
 * slot label and a placeholder and hides the detail panel. With data, it shows the save time, play
 * time, name, values taken from fixed positions in md.datas.values, and the screenshot decoded
 * from md.image. The delete button is shown only for a slot that has data.
 */
using UnityEngine;
using System;
using System.IO;
using UnityEngine.UI;
using CoreSystem;
/// <summary>
///　セーブロードで表示するビュー
/// </summary>
public class SaveloadButtonHandler : ComponentsBase {

    #region 情報
    [SetComponent("TextIndex")]                     [SerializeField] valueControl   _TextIndex;
    [SetComponent("TextTitle")]                     [SerializeField] valueControl   _TextTitle;
    [SetComponent("panel/TextDate")]                [SerializeField] valueControl   _TextDate;
    [SetComponent("panel/TextTime")]                [SerializeField] valueControl   _TextTime;
    [SetComponent("NewImage")]                      [SerializeField] Image          _NewImage;
    [SetComponent("Image")]                         [SerializeField] Image          _SnapImage;
    [SetComponent("DeleteButton")]                  [SerializeField] GameObject     _DeleteButton;
    [SetComponent("panel/Stage")]                   [SerializeField] valueControl   _Stage;
    [SetComponent("panel/Turn")]                    [SerializeField] valueControl   _Turn;
    [SetComponent("panel/Turn/day{0}",2)]           [SerializeField] GameObject[]   _Day;
    [SetComponent("panel/Turn/week{0}",6)]          [SerializeField] GameObject[]   _week;
    [SetComponent("panel/Clear")]                   [SerializeField] valueControl   _Clear;
    [SetComponent("panel/Def")]                     [SerializeField] valueControl   _Def;
    [CheckComponent("panel")]                    [SerializeField] GameObject     _panel;

    #endregion
    #region プレイデータ
    int m_number;
    #endregion
    #region 初期化
    /// <summary>
    /// Hide this instance.
    /// </summary>
    public void Hide()
    {
    }
    #endregion
    #region プレイデータメソッド
	/// <summary>
	/// データ初期化表示.
	/// </summary>
	/// <param name="n">Slot number.</param>
	public void DataDrawInit(int n){
		// Slot 0 is labelled "Quick\nSave"; any other slot is "No. n".
		_TextIndex.text = n==0?"Quick\nSave":string.Format("No. {0}",n);

	    _TextTitle.color = Color.gray;
		_TextTitle.text="セーブデータがありません";
		_NewImage.enabled=false;
		_SnapImage.color = Color.black;
		_SnapImage.sprite = null;
	}
	/// <summary>
	/// データ表示.
	/// </summary>
	/// <param name="n">Slot number.</param>
	/// <param name="md">Save data.</param>
	/// <param name="nw">If set to <c>true</c> marks the slot as new.</param>
	/// <param name="t">Mode.</param>
    public void DataDraw(int n, GameDatas.SaveLoadAttach md, bool nw,SaveLoadControl.ModeType t = SaveLoadControl.ModeType.Load)
    {
		bool b = false;	
		m_number = n;
	    if (md == null)	{
			DataDrawInit(m_number);
			switch(t){
				case SaveLoadControl.ModeType.Load:
					break;
				case SaveLoadControl.ModeType.Save:
					break;
			}
		    _panel.SetActive(false);
		}	else	{
			_TextIndex.text = m_number==0?"Quick\nSave":string.Format("No. {0}",m_number);
            _TextDate.text = string.Format("{0}",md.datas.saveTime);
			// playTime is a tick count, shown with days folded into hours, as in the view's clock.
			TimeSpan elapsedSpan = new TimeSpan(md.datas.playTime);
			_TextTime.text = string.Format("{0}:{1:00}:{2:00}",elapsedSpan.Days*24+elapsedSpan.Hours, elapsedSpan.Minutes, elapsedSpan.Seconds);
			_TextTitle.color = Color.white;
			_TextTitle.text = string.Format("{0}", md.datas.name);
			_NewImage.enabled=nw;
			// Each entry of values is cast by position, so each must hold exactly that type. Entry
			// 0 is shown plus one, so a stored 0 displays as 1.
			_Stage.value1 = (int)md.datas.values[0]+1;
			_Turn.value1 = (int)md.datas.values[1];

			foreach(GameObject  dy in _week){
				dy.SetActive(false);
			}
			// Only one of the six week objects is active afterwards; values[15] must be 0–5.
			_week[(int)md.datas.values[15]].SetActive(true);

			// _Day[0] is shown when values[2] is true, and _Day[1] when it is false.
			_Day[0].SetActive((bool)md.datas.values[2]);
			_Day[1].SetActive(!(bool)md.datas.values[2]);
			_Clear.value1 = (int)md.datas.values[3];
			_Def.text = (string)md.datas.values[4];
			// A positive count is appended with a star, so 3 adds "★3" to the text from values[4].
			if ((int)md.datas.values[5] > 0){
				_Def.text += string.Format("★{0}",(int)md.datas.values[5]);
			}
			// LoadImage decodes the stored bytes into the texture. The sprite rect is fixed at
			// 320x180, the size snapScreen produces. Missing or empty bytes show a black image
			// with no sprite.
			if (md.image != null && md.image.Length > 0){
				Texture2D tex = new Texture2D (320, 180);
				tex.LoadImage (md.image);
				_SnapImage.sprite = Sprite.Create(tex, new Rect(0, 0, 320, 180), Vector2.zero);
				_SnapImage.color = Color.white;
			}else{
				_SnapImage.sprite = null;
				_SnapImage.color = Color.black;
			}
			b = true;
            _panel.SetActive(true);
		}
		// The delete button is optional. When present, it is shown only when data was drawn.
		if (_DeleteButton != null){
			_DeleteButton.SetActive (b);
		}
    }
	#endregion
}
