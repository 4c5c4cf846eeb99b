/*
 * Shakes the object's position once for 0.75 seconds when it starts.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelTween : MonoBehaviour {
    void Start() {

        transform.DOShakePosition (0.75f, new Vector3 (3f, 3f, 1f), 60, 60f, false, true);
    }

}
