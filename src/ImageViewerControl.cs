/*
 * Full-screen viewer that steps through a list of image names. Set stores the list and resets to
 * the first image, and opening fades that image in over 0.5 s. Each click loads the next image,
 * and a click past the last one restores the modal, which fades the image out and hides the panel.
 * Input is locked during both fades.
 */
using System.Collections;
using CoreSystem;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ImageViewerControl : ControlBase
{
    [SerializeField]
    [SetComponent("Panel")]
    GameObject _Panel;
    
    [SerializeField]
    [SetComponent("Panel/Button")]
    Image _Image;

    public int count;
    public string[] Images;

    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Set(string[] s)
    {
        // Must run before opening, because ShowMotion reads Images[count].
        Images = s;
        count = 0;
    }

    public void OnPointerClick(coreButtonEventData e)
    {
        // Advances before loading, so with 3 images the third click closes the viewer.
        count++;
        if(count< Images.Length)
        {
            _Image.sprite= BinaryLoad.LoadSprite("advEvents/"+Images[count], 0.5f, 0.5f, BinaryLoad.LoadType.Auto);
        }
        else
        {
            CoreModalControl.Instance.restorModal(gameObject);
        }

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

    public override void OnKeyUpdate()
    {

    }

    IEnumerator ShowMotion()
    {
        isShow = true;
        // Starts transparent so the 0.5 s fade goes from 0 to full opacity.
        _Image.color = new Color(1,1,1,0);
        _Image.sprite = BinaryLoad.LoadSprite("advEvents/" + Images[count], 0.5f, 0.5f, BinaryLoad.LoadType.Auto);
        _Panel.SetActive(true);
        _Image.DOFade(1, 0.5f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.5f);
        OnUnlockInputFirst();
        EndModelEvent();
    }

    IEnumerator CloseMotion()
    {
        isShow = false;
        _Image.DOFade(0, 0.5f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.5f);
        _Panel.SetActive(false);
        EndModelEvent();
    }

}
