/*
 * Lists the challenge types as copies of a template. There is one copy per entry in
 * challengeData.typeDic, and each copy takes its sprites from typeID and its open time from
 * defaultData. For types with a positive cd, a timer on timerObject keeps writing
 * typeData.remainTime, which other views can then read. Closed types get a gray overlay, and every
 * type's click is passed to controller.OnTypeButtonClicked. Init must run before RefreshWithData.
 */
using UnityEngine;
using System.Collections.Generic;


public class ChallengeTopPageView : MonoBehaviour {
	GameObject typeCopyOrigin;
	Transform gridT;
	UILabel countValue;
	ChallengePageController controller;//会自动向上传递消息

	// Use this for initialization
	public void Init (ChallengePageController ctrl) {
		this.controller=ctrl;
		gridT=UTTools.DeepChildSearch(transform,"Grid");
		typeCopyOrigin=UTTools.DeepChildSearch(transform,"TypeCopyOrigin").gameObject;
		countValue=UTTools.DeepChildSearch(transform,"CountValue").GetComponent<UILabel>();
		//绑定参数控件
		UIButton button=UTTools.DeepChildSearch(transform,"BackButton").GetComponent<UIButton>();
		button.onClick=new List<EventDelegate>(){
			new EventDelegate(ctrl.BackButtonClicked)
		};
	}
	public void RefreshWithData(SChallengeData challengeData,SChallengeDefaultData defaultData,GameObject timerObject){
		Clean();

		Debug.Log(challengeData);
		Debug.Log(defaultData);
		countValue.text=challengeData.count.ToString();
		var typeDic=challengeData.typeDic;
		foreach(int typeID in typeDic.Keys){//需要typeData以便后面刷新时间
			var typeData=typeDic[typeID];
			GameObject newGO=ResourceSystem.CopyGameObjToParent(typeCopyOrigin,gridT);
			newGO.name="type_"+typeID;

			// Every typeID in challengeData must also exist in defaultData.typeDic, or this lookup
			// throws.
			var typedefaultData=defaultData.typeDic[typeID];
			var t=newGO.transform;
			t.GetComponent<UISprite>().spriteName="grid"+typeID;
			//开放时间
			t.FindChild("OpenTime").GetComponent<UILabel>().text=typedefaultData.opentime; 
			//类型名
			t.FindChild("TypeName").GetComponent<UISprite>().spriteName="title"+typeID;

			//倒计时
			if(typeData.cd>0){
				// Sets remainTime to cd minus the tick's time value, with a floor of 0. For
				// example, cd 300 and time 120 give 180.
				new TimeTask(timerObject,delegate (int time) {
					typeData.remainTime=typeData.cd-time;
					if(typeData.remainTime<0){
						typeData.remainTime=0;
					}
				});
			}

			//绑定点击事件
			var button=newGO.GetComponent<UIButton>();
			button.onClick=new List<EventDelegate>(){
				new EventDelegate(delegate() {
					controller.OnTypeButtonClicked(newGO);//onClick通过SendMessage传播，没法发消息给上层Controller，只能通过回调
				})
			};
			//刷新开放状况//////////////////////////////////////////////////////
			if(typeData.isOpen==0){
				var grayCurtain=t.FindChild("Gray");
				grayCurtain.gameObject.SetActive(true);
				grayCurtain.GetComponent<UISprite>().spriteName="gray"+typeID;

			}
		}
		//更新列表
		UIGrid grid=gridT.GetComponent<UIGrid>();
		// Lays out the new type buttons on the grid's next update.
		grid.repositionNow=true;
	}

	void Clean(){
		UTTools.CleanChildren(gridT);
	}
}
