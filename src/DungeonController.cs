/*
 * Runs the dungeon screen and all of its server traffic. Enter opens the page named by a pending
 * UI command, or the default page when there is none. The other methods send HTTP requests, parse
 * the JSON replies into dungeon, floor, achievement and shop objects, and hand them to callbacks.
 * GetDungeonInfo and ResetDungeon store the reply in currentDungeon, and GetFloorInfo reads that
 * field, so one of them must succeed first. StartDungeonBattle saves its callback and hides the
 * camera anchor. OnDungeonBattleEnd shows the anchor again, reloads the dungeon and achievements,
 * and passes the achievements to the saved callback.
 */
using UnityEngine;
using LitJson;

public class DungeonController : SUIController {
	/// <summary>
	/// Looked up under the main camera on Enter and toggled around battles, so Enter must run
	/// before StartDungeonBattle or OnDungeonBattleEnd.
	/// </summary>
	private Transform anchorTransform;
	/// <summary>
	/// Null until the first successful GetDungeonInfo or ResetDungeon reply; each such reply
	/// replaces it with a new object instead of updating it in place.
	/// </summary>
	public SDungeonData currentDungeon;
	/// <summary>
	/// Changed only by OnNetUpdate, and only when an update carries the "dungeoncoins" key.
	/// </summary>
	public int dungeonPoint;
	/// <summary>
	/// One slot: a second StartDungeonBattle before the first battle ends overwrites the callback
	/// that OnDungeonBattleEnd will use.
	/// </summary>
	private CallBackWithObj battleCallback;

	public DungeonController(int id,int pageid) : base(id,pageid) {
	}
	
	public override void InitPageControllers() {
		DungeonPageController pc = new DungeonPageController((int)GameItemKeys.UIPageKeys.PC_Dundegon_0);
		RegistPageController(pc);
	}
	
	public override void Enter(ControllerManager cm) {
		Debug.Log("Enter DungeonController");
		anchorTransform = Camera.main.transform.FindChild("Anchor");
		int targetPageID = GetDefaultPageID();
		// A pending command's target page overrides the default page ID.
		SUICommand cmd = cm.PeekUICommand();
		if(cmd != null) {
			targetPageID = cmd.GetTargetPageID();
		}		
		GameObject.Find("CoreMenuView").GetComponent<CoreMenuView>().SetTopBG(true);
		ChangeToPage(targetPageID);
		// 取消副本的红点
		MainPageController main = ControllerManager.GetInstance().GetStateUIController((int)TabName.LOGIN) as MainPageController;
		main.changeRedPointForButton(GameItemKeys.UIButtonKey.BTN_MainPage_DNF, false);
	}
	
	public override void Exit(ControllerManager type) {
		base.Exit(type);
		GameObject.Find("CoreMenuView").GetComponent<CoreMenuView>().SetTopBG(false);
	}
	
	public override void OnNetUpdate(System.Object data) {
		SUserUpdateData userUpdateData = data as SUserUpdateData;
		// A coin update is stored only while this controller is the current UI controller; updates
		// that arrive while another screen is shown are dropped.
		if(userUpdateData != null && ControllerManager.GetInstance().GetCurrentUIController() == this) {
			if (userUpdateData.updateDataInfoDic.ContainsKey("dungeoncoins")) {
				int dungeonPoint = userUpdateData.DungeonPoint;
				this.dungeonPoint = dungeonPoint;
			}
		}

		// Runs whether or not the first branch matched: a refresh tip lights the dungeon button's
		// red point once the player reaches the unlock level. For example, with an unlock level of
		// 20, a level 19 player gets no red point and a level 20 player gets it.
		if (data.GetType() == typeof(ItemTipMsg))
        {
            ItemTipMsg msg = (ItemTipMsg)data;
            if (msg.tipType == MsgTipType.ITT_Refresh)
            {
                int unlockLevel = LevelConfigData.getModuleUnlockLevel(LevelUpViewLogic.enumModuleName.dungeon);
                if (PlayerController.GetInstance().GetSplayer().GetUserLevel() >= unlockLevel)
                {
                    MainPageController main = ControllerManager.GetInstance().GetStateUIController((int)TabName.LOGIN) as MainPageController;
                    main.changeRedPointForButton(GameItemKeys.UIButtonKey.BTN_MainPage_DNF, true);
                }
            }
        }
    }

