/*
 * Shows one item's details in a panel, or hides the panel when given null. DrawData fills every
 * field and keeps the item so OnCallUpdareDraw can redraw it. InfomationDrawData takes an untyped
 * object, casts it and passes it on.
 */
using UnityEngine;
using CoreSystem;
using DataSet;

public class EquiplistInfoHandler : ComponentsBase, ICallUpdareDraw{
	private ItemDataSet _datas;
	[SerializeField][SetComponent("panel/name")]
	private valueControl _name;
	[SerializeField][SetComponent("panel/comment")]
	private valueControl _comment;
	[SerializeField][SetComponent("panel/sta2/special")]
	private valueControl _special;
	[SerializeField][SetComponent("panel/sta2/divine")]
	private valueControl _divine;
	[SerializeField][SetComponent("panel/sta2/type")]
	private valueControl _type;
	[SerializeField][SetComponent("panel/sta2/rare")]
	private valueControl _rare;
	[SerializeField][SetComponent("panel/sta2/res")]
	private valueControl _res;
	[SerializeField][SetComponent("panel/sta/pow")]
	private valueControl _pow;
	[SerializeField][SetComponent("panel/sta/def")]
	private valueControl _def;
	[SerializeField][SetComponent("panel/sta/spd")]
	private valueControl _spd;
	[SerializeField][SetComponent("panel/sta/wis")]
	private valueControl _wis;
	[SerializeField][SetComponent("panel/skills")]
	private valueControl _skill;
	[SerializeField][SetComponent("panel")]
	private GameObject _panel;

	private void Start(){
	}

	private void Update(){
	}

	public void OnCallUpdareDraw(){
		DrawData(_datas);
	}

	public void DrawData(ItemDataSet u){
		if(u == null){
			_datas = null;
			_panel.SetActive(false);
			return;
		}
		_panel.SetActive(true);
		_datas = u;
		_name.text = u.name;
		_name.SetImage(_datas.image[0]);
		_comment.Set(u.comment);
		_type.text = u.equipType.name;
		_type.SetImage(ExValue.itemImage[u.equipType.id]);
		_rare.Set(u.rare);
		_pow.value1 = u.status[0].power;
		_def.value1 = u.status[1].power;
		_spd.value1 = u.status[2].power;
		_wis.value1 = u.status[3].power;

		// Rarity decides the resource line first: above 2 it names resourceType[rare - 1], so
		// rarity 3 shows entry 2.
		if(_userData.resourceType != null && u.rare > 2){
			_res.text = _userData.resourceType[u.rare - 1].name;
			_res.SetActive(true);
		}else{
			_res.SetActive(false);
		}

		// A material cost replaces that text with the material's name, cost[1] times
		// EquipmentControl.CountPer, and the owned count, where a negative count shows as 0.
		if(u.cost[0] != -1){
			var s1 = _userData.itemDatas[u.cost[0]];
			_res.text = string.Format(
				"{0} {1}/{2}",
				(s1.name),
				(u.cost[1] * EquipmentControl.CountPer),
				(s1.max < 0 ? 0 : s1.max)
			);
		}
		// Runs after the rarity branch, so the line is visible when a material cost exists,
		// whatever the rarity; otherwise the rarity branch decides.
		if(u.cost[0] != -1) _res.SetActive(true);

		// The text is rebuilt from empty on each draw, and an attach slot with a null id adds no
		// line.
		_skill.text = string.Empty;
		for(int i = 0; i < 2; i++){
			var skill = _datas.attach[i];
			if(skill.id != null){
				_skill.text += UnitInfoHandler.GetDrawSkill(skill, 4) + "\n";
			}
		}
	}

	public void InfomationDrawData(object u){
		DrawData((ItemDataSet)u);
	}
}
