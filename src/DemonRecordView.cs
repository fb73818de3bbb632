/*
 * Builds an expandable list of player rows for one demon record. Players are shown in batches, and
 * each row can open a card-pack panel beneath it. InitSelf stores the record, resets the per-row
 * bookkeeping and shows the first batch through MoreButtonClicked, so it must run before any other
 * call. ExpandMore creates rows from playerOrigin and places them on a grid whose y offset also
 * counts every open card pack. ShowCardGroup and CloseCardGroup move the rows below a toggled row,
 * the more button and the bottom background by one pack height. Close collapses and destroys the
 * whole view.
 */
using UnityEngine;
using System.Collections.Generic;

public class DemonRecordView : MonoBehaviour
{
	public GameObject playerOrigin;
	public UITable table;
	/// <summary>
	/// A row's vertical pitch is gridHeight plus border, so with the defaults each row sits 110
	/// units below the previous one.
	/// </summary>
	public int gridHeight=100;
	/// <summary>
	/// Extra vertical space that each open card pack pushes the later rows down by.
	/// </summary>
	public int cardpackGridHeight=200;
	public int moreButtonHeight=70;

	public int border=10;
	
	private DemonData record;
	
	private GameObject arrowObject;

	/// <summary>
	/// Open card packs keyed by the row's CardPackAnchor transform; whether a key is present
	/// decides if the pack button opens or closes.
	/// </summary>
	private Dictionary<Transform,PlayerCardPackTemplate> cardpackDic;
	/// <summary>
	/// Every created row, used to find the rows lying below a row whose pack opens or closes.
	/// </summary>
	private List<Transform> transList;
	/// <summary>
	/// Number of open packs, added into each new row's target y so that rows appended later land
	/// below all open packs.
	/// </summary>
	private int cardpackCount;
	
	/// <summary>
	/// Running row counter used to build zero-padded object names; the fifth row is named
	/// 000000004_Player_ followed by the user ID.
	/// </summary>
	private int totalCount=0;

	public int userDemonID;
	private List<GameObject> expandGOList=new List<GameObject>();
	
	/// <summary>
	/// How many players are already shown; the next batch starts at this index into players.
	/// </summary>
	private int currentCount=0;

	private List<DemonPlayerData> players;
	
	public GameObject BottomBG;
	public GameObject moreButtonGO;

	public DemonPageController controller;

	public void InitSelf(DemonData data,DemonPageController ctrl,Transform parent){

		record=data;
		controller=ctrl;
		
		userDemonID=data.userdemonid;
		players=data.demonPlayers;

		cardpackDic=new Dictionary<Transform, PlayerCardPackTemplate>();
		transList=new List<Transform>();

		// The arrow is searched on the grandparent of the given parent; when it is not found,
		// arrowObject stays unset.
		Transform arrow=parent.parent.FindChild("Arrow");
		if (arrow!=null){
			arrowObject=arrow.gameObject;
		}
		
		// Shows the first batch of three players as soon as the view is set up.
		MoreButtonClicked();
	}

	private void OnCardPackReceive(object obj){

		Debug.Log(obj.GetType().ToString());

	}

	private void SetBGHeight(int count){
	}
	
	public void MoreButtonClicked(){

		// The quaternion (0, 0, -√2/2, √2/2) is a -90° turn about z, so the arrow swings a quarter
		// turn; Close rotates it back to identity.
		TweenRotation.Begin(arrowObject,0.1f,new Quaternion(0.0f,0.0f,-Mathf.Sqrt(2.0f)*0.5f,Mathf.Sqrt(2.0f)*0.5f));
		ExpandMore(3);
	}
	