	public void GetDungeonInfo(CallBack callback) {
		// The callback runs only when there is no transport error and DetailData is non-null, so a
		// failed request leaves currentDungeon unchanged and never calls back.
		// DungeonPageController.DoLoading passes its loading callback here.
		HttpClient.GetInstance().Request(ConfigStrings.GET_DUNGEON_INFO,null,new OnResponse((response) => {
			if(response.wwwError == null) {
				JsonData json = response.DetailData;
				if(json != null) {
					SDungeonData dungeon = new SDungeonData();
					dungeon.InitFromJson(json);
					
					this.currentDungeon = dungeon;
					if(callback != null) {
						callback();
					}
				}
			}
		}),false);
	}
	
	public void GetFloorInfo(int floor, CallBackWithObj callback) {
		WWWForm data = new WWWForm();
		// Reads currentDungeon.area, so currentDungeon must already be loaded.
		data.AddField("areaid",currentDungeon.area);
		data.AddField("dungeonid",floor);
		
		HttpClient.GetInstance().Request(ConfigStrings.GET_DUNGEON_FLOOR,data,new OnResponse((response) => {
			Debug.Log(response.resString);
			if(response.wwwError == null) {
				JsonData json = response.DetailData;
				if(json != null) {
					SDungeonOneFloorDetailVO fdVO = new SDungeonOneFloorDetailVO();
					// The callback runs only when InitFromJson reports success.
					if (fdVO.InitFromJson(json))
					{
						callback(fdVO);
					}
				}
			}
		}),false);
	}
    
    public void GetDungeonAchievement(CallBackWithObj callback)
    {
        HttpClient.GetInstance().Request(ConfigStrings.GET_DUNGEON_ACHIEVEMENT, null, new OnResponse((response) => {
            if (response.wwwError == null)
            {
				JsonData json = response.DetailData;
				if(json != null) {
                    SDungeonAchievementDataVO achievementDataVO = new SDungeonAchievementDataVO();
                    achievementDataVO.InitFromJson(json);
                    if (callback != null)
                    {
                        callback(achievementDataVO);
                    }
                }
            }
        }), false);
    }

    public void RefreshDungeonAchievement(CallBackWithObj callback)
    {
		// The loading view is turned off when the response arrives, whether or not it succeeded.
		ControllerManager.GetInstance().GetCommonPageLoadingView().SetLoading(true);
        HttpClient.GetInstance().Request(ConfigStrings.REFRESH_DUNGEON_ACHIEVEMETN, null, new OnResponse((response) => {
            ControllerManager.GetInstance().GetCommonPageLoadingView().SetLoading(false);
            // Unlike the methods above, an empty error string also counts as success here.
            if (string.IsNullOrEmpty(response.wwwError))
            {
				JsonData json = response.DetailData;
				if(json != null) {
                    SDungeonAchievementDataVO  achievementDataVO = new SDungeonAchievementDataVO();
                    achievementDataVO.InitFromJson(json);
                    if (callback != null)
                    {
                        callback(achievementDataVO);
                    }
                }
            }
        }), false);

    }
    public void getDungeonTaskAward(CallBackWithObj callback)
    {
		ControllerManager.GetInstance().GetCommonPageLoadingView().SetLoading(true);
        HttpClient.GetInstance().Request("dungeon.php?do=GetDoneReward", null, new OnResponse((response) => {
            ControllerManager.GetInstance().GetCommonPageLoadingView().SetLoading(false);
            if (string.IsNullOrEmpty(response.wwwError))
            {
                // A status of 0 shows a tip with the awarded item's name and " x1", looked up from
                // "item_id". With any status, the achievement data is still parsed and passed on.
                if (response.Status == 0)
                {
                    SDungeonItemDefaultData itemdef = DefaultDataManager.Instance.getDungeonItemDefault(response.DetailData["item_id"].GetType<int>());
                    UTTools.TipsModel(itemdef.itemName + " x1");
                }
                
				JsonData json = response.DetailData;
				if(json != null) {
                    SDungeonAchievementDataVO achievementDataVO = new SDungeonAchievementDataVO();
                    achievementDataVO.InitFromJson(json);
                    if (callback != null)
                    {
                        callback(achievementDataVO);
                    }
                }
            }
        }), false);
	}

