/*
 * Holds screen controllers driven by DOTween sequences and coroutines: a modal splash that fades
 * and then leaves for a title scene, two click-to-skip intros that end at RootManager.GoRootNode,
 * and a movie player. Each sequence-driven control keeps its running Sequence in a field, so a
 * click or close can kill it before starting an exit fade. Kill(false) stops the sequence without
 * jumping to its end, so its queued callback does not also run.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using CoreSystem;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using RootManagers;
using UnityEngine.SceneManagement;

/// <summary>
/// Splash shown as a modal. OnOpen fades a black cover out and later asks CoreModalControl to
/// restore the modal. OnClose fades the cover back in and moves on to the scene m_startTitle, or to
/// RootManager.OnReturnTitle when that name is empty.
/// </summary>
public class SplashSingleControl : ControlBase
{
    [SerializeField] Image m_Image;
    [SerializeField] protected Image m_MainImage;
    [SerializeField] protected float m_intervalTime;
    [SerializeField] string m_startTitle=string.Empty;

    Sequence seq;

    /// <summary>
    /// <para>表示するコントロールのコンポーネントを初期化する</para>
    /// </summary>
    public override void ResetControlComponents()
    {
        SetControlComponents();
    }

    /// <summary>
    /// <para>表示するコントロールのコンポーネントを再設定する</para>
    /// </summary>
    public override void SetControlComponents()
    {
    }

    void Awake ()
    {
        this.m_Image.enabled = true;
	}
    
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Reached both from a click and from the end of the OnOpen sequence. isShow keeps it from
    /// restoring the modal again once OnClose has cleared the flag.
    /// </summary>
    public void OnPointerClick()
    {
        if (isShow == true)
        {
            CoreModalControl.Instance.restorModal(gameObject);
        }
    }

    public override void OnOpen()
    {
        isShow = true;

        m_Image.color = new Color(0, 0, 0, 1);

        // The timeline is a 1 s linear fade to alpha 0, then m_intervalTime seconds of hold, then
        // the callback. With an interval of 2, the modal is restored after about 3 s unless a
        // click comes first.
        seq = DOTween.Sequence();
        
        seq.Append(m_Image.DOFade(0, 1).SetEase(Ease.Linear));
        seq.AppendInterval(m_intervalTime);
        seq.AppendCallback(OnPointerClick);
        
        seq.Play();        
        
        CoreModalControl.Instance.setLock(true,firstSelected);
        EndModelEvent();
    }

    public override void OnClose()
    {
        isShow = false;
        
        seq.Kill(false);

        StartCoroutine(HideMotion());
        EndModelEvent();
    }

    IEnumerator HideMotion()
    {
        isShow = false;

        CoreModalControl.Instance.setLock(false);
        CoreModalControl.Instance.ResetFocus();
        
        seq.Kill(false);

        // Fades the cover to opaque over 0.5 s and waits the same time, so the scene change
        // happens behind a fully covered screen.
        m_Image.DOFade(1, 0.5f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.5f);

        if (string.IsNullOrEmpty(m_startTitle) == false)
        {
            SceneManager.LoadScene(m_startTitle);
        }
        else
        {
            RootManager.OnReturnTitle();
        }

        yield return null;
    }
    public override void OnKeyUpdate()
    {
    }

    public override void OnRightClick()
    {
    }

    public override void OnClick()
    {
    }

    public override void OnAddModal()
    {
        CoreModalControl.Instance.activeModal(gameObject);
    }
}

/// <summary>
/// Intro that goes straight to the root node: Show's sequence holds only the ShowEnd callback, so
/// it leaves as soon as DOTween runs it. A click first kills that sequence, then fades m_Image in
/// over 0.5 s after a 0.3 s delay and calls ShowEnd when the fade ends.
/// </summary>
public class SplashTemp : ComponentsBase, IPointerClickHandler
{
    public Image TrialImage;

    [SerializeField] Image m_Image;
    
    Sequence seq;

    /// <summary>
    /// <para>表示するコントロールのコンポーネントを初期化する</para>
    /// </summary>
    public override void ResetControlComponents()
    {
        m_Image = null;
        SetControlComponents();
    }

    /// <summary>
    /// <para>表示するコントロールのコンポーネントを再設定する</para>
    /// </summary>
    public override void SetControlComponents()
    {
        m_Image = CheckComponents(m_Image, "Panel");
    }


	// Use this for initialization
	void Start ()
    {
        Show();
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void Show()
    {
        isShow = true;
        
        seq = DOTween.Sequence();
        seq.AppendCallback(ShowEnd);
        seq.Play();        
    }

    protected void ShowEnd()
    {
        isShow = false;

        RootManager.GoRootNode();
    }

    public void OnPointerClick( PointerEventData eventData )
    {
        seq.Kill(false);

        m_Image.DOFade(1, 0.5f).SetDelay(0.3f).SetEase(Ease.Linear).OnComplete(ShowEnd);
    }    
}

/// <summary>
/// movieName and duration are static, so the caller sets them before the control opens. ShowMotion
/// loads the MovieTexture from Resources by that name and stays for duration plus 0.5 s before
/// restoring the modal.
/// </summary>
public class moviePlayControl : ControlBase
{
    [SerializeField][SetComponent("RawImage")] RawImage m_Image;

    MovieTexture movie;
    public static string movieName;
    public static float duration;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public override void OnKeyUpdate()
    {
    }

    public void OnPointerClick(coreButtonEventData e)
    {
        CoreModalControl.Instance.restorModal(gameObject);
    }

    public override void OnOpen()
    {
        OnlockInput();

        StartCoroutine(ShowMotion());
    }

    public override void OnClose()
    {
        OnlockInput();
        StartCoroutine(CloseMotion());
    }

    public override void OnAddModal()
    {
        CoreModalControl.Instance.activeModal(gameObject);
    }


    IEnumerator ShowMotion()
    {
        isShow = true;

        movie = Resources.Load<MovieTexture>(movieName);
        // If no movie loads, the coroutine skips playback and restores the modal at once.
        if (movie != null)
        {
            m_Image.texture = movie;
            m_Image.color = new Color(1, 1, 1, 1);
            // The movie's sound is routed through the bgm source, which starts only when movie
            // sound is not muted. The picture plays either way.
            soundManager.bgm.Source.clip = movie.audioClip;

            movie.Play();

            if (soundManager.isMovieMute() == false)
            {
                soundManager.bgm.Source.Play();
            }


            yield return 0;

            OnUnlockInput();
            EndModelEvent();

            Debug.Log("waittime=" + duration);
            yield return new WaitForSeconds(duration + 0.5f);
        }
        CoreModalControl.Instance.restorModal(gameObject);
    }

    IEnumerator CloseMotion()
    {
        isShow = false;
 
        // Stops playback, then fades the image out over 0.5 s before ending the modal event and
        // going to the root node.
        if (movie != null) movie.Stop();
        yield return 0;

        m_Image.DOFade(0,0.5f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.5f);

        EndModelEvent();
        RootManager.GoRootNode();
        yield break;
    }
}

/// <summary>
/// Trial notice: TrialImage starts white and transparent, fades in over 1 s, holds 3 s, fades out
/// over 1 s and then calls ShowEnd, about 5 s in all. A click skips the rest the same way as in
/// SplashTemp.
/// </summary>
public class trial_capBtl : ComponentsBase, IPointerClickHandler
{
    public Image TrialImage;

    [SerializeField]
    Image m_Image;

    Sequence seq;

    /// <summary>
    /// <para>表示するコントロールのコンポーネントを初期化する</para>
    /// </summary>
    public override void ResetControlComponents()
    {
        m_Image = null;
        SetControlComponents();
    }

    /// <summary>
    /// <para>表示するコントロールのコンポーネントを再設定する</para>
    /// </summary>
    public override void SetControlComponents()
    {
        m_Image = CheckComponents(m_Image, "Panel");
    }


    // Use this for initialization
    void Start()
    {
        Show();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Show()
    {
        isShow = true;
        TrialImage.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        seq = DOTween.Sequence();
        seq.Append(TrialImage.DOFade(1.0f, 1.0f).SetEase(Ease.Linear));
        seq.AppendInterval(3.0f);
        seq.Append(TrialImage.DOFade(0.0f, 1.0f).SetEase(Ease.Linear));
        seq.AppendCallback(ShowEnd);
        
		seq.Play();        
    }

    protected void ShowEnd()
    {
        isShow = false;

        RootManager.GoRootNode();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        seq.Kill(false);

        m_Image.DOFade(1, 0.5f).SetDelay(0.3f).SetEase(Ease.Linear).OnComplete(ShowEnd);
    }
}
