/*
 * Shows one title's details in a list block and tags the block's toggle with the title index,
 * which click handlers read back as their button index.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;
public class SingleTitleBlockHandler : ComponentsBase {
    [System.NonSerialized]
    public DataSet.TitleDataSet data;
    [SerializeField, SetComponent("panel/pos/pos{0}", 2)]
    Image[] _pos;
    [SerializeField, SetComponent("panel/name")]
    valueControl _name;
    [SerializeField, SetComponent("panel/status{0}", 4)]
    valueControl[] _status;
    [SerializeField, SetComponent("panel/special")]
    valueControl _special;
    [SerializeField, SetComponent("panel/divine")]
    valueControl _divine;
    [SerializeField, SetComponent("panel/skill")]
    valueControl _skill;
    [SerializeField, SetComponent("panel")]
    GameObject _panel;
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}



    public void Set(DataSet.TitleDataSet d)
    {
        // Null hides the panel and sets the toggle index to -1, while data keeps the previous
        // title.
        if (d != null)
        {
            data = d;
            DataDaraw();
            GetComponent<coreToggleExpander>().buttonIndex = data.index;
        }
        else
        {
            _panel.SetActive(false);
            GetComponent<coreToggleExpander>().buttonIndex = -1;
        }

    }

    public void DataDaraw()
    {
        
        if( data == null) return;
        _panel.SetActive(true);
        // pos 0 lights both slot markers, 1 lights only the first and 2 lights only the second.
        _pos[0].enabled = data.pos == 0 || data.pos == 1;
        _pos[1].enabled = data.pos == 0 || data.pos == 2;
        _name.text = data.name;

        _status[0].value1 = data.status[0].power;
        _status[1].value1 = data.status[1].power;
        _status[2].value1 = data.status[2].power;
        _status[3].value1 = data.status[3].power;
        _special.text = data.special;
        // divine -1 means none; any other value indexes STRDIVINE.
        if(data.divine != -1){
            _divine.text = HDDataSetDef.STRDIVINE[data.divine];
        }else
        {
            _divine.text = string.Empty;
        }

        _skill.text = string.Empty;
        // The skill line stays blank unless the attached skill has a name.
        if (data.attach.name != string.Empty )
        {
            _skill.text = DrawSkill(data.attach.name, data.attach.power);
        }
    }


    /// <summary>
    /// When the power is above 0 it is right-aligned in three characters inside brackets; the power
    /// part is then left-aligned to a width of five and followed by two spaces. DrawSkill("X", 7)
    /// gives "X[  7]  ", and with 0 the name is followed by seven spaces.
    /// </summary>
    public string DrawSkill(string s,int vl)
    {
        string power = (vl > 0) ? string.Format("[{0,3}]",vl) : string.Empty ;
        return string.Format("{0}{1,-5}  ", s, power);
    }
    /// <summary>
    /// Blanks every field but leaves the panel visible and data unchanged.
    /// </summary>
    public void ReSet()
    {
        _pos[0].enabled = false;
        _pos[1].enabled = false;
        _name.text = string.Empty;


        _status[0].value1 = 0;
        _status[1].value1 = 0;
        _status[2].value1 = 0;
        _status[3].value1 = 0;
        _special.text = string.Empty;
        _divine.text = string.Empty;
        _skill.text = string.Empty;

    }

}