	public void GetDungeonShopList(CallBackWithObj callback) {
		ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().StartUILoading();
		HttpClient.GetInstance().Request(ConfigStrings.GET_DUNGEON_SHOP, null, new OnResponse((response) => {
			ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().EndUILoding();
			// Created before the request check, so the callback always gets a shop object; on
			// failure its lists are empty and OnGetShopList sees a count of 0.
			SDungeonShopData data = new SDungeonShopData();
			if(response.wwwError == null) {
				JsonData json = response.DetailData;
				if(json != null) {
					data.InitFromJson(json);
					Debug.Log(response.resString);
				}
			}
			if(callback != null) {
				callback (data);
			}
		}),false);
	}

	public void RefreshDungeonShopList(int page, SDungeonShopData shopData, CallBackWithObj callback) {
		WWWForm data = new WWWForm();
		data.AddField ("page", page);
		
		ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().StartUILoading();
		HttpClient.GetInstance().Request(ConfigStrings.REFRESH_DUNGEON_SHOP, data, new OnResponse((response) => {
			ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().EndUILoding();
			if(response.wwwError == null) {
				JsonData json = response.DetailData;	
				// On status 0 the day's refresh count for this page goes up by one before the new
				// items are applied. The page must already be a key of refreshTimeToday, as filled
				// by InitFromJson.
				if (response.Status == 0){
					shopData.refreshTimeToday[page]++;
					if(json != null) {
						shopData.UpdateFromJson(page,json);
						Debug.Log(response.resString);
				}
			}
			}
			if(callback != null) {
				// The caller's own shopData object is mutated in place and returned, whether or
				// not the request succeeded.
				callback (shopData);
			}
		}),false);
	}

	public void BuyDungeonShop(int dungeonshopid, int page, int price, CallBackWithObj callback) {
		WWWForm data = new WWWForm();
		data.AddField ("dungeonshopid", dungeonshopid);
		data.AddField ("price", price);
		data.AddField ("page", page);

		ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().StartUILoading();
		HttpClient.GetInstance().Request(ConfigStrings.BUY_DUNGEON_SHOP, data, new OnResponse((response) => {
			ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().EndUILoding();
			// DetailData is read only after a successful response that holds "res"; each equipment
			// entry in "res" is merged into the player's equipment.
			JsonData j = null;
			if (response.DetailData.Contains("res"))
			{
				j = response.DetailData["res"];
			}
			if (j != null)
			{
				SPlayer player = PlayerController.GetInstance().GetSplayer();
				foreach (string key in j.Keys)
				{
					switch(key)
					{
					case "equipment":
						// Each element of the "equipment" array becomes an SUserCardEquipData that
						// is merged into the player through ModifyUserEquip.
						for (int i = 0; i < j[key].Count; i++)
						{
							SUserCardEquipData eData = new SUserCardEquipData();
							bool sf = eData.InitFromJson(j[key][i]);
							player.ModifyUserEquip(eData);
						}
						 break;
					default:
						break;
					}
				}
			}
			
			if(callback != null && response.wwwError == null) {
				// Passes the server status as a boxed int; the page controller treats 0 as a
				// completed purchase.
				callback (response.Status);
			}
		}),false);
	}
	
