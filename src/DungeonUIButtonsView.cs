/*
 * Bottom button bar for the dungeon page. Init places it 165 units above its anchor and wires the
 * Reward and Reset buttons to the controller's shop and reset actions, and Exit destroys the bar.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonUIButtonsView : MonoBehaviour
{

	public void Init(DungeonPageController ctrl){
		transform.localPosition=new Vector3(0.0f,165.0f,0.0f);

		List<EventDelegate> nullList=new List<EventDelegate>();

		UIButton button=UTTools.DeepChildSearch(transform,"Reward").GetComponent<UIButton>();
		nullList=new List<EventDelegate>();
		nullList.Add(new EventDelegate(ctrl.OpenShop));
		button.onClick=nullList;

		button=UTTools.DeepChildSearch(transform,"Reset").GetComponent<UIButton>();
		nullList=new List<EventDelegate>();
		nullList.Add(new EventDelegate(ctrl.ResetDungeon));
		button.onClick=nullList;

	}

	public void Exit(){
		if (gameObject!=null){
			GameObject.Destroy(gameObject);
		}
	}
}
