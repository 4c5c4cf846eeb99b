/*
 * Plays the standard slide-in or slide-out motion when the controller's cue queue reaches an open
 * or close tag; this class ignores any other tag.
 */
using UnityEngine;
using CoreSystem;
public class MedallionBuyView : ViewStandardBase
{

    void Start()
    {
    }
    override public void OnExecCue(string[] tag)
    {
        switch (tag[0])
        {
            case "open": StartCoroutine(ShowSlideMotionStandard()); break;
            case "close": StartCoroutine(CloseSlideMotionStandard()); break;
        }

    }
}