	public void SetDungeonItem(int itemID,CallBack callback) {
	}
	
	public void StartDungeonBattle(int dungeonID,int npcID,string bg,int itemID,CallBackWithObj onBattleEnd) {
		this.battleCallback = onBattleEnd;

		WWWForm data = new WWWForm();
		data.AddField("module", "dungeon");
		data.AddField("dungeonid", dungeonID);
		data.AddField("npcid", npcID);
		data.AddField("itemid", itemID);
		Debug.Log(dungeonID+"  "+npcID);
		// The loading indicator is ended inside the response handler on every path, including
		// error replies.
		GetPageLoading().StartUILoading();
		HttpClient.GetInstance().Request(ConfigStrings.BATTLE_REQUEST, data, new OnResponse((response) => {
			if(response.wwwError == null) {
				SoundManager.Instance.playMusic ("Audio/new Music/Battle 05-06",0.6f);
				JsonData json = response.DetailData;
				if(json != null) {
					//Hide dungeon view
					GameObject anchor = anchorTransform.gameObject;
					anchor.SetActive(false);
					MessageBox.CloseAllMessageBox();
					// OnDungeonBattleEnd is handed over as the battle's return handler, so the
					// anchor hidden above is shown again when the battle finishes.
					SNormalBattleController.GetInstance().StartBattle(json,new SBattleReturn(OnDungeonBattleEnd),"dungeon",bg,true);
				}else {
					Debug.Log("error!");
				}
			}
			GetPageLoading().EndUILoding();
		}),false);
	}
	
	public void ResetDungeon() {
		GetPageLoading().StartUILoading();
		HttpClient.GetInstance().Request("dungeon.php?do=ResetDungeon", null, new OnResponse((response) => {
			if(response.wwwError == null) {
				JsonData json = response.DetailData;
				if(json != null) {
					SDungeonData d = new SDungeonData();
					d.InitFromJson(json);
					this.currentDungeon = d;
					// If the active page is the dungeon page, it is sent back to the area view so
					// the map redraws from the new currentDungeon.
					DungeonPageController dungeonPage = GetCurrentPageController() as DungeonPageController;
					if(dungeonPage != null) {
						dungeonPage.GotoTopPage();
					}
				}
			}
			GetPageLoading().EndUILoding();
		}),false);
	}
	
	private void OnDungeonBattleEnd(System.Object obj) {
		GameObject anchor = anchorTransform.gameObject;
		anchor.SetActive(true);
		SoundManager.Instance.playMusic("Audio/new Music/Main 05-06",0.6f);
		SBattleData data = obj as SBattleData;

		// A tip code of 1 or 2 sends the player to the store page (2 would be the energy exchange
		// page, but no energy page exists, so it opens the store too); any other code reloads the
		// dungeon and then the achievements and passes them to the stored battle callback.
		if (data.tipCode == 1)
		{
			ControllerManager.GetInstance().AddUICommand((int)GameItemKeys.UIPageKeys.PC_StorePage_0, null);
			ControllerManager.GetInstance().ChangeToPageController((int)GameItemKeys.UIPageKeys.PC_StorePage_0);
		}
		else if (data.tipCode == 2)
		{
			ControllerManager.GetInstance().AddUICommand((int)GameItemKeys.UIPageKeys.PC_StorePage_0, null);
			ControllerManager.GetInstance().ChangeToPageController((int)GameItemKeys.UIPageKeys.PC_StorePage_0);
		}
		else
		{
			// GetDungeonInfo runs first so that currentDungeon holds the post-battle floor before
			// the saved callback fires. The page controller's callback ignores the achievement
			// object it receives and redraws the map from currentDungeon.
			GetDungeonInfo(() => { GetDungeonAchievement(this.battleCallback); });
		}
	}
}