	public void ExpandMore(int playerCount){

		int leftCount=players.Count;
		// The batch size is clipped to the players not yet shown. With 7 players and batches of 3,
		// currentCount 0 gives 3, currentCount 3 gives 3, and currentCount 6 gives 7-6=1.
		int showMoreCount=(playerCount+currentCount)<leftCount?playerCount:(leftCount-currentCount);

		bool moreButtonNeeded=false;
		Vector3 BGScaleOffset=Vector3.zero;
		Vector3 cardpackOffset=Vector3.zero;

		// The more button is shown whenever the requested batch end does not pass the player
		// count. In the 7-player example it shows after the first two batches (3<=7, 6<=7) and
		// hides after the third (9>7). When shown, it also lowers the background by half of
		// moreButtonHeight.
		if (playerCount+currentCount<=leftCount){
			moreButtonNeeded=true;
			BGScaleOffset=new Vector3(0.0f,-moreButtonHeight,0.0f);
		}

		moreButtonGO.SetActive(moreButtonNeeded);

		for (int i=0;i<showMoreCount;i++){

			DemonPlayerData player=players[currentCount+i];
	
			GameObject obj=Instantiate(playerOrigin) as GameObject;

			expandGOList.Add(obj);
			// Padding to nine digits makes string order match creation order.
			obj.name=totalCount.ToString().PadLeft(9,'0')+"_Player_"+player.userID;
	
			obj.SetActive(true);
			
			Transform playerT=obj.transform;
			// Rows are children of this view, so Close destroying this object removes them too.
			playerT.parent=transform;

			transList.Add(playerT);
			totalCount++;
			// all text label setting


			Transform tmpT=playerT.FindChild("PlayerName");
			// FindChild results are used without checks, so the row prefab must contain
			// PlayerName, HPLabel, CountLabel, CardPackButton, FriendButton and CardPackAnchor
			// children.
			UILabel tmpLabel=tmpT.GetComponent<UILabel>();
			tmpLabel.text=player.userName;

			tmpT=playerT.FindChild("HPLabel");
			tmpLabel=tmpT.GetComponent<UILabel>();
			tmpLabel.text=string.Format(ConfigStrings.DEMON_PLAYER_HP,player.damage);

			tmpT=playerT.FindChild("CountLabel");
			tmpLabel=tmpT.GetComponent<UILabel>();
			tmpLabel.text=string.Format(ConfigStrings.DEMON_PLAYER_COUNT,player.fightTimes);
				
			// all button config

			//card pack
			
			Transform packButtonT=playerT.FindChild("CardPackButton");
			UIButton packButton=packButtonT.GetComponent<UIButton>();

			List<EventDelegate> clickList=new List<EventDelegate>();

			
			// player and playerT are declared inside the loop, so each button's handler acts on
			// its own row.
			clickList.Add(new EventDelegate(()=>{
				Transform packParentT=playerT.FindChild("CardPackAnchor");
				// If this row already has a pack open, the pack is closed; otherwise the pack is
				// requested from the controller and shown in the callback.
				if (cardpackDic.ContainsKey(packParentT)){
					PlayerCardPackTemplate template=cardpackDic[packParentT];
					CloseCardGroup(template,packParentT);
				}
				else{
				controller.GetPlayerCardPack(player.userID,(packData)=>{
						// A second tap before the reply sends a second request; only the first reply opens the deck.
						if (cardpackDic.ContainsKey(packParentT)) return;

						SCardPackData cardPack=packData as SCardPackData;
						ShowCardGroup(cardPack,packParentT);
					});
				}
				Debug.Log(player.userName);
			}));

			// Assigning a new list replaces any earlier handlers on the button instead of adding
			// to them.
			packButton.onClick=clickList;
		
			//friend button

			Transform friendButtonT=playerT.FindChild("FriendButton");

			int playerID=PlayerController.GetInstance().GetSplayer().GetUserData().UserID;
			// The friend button appears only for another player whose friendList already contains
			// the local player's ID. Clicking it sends ApplyFriend, and the button hides once the
			// controller calls back.
			if (playerID!=player.userID && player.friendList.Contains(playerID)){
				friendButtonT.gameObject.SetActive(true);

				List<EventDelegate> friendList=new List<EventDelegate>();

				friendList.Add(new EventDelegate(()=>{
					controller.ApplyFriend(player.userID,()=>{
					friendButtonT.gameObject.SetActive(false);
					});
				}));

				UIButton friendButton=friendButtonT.GetComponent<UIButton>();
				friendButton.onClick=friendList;
			}
			else{
				friendButtonT.gameObject.SetActive(false);
			}


			// Every row of a batch starts at the batch's first slot, collapsed to zero height,
			// then grows to full size.
			playerT.localPosition=new Vector3(0.0f,-currentCount*(gridHeight+border),0.0f);
			playerT.localScale=new Vector3(1.0f,0.0f,1.0f);
			TweenScale.Begin(obj,0.1f,Vector3.one);

			// The final y for row index n is -n*(gridHeight+border) -
			// cardpackCount*cardpackGridHeight. With the defaults, row 2 with one pack open goes
			// to -220-200 = -420.
			TweenPosition.Begin(obj,0.1f,new Vector3(0.0f,-(currentCount+i)*(gridHeight+border)-cardpackCount*cardpackGridHeight,0.0f));

		}

		if (moreButtonNeeded){
			// The more button and the background go to the slot just after the last shown row,
			// using the same formula.
			TweenPosition.Begin(moreButtonGO,0.1f,new Vector3(0.0f,-(currentCount+showMoreCount)*(gridHeight+border)-cardpackCount*cardpackGridHeight,0.0f));
		}

		TweenPosition.Begin(BottomBG,0.1f,new Vector3(0.0f,-(currentCount+showMoreCount)*(gridHeight+border)-cardpackCount*cardpackGridHeight,0.0f)+BGScaleOffset*0.5f);
		// The target equals the current scale; with updateTable set, the tween asks the parent
		// UITable to reposition while it runs.
		TweenScale bgScale=TweenScale.Begin(BottomBG,0.1f,BottomBG.transform.localScale);
		bgScale.updateTable=true;

		// currentCount is advanced only after the loop, because row positions inside the loop are
		// computed from the batch's starting index.
		currentCount+=showMoreCount;


	}

