/*
 * Shows a queue of text pages, each with up to three images and an optional sound, in a panel that
 * advances on click or on Space, Return or keypad Enter. Pages are added in code through
 * setViewData or read from a Resources CSV by textViewCsvDecoder. showTextData then displays the
 * first page and stores a callback. Each click stops the current sound and shows the next page.
 * After the last page, hideTextData deactivates the panel and runs the callback. Call
 * clearViewData before a new run, since otherwise the queue keeps earlier pages.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Globalization;

/// <summary>
/// One page: text uses ';' to separate lines, sound names a clip played on the "txt" channel, and
/// the three image slots map by index to the control's three image objects.
/// </summary>
public class textViewControlData
{
    public class textViewControlDataImage
    {
        public string image;
        public Vector3 pos;
        public Vector3 scale;
        public float rot;
        /// <summary>
        /// When posover is false the image object keeps the position, scale and rotation it already
        /// had. pos, scale and rot are applied only when it is true.
        /// </summary>
        public bool posover;

        public textViewControlDataImage()
        {
            image = string.Empty;
            pos = Vector3.zero;
            scale = Vector3.one;
            rot = 0;
            posover = false;
        }
        public textViewControlDataImage(textViewControlDataImage d)
        {
            image = d.image;
            pos = d.pos;
            scale = d.scale;
            rot = d.rot;
            posover = d.posover;
        }
    }


    public string text;
    public string name;
    public string sound;
    public textViewControlDataImage[] image = new textViewControlDataImage[3];

    public textViewControlData()
    {
        image[0] = new textViewControlDataImage();
        image[1] = new textViewControlDataImage();
        image[2] = new textViewControlDataImage();
        text = string.Empty;
        name = string.Empty;
        sound = string.Empty;
    }

    /// <summary>
    /// Builds new slot objects for all three images, so editing the copy's images leaves d
    /// unchanged. d must have three non-null slots.
    /// </summary>
    public textViewControlData( textViewControlData d )
    {
        image[0] = new textViewControlDataImage(d.image[0]);
        image[1] = new textViewControlDataImage(d.image[1]);
        image[2] = new textViewControlDataImage(d.image[2]);
        text = d.text;
        name = d.name;
        sound = d.sound;
    }
}


public class textViewControl : ComponentsBase , IPointerClickHandler
{
    /// <summary>
    /// aData is the queue of pages still to show, taken from index 0. cData is the page on screen,
    /// or null once the queue has run empty.
    /// </summary>
    private List<textViewControlData> aData;
    private textViewControlData cData;

    [SerializeField]
    private Text m_textView_backText;

    [SerializeField]
    GameObject [] m_textView_Image = new GameObject[3];

    UnityAction callback;

    bool isViewDrawTexts = false;

    void Awake()
    {
        m_textView_backText.text = string.Empty;
        aData = new List<textViewControlData>();

        gameObject.SetActive(false);
    }
	
    /// <summary>
    /// <para>表示するコントロールのコンポーネントを初期化する</para>
    /// </summary>
    public override void ResetControlComponents()
    {
        m_textView_backText = null;
        m_textView_Image[0] = null;
        m_textView_Image[1] = null;
        m_textView_Image[2] = null;
        SetControlComponents();
    }

    /// <summary>
    /// <para>表示するコントロールのコンポーネントを再設定する</para>
    /// </summary>
    public override void SetControlComponents()
    {
        m_textView_backText = CheckComponents(m_textView_backText, "textView_backPanel/textView_backText");
        m_textView_Image[0] = CheckGameObjects(m_textView_Image[0], "textView_Image1");
        m_textView_Image[1] = CheckGameObjects(m_textView_Image[1], "textView_Image2");
        m_textView_Image[2] = CheckGameObjects(m_textView_Image[2], "textView_Image3");
    }
    
    void OnDestroy()
    {
    }

    void Start () {
	}
	
    public void clearViewData()
    {
        aData.Clear();
        isViewDrawTexts = false;
        gameObject.SetActive(false);
    }

    public void setViewData(textViewControlData d)
    {
        aData.Add(d);
    }

    public void setViewDataFile(string fn,string id)
    {
        textViewCsvDecoder d = new textViewCsvDecoder();
        d.setDecode(aData,fn, id);
    }
    
    public void showTextData( UnityAction ac)
    {
        callback = ac;
        isViewDrawTexts = true;
        setViewDataExec();
    }

	// Update is called once per frame
	void Update () {
        // Keys are turned into a pointer click on this object, so they follow the same
        // OnPointerClick path as the mouse. They are read only while the panel is active.
        if (gameObject.activeSelf == true)
        {
            if (Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter))
            {
                ExecuteEvents.Execute<IPointerClickHandler>(gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            }
        }
	}
    void FixedUpdate()
    {
    }

    /// <summary>
    /// Takes the front page off the queue and draws it. With an empty queue, cData becomes null and
    /// nothing on screen changes.
    /// </summary>
    private void setViewDataExec()
    {
        if (aData.Count > 0)
        {
            cData = aData[0];
            aData.RemoveAt(0);
        }
        else
        {
            cData = null;
        }

        if ( cData != null )
        {
            // Each ';'-separated part becomes a line ending in a newline, so "A;B;" gives three
            // parts (A, B and an empty one) and shows two text lines followed by a blank one.
            string[] t = cData.text.Split(new char[] { ';' } );
            string tt = string.Empty;

            for (int i=0;i<t.Length; i++)
            {
                tt = tt + t[i] + "\n";
            }

            m_textView_backText.text = string.Empty;

            for (int i=0;i<3;++i)
            {
                Image image = m_textView_Image[i].GetComponent<Image>();
                RectTransform rt = m_textView_Image[i].GetComponent<RectTransform>();
                textViewControlData.textViewControlDataImage imagedata = cData.image[i];

                // Each image is hidden first and enabled again only when its slot names an image
                // and the sprite loads, so an empty slot clears the previous page's picture.
                image.enabled = false;

                if (string.IsNullOrEmpty(imagedata.image) == false )
                {
                    image.sprite = BinaryLoad.LoadSprite(imagedata.image, 0.5f, 0.5f , BinaryLoad.LoadType.Auto);

                    // SetNativeSize resets the size from the sprite before any posover transform.
                    // Scale and rotation then go on the RectTransform, with z scale set to 0.
                    image.SetNativeSize();

                    if (imagedata.posover == true)
                    {
                        rt.anchoredPosition = new Vector3(imagedata.pos.x, imagedata.pos.y, 0);
                        rt.localScale = new Vector3(imagedata.scale.x, imagedata.scale.y, 0);
                        rt.localEulerAngles = new Vector3(0, 0, imagedata.rot);
                    }

                    if (image.sprite != null)
                    {
                        image.enabled = true;
                    }

                    Debug.Log("cData[" + i + ":" + imagedata.posover + "]= " + imagedata.pos.x + "x" + imagedata.pos.y + "x" + imagedata.scale.x + "x" + imagedata.scale.y + "x" + imagedata.rot);
                }
            }

            if (soundManager != null)
            {
                if (string.IsNullOrEmpty(cData.sound) == false)
                {
                    soundManager.PlaySound("txt", cData.sound, 0, BinaryLoad.LoadType.Auto);
                }
            }

            m_textView_backText.text = tt;
            gameObject.SetActive(true);
       }
    }

    /// <summary>
    /// Stops any page sound before moving on. With no pages left it hides the panel, which runs the
    /// stored callback.
    /// </summary>
    public void onClick()
    {
        if (soundManager != null)
        {
            soundManager.StopSound();
        }

        if (aData.Count > 0)
        {
            setViewDataExec();
        }
        else
        {
            hideTextData();
        }
    }


    public void hideTextData()
    {
        UnityAction ac = callback;
        // Cleared before invoking so a later hide does not run the same callback again.
        callback = null;
        isViewDrawTexts = false;
        gameObject.SetActive(false);
        if ( ac != null )
        {
            ac.Invoke();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        onClick();
    }
}

/// <summary>
/// Reads text pages from a CSV TextAsset loaded from Resources. setDecode picks out one block of
/// rows by id and hands each row to setDecodeLine.
/// </summary>
public class textViewCsvDecoder
{
    public string loadPath;

    string[] initPos = {
        "440x0x0x1x1x1",
        "340x0x0x1x1x1",
        "240x0x0x1x1x1",
        "140x0x0x1x1x1",
        "0x0x0x1x1x1",
        "-140x0x0x1x1x1",
        "-240x0x0x1x1x1",
        "-340x0x0x1x1x1",
        "-440x0x0x1x1x1"
    };

    public void setDecode(List < textViewControlData > ar , string fn , string id )
    {
        Debug.Log("setDecode(" + fn + ")= " + id );

        bool isFlag = false;

        TextAsset textAsset = Resources.Load(fn) as TextAsset;

        char[] lineSeparator = new char[] { '\r', '\n' };
        // Splitting on both '\r' and '\n' leaves an empty entry between the two characters of a
        // CRLF pair. Those entries are skipped below.
        string[] lt = textAsset.text.Split(lineSeparator);

        string idx = string.Empty;

        for (int i = 0; i < lt.Length; ++i)
        {
            string line = lt[i];

            // 空行はスキップ
            if (string.IsNullOrEmpty(line))
            {
                continue;
            }

            // A row containing "//" anywhere, not only at its start, is skipped.
            if (line.IndexOf("//") != -1)
            {
                continue;
            }

            string[] data = line.Split(',');

            // The first column, with quotes removed, is the block id. A block starts at the first
            // row whose id equals id and continues through rows with an empty id. The first later
            // row with a different non-empty id ends the scan. Example with ids A, empty, A, B and
            // id A: the first three rows are read and reading stops at B.
            string ii = data[0].Replace("\"", string.Empty);

            if (string.IsNullOrEmpty(ii) == false)
            {
                Debug.Log("idc " + ii + " = " + id);
                
                if (ii == id &&  !isFlag )
                {
                    idx = ii;
                    isFlag = true;

                } else if ( idx != ii && isFlag ) {
                    break;
                }
            }

            if (!isFlag)
            {
                continue;
            }

            ar.Add(setDecodeLine(line));
        }
    }

    public textViewControlData setDecodeLine( string ln )
    {
        textViewControlData tdt = new textViewControlData();
        // All quotes are removed before splitting on commas, so no field can hold a comma. A row
        // needs at least ten columns: the id, then a name and a transform for each of three
        // images, then sound, name and text.
        string[] data2 = ln.Replace("\"", string.Empty).Split(',');

        tdt.image[0].image = data2[1];
        if (string.IsNullOrEmpty(data2[2]) == false)
        {
            splitPositions(tdt.image[0], data2[2]);
        }

        tdt.image[1].image = data2[3];
        if (string.IsNullOrEmpty(data2[4]) == false)
        {
            splitPositions(tdt.image[1], data2[4]);
        }

        tdt.image[2].image = data2[5];
        if (string.IsNullOrEmpty(data2[6]) == false)
        {
            splitPositions(tdt.image[2], data2[6]);
        }

        tdt.sound = data2[7];
        tdt.name = data2[8];
        tdt.text = data2[9];

        return tdt;
    }

    /// <summary>
    /// Parses 'x'-separated numbers in invariant culture as posX, posY, scaleX, scaleY and rot. For
    /// example, "100x-20x0.5x0.5x45" gives pos (100, -20), scale (0.5, 0.5) and rot 45. Fewer than
    /// five parts throws, and any extra part is ignored.
    /// </summary>
    private void splitPositions( textViewControlData.textViewControlDataImage p, string s)
    {
        string[] sp = s.Split('x');

        p.pos = new Vector3(float.Parse(sp[0], CultureInfo.InvariantCulture), float.Parse(sp[1], CultureInfo.InvariantCulture),0);

        p.scale = new Vector3(float.Parse(sp[2], CultureInfo.InvariantCulture), float.Parse(sp[3], CultureInfo.InvariantCulture),0);

        p.rot = float.Parse(sp[4], CultureInfo.InvariantCulture);

        p.posover = true;
    }
}

/// <summary>
/// Test driver: onTestbt queues two pages built in code, and onTestbt2 loads the block idname from
/// filename. Both clear the queue first and pass no callback.
/// </summary>
public class testbt2 : MonoBehaviour
{
    [SerializeField]
    textViewControl textview;

    public string filename;
    public string idname;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void onTestbt()
    {
        textview.clearViewData();

        {
            textViewControlData a;
            a = new textViewControlData();

            a.text = "テストメッセージ;見たいな感じですよ;あああああいいいいいうううううえええええおおおおおあああああいいいいい;";
            a.image[0].image = "advChars/cn03_111";
            // Only slot 0 sets posover, so slot 1 keeps whatever transform its image object
            // already had.
            a.image[0].pos.x = 100;
            a.image[0].posover = true;
            a.image[1].image = "advChars/cn07_a110";

            textview.setViewData(a);

            a = new textViewControlData();

            a.text = "テストメッセージ２２２;あああああいいいいい;うううううえええええ;おおおおおあああああいいいいい;";
            a.image[0].image = "advChars/cn08_130";
            a.image[0].pos.x = 0;
            a.image[0].scale.x = 0.5f;
            a.image[0].rot = 45;
            a.image[0].posover = true;
            a.image[1].image = "advChars/cn09_110";

            textview.setViewData(a);
        }
        textview.showTextData(null);
    }

    public void onTestbt2()
    {
        textview.clearViewData();
        textview.setViewDataFile(filename,idname);
        textview.showTextData(null);
    }
}
