/*
 * Draws the save/load panel: row 0 for the quick save, rows 1–10 for the current page, the page
 * tabs, exec and delete buttons, an info panel and a play-time clock. SaveLoadControl drives it
 * through cue tags: "open" sets the title, labels and navigation for the mode and starts
 * ShowMotion, and "close" starts HideMotion. Both motions call EndSynchronized after their tween
 * wait. It reads GameDatas.Instance.savedataList directly and uses systemData.currentUserPage to
 * pick the entries rows 1–10 show. The screenshot from snapScreen is kept in shot, which the
 * control stores when saving.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using CoreSystem;
using DG.Tweening;
/// <summary>
/// Save load view.
/// </summary>
public class SaveLoadView : ViewBase {

    #region コントローラ
    [SerializeField] [SetComponent("this")] private SaveLoadControl m_saveLoadControl;
    #endregion

    #region セーブ情報
    [SerializeField] private SaveloadInfoHandler m_saveloadInfoHandler;
    #endregion

    #region スクショのフラグ
    /// <summary>
    /// When true, ShowMotion captures the screen before the panel is activated.
    /// </summary>
    private bool m_snapEnable;
	#endregion
	#region ページボタン
	/// <summary>
	/// Eleven rows: index 0 is the quick save, and 1–10 are the slots of the current page.
	/// </summary>
	[SetComponent("Panel/ListPanel/saveload_{0}",11)] [SerializeField] private GameObject[] m_pageButtons;

	public GameObject[] pageButtons{
		get {return m_pageButtons;}
	}
	#endregion

	#region ビュー
	[SetComponent("Panel")] [SerializeField] private GameObject m_Panel;
	[SetComponent("Panel/ButtonPanel/NowPlayTimes")] [SerializeField] private Text m_playTimeText;
    [SerializeField] [SetComponent("Panel/ButtonPanel/TitleTextImage/TitleText")] private GameObject m_titleText;
	[SerializeField] [SetComponent("Panel/ButtonPanel/LoadImage")] private GameObject m_LoadImage;
	[SetComponent("Panel/ButtonPanel/SaveImage")] [SerializeField] private GameObject m_SaveImage;

	[SerializeField] [SetComponent("Panel/ButtonPanel/Tab")] private UnityEngine.UI.ToggleGroup m_pageButton;
	[SetComponent("Panel/ButtonPanel/ButtonExec")] [SerializeField] private GameObject m_ExecButtom;
    [SerializeField] [SetComponent("Panel/ButtonPanel/ButtonDel")] private GameObject m_DelButtom;

    #endregion

    #region スクショセーブロード
    /// <summary>
    /// Replaced on every capture and null until the first one.
    /// </summary>
    private Texture2D m_shot;

	public Texture2D shot{
		get { return m_shot; }
	}
	#endregion

	#region セーブリスト
	private GameDatas.SaveLoadAttach[] dataList{
		get { return GameDatas.Instance.savedataList; }
	}
	#endregion

	SaveLoadControl.ModeType m_mode;

	[SerializeField] [SetComponent("Panel/ListPanel/selectedAw")] private GameObject m_selectedAw;//選択カーソル

	#region  初期化
	/// <summary>
	/// Resets the control components.
	/// </summary>
	public override void ResetControlComponents(){
        SetControlComponents();//サブ関数からよびだす
    }
    public override void SetControlComponents()
    {
    }
    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake(){
		// The panel starts hidden and becomes visible only through ShowMotion.
		isShow = false;
		m_Panel.SetActive (false);
	}
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start(){
		// Clears every tab toggle; OnPageMove later turns on the one for the current page.
		Toggle[] toggles = m_pageButton.GetComponentsInChildren<Toggle>();
		foreach (Toggle tgl in toggles){
            tgl.isOn = false;
	    }
	}
	#endregion
	#region 表示
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update(){
		// Skipped while the panel is hidden. Elapsed time is the current time minus the session
		// start, plus the stored gamePlayTimes, all in ticks. Days are folded into hours, so 1
		// day, 2 h, 5 min and 9 s shows as "26:05:09".
		if(m_Panel.gameObject.activeSelf==false){
			return;
		}
		long check = System.DateTime.Now.Ticks-GameDatas.Instance.startPlayTimes.Ticks+GameDatas.Instance.gamePlayTimes;
		TimeSpan elapsedSpan = new TimeSpan(check);
		m_playTimeText.text = string.Format("プレイ時間 {0}:{1:00}:{2:00}", elapsedSpan.Days*24+elapsedSpan.Hours, elapsedSpan.Minutes, elapsedSpan.Seconds);
	}

	/// <summary>
	/// Sets the exec buttom.
	/// </summary>
	/// <param name="i">The index.</param>
	/// <param name="n">N.</param>
	public void SetExecButtom(int i,int n)
	{
		// i is the page index and n the list index. In Load mode, exec is enabled only when entry
		// n has data. In Save mode, it is enabled for rows 1–10 and never for the quick slot.
		// Delete is enabled whenever entry n has data, including slot 0. raycastTarget is switched
		// together with interactable, so a disabled image stops catching raycasts.
		bool bExec = false;
		bool bDel = false;

		if (i == 0){
			if (m_mode == SaveLoadControl.ModeType.Load && dataList[n] != null){
				bExec = true;	
			}
		}else{
			if (m_mode == SaveLoadControl.ModeType.Load && dataList[n] != null){
				bExec = true;	
			}else if(m_mode == SaveLoadControl.ModeType.Save ){
				bExec = true;
			}

		}
		if (dataList[n] != null){
			bDel = true;	
		}

		if (m_ExecButtom != null){
			m_ExecButtom.GetComponent<Button>().interactable = bExec;
            m_ExecButtom.GetComponent<Image>().raycastTarget = bExec;
        }
        if (m_DelButtom != null){
            m_DelButtom.GetComponent<Button>().interactable = bDel;
            m_DelButtom.GetComponent<Image>().raycastTarget = bDel;
        }
	}
	/// <summary>
	/// Sets the info panel.
	/// </summary>
	/// <param name="n">N.</param>
	public void SetInfoPanel (int n)
	{
		// -1 clears the info panel by drawing slot 0 with no data.
		if (n == -1)	{
			m_saveloadInfoHandler.DataDraw (0, null, false);
		}	else	{
			m_saveloadInfoHandler.DataDraw (n, dataList[n], false);
		}
	}
	/// <summary>
	/// Sets the panel active.
	/// </summary>
	/// <param name="b">If set to <c>true</c> b.</param>
	public void SetPanelActive(bool b)
	{
		m_Panel.SetActive(b);
	}
	#endregion
	#region コルーチン スクショ
	/// <summary>
	/// Sets the snap enable.
	/// </summary>
	/// <param name="b">If set to <c>true</c> b.</param>
	public void SetSnapEnable(bool b)
	{
		m_snapEnable = b;
	}

	/// <summary>
	/// Snaps the screen call.
	/// </summary>
	public void SnapScreenCall()
	{
		StartCoroutine (snapScreen());
	}
    /// <summary>
    /// Shows the motion.
    /// </summary>
    IEnumerator ShowMotion()
    {
		isShow = true;
		// Takes the snapshot first when snapshots are on. The panel then starts 100 units to the
		// left and fully transparent, slides to 0 over 0.4 s and fades in over 0.2 s. After a 0.4
		// s wait, the page tab is selected and the rows are redrawn before EndSynchronized.
		if (m_snapEnable){
			yield return StartCoroutine(snapScreen());
		}
		m_Panel.SetActive (true);

		RectTransform r = m_Panel.GetComponent<RectTransform>();
		r.anchoredPosition = new Vector2(-100, 0);
		r.localScale = Vector3.one;
		canvasGroup.alpha = 0f;

		r.DOAnchorPosX(0f, 0.4f).SetEase(Ease.OutCubic);
		canvasGroup.DOFade(1.0f, 0.2f).SetEase(Ease.Linear);
		#region アニメ待ち
		yield return new WaitForSeconds(0.4f);
		#endregion
		OnPageMove(GameDatas.Instance.systemData.currentUserPage);

		EndSynchronized();
		yield return null;
    }
    /// <summary>
    /// Hides the motion.
    /// </summary>
    IEnumerator HideMotion()
    {
		// Slides 100 units to the right and fades out over 0.2 s, then waits 0.3 s. The panel is
		// moved to x = -1280 and deactivated before EndSynchronized.
		isShow = false;
		GetComponent<Canvas>().pixelPerfect = false;

		RectTransform r = m_Panel.GetComponent<RectTransform>();
		r.anchoredPosition = new Vector2(0, 0f);
		r.DOAnchorPosX(100f, 0.2f).SetEase(Ease.InCubic);
		canvasGroup.DOFade(0f, 0.2f).SetEase(Ease.Linear);

		#region アニメ待ち
		yield return new WaitForSeconds(0.3f);
		#endregion
		m_Panel.GetComponent<RectTransform>().anchoredPosition=new Vector2(-1280, 0);
		m_Panel.SetActive(false);
		EndSynchronized();
		yield return null;
    }
    IEnumerator SaveSystemDatas()
    {
        GameDatas.Instance.saveSystemDatas();
        yield break;
	}
	#endregion
	#region イベント
	/// <summary>
	/// Raises the page move event.
	/// </summary>
	/// <param name="n">N.</param>
	public void OnPageMove(int n)
	{
		// Includes inactive toggles. Tab n is the n-th Toggle under the tab group in hierarchy
		// order, so n must be below that count. The rows are then redrawn for the new page.
		GameDatas.Instance.systemData.currentUserPage = n;
		Toggle[] toggles = m_pageButton.GetComponentsInChildren<Toggle>(true);

		toggles[n].isOn=true;

		DrawUpdate ();
	}
	/// <summary>
	/// Snaps the screen.
	/// </summary>
	public IEnumerator snapScreen()
	{
		// Waiting until the end of the frame lets rendering finish before ReadPixels copies the
		// whole screen into an RGB24 texture. The texture is then scaled to 320x180, the size
		// SaveloadButtonHandler uses when it rebuilds the sprite.
		yield return new WaitForEndOfFrame ();
		Debug.Log(string.Format("Screen= {0}x{1}",Screen.width, Screen.height));
		m_shot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
	    m_shot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
		TextureScale.Point( m_shot, 320, 180);
		Debug.Log(string.Format("m_shot= {0}x{1}",m_shot.width, m_shot.height));

		Debug.Log ("set snapImage="+m_shot);
    }
	#endregion
	/// <summary>
	/// Sets the init.
	/// </summary>
	/// <param name="t">The tag.</param>
	public void SetInit(SaveLoadControl.ModeType t){
		m_mode = t;
	}
    public override void OnExecCue(string[] tag)
    {
        // Only the first tag is read.
        switch (tag[0])
        {
            case "open":
                DrawUpdate();
                m_saveloadInfoHandler.DataDraw(0,null, false);
                var text = m_ExecButtom.transform.Find("Text").GetComponent<Text>();
                switch (m_mode){
                    case SaveLoadControl.ModeType.Save:
                        m_titleText.GetComponent<Text>().text = "セーブゲーム";
                        if(text!=null){
                           text.text = "セーブ";
                        }
                        // Both modes set the same vertical navigation over all eleven rows,
                        // passing row 10 and row 0 as the end rows.
                        NavigationSetters.VerticalSetter(m_pageButtons,m_pageButtons[10],m_pageButtons[0]);
                        m_LoadImage.SetActive(false);
						m_SaveImage.SetActive(true);
                    break;
                    case SaveLoadControl.ModeType.Load:
                        m_titleText.GetComponent<Text>().text = "ロードゲーム";
                        if(text!=null){
                            text.text = "ロード";
                        }
                        NavigationSetters.VerticalSetter(m_pageButtons,m_pageButtons[10],m_pageButtons[0]);
                        m_LoadImage.SetActive(true);
						m_SaveImage.SetActive(false);
                    break;
                }

                StartCoroutine(ShowMotion());
            break;
            case "close":
                StartCoroutine(HideMotion());
            break;
        }
    }
	#region プレイデータメソッド
    public override void SetInitialize(object obj)
    {

    }
	/// <summary>
	/// Draws the update.
	/// </summary>
	public override void DrawUpdate()
	{
		Debug.Log ("ckz = "+dataList.Length);
		SaveloadButtonHandler bt;
		// Row 0 always shows list entry 0 and is never marked new. Rows 1–10 show
		// currentUserPage*10+i, so row 1 on page 3 shows entry 31. A row is marked new when its
		// entry equals systemData.newUserNo.
		if (dataList [0] != null){
			bt = m_pageButtons [0].GetComponent<SaveloadButtonHandler> ();
			bt.DataDraw (0, dataList [0], false, m_mode);
		}else{
			bt = m_pageButtons [0].GetComponent<SaveloadButtonHandler> ();
			bt.DataDraw (0, null, false, m_mode);
		}
		for (int i = 1; i < 11; i++)
		{
			int dataLine = GameDatas.Instance.systemData.currentUserPage * 10 + i;
		    bt = m_pageButtons[i].GetComponent<SaveloadButtonHandler>();
			if (dataList[dataLine] != null)
			{
				bt.DataDraw(dataLine, dataList[dataLine], (GameDatas.Instance.systemData.newUserNo==dataLine), m_mode);
			}else{
				bt.DataDraw(dataLine, null, false, m_mode);
			}
		}
	}

	#endregion
}
