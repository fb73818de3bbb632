/*
 * Sets up the dungeon page's top controls: the back button, the coins label, the curtain fade, and
 * a bottom button bar loaded outside this view's hierarchy. Init must run before ShowDungeon or
 * ShowArea, which replay the curtain fade from its start; Exit removes the bottom bar.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonPageUIView : MonoBehaviour
{
	public DungeonPageController controller;
	private TweenAlpha curtainAlpha;
	private UILabel conisLabel;
	public Transform windowAnchor;

	DungeonUIButtonsView buttonsView;

	public void Init(DungeonPageController ctrl){
		controller=ctrl;

		curtainAlpha=UTTools.DeepChildSearch(transform,"CurtainSprite").GetComponent<TweenAlpha>();

		UIButton button=UTTools.DeepChildSearch(transform,"BackButton").GetComponent<UIButton>();
		List<EventDelegate> nullList=new List<EventDelegate>();
		nullList.Add(new EventDelegate(ctrl.ReturnButtonClicked));
		button.onClick=nullList;


		conisLabel=UTTools.DeepChildSearch(transform,"CoinsLabel").GetComponent<UILabel>();

		windowAnchor=transform.parent.FindChild("WindowAnchor");

		// The bottom bar is placed under Anchor_Bottom of the Instance_Views object, so destroying
		// this view does not remove it; Exit does.
		GameObject buttonsGO=ResourceSystem.AddLoadLocalToParent("Dungeon/DownButtons",typeof(GameObject),UTTools.DeepChildSearch(GameObject.Find("Instance_Views").transform,"Anchor_Bottom"));
		
		buttonsView=buttonsGO.GetComponent<DungeonUIButtonsView>();
		buttonsView.Init(ctrl);
	}

	public void ShowDungeon(SDungeonData dungeon){
		curtainAlpha.ResetToBeginning();
		curtainAlpha.Play();
	}
	
	public void ShowArea(SDungeonData dungeon){
		curtainAlpha.ResetToBeginning();
		curtainAlpha.Play();
	}

	public void Exit(){
		if (buttonsView!=null){
			buttonsView.Exit();
		}
	}

	public void Clean(){
		
	}
}
