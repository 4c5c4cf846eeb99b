/*
 * Plays a test hit effect on a randomly chosen unit. damageView starts a coroutine that spawns a
 * number under the HUD at the unit's screen position and shakes the unit image. It then runs the
 * number's two TypefaceAnimator components in turn before destroying it. The ViewBase overrides
 * are empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ViewController : ViewBase
{
    public GameObject HUD;
    public int targetDivi;
    public int targetUnit;

    public string panelName;

    public Camera viweCamera;
    public Font damage,recovery;
    public GameObject fontPrefab;
    public GameObject panelsPrefab;
    public List<GameObject> divi = new List<GameObject>();

    /// <summary>
    /// The most recently spawned number; the coroutine works on its own local copy.
    /// </summary>
    private GameObject damages;

    private GameObject panels;

    // Use this for initialization
    void Start()
    {

    }

    public void damageView()
    {
        StartCoroutine(ActionCoroutine());
    }

    IEnumerator ActionCoroutine()
    {
        GameObject damages = Instantiate(fontPrefab);
        this.damages = damages;
        damages.transform.parent = HUD.transform;
        damages.gameObject.SetActive(false);

        // Integer Random.Range excludes the upper bound, so this picks division 0 or 1 and unit 0
        // to 5; the divi list and the matching unitN children must exist for those values.
        targetDivi = UnityEngine.Random.Range(0, 2);
        targetUnit = UnityEngine.Random.Range(0, 6);

        var unitimage = divi[targetDivi].transform.FindChild("unit" + targetUnit + "/image");

        var target = divi[targetDivi].transform.FindChild("unit" + targetUnit).transform;
        // Half the time the recovery font is set on the prefab, otherwise the damage font.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            fontPrefab.GetComponent<Text>().font = recovery;
        }else{
            fontPrefab.GetComponent<Text>().font = damage;
        }

        RectTransform canvasRect = HUD.GetComponent<RectTransform>();

        // Converts the unit's world position to viewport coordinates from 0 to 1, then to a
        // position relative to the canvas centre: with an 800 by 600 canvas and viewport (0.75,
        // 0.5), the number lands at (200, 0).
        Vector2 viewportPos = viweCamera.WorldToViewportPoint(target.position);
        Vector2 WorldObject_ScreenPosition =
            new Vector2(
                ((viewportPos.x * canvasRect.sizeDelta.x) - (canvasRect.sizeDelta.x * 0.5f)),
                ((viewportPos.y * canvasRect.sizeDelta.y) - (canvasRect.sizeDelta.y * 0.5f)));

        damages.GetComponent<RectTransform>().anchoredPosition = WorldObject_ScreenPosition;

        // A random pause of 0 to 1.5 seconds between the two animations, also printed to the
        // TextTest label.
        float wait = UnityEngine.Random.Range(0f,1.5f);
        HUD.transform.FindChild("TextTest").GetComponent<Text>().text = "うえいとたいむ\n"+wait;

        string s = "0";

        // Chooses a magnitude band at random; the bounds are exclusive, so the first band yields 0
        // to 998.
        switch (UnityEngine.Random.Range(0, 4)) {
        case 0:
            s = UnityEngine.Random.Range(0, 999).ToString();
            break;
		case 1:
			s = UnityEngine.Random.Range(1000, 9999).ToString();
            break;
		case 2:
			s = UnityEngine.Random.Range(10000, 99999).ToString();
			break;
		case 3:
			s = UnityEngine.Random.Range(100000, 999999).ToString();
			break;
		}

        unitimage.DOShakePosition(0.75f,new Vector3(1,1,1));
        damages.gameObject.SetActive(true);
        damages.GetComponent<Text>().text = s;

        // Waits for the first animator, then the pause, then plays the second and waits for it
        // before destroying the number; at least two TypefaceAnimator components are required.
        while (damages.GetComponents<TypefaceAnimator>()[0].isPlaying)
        {
            yield return 0;
        }

        yield return new WaitForSeconds(wait);

        damages.GetComponents<TypefaceAnimator>()[1].Play();
        
        while (damages.GetComponents<TypefaceAnimator>()[1].isPlaying)
        {
            yield return 0;
        }
        Destroy(damages);
    }

    public override void ResetControlComponents()
    {
    }

    public override void SetControlComponents()
    {
    }

    public override void OnExecCue(string[] str)
    {
    }

    public override void SetInitialize(System.Object obj)
    {
    }

    public override void DrawUpdate()
    {
    }
}