	private void CloseCardGroup(PlayerCardPackTemplate template,Transform parent){
		// parent is the row's CardPackAnchor, so its parent is the row itself.
		Transform playerT=parent.parent;
		
		template.Close();
		// Removing the key lets the next tap on the pack button request the pack again.
		cardpackDic.Remove(parent);
		cardpackCount--;


		foreach (var tran in transList){
			// Rows are chosen by world y, so only rows lower than the toggled row move up by one
			// pack height; the row itself and those above stay put.
			if (tran.position.y<playerT.position.y){
				TweenPosition.Begin(tran.gameObject,0.1f,tran.localPosition+new Vector3(0.0f,cardpackGridHeight,0.0f));
			}
		}

		// The more button and the background move up together with the rows below.
		TweenPosition.Begin(moreButtonGO,0.1f,moreButtonGO.transform.localPosition+new Vector3(0.0f,cardpackGridHeight,0.0f));
		TweenPosition.Begin(BottomBG,0.1f,BottomBG.transform.localPosition+new Vector3(0.0f,cardpackGridHeight,0.0f));
		
	}

	private void ShowCardGroup(SCardPackData cardPack, Transform parent){
		Transform playerT=parent.parent;

		Debug.Log(cardPack);

		// The pack template is loaded as a child of the row's anchor, so it moves with the row.
		GameObject group=ResourceSystem.AddLoadLocalToParent("Templates/PlayerCardPackTemplate",typeof(GameObject),parent);
			
		PlayerCardPackTemplate template=group.GetComponent<PlayerCardPackTemplate>();
		template.Init(cardPack);

		cardpackCount++;

		// Dictionary.Add throws on a duplicate key; the ContainsKey check in the callback keeps a
		// second reply from reaching here for an open row.
		cardpackDic.Add(parent,template);

		foreach (var tran in transList){
			Debug.Log(tran.position.y+"   "+playerT.position.y+"   "+(tran.position.y<playerT.position.y));
			// This uses the same world-y test as CloseCardGroup but moves lower rows down, so the
			// two methods undo each other.
			if (tran.position.y<playerT.position.y){
				TweenPosition.Begin(tran.gameObject,0.1f,tran.localPosition+new Vector3(0.0f,-cardpackGridHeight,0.0f));
			}
		}

		TweenPosition.Begin(moreButtonGO,0.1f,moreButtonGO.transform.localPosition+new Vector3(0.0f,-cardpackGridHeight,0.0f));
		TweenPosition.Begin(BottomBG,0.1f,BottomBG.transform.localPosition+new Vector3(0.0f,-cardpackGridHeight,0.0f));
	}

	public void Close(){
		TweenScale scale=TweenScale.Begin(gameObject,0.1f,new Vector3(1.0f,0.0f,1.0f));
		TweenRotation.Begin(arrowObject,0.1f,new Quaternion(0.0f,0.0f,0.0f,1.0f));
		
		scale.updateTable=true;
		// Deactivation and destruction wait for the 0.1 s collapse to finish, so the animation
		// plays out first.
		scale.onFinished=new List<EventDelegate>{new EventDelegate(()=>{
			gameObject.SetActive(false);
			Destroy(gameObject);
		})};
	}
}
