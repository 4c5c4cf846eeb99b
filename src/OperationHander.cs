/*
 * Edits one division's tactic setting through three side selectors, six unit icons, a five-slot
 * tactic list and a description line. selectUnitView is the unit being browsed, while selectUnit
 * and selectList record the chosen unit and tactic slot. SetInit derives these from the division,
 * the handlers change them and redraw, and SetupData writes them back.
 */
using CoreSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

public class OperationHander : ComponentsBase {
	[SerializeField]
	private DataSet.DivisionData _data = null;
	// ターゲット選択
	[SerializeField][SetComponent("SideTartget")]
	private SideSelectorButton	_SideTartget = null;
	// ターンまたぎ (永続)
	[SerializeField][SetComponent("SideCycle")]
	private SideSelectorButton	_SideCycle   = null;
	// 切り替え
	[SerializeField][SetComponent("SideTiming")]
	private SideSelectorButton	_SideTiming  = null;

	[SerializeField][SetComponent("setskill")]
	private valueControl _setskill     = null;

	[SerializeField][SetComponent("unitList/icon{0}",6)]
	private GameObject[] _icon;
	[SerializeField][SetComponent("unitList/icon{0}/Checkmark",6)]		//▽マーク
	private GameObject[] _iconLock;
	[SerializeField][SetComponent("skillList/Toggle{0}",5)]
	private GameObject[] _Item;

	[SerializeField][SetComponent("infoList")]
	private valueControl _infoSkill     = null;

	private int selectUnitView           = 0;
	private int selectUnit           = 0;
	private int selectInfo           = 0;
	/// <summary>
	/// A value of -1 means no slot is chosen; SetupData treats -1 here or in selectUnit as clearing
	/// the tactic.
	/// </summary>
	private int selectList           = -1;
	public int SideTartget {get {	return _SideTartget.select;}}
	public int SideCycle   {get {	return _SideCycle.select;}	  }
	public int SideTiming  {get {	return _SideTiming.select;}	  }
	void Start() {
	}

	void Update() {
	}
	public void SetInit(DataSet.DivisionData	dv) {
		if(dv!=null){
			_data = dv;
		}
		// With a tactic already set, browsing and selection start at its user and that unit's
		// stored slot. Otherwise selectUnit moves to the first non-null unit while the view stays
		// on unit 0.
		if(_data.tactics.name!=string.Empty){	//戦術データがあったら
			selectUnit       = _data.tactics.user;
			selectUnitView = _data.tactics.user;
			selectList = _data.unit[selectUnit].tacticsIndex;
		}else{
			selectUnit = 0;
			selectUnitView = 0;
			for(int i=0;i<6;i++){
				if(_data.unit[i]!=null){
					selectUnit = i;
					break;
				}
			}
			selectList = -1;
		}
	}
	public void SetDraw() {
		SetDraw(_data);
	}
	public void SetDraw(DataSet.DivisionData	dv) {
		if(dv!=null){
			_data = dv;
		}
		_SideTartget.SetSelect(_data.target);
		_SideCycle.SetSelect(_data.tactics.permanency);
		_SideTiming.SetSelect(_data.tactics.timing);			//0=行動時,1=防御時,2=攻撃時

		for (int i = 0; i < 6; i++) {
			valueControl buf = _icon[i].GetComponent<valueControl>();
			coreButtonExpander c = _icon[i].GetComponent<coreButtonExpander>();
			// A divs value of -1 marks an empty slot: its button index becomes -1, and the button
			// and image are disabled. Units at 0 hp are shown grey.
			if (_data.divs[i] != -1) {
				c.buttonIndex = i;
				buf.SetImage("ics", _data.unit[i].image1[4]);
				buf.targetImage.color = (_data.unit[i].hp.now>0 ? Color.white : Color.gray);
			} else {
				c.buttonIndex = -1;
			}
			_icon[i].GetComponent<Button>().interactable = !(_data.divs[i] == -1);
			buf.enableImage(!(_data.divs[i] == -1));
			_iconLock[i].SetActive(selectUnitView==i);
		}

		//戦術生成画面の戦術リストの表示
		for (int i = 0; i < 5; i++) {
			_Item[i].GetComponent<valueControl>().text = string.Empty;
			_Item[i].GetComponent<coreToggleExpander>().buttonIndex = -1;
			_Item[i].GetComponent<Toggle>().isOn = false;
		}
		DataSet. UnitData u;
		u = selectUnitView!=-1 ? _data.unit[selectUnitView] : null;

		if(u != null){
			string[] ts = u.GetSkillAllTactics().ToArray();
			List<string>  buf = new List<string>();
			// ts is read as five triples; a skill is listed only when its middle entry is
			// non-empty, and the texts fill the toggles in order.
			for(int i=0;i<15;i+=3){
				if(ts[i+1]!=string.Empty){
					buf.Add(UnitInfoHandler.GetDrawSkillTactics(ts[i],ts[i+1],ts[i+2]));
					}
				}
			for (int i = 0; i < 5; i++) {
				valueControl val = _Item[i].GetComponent<valueControl>();
				coreToggleExpander crt = _Item[i].GetComponent<coreToggleExpander>();
				crt.buttonIndex = -1;
				if (i < buf.Count) {
					crt.buttonIndex = i;
					val.text = buf[i];
					if(selectUnitView==selectUnit && selectList == i){
						_Item[i].GetComponent<Toggle>().isOn = true;
					}
				}
			}
		}
		if(_data.tactics.name!=string.Empty){
			DataSet.TacticsDataSet t = GameDatas.Instance.userData.tacticsDatas.Find(a=>a.id==_data.tactics.id);
			// cost/100 gives the level shown, e.g. cost 350 appears as Lv.3, left-aligned in three
			// characters.
			_setskill.text = string.Format("Lv.{0,-3} {1}", t.cost/100, t.name);
			_setskill.SetImage("ics", _data.unit[_data.tactics.user].image1[4]);
		}else{
			_setskill.text = string.Empty;
		}
		_setskill.enableImage(_data.tactics.name!=string.Empty);
	}
	public void OnUnitR() {
		// Scans the next six slots cyclically; e.g. from 4 it checks 5,0,1,2,3,4 and stops at the
		// first occupied one.
		for(int i=selectUnitView + 1;i <= selectUnitView + 6;i++){
			if(_data.divs[i%6]!=-1){
				selectUnitView = i%6;
				break;
				}
			}
		OnViewInfo(selectInfo);
		SetDraw();
	}
	public void OnUnitL() {
		// i starts at selectUnitView+5, so from 1 it checks 0,5,4,3,2,1 through i%6.
		for(int i = selectUnitView+5;i >= selectUnitView;i--){
			if(_data.divs[i%6]!=-1){
				selectUnitView = i%6;
				break;
				}
			}	
		OnViewInfo(selectInfo);
		SetDraw();
	}

