/*
 * Animates the barracks screen for the open and close cues. Opening slides the first element in
 * from the left and the next two from the right while the front overlay fades out. Closing fades
 * the overlay back in. Each coroutine calls EndSynchronized after its wait, so the cue chain
 * started by BarrackControl can go on to its next step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using CoreSystem;
using DataSet;
using SkillConfig;
using DG.Tweening;

public class BarrackView : ViewStandardBase {
    IEnumerator ShowMotion() {
        isShow = true;
        SetAnchoredPositionZero();
        _Datas[0].SetAnchoredPosition(-100, 0);
        _Datas[1].SetAnchoredPosition(100, 0);
        _Datas[2].SetAnchoredPosition(100, 0);
        DOAnchorPosXViewObject(0.3f, 0);
        _Front.DOFade(0f, 0.2f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.3f);

        EndSynchronized();
    }
    IEnumerator CloseMotion() {
        isShow = false;
        _Front.DOFade(1f, 0.2f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(0.2f);
        EndSynchronized();
    }

    public override void OnExecCue (string[] tag) {
        switch (tag[0]) {
        case "open":
            StartCoroutine(ShowMotion());
            break;
        case "close":
            StartCoroutine(CloseMotion());
            break;
        }
    }
    public override void SetInitialize(object obj) {
    }
    public override void DrawUpdate () {
    }
}
