/*
 * Builds a set of icon buttons by copying one template per button under iconParent, and keys them
 * in a dictionary by a running serial number. Init picks the template type, and must come first.
 * CreateButtons has to run before the methods that look up icons by key, because it is what
 * assigns iconsDic. Those methods then fill a card into a button, toggle its marker, or replace
 * its click handler. Sorting and layout go through the OwnUIGrid component on iconParent.
 */
using UnityEngine;
using System.Collections.Generic;


public class CardBage_template : MonoBehaviour {
	
	public enum IconType{
			CardIcon,
			EquipmentIcon,
			NPCSkill
	}
	/// <summary>
	/// Indexed by (int)currentType, so the element order must follow the declaration order of
	/// IconType.
	/// </summary>
	public GameObject[] iconTp; //0:卡牌图标模版，1:装备图标模版
	public Transform iconParent;
	IconType currentType;
	/// <summary>
	/// Never reset, so keys keep growing across calls: two calls of CreateButtons(3) give keys 0-2
	/// and then 3-5.
	/// </summary>
	int serialNumber=0;//展示图标按此序号排序
	SortedDictionary<int,Transform>iconsDic;
	List<SUserCardData>currentCardList;
		
	//初始化本Teplate 数据
	public void Init(IconType type){
		currentType=type;
	}
	//创建一定数目的图标按钮
	public SortedDictionary<int,Transform> CreateButtons(int count){
		SortedDictionary<int,Transform> returnsdic=new SortedDictionary<int, Transform>();
		for(int i=0;i<count;i++){
			GameObject bt=ResourceSystem.CopyGameObjToParent(iconTp[(int)currentType],iconParent);
			bt.SetActive(true);
			returnsdic.Add(serialNumber++,bt.transform);
		}
		// Replaces the previous dictionary, so only the latest batch can be reached through the
		// id-based methods.
		this.iconsDic=returnsdic;
		return returnsdic;
	}
	
	public void SetContentToIcon(int id,SUserCardData card,bool inPack){
		// Only card icons are filled; for any other type the call does nothing.
		if(currentType!=IconType.CardIcon){
			return; 
		}else{
			if(iconsDic.ContainsKey(id)){
				Transform tr=iconsDic[id];
				GameObject go=tr.gameObject;
				tr.FindChild("Used").gameObject.SetActive(inPack);
				// Each call creates a new icon under the button, so calling twice for the same id
				// adds a second icon.
				var gotr=ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104,14,tr);
				// The icon's collider is turned off so that the icon itself does not take the
				// clicks.
				gotr.collider.enabled=false;
				var ctrlL=gotr.GetComponent<ItemIconViewLogic>();
				ctrlL.installUserCard(card);
			}
		}
	}
	/// <summary>
	/// Toggles only the "Used" marker and leaves the icon that is already installed in place.
	/// </summary>
	public void UpdateContentToIcon(int id,bool inPack){
		if(currentType!=IconType.CardIcon){
			return; 
		}else{
			if(iconsDic.ContainsKey(id)){
				Transform tr=iconsDic[id];
				tr.FindChild("Used").gameObject.SetActive(inPack);
				
			}
		}
	}
	public void SetIconClickEvent(int id,CallBack callback){
		if(iconsDic.ContainsKey(id)){
			Transform tr=iconsDic[id];
			
			UIButton button=tr.GetComponent<UIButton>();
			if(button!=null){
				// Replaces every existing click handler with a single one; a null callback leaves
				// the button doing nothing when clicked.
				button.onClick=new List<EventDelegate>(){  
					new EventDelegate (delegate(){  
						if(callback!=null)callback();
					})
				};
			}
		}
	}
	public void SetSortMode(SCompare sortMode){
		OwnUIGrid grid=iconParent.GetComponent<OwnUIGrid>();
		grid.compareMode=sortMode;
	}
	
	/// <summary>
	/// Returns null when no buttons exist.
	/// </summary>
	public Transform GetFirstGridTransform(){
		//找到第一个位置,定位左上角
		Transform firstTrans=null;
		// Goes through the buttons in key order. A candidate replaces the current pick if its x is
		// smaller, or, failing that, if its y is larger.
		foreach (Transform temp in iconsDic.Values) {
			if(firstTrans==null){ 
				firstTrans=temp;
				continue;
			}
			
			if(temp.localPosition.x<firstTrans.localPosition.x){
				firstTrans=temp;
				continue;
			}
			if(temp.localPosition.y>firstTrans.localPosition.y){
				firstTrans=temp;
				continue;
			}
			
		}
		return firstTrans;
	}
	
	public void Reposition(){
		OwnUIGrid grid=iconParent.GetComponent<OwnUIGrid>();
		grid.Reposition();
	}
}
