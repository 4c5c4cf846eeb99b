/*
 * Abstract MonoBehaviour base that gives UI scripts lazily cached access to sibling components,
 * shared singletons and game data, along with helpers for filling references by path and for
 * wiring Selectable navigation. The component getters call GetComponent on first use and keep the
 * result in a private field. The Check* helpers keep a reference that is already set; otherwise
 * they search this object, a child path, a sibling path under the parent, the parents or the whole
 * scene. The navigation setters copy each Selectable's Navigation struct, change its neighbour
 * links and assign it back. SelectbleEventSetter builds a grid by running the horizontal setter
 * for each row and the vertical setter for each column.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Audio;
using System;
using System.Reflection;
using System.Collections.Generic;
using CoreSystem;

public abstract class ComponentsBase : MonoBehaviour
{

    /// <summary>
    /// Selects which of the four Navigation links NavigationSetter writes.
    /// </summary>
    public enum SelectPos
    {
        Up, Down, Left, Right
    }

    /// <summary>
    /// StorPosition, RestorPosition, SetAnchoredPositionZero and RestorAnchoredPosition all read or
    /// write this field.
    /// </summary>
    protected Vector2 m_storPosition;

    [NonSerialized]
    public bool isShow = false;

    protected bool isMotion = false;

    CanvasGroup m_canvasGroup = null;
    RectTransform m_rectTransform = null;
    Image m_canvasImage;
    GraphicRaycaster m_raphicRaycaster = null;
    SpriteRenderer m_spriteRenderer = null;
    Text m_uiText = null;

    /// <summary>
    /// Auto-property with its own backing storage, independent of m_storPosition, which the save
    /// and restore methods use instead.
    /// </summary>
    public Vector2 storPosition
    {
        get;
        set;
    }

    /// <summary>
    /// Read on every access, so it follows whichever EventSystem is current at that moment.
    /// </summary>
    public EventSystem eventSystem { get { return EventSystem.current; } }

    // キャッシュ化

    /// <summary>
    /// 自身の.gameObjectのCanvasGroupを参照する
    /// </summary>
    public CanvasGroup canvasGroup {
        // GetComponent runs on first access, and again on any later access while the cached field
        // is still null, for example when the component is absent; the getters below follow the
        // same pattern.
        get{
            m_canvasGroup = (m_canvasGroup)?? GetComponent<CanvasGroup>();
            return m_canvasGroup;
        }
    }
    
    public RectTransform rectTransform {
        get
        {
            m_rectTransform = (m_rectTransform) ?? GetComponent<RectTransform>();
            return m_rectTransform;
        }
    }
    
    public Image canvasImage {
        get
        {
            m_canvasImage = (m_canvasImage) ?? GetComponent<Image>();
            return m_canvasImage;
        }
    }
    
    public SoundManager5 soundManager
    {
        get
        {
            return SoundManager5.Instance;
        }
    }

    public GraphicRaycaster graphicRaycaster {
        get
        {
            m_raphicRaycaster = (m_raphicRaycaster) ?? GetComponent<GraphicRaycaster>();
            return m_raphicRaycaster;
        }
    }

    public SpriteRenderer spriteRenderer {
        get
        {
            m_spriteRenderer = (m_spriteRenderer) ?? GetComponent<SpriteRenderer>();
            return m_spriteRenderer;
        }
    }

    public Text uiText {
        get
        {
            m_uiText = (m_uiText) ?? GetComponent<Text>();
            return m_uiText;
        }
    }

    public CoreModalControl modalControl {
        get
        {
            return CoreModalControl.Instance;
        }
    }

    protected userDataSet _userData
    {
        get
        {
            return GameDatas.Instance.userData;
        }
    }

    protected systemDataSet _systemData
    {
        get
        {
            return GameDatas.Instance.systemData;
        }
    }

    /// <summary>
    /// Reads the given field's value from this instance by reflection and returns true when it is
    /// null, false otherwise; GetValue throws if the field does not belong to this object's type or
    /// one of its bases.
    /// </summary>
    protected bool NullCheckComponents(FieldInfo field) {
        
        object obj = field.GetValue(this);

        bool flg = true;

        if (obj != null)
        {
            flg = false;
        }

        return flg;
    }

    protected void AttributeCheckComponents(bool b) {

    }
    

    /// <summary>
    /// Keeps obj when it is set; otherwise it looks up path s under this object's parent, that is
    /// among its siblings, and returns default when there is no parent or the path is not found.
    /// </summary>
    protected T CheckRootComponents<T>(T obj, string s)
    {
        if (obj == null)
        {
            Transform rootTransform = transform.parent;

            if (rootTransform != null)
            {
                Transform t = rootTransform.Find(s);
                if (t != null)
                {
                    return t.GetComponent<T>();
                }
                return default(T);
            }
            return default(T);
        }
        return obj;
    }

    /// <summary>
    /// Same fallback as CheckComponents(obj): keeps obj or takes the component from this
    /// GameObject.
    /// </summary>
    protected T CheckRootComponents<T>(T obj)
    {
        if (obj == null)
        {
            if (gameObject != null)
            {
                return gameObject.GetComponent<T>();
            }
            return default(T);
        }
        return obj;
    }

    protected T CheckComponents<T>(T obj)
    {
        if (obj == null)
        {
            if (gameObject != null)
            {
                return gameObject.GetComponent<T>();
            }
            return default(T);
        }
        return obj;
    }

    /// <summary>
    /// Keeps obj when set, otherwise takes the component at the child path s (default when absent).
    /// </summary>
    protected T CheckComponents<T>(T obj, string s)
    {
        if (obj == null)
        {
            Transform t = transform.Find(s);
            if (t != null)
            {
                return t.GetComponent<T>();
            }
            return default(T);
        }
        return obj;
    }
    

    protected T CheckComponentInParent<T>(T obj)
    {
        if (obj == null)
        {
            return GetComponentInParent<T>();
        }
        return obj;
    }
    
    /// <summary>
    /// Child-path lookup that returns the GameObject itself rather than a component;
    /// SetCheckGameObjects does the same lookup with no existing value to keep.
    /// </summary>
    protected GameObject CheckGameObjects(GameObject obj, string s)
    {
        if (obj == null)
        {
            Transform t = transform.Find(s);
            if (t != null)
            {
                return t.gameObject;
            }
            return null;
        }
        return obj;
    }
    
    protected GameObject SetCheckGameObjects(string s)
    {
        Transform t = transform.Find(s);
        if (t != null)
        {
            return t.gameObject;
        }
        return null;
    }
    
    /// <summary>
    /// Scene-wide lookup by name through GameObject.Find, which finds only active objects; the
    /// child-path helpers search only under this object.
    /// </summary>
    protected T CheckHierarchy<T>(T obj, string s)
    {
        if (obj == null)
        {
            GameObject g = GameObject.Find(s);
            if (g != null)
            {
                return g.GetComponent<T>();
            }
            return default(T);
        }
        return obj;
    }
    
    /// <summary>
    /// Returns obj unchanged and does not use s; CheckAttachAudio and CheckAttachSprite behave the
    /// same way.
    /// </summary>
    protected GameObject CheckAttachPrefab(GameObject obj, string s)
    {
        return obj;
    }
    
    protected AudioMixer CheckAttachAudio(AudioMixer obj, string s)
    {
        return obj;
    }

    protected Sprite CheckAttachSprite(Sprite obj, string s)
    {
        return obj;
    }

    // inspectorで設定されたコンポーネントを参照する処理

    /// <summary>
    /// inspector で設定されたコンポーネントを初期化する処理
    /// </summary>
    public virtual void ResetControlComponents()
    {

    }

    /// <summary>
    /// inspector で設定されたコンポーネントを自身に設定する
    /// </summary>
    public virtual void SetControlComponents()
    {

    }

    /// <summary>
    /// Writes the same field that SetAnchoredPositionZero saves into, so calling it in between
    /// changes what RestorAnchoredPosition puts back.
    /// </summary>
    public void StorPosition(Vector2 t)
    {
        m_storPosition = t;
    }

    public Vector2 RestorPosition()
    {
        return m_storPosition;
    }
    
    

    /// <summary>
    /// Enum.Parse here is case-sensitive and throws for a name that T does not define.
    /// </summary>
    static public T GetEnumEx<T>(string s) where T : struct
    {
        return (T)Enum.Parse(typeof(T), s);
    }

    /// <summary>
    /// Enum.ToObject does not check the value, so an int with no matching member still yields a T.
    /// </summary>
    static public T GetEnumEx<T>(int i) where T : struct
    {
        return (T)Enum.ToObject(typeof(T), i);
    }

    /// <summary>
    /// Wraps around by passing the last element as the first's up and the first element as the
    /// last's down; for A, B, C this gives A.up = C and C.down = A, and a single element links to
    /// itself both ways.
    /// </summary>
    [Obsolete("NavigationSetters.VerticalSetterに変更")]
    public void SelectbleEventVerticalSetter(GameObject[] sel)
    {
        if (sel.Length == 0) return;

        SelectbleEventVerticalSetter(sel, sel[sel.Length - 1], sel[0]);
    }

    [Obsolete("廃止")]
    public void SelectbleEventVerticalSetter(Selectable[] sel)
    {
        if (sel.Length == 0) return;

        SelectbleEventVerticalSetter(sel, sel[sel.Length - 1], sel[0]);
    }

    [Obsolete("NavigationSetters.VerticalSetterに変更")]
    public void SelectbleEventVerticalSetter(GameObject[] sel, GameObject up, GameObject down)
    {
        if (sel.Length == 0) return;

        // An entry without a Selectable becomes null; the Selectable overload skips it, but its
        // neighbours still link to that null.
        Selectable[] aaa = new Selectable[sel.Length];

        for (int ll = 0; ll < sel.Length; ll++)
        {
            aaa[ll] = sel[ll].GetComponent<Selectable>();
        }

        // A null up or down falls back to the last or first element, so the list wraps unless a
        // target is given.
        Selectable x_up = (up != null) ? up.GetComponent<Selectable>() : aaa[sel.Length - 1];
        Selectable x_down = (down != null) ? down.GetComponent<Selectable>() : aaa[0];

        SelectbleEventVerticalSetter(aaa, x_up, x_down);
    }

    [Obsolete("NavigationSetters.VerticalSetterに変更")]
    public void SelectbleEventVerticalSetter(Selectable[] sel, Selectable up, Selectable down)
    {
        if (sel.Length == 0) return;
        int last = sel.Length - 1;

        // With two or more elements, the first links up to up, the last links down to down, and
        // the rest link to their neighbours. For A, B, C with up and down null: A.up = null,
        // A.down = B, B.up = A, B.down = C, C.up = B, C.down = null. A single element gets up and
        // down directly.
        if (sel.Length > 1)
        {
            for (int ll = 0; ll < sel.Length; ll++)
            {
                // A null entry is left alone, but its neighbours still receive it as a link
                // target.
                if (sel[ll] == null) continue;

                // Navigation is a struct, so the copy in x must be assigned back for the edit to
                // reach the Selectable.
                Navigation x = sel[ll].navigation;

                if (ll == 0)
                {
                    x.selectOnUp = up;
                    x.selectOnDown = sel[ll + 1];
                }
                else if (ll == last)
                {
                    x.selectOnUp = sel[ll - 1];
                    x.selectOnDown = down;
                }
                else
                {
                    x.selectOnUp = sel[ll - 1];
                    x.selectOnDown = sel[ll + 1];
                }

                sel[ll].navigation = x;
            }
        }
        else
        {
            if (sel[0] == null) return;
            Navigation x = sel[0].navigation;
            x.selectOnUp = up;
            x.selectOnDown = down;

            sel[0].navigation = x;
        }
    }

    /// <summary>
    /// Same wrap-around as the vertical version, applied to left and right: the first element's
    /// left is the last, and the last element's right is the first.
    /// </summary>
    public void SelectbleEventHorizontalSetter(GameObject[] sel)
    {
        if (sel.Length == 0) return;

        SelectbleEventHorizontalSetter(sel, sel[sel.Length - 1], sel[0]);
    }

    public void SelectbleEventHorizontalSetter(Selectable[] sel)
    {
        if (sel.Length == 0) return;

        SelectbleEventHorizontalSetter(sel, sel[sel.Length - 1], sel[0]);
    }

    public void SelectbleEventHorizontalSetter(GameObject[] sel, GameObject up, GameObject down)
    {
        if (sel.Length == 0) return;

        Selectable[] aaa = new Selectable[sel.Length];

        for (int ll = 0; ll < sel.Length; ll++)
        {
            aaa[ll] = sel[ll].GetComponent<Selectable>();
        }

        Selectable x_up = (up != null) ? up.GetComponent<Selectable>() : aaa[sel.Length - 1];
        Selectable x_down = (down != null) ? down.GetComponent<Selectable>() : aaa[0];

        SelectbleEventHorizontalSetter(aaa, x_up, x_down);
    }

    /// <summary>
    /// Mirrors the vertical Selectable overload: up becomes the first element's left target and
    /// down becomes the last element's right target.
    /// </summary>
    [Obsolete]
    public void SelectbleEventHorizontalSetter(Selectable[] sel, Selectable up, Selectable down)
    {
        if (sel.Length == 0) return;
        int last = sel.Length - 1;

        if (sel.Length > 1)
        {
            for (int ll = 0; ll < sel.Length; ll++)
            {
                if (sel[ll] == null) continue;

                Navigation x = sel[ll].navigation;

                if (ll == 0)
                {
                    x.selectOnLeft = up;
                    x.selectOnRight = sel[ll + 1];
                }
                else if (ll == sel.Length - 1)
                {
                    x.selectOnLeft = sel[ll - 1];
                    x.selectOnRight = down;
                }
                else
                {
                    x.selectOnLeft = sel[ll - 1];
                    x.selectOnRight = sel[ll + 1];
                }

                sel[ll].navigation = x;
            }
        }
        else
        {
            if (sel[0] == null) return;
            Navigation x = sel[0].navigation;
            x.selectOnLeft = up;
            x.selectOnRight = down;

            sel[0].navigation = x;
        }
    }

    /// <summary>
    /// Treats sel as a row-major grid xx items wide, with kk = sel.Length / xx rows; items left
    /// over after the last full row are not linked, and xx = 0 throws DivideByZeroException. With 7
    /// items and xx = 3, kk = 2: rows are indices 0–2 and 3–5, columns are 0,3 / 1,4 / 2,5, and
    /// index 6 is skipped. The ends get null links, so rows and columns do not wrap.
    /// </summary>
    [Obsolete]
    public void SelectbleEventSetter(GameObject[] sel, int xx)
    {
        List<Selectable> al = new List<Selectable>();

        // 横リスト設定
        int kk = sel.Length / xx;
        for (int lk = 0; lk < kk; lk++)
        {
            al.Clear();

            for (int ll = 0; ll < xx; ll++)
            {
                int lm = lk * xx + ll;

                // Null slots are dropped, so the remaining items in the row link directly to each
                // other.
                if (sel[lm] != null)
                {
                    al.Add(sel[lm].GetComponent<Selectable>());
                }
            }

            SelectbleEventHorizontalSetter(al.ToArray(), null, null);
        }

        // 縦リスト設定
        for (int lk = 0; lk < xx; lk++)
        {
            al.Clear();

            for (int ll = 0; ll < kk; ll++)
            {
                // Index is row ll times width plus column lk; for example, xx = 3 and column 1
                // gives indices 1 and 4.
                int lm = ll * xx + lk;

                if (sel[lm] != null)
                {
                    al.Add(sel[lm].GetComponent<Selectable>());
                }
            }

            SelectbleEventVerticalSetter(al.ToArray(), null, null);
        }

    }

    /// <summary>
    /// Sets one link of sel to ss and returns sel so calls can be chained; passing a null ss clears
    /// that link.
    /// </summary>
    public Selectable NavigationSetter(Selectable sel, Selectable ss, SelectPos sp)
    {
        Navigation x = sel.navigation;

        switch (sp)
        {
            case SelectPos.Up: x.selectOnUp = ss; break;
            case SelectPos.Down: x.selectOnDown = ss; break;
            case SelectPos.Left: x.selectOnLeft = ss; break;
            case SelectPos.Right: x.selectOnRight = ss; break;

            default: break;
        }

        sel.navigation = x;

        return sel;
    }

    /// <summary>
    /// Converts channel values from 0–255 to Unity's 0–1 range, so (255, 128, 0, 255) gives (1,
    /// about 0.502, 0, 1); out-of-range values are not clamped here.
    /// </summary>
    public static Color exColor(float r, float g, float b, float a)
    {
        r /= 255;
        g /= 255;
        b /= 255;
        a /= 255;

        return new Color(r, g, b, a);
    }
    
    public void RestorAnchoredPosition() {
        
        rectTransform.anchoredPosition = m_storPosition;
    }

    public void SetAnchoredPositionZero()
    {
        // Saves before zeroing; swapping these two lines would store zero and leave
        // RestorAnchoredPosition with nothing to restore.
        m_storPosition = rectTransform.anchoredPosition;
        rectTransform.anchoredPosition = Vector2.zero;
    }

}
