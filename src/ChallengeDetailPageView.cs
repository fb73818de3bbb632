/*
 * Shows the sections of one challenge type. Init must run first: it caches the child widgets and
 * binds the back button. RefreshWithData then clears the grid and starts a countdown that reads
 * remainTime from the type data. For each section it copies a template and sets the card back,
 * number, minimum level, rewards and NPC head. Sections above the player's level are grayed out
 * and locked, and every other section calls the given callback with its own GameObject when
 * clicked.
 */
using UnityEngine;
using System.Collections.Generic;


public class ChallengeDetailPageView : MonoBehaviour {

	
	/// <summary>
	/// These fields are set by Init and used by RefreshWithData, so Init must be called first.
	/// </summary>
	Transform gridT;
	GameObject sectionCopyOrigin;
	UILabel countValue;
	UILabel timeValue;
	GameObject timeLabel;

	AtlasLib atlasLib;
	ChallengeDetailPageController controller;//会自动向上传递消息
	
	// Use this for initialization
	public void Init (ChallengeDetailPageController ctrl) {
		this.controller=ctrl;
		gridT=UTTools.DeepChildSearch(transform,"Grid");
		sectionCopyOrigin=UTTools.DeepChildSearch(transform,"SectionCopyOrigin").gameObject;
		countValue=UTTools.DeepChildSearch(transform,"CountValue").GetComponent<UILabel>();
		timeValue=UTTools.DeepChildSearch(transform,"TimeValue").GetComponent<UILabel>();
		timeLabel=UTTools.DeepChildSearch(transform,"TimeLabel").gameObject;
		atlasLib=UTTools.DeepChildSearch(transform,"AtlasLib").GetComponent<AtlasLib>();
		//绑定参数控件
		UIButton button=UTTools.DeepChildSearch(transform,"BackButton").GetComponent<UIButton>();
		button.onClick=new List<EventDelegate>(){
			new EventDelegate(ctrl.BackButtonClicked)
		};
	}
	public void RefreshWithData(SChallengeTypeData typeData,SChallengeTypeDefaultData defaultData,int times,CallBackWithObj onClickCallback){
		Clean();
		//倒计时
		int beginTime=typeData.remainTime;
		// On each tick the countdown reads typeData.remainTime, which is written elsewhere, and
		// ignores the time argument. The label is hidden once the value reaches 0.
		new TimeTask(timeLabel,delegate (int time) {
			timeValue.text=TimeFormat(typeData.remainTime);
			if(typeData.remainTime>0){
				timeLabel.SetActive(true);
			}else{
				timeLabel.SetActive(false);
			}
		});
		countValue.text=times.ToString();

		int typeID=typeData.typeID;
		var sectionList=defaultData.sectionList;
		for(int i=0,imax=sectionList.Count;i<imax;i++){
			var sData=sectionList[i];
			GameObject sectionGO=ResourceSystem.CopyGameObjToParent(sectionCopyOrigin,gridT);
			sectionGO.SetActive(true);
			// For example, challengeID 12 and npcID 305 give "section_0012_305".
			sectionGO.name="section_"+sData.challengeID.ToString().PadLeft(4,'0')+"_"+sData.npcID;
			//卡背
			var card=sectionGO.GetComponent<UISprite>();
			// The atlas is picked by typeID, so AtlasLib needs an entry at that index. For typeID
			// 2, the third section uses the sprite "2_3".
			card.atlas=atlasLib.atlas[typeID];
			card.spriteName=typeID+"_"+(i+1);
			//数字
			var number=sectionGO.transform.FindChild("NumberLabel").GetComponent<UISprite>();
			number.spriteName="num"+(i+1);
			//等级
			var level=sectionGO.transform.FindChild("LevelLabel/LevelValue").GetComponent<UILabel>();
			level.text=sData.minLevel.ToString();
			///奖励
			var grid=UTTools.DeepChildSearch(sectionGO.transform,"Grid");
			var rewardCount=sData.rewardList.Count;
			for(int j=0;j<rewardCount;j++){
				var rewardData=sData.rewardList[j];
				GameObject rewardGO=RewardIconCreateLogic.CreateRewardIcon(rewardData,ItemIconViewLogic.IconSize.size76,10,grid);
				// Reward icons do not take clicks, so clicks go to the section button.
				rewardGO.collider.enabled=false;
			}
			var uigrid=grid.GetComponent<UIGrid>();
			uigrid.Reposition();
			// Shifts the reward row left by its width. With 3 rewards and a cellWidth of 80, x
			// becomes 310-240=70.
			grid.localPosition=new Vector3(310-rewardCount*uigrid.cellWidth,-17,0);
			//动态加载npc头像
			Transform tr=sectionGO.transform.Find("SectionIcon");
			int avatar=DefaultDataManager.Instance.GetDefaultNPCData(sData.npcID).avatar;
			tr.GetComponent<UISprite>().atlas=DefaultDataManager.Instance.GetDynamicAtlas("NPCHeadIcon",avatar.ToString());
			tr.GetComponent<UISprite>().spriteName=avatar.ToString();
			
			//绑定点击事件
			var button=sectionGO.GetComponent<UIButton>();
			//等级太高，不给进去
			if(sData.minLevel>PlayerController.GetInstance().GetSplayer().GetUserLevel()){
				sectionGO.transform.FindChild("GrayCurtain").gameObject.SetActive(true);
				card.atlas=atlasLib.atlas[0];
				card.spriteName="gray"+(i+1);
				
				var lockSprite=sectionGO.transform.FindChild("LockSprite");
				lockSprite.gameObject.SetActive(true);
				lockSprite.FindChild("Label").GetComponent<UILabel>().text=string.Format(ConfigStrings.LEVEL_UNLOCK,sData.minLevel);
			}else{
				button.onClick=new List<EventDelegate>(){
					new EventDelegate(delegate() {
						onClickCallback(sectionGO);//onClick通过SendMessage传播，没法发消息给上层Controller，只能通过回调
					})
				};
			}
		}
		//更新列表
		UIGrid gridC=gridT.GetComponent<UIGrid>();
		// Asks the grid to lay out the new sections on its next update, not immediately.
		gridC.repositionNow=true;
	}
	
	void Clean(){
		// Removes the section copies from the previous refresh so that they do not pile up.
		UTTools.CleanChildren(gridT);

	}
	/// <summary>
	/// Formats seconds as minutes and two-digit seconds, so 125 gives "2:05". Minutes are not
	/// padded.
	/// </summary>
	string TimeFormat(int t){
		return t/60+":"+(t%60).ToString().PadLeft(2,'0');
	}
}
