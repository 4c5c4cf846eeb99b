/*
 * Renders one mission's briefing from a MissionDataSet in a single DrawList pass: stage name, time
 * limit, up to four reward resources, goal, provision, condition texts, a per-difficulty reward
 * list, a thumbnail and a kill summary. The caption, side image, comment and info text are
 * null-checked; the other fields are written without a check. ResetControlComponents and
 * SetControlComponents do nothing here.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using CoreSystem;
using DataSet;

public class MissionInfoHandler : ComponentsBase {
	[SerializeField][SetComponent("caption1")]
	private valueControl captionText = null;//ヘッダーのステージ名
	[SerializeField][SetComponent("limitText")]
	private valueControl limit = null;//limitText
	[SerializeField][SetComponent("resource{0}",4)]
	private valueControl[] resource;//資源
	[SerializeField][SetComponent("goal")]
	private valueControl goal = null;//goal
	[SerializeField][SetComponent("provision")]
	private valueControl provision = null;
	[SerializeField][SetComponent("sideview/Image")]
	private Image sideImage = null;//概要絵
	[SerializeField][SetComponent("sideview/comment")]	//概要テキスト
	private valueControl comment = null;
	[SerializeField][SetComponent("winText")]		//勝利条件
	private valueControl winText = null;
	[SerializeField][SetComponent("loseText")]		//撤退条件
	private valueControl loseText = null;
	[SerializeField][SetComponent("ssText")]		//特別条件
	private valueControl ssText = null;
	[SerializeField][SetComponent("itemText")]		// {報酬資源}
	private valueControl itemText = null;
	[SerializeField][SetComponent("infoText")]
	private valueControl infoText = null;

	void Start(){}

	public override void ResetControlComponents() {
		SetControlComponents();
	}

	public override void SetControlComponents() {
	}

	public void DrawList( DataSet.MissionDataSet d){
		// Difficulty indexes d.reward.special below, so it must lie within that array's range.
		int df = GameDatas.Instance.userData.gameData.difficulty;
		if(captionText!=null){
			captionText.text = d.name;
		}
		// A limit of -1 shows the free-form advanceLimit text, 0 shows the no-deadline label, and
		// any other value n shows the chapter after which the mission ends. A positive moved value
		// is then appended to whichever text was chosen.
		if( d.limit == -1) {
			limit.text = d.advanceLimit;
		} else if(d.limit == 0) {
			limit.text = "期限無し";
		}else{
			limit.text = d.limit+ "章終了";
		}
		if(d.moved>0){limit.text+="/行動値:"+d.moved;}
		for(int i = 0;i<4;i++){
			// Each row is shown only when its own resource is positive.
			if(d.reward.resource[i]>0){
				resource[i].gameObject.SetActive(true);
				resource[i].value1 = d.reward.resource[i];
			} else {
				resource[i].gameObject.SetActive(false);
			}
		}
		goal.value1    = d.goal;
		provision.value1 = d.provision;
		winText.text   = d.winConditions;
		loseText.text  = d.loseConditions;
		ssText.text    = d.spConditions;
		// special is a semicolon-separated list of name;count pairs, and a trailing semicolon is
		// stripped first; e.g. "A;2;B;5;" becomes the lines "Ax2" and "Bx5". The field count must
		// be even for sp[i+1] to exist.
		if(!string.IsNullOrEmpty(d.reward.special[df])){
			string s = string.Empty;
			string val = d.reward.special[df];
			val = (val.EndsWith(";")? val.TrimEnd(';') : val);
			string[] sp = val.Split(';');
			for(int i=0 ; i<sp.Length ; i+=2){
				s += (sp[i] + "x"+ sp[i+1] + "\n");
			}
			itemText.text = s;
		} else {
			itemText.text = string.Empty;
		}
		if(sideImage!=null){
			// The thumbnail is loaded by its image name under the samune_mission folder through
			// BinaryLoad.
			sideImage.sprite = (CoreSystem.BinaryLoad.Load<Sprite>("samune_mission/" + d.image));
		}
		if(comment!=null){
			comment.text = d.comment;
		}
		if(infoText!=null){
			string buf = string.Empty;
			// These counts come from the user's force and division state rather than from d.
			buf += string.Format("　　撃破師団数: {0}\n",_userData.forceData.killing);
			buf += string.Format("復活待機師団数: {0}\n",_userData.Divisions.GetEnemyBackStandby());
			infoText.text = buf;
		}
	}
}
