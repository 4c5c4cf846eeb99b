/*
 * Text banner cut-in driven by cue strings split on commas. An "open" cue carries the text, an
 * extra hold time and an optional system sound name. The banner grows to 100 px tall over 0.3 s,
 * holds for the extra time, shrinks over 0.2 s and hides, then signals the cue runner that it has
 * finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using CoreSystem;

public class InfoCut1View : ViewBase
{
    [SerializeField]
    [SetComponent("cut1")]
    GameObject _Panel;

    [SerializeField]
    [SetComponent("cut1/Text")]
    valueControl _Text;

    // Use this for initialization
    void Start()
    {
        // The token lets the cut-in controller pick this view by class name.
        _Token = "cut1";
        SplitToken = ',';
    }

    //txt,wait
    public override void OnExecCue(string[] tag)
    {

        switch (tag[0])
        {
            //txt,waittime
            case "open":
                // The cue needs four fields, e.g. "open,Hello,1.5," waits 1.8 s before shrinking,
                // and its empty sound field plays nothing.
                StartCoroutine(ShowMotion(tag[1], float.Parse(tag[2]), tag[3]));
                break;
        }
    }

    IEnumerator ShowMotion(string txt, float tm, string snd)
    {
        _Text.text = txt;
        if (!string.IsNullOrEmpty(snd))
        {
            SoundManager5.Instance.PlaySystem(snd);
        }
        _Panel.SetActive(true);
        _Panel.GetComponent<RectTransform>().DOSizeDelta(new Vector2(1280, 100), 0.3f);
        // Waits for the grow tween plus the hold time.
        yield return new WaitForSeconds(0.3f + tm);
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
