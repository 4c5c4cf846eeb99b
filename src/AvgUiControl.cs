/*
 * Drives the adventure screen. SetControl wires the window button to control.OnNext and each
 * choice button to control.OnSelect, then hides the choices. SetSelect fills _selectIndex, which
 * maps each shown button back to the choice's position in the list it was given, so it must run
 * before any choice button can be clicked. SetText, SetImages and HideSelect update the shown
 * content and move the keyboard selection through EventSystem.current.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// アドベンチャーの画面（avgPrefab/UiControl）：ウィンドウ（名前・テキスト）、選択肢、背景とキャラクターの画像。
/// ウィンドウのクリックで次へ、選択肢のクリックでその選択肢を AvgDataControl に渡す。
/// </summary>
public class AvgUiControl : MonoBehaviour
{
    [SerializeField]
    [SetComponent("Window")]
    Image _window;

    [SerializeField]
    [SetComponent("Window/Name")]
    Text _name;

    [SerializeField]
    [SetComponent("Window")]
    Button _windowButton;

    [SerializeField]
    [SetComponent("Window/Text")]
    Text _text;

    [SerializeField]
    [SetComponent("Select/Select{0}", 8)]
    Button[] _selects;

    [SerializeField]
    [SetComponent("Bg")]
    Image _bg;

    [SerializeField]
    [SetComponent("Chara{0}", 3)]
    Image[] _chara;

    /// <summary>表示中の選択肢ボタン → シナリオの選択肢番号
    /// </summary>
    List<int> _selectIndex = new List<int>();

    /// <summary>ボタンを再生側につなぐ
    /// </summary>
    public void SetControl(AvgSystem.AvgDataControl control)
    {
        _windowButton.onClick.AddListener(control.OnNext);
        for (int i = 0; i < _selects.Length; i++)
        {
            // Copy the loop variable, since the lambdas would otherwise share one i and all read
            // its final value.
            int n = i;
            // The index is looked up at click time, so a button follows whatever the latest
            // SetSelect stored for its slot.
            _selects[i].onClick.AddListener(() => control.OnSelect(_selectIndex[n]));
        }
        HideSelect();
    }

    /// <summary>ウィンドウの透明度を設定する
    /// </summary>
    public void SetWindowAlpha(float alpha)
    {
        Color c = _window.color;
        c.a = alpha;
        _window.color = c;
    }

    /// <summary>名前とテキストを表示し、ウィンドウを選択する（決定で次へ）
    /// </summary>
    public void SetText(string name, string text)
    {
        _name.text = name;
        _text.text = text;
        EventSystem.current.SetSelectedGameObject(_windowButton.gameObject);
    }

    /// <summary>有効な選択肢だけを上から並べ、先頭を選択する
    /// </summary>
    public void SetSelect(List<avgViewSelectData> select)
    {
        _selectIndex.Clear();
        // Stops once every button is used, so enabled choices beyond the button count are dropped;
        // disabled choices are skipped but keep their original numbers.
        for (int i = 0; i < select.Count && _selectIndex.Count < _selects.Length; i++)
        {
            if (select[i].enable)
            {
                // Store the scenario index, not the button slot, so OnSelect gets the right choice
                // even when earlier ones were skipped.
                _selectIndex.Add(i);
            }
        }
        for (int i = 0; i < _selects.Length; i++)
        {
            bool on = i < _selectIndex.Count;
            _selects[i].gameObject.SetActive(on);
            if (on)
            {
                _selects[i].GetComponentInChildren<Text>().text = select[_selectIndex[i]].text;
                Navigation nav = new Navigation();
                // Up and down wrap around the shown buttons; with 3 shown, button 0 goes up to
                // (0+3-1)%3 = 2 and down to 1. The modulo runs only for shown buttons, so the
                // count is never zero here.
                nav.selectOnUp = _selects[(i + _selectIndex.Count - 1) % _selectIndex.Count];
                nav.selectOnDown = _selects[(i + 1) % _selectIndex.Count];
                _selects[i].navigation = nav;
            }
        }
        // With no enabled choices nothing is selected.
        EventSystem.current.SetSelectedGameObject(_selectIndex.Count > 0 ? _selects[0].gameObject : null);
    }

    public void HideSelect()
    {
        foreach (Button b in _selects)
        {
            b.gameObject.SetActive(false);
        }
        EventSystem.current.SetSelectedGameObject(null);
    }

    /// <summary>背景（1枚）とキャラクター（スロット順）を表示する。空の名前は非表示
    /// </summary>
    public void SetImages(string bg, List<string> chara)
    {
        SetImage(_bg, bg);
        for (int i = 0; i < _chara.Length; i++)
        {
            // Slots beyond the given list get an empty name and are hidden.
            SetImage(_chara[i], i < chara.Count ? chara[i] : string.Empty);
        }
    }

    void SetImage(Image image, string file)
    {
        // An empty or null name hides the image and clears its sprite instead of loading.
        image.gameObject.SetActive(!string.IsNullOrEmpty(file));
        image.sprite = string.IsNullOrEmpty(file) ? null : CoreSystem.BinaryLoad.Load<Sprite>(file);
    }
}
