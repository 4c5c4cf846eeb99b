/*
 * Fills one extra-CG button: it sets the button index, swaps in a thumbnail sprite chosen by a key
 * string, and shows a count display only when the count is positive.
 */
using System;
using CoreSystem;
using UnityEngine;
using UnityEngine.UI;

public class ExtraCgButtonHandler : ComponentsBase
{
    [SerializeField]
    [SetComponent("this")]
    coreButtonExpander _buttons;

    [SerializeField]
    [SetComponent("this")]
    Image _image;

    [SerializeField]
    [SetComponent("Count")]
    valueControl _value;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetIndex(int ix)
    {
        _buttons.buttonIndex = ix;
    }

    public void SetData(String s ,int n,int m, int ix)
    {
        _buttons.buttonIndex = ix;
        // With key "01" the path becomes "extra/thum_01.png"; a null or empty key clears
        // overrideSprite, so the Image shows its own sprite again.
        if (!string.IsNullOrEmpty(s))
        {
            String l_Path = string.Format("extra/thum_{0}.png", s);
            _image.overrideSprite = BinaryLoad.Load<Sprite>(l_Path);
        }
        else
        {
            _image.overrideSprite = null;
        }
        _value.Set(n, m);
        // The count object stays hidden for zero or negative n, even though Set has already
        // received the values.
        _value.gameObject.SetActive(n > 0);
    }
}
