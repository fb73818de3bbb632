/*
 * Fills a scrollable grid with skill entries cloned from a template child, lets the player pick
 * one usable skill, and hands that pick back when the back button is pressed. RefreshWithData
 * calls Init itself, places usable skills (level above 0) before unusable ones, and fills each
 * entry's icon, name, description and chip progress. It also records each entry's selection frame
 * by npcSkillid. Clicking a usable entry updates the selected fields and calls SelectSkill, which
 * keeps at most one frame visible. The back button passes the current selection to the callback
 * and destroys the window.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamSkillWindowView : MonoBehaviour
{
	Transform gridT;
	GameObject skillCopyOrigin;
	Dictionary<int, SDefaultNPCSkillData> defaultSkillDic;
	GameObject currentSelectedIcon;
	Dictionary<int, GameObject> selectIconDic;
	int selectedNPCSkillID;
	SUserNPCSkillData selectedNPCSkill;

	public void Init ()
	{
		gridT = UTTools.DeepChildSearch (this.transform, "Grid");
		skillCopyOrigin = UTTools.DeepChildSearch (this.transform, "SkillCopyOrigin").gameObject;
		defaultSkillDic = DefaultDataManager.Instance.GetAllDefaultNPCSkill ();
	}

	public void RefreshWithData (SUserNPCSkillData currentSkill,
	                             List<SUserNPCSkillData> skillList,
	                             CallBackWithObj onSelectNewSkill)
	{
		this.Init ();
		selectIconDic = new Dictionary<int, GameObject> ();
		// 对skillList的List进行操作
		List<SUserNPCSkillData> tmpList1 = new List<SUserNPCSkillData> ();
		List<SUserNPCSkillData> tmpList2 = new List<SUserNPCSkillData> ();
		foreach (var skill in skillList) {
			if (skill.level > 0) {
				tmpList1.Add (skill);
			} else {
				tmpList2.Add (skill);
			}
		}
		// Two passes keep the input order within each group: skills with level above 0 come first,
		// and the rest are appended after them.
		tmpList1.AddRange (tmpList2);

		int listCount = tmpList1.Count;
		for (int i = 0; i < listCount; i++) {
			SUserNPCSkillData skill = tmpList1 [i];
			GameObject skillIconItem = ResourceSystem.CopyGameObjToParent (skillCopyOrigin, gridT);	// skillList中有《用户》-主角技能的id npcSkillid
			skillIconItem.SetActive (true);
			// The index is padded to three digits, so entry 7 for a skill with id 42 is named
			// Skill_007_42.
			skillIconItem.name = "Skill_" + i.ToString ().PadLeft (3, '0') + "_" + skill.userNPCSkillid;

			Transform tmpT = skillIconItem.transform;
			Transform iconT = UTTools.DeepChildSearch (tmpT, "SkillIcon");
			GameObject iconItem = ItemIconViewLogic.createIcon (ItemIconViewLogic.IconSize.size104, 1, iconT);
			ItemIconViewLogic iconVL = iconItem.GetComponent<ItemIconViewLogic> ();
			iconVL.installNpcSkill (skill);

			SDefaultNPCSkillData csNSD = DefaultDataManager.Instance.GetDefaultNPCSkill (skill.npcSkillid);
			// 文字整理
			UILabel skillName = UTTools.DeepChildSearch (tmpT, "SkillName").GetComponent<UILabel> ();
			skillName.text = csNSD.npcSkillName;
			UILabel skillDesc = UTTools.DeepChildSearch (tmpT, "SkillDesc").GetComponent<UILabel> ();
			skillDesc.text = csNSD.desc;

			// 进度条雪花
			UILabel countLabel = UTTools.DeepChildSearch (tmpT, "CountLabel").GetComponent<UILabel> ();
			countLabel.text = skill.chipNum.ToString ();
			UILabel maxCountLabel = UTTools.DeepChildSearch (tmpT, "MaxCountLabel").GetComponent<UILabel> ();
			maxCountLabel.text = "/" + skill.needCount;
			UISlider chipProgress = UTTools.DeepChildSearch (tmpT, "ChipProgress").GetComponent<UISlider> ();
			// This is float division, so a needCount of 0 gives Infinity or NaN instead of
			// throwing.
			chipProgress.value = (float)((float)skill.chipNum / (float)skill.needCount);

			// 选择框
			Transform selectTransform = UTTools.DeepChildSearch (tmpT, "Selected");
			// Add throws ArgumentException if two skills in the list share an npcSkillid.
			selectIconDic.Add (skill.npcSkillid, selectTransform.gameObject);
			// The match here uses userNPCSkillid, while the frame lookup uses npcSkillid. The
			// selection fields are not reset on each refresh, so when currentSkill is null an
			// earlier pick remains selected.
			if (currentSkill != null && skill.userNPCSkillid == currentSkill.userNPCSkillid) {
				selectTransform.gameObject.SetActive (true);
				this.selectedNPCSkillID = currentSkill.userNPCSkillid;	// 项目中的主角技能的专属id
				this.selectedNPCSkill = currentSkill;
				currentSelectedIcon = selectTransform.gameObject;
			} else {
				selectTransform.gameObject.SetActive (false);
			}

			// 点击时发生的事件
			if (skill.level > 0) {
				UIButton skillIconButton = skillIconItem.GetComponent<UIButton> ();
				List<EventDelegate> delegateList0 = new List<EventDelegate> ();
				// Because skill is declared inside the loop, each delegate captures its own entry.
				delegateList0.Add (new EventDelegate (delegate() {
					// 选择技能，上一个技能反选；等到返回上一界面时，记录选择的技能显示
					this.selectedNPCSkillID = skill.userNPCSkillid;
					this.selectedNPCSkill = skill;
					this.SelectSkill (skill.npcSkillid);
				}));
				skillIconButton.onClick = delegateList0;
			} else {	// 该技能无法使用
				// Unusable skills get no click handler; instead, every widget under the entry is
				// tinted gray.
				UIWidget[] grayList = skillIconItem.GetComponentsInChildren<UIWidget> ();
				int grayLength = grayList.Length;
				for (int j = 0; j < grayLength; j++) {
					grayList [j].color = Color.gray;
				}
			}
		}
		
		UIGrid gridGrid = gridT.GetComponent<UIGrid> ();
		// Reposition lays out the newly added children, and ResetPosition then returns the scroll
		// view to its start.
		gridGrid.Reposition ();
		
		UIScrollView gridGridScrollView = gridT.parent.GetComponent<UIScrollView> ();
		gridGridScrollView.ResetPosition ();

		UIButton backButton = UTTools.DeepChildSearch (this.transform, "BackButton").GetComponent<UIButton> ();
		
		List<EventDelegate> delegateList = new List<EventDelegate> ();
		delegateList.Add (new EventDelegate (delegate() {
			
			// 保存选择的技能
			CallBackWithObj onSelectNewSkillCall = onSelectNewSkill;
			if (onSelectNewSkillCall != null) {
				onSelectNewSkillCall (this.selectedNPCSkill);
			}

			if (this.gameObject != null) {
				GameObject.Destroy (this.gameObject);
			}
	
		}));
		backButton.onClick = delegateList;
		
	}

	void SelectSkill (int skillID)
	{
		GameObject fontEffect = selectIconDic [skillID];
		if (currentSelectedIcon != null) {
			currentSelectedIcon.SetActive (false);
		}
		fontEffect.SetActive (true);
		currentSelectedIcon = fontEffect;

	}
}
