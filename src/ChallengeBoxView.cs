/*
 * Fills a challenge-type popup with its name, open time and description. It then creates one
 * reward icon per reward entry in a child grid and lays that grid out. Clicking the "Black" button
 * destroys the whole popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeBoxView : MonoBehaviour {

	public void Init(SChallengeTypeDefaultData defaultData){
		transform.FindChild("Scaleable/TitleLabel").GetComponent<UILabel>().text=defaultData.name;
		transform.FindChild("Scaleable/OpenTimeLabel").GetComponent<UILabel>().text=defaultData.opentime;
		transform.FindChild("Scaleable/DescLabel").GetComponent<UILabel>().text=defaultData.desc;
		var gridT=UTTools.DeepChildSearch(transform,"Grid");
		var rewardList=defaultData.rewardList;
		for(int i=0,imax=rewardList.Count;i<imax;i++){
			var data=rewardList[i];
			GameObject rewardGO=RewardIconCreateLogic.CreateRewardIcon(data,ItemIconViewLogic.IconSize.size76,20,gridT);
			// Gives the icons the names reward_0, reward_1 and so on, in list order.
			rewardGO.name="reward_"+i;
		}
		// Runs once after all icons exist, so the grid lays them out together.
		gridT.GetComponent<UIGrid>().Reposition();
		
		
		// Destroys this view's own GameObject, so nothing may use the view after that click.
		var button=transform.FindChild("Black").GetComponent<UIButton>();
		button.onClick=new List<EventDelegate>(){
			new EventDelegate(delegate() {
				Destroy(gameObject);
			})
		};
	}
}