	public void OnViewInfo(coreButtonEventData ev) {
		selectInfo = ev.buttonIndex;
		OnViewInfo(selectInfo);
	}

	public void OnViewInfo(int ev) {
		_infoSkill.text = string.Empty;
		if(ev == -1) {
			return;
		}
		if(selectUnitView == -1 || _data.unit[selectUnitView] == null){
			return;
		}
		string val = _data.unit[selectUnitView].tactics[ev].id;
		if(!string.IsNullOrEmpty(val)){
			DataSet.TacticsDataSet t = GameDatas.Instance.userData.tacticsDatas.Find(a=>a.id==val);
			string buf = "Lv." + (t.cost/100) +" "+t.name+";"+t.comment;
			_infoSkill.text = buf;
		}
	}

	public void SetUnitList(coreButtonEventData ev) {
		selectUnitView = ev.buttonIndex;
		OnViewInfo(selectInfo);
		SetDraw();
	}
	public void SetSkillList(coreButtonEventData ev) {
		if(ev.buttonIndex!=-1){
			selectList = ev.buttonIndex;
			// A toggle turned on makes the browsed unit the tactic user; a toggle turned off sets
			// selectUnit to -1, which clears the tactic.
			if(_Item[ev.buttonIndex].GetComponent<Toggle>().isOn){
				selectUnit = selectUnitView;
			}else{
				selectUnit = -1;
			}
		}
		SetupData();
		SetDraw();
	}

	public void SetupData() {
		_data.target = _SideTartget.select;
		// Any cycle selection above 0 makes the tactic persist across turns.
		_data.tactics.permanency = _SideCycle.select > 0;
		_data.tactics.timing     = _SideTiming.select;
		// A chosen slot is applied only if its tactic id is non-empty and found in tacticsDatas.
		// Otherwise the tactic stays unchanged.
		if(selectUnit != -1 && selectList !=-1){
			DataSet.TacticsData td = _data.unit[selectUnit].tactics[selectList];
			if(!string.IsNullOrEmpty(td.id)){
				int ix = GameDatas.Instance.userData.tacticsDatas.FindIndex(a=>a.id == td.id);
				if(ix>-1){
					_data.SetTacticsData(selectUnit,
						ix,
						(HDDataSetDef.ENUMTACTICSDATASETTIMING)_data.tactics.timing,
						_data.tactics.permanency,
						_data);
					_data.unit[selectUnit].tacticsIndex =  selectList;
				}
			}
		}else{
			if(_data.tactics.user>HDDataSetDef.NONINDEX){
				_data.ClearTacticsData();
			}
			_data.tactics.index = -1;
			_data.tactics.ReetUnitTacticalData();
		}
	}
}
