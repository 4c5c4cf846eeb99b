/*
 * Cut-in banner with text and an image. The "open" cue carries text, hold time, image resource and
 * sound. The image is loaded at native size and faded in while the panel grows to 150 px over 0.3
 * s. After the hold, both fade and shrink over 0.2 s, the panel hides, and the end of the step is
 * signalled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using CoreSystem;

public class InfoCut2View : ViewBase
{
    [SerializeField]
    [SetComponent("cut2")]
    GameObject _Panel;


    [SerializeField]
    [SetComponent("cut2/Text")]
    valueControl _Text;

    [SerializeField]
    [SetComponent("cut2/Image")]
    Image _Image;

    // Use this for initialization
    void Start()
    {
        _Token = "cut2";
        SplitToken = ',';
    }

    //txt,wait
    public override void OnExecCue(string[] tag)
    {
        
        switch (tag[0])
        {
            //txt,waittime
            case "open":
                // Needs five comma-separated fields; the text comes from a comma split, so it
                // cannot contain commas itself.
                StartCoroutine(ShowMotion(tag[1] ,float.Parse(tag[2]),tag[3],tag[4]));
                break;
        }
    }

    IEnumerator ShowMotion(string txt,float tm,string img,string snd)
    {
        _Text.text = txt;
        _Image.sprite = BinaryLoad.Load<Sprite>(img);
        // Resizes the image to its sprite's pixel size.
        _Image.SetNativeSize();
        if (!string.IsNullOrEmpty(snd))
        {
            SoundManager5.Instance.PlaySystem(snd);
        }
        _Panel.SetActive(true);
        _Image.DOFade(1,0.3f);
        _Panel.GetComponent<RectTransform>().DOSizeDelta(new Vector2(1280, 150), 0.3f);
        // Hold time starts counting only after the 0.3 s grow.
        yield return new WaitForSeconds(0.3f+tm);
        _Image.DOFade(0, 0.2f);
        _Panel.GetComponent<RectTransform>().DOSizeDelta(new Vector2(1280, 0), 0.2f);
        yield return new WaitForSeconds(0.2f);
        _Panel.SetActive(false);
        EndSynchronized();
    }

    public override void SetInitialize(object obj)
    {

    }

    public override void DrawUpdate()
    {
        
    }
}
