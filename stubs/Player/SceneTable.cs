// The start's scene table: what the "Login" and "UIScene1" scenes and some prefabs held beyond blank placeholders
// (scenes and prefabs are not here; see README).
using UnityEngine;

public static class SceneTable
{
	public static void Register()
	{
		Engine.Scenes["Login"] = BuildLogin;
		Engine.Scenes["UIScene1"] = BuildGame;
		CombineAndStorePrefabs();
		// Prefabs whose script the code asks for by its base class SUIView.
		Prefab<FirstLoadingView>("FirstLoading/FirstLoading");
		Engine.Prefabs["Combine/CombinePage/Combine_View1"] = BuildEnhanceView;
		Engine.Prefabs["Combine/CombinePage/Combine_View5"] = BuildChipView;
		Prefab<SocialView0>("SocialPage/SocialView0");
		Prefab<SocialView1>("SocialPage/SocialView1");
		Prefab<Store_View0_main>("Store_Views/StoreMain");
		// The tower map's holder of the fog, items and walls the code makes: empty, so that a lookup of one gone misses.
		Engine.Prefabs["Instance/Tower/TowerPage"] = delegate(GameObject p)
		{
			TowerView view = p.AddComponent<TowerView>();
			Object.DestroyImmediate(view.objectsParent.gameObject);
			view.objectsParent = new GameObject("objectsParent").transform;
			view.objectsParent.parent = p.transform;
		};
		// The challenge stages' card atlases by type: 0 (the locked stages' gray backs) and the types 1-2 of special/getStatic.
		Engine.Prefabs["Challenge/ChallengeType"] = delegate(GameObject p)
		{
			AtlasLib lib = p.transform.Find("AtlasLib").gameObject.AddComponent<AtlasLib>();
			lib.atlas = System.Array.ConvertAll(Items(p, "AtlasLib/Atlas", 3), delegate(GameObject g) { return g.AddComponent<UIAtlas>(); });
		};
		// The options board's buttons, which its script walks as the children of "Buttons".
		Engine.Prefabs["CoreMenu/CenterOption_Board"] = delegate(GameObject prefab)
		{
			foreach (string id in new string[] { "700", "702", "703", "705", "706" }) prefab.transform.FindChild("Buttons/Button" + id);
		};
		// The missions panel: its list and the list's grid, a row template with two reward slots, the two tabs.
		Engine.Prefabs["Missions/MissionsAnchor"] = delegate(GameObject prefab)
		{
			List(prefab, "List", "ListGrid");
			Transform rewards = prefab.transform.FindChild("List/ListGrid/MissionItem/RewardsGrid");
			rewards.FindChild("Reward1");
			rewards.FindChild("Reward2");
			prefab.transform.FindChild("TagGrid/dailyMission");
			prefab.transform.FindChild("TagGrid/mainMission");
		};
		// Team and bag prefabs: what a placeholder cannot give: the arrays their scripts hold (3 deck tabs: the most
		// decks of GetCardPackLimit), a list's grid that knows its list and its item template.
		Engine.Prefabs["Team/CardPackUptp"] = delegate(GameObject p) {
			GameObject[] tabs = Items(p, "PackTab", 3);
			foreach (GameObject tab in tabs) tab.AddComponent<UIToggle>().group = 1;
			p.AddComponent<CardPackUpView>().toggleObjects = tabs;
		};
		Engine.Prefabs["Team/CardPackDowntp"] = delegate(GameObject p) {
			p.AddComponent<CardPackDownView>().cardSortModeButton = System.Array.ConvertAll(Items(p, "SortButton", 4),
				delegate(GameObject g) { return g.AddComponent<UIButton>(); });
		};
		Engine.Prefabs["Templates/CardBagPageTemplate"] = delegate(GameObject p) {
			Items<CardRender>(p.AddComponent<TeamCardList>().list, 5);
		};
		Engine.Prefabs["Templates/KnapsackImageTplteNewList"] = delegate(GameObject p) {
			Grid(p.AddComponent<knapsackImageTpletNewListLogic>().list, 5);
		};
		// The card panel's skill side and buttons are left empty: the panel finds or makes them itself.
		Engine.Prefabs["CardInfo/CardInfo"] = delegate(GameObject p) {
			Unset(p.AddComponent<CardInfoView>(), "currentSkillView", "backButton", "switchButton", "upgradeButton", "strengthButton", "skillButton", "sellButton");
			// the advance animation takes the icons of the three equipment slots
			p.AddComponent<CardUpgradeAnimation>().equipTs = System.Array.ConvertAll(new string[] { "1", "2", "3" },
				delegate(string i) { return p.transform.Find("EquipIcons/Equip" + i + "/EquipRoot"); });
		};
		// Frame effects: the frame player sits on a child of the effect and shows one blank frame.
		foreach (string path in new string[] { "Effects/BattleEffect0_UP", "Effects/BattleEffect0_Down", "Effects/Effect_Hit" })
			Engine.Prefabs[path] = delegate(GameObject prefab) { prefab.transform.FindChild("Frame").gameObject.AddComponent<DynamicTextureFrame>().MaxFrameCount = 1; };
		// The battle field: the left grids' sprites (lit while a card is dragged) lie on their grids of Txt/mapPoint0.
		Engine.Prefabs["BattleItems/AnchorCenterNew"] = delegate(GameObject prefab)
		{
			LitJson.JsonData stands = LitJson.JsonMapper.ToObject(((TextAsset)Resources.Load("Txt/mapPoint0")).text)["LeftStands"];
			for (int i = 0; i < stands.Count; i++)
				prefab.transform.Find("GridLayOut/LSprite" + i).localPosition = new Vector3((int)stands[i]["x"], 568 - (int)stands[i]["y"], 0);
		};
		// A battle side's panel: its controller sits on a child of the anchor (the battle's end destroys the controller's parent).
		foreach (string path in new string[] { "BattleItems/AnchorTop", "BattleItems/AnchorBottom" })
			Engine.Prefabs[path] = delegate(GameObject prefab) { prefab.transform.FindChild("Side").gameObject.AddComponent<SBattleSideCtrl>(); };
		// The chapter map of map 0 (chapters 1-2): where the path lines to each chapter begin (one past the last chapter);
		// the chapters, their red points and the lines hidden until the map shows them.
		Engine.Prefabs["Instance/Section/0820/Map_0"] = delegate(GameObject prefab)
		{
			foreach (string n in new string[] { "buildings/chapter_1/RedPoint", "buildings/chapter_2/RedPoint", "buildings/chapter_1", "buildings/chapter_2", "Lines/line_0", "Lines/line_1" })
				prefab.transform.Find(n).gameObject.SetActive(false);
			ChapterMapView map = prefab.AddComponent<ChapterMapView>();
			map.lineBegins = new int[] { 0, 1, 2 };
			map.LastChapterID = 2;
		};
		// A chapter's star reward chests (a chapter has three star steps), their reward tips hidden until pressed.
		Engine.Prefabs["Instance/Section/ChapterReward"] = delegate(GameObject p)
		{
			GameObject[] chests = p.AddComponent<ChapterRewardView>().boxes = Items(p, "Chest", 3);
			foreach (GameObject c in chests) c.transform.FindChild("RewardInfo").gameObject.SetActive(false);
		};
		// A sweep's rewards: the slots of the kinds it did not give and the demon warning stay hidden.
		Engine.Prefabs["Instance/Section/SearchRewardBox"] = delegate(GameObject p)
		{
			foreach (string n in new string[] { "0_RewardLabel", "1_0_Cash", "1_1_Coin", "1_2_Exp", "1_3_Act", "1_4_CardTicket", "1_5_Ticket", "2_LootLabel", "DemonWarning" })
				p.transform.FindChild(n).gameObject.SetActive(false);
		};
		// A dungeon floor's deck list, shown by its deck button: plain, so that a lookup of a row gone misses (its code removes
		// rows until one does), with its row template (a placeholder: its label and button come when looked up).
		Engine.Prefabs["Dungeon/DungeonFloorDetailView"] = delegate(GameObject prefab)
		{
			GameObject list = new GameObject("Sprite_popList", typeof(UISprite));
			list.transform.parent = prefab.transform;
			list.SetActive(false);
			Engine.Placeholder("Sprite0").transform.parent = list.transform;
		};
		// The recharge page's VIP benefits list, shown by its check button.
		Engine.Prefabs["Store_Views/StoreRecharge"] = delegate(GameObject prefab) { prefab.transform.FindChild("VIPCheckPage").gameObject.SetActive(false); };
		// The dungeon shop's refresh dialog, shown by its refresh button.
		Engine.Prefabs["DungeonStore/DungeonStorePrefab"] = delegate(GameObject prefab) { prefab.transform.FindChild("BuyPage").gameObject.SetActive(false); };
		// The ladder panel: its list, whose grid (two levels below the panel's LadderView) holds the row template, a PeerView
		// whose rank shows seven digit sprites; its buy panel starts hidden.
		Engine.Prefabs["Ladder/LadderPanel"] = delegate(GameObject prefab)
		{
			prefab.transform.FindChild("BuyPanel").gameObject.SetActive(false);
			Transform row = List(prefab, "PeerList", "PeerListGrid").transform.FindChild("Peer");
			row.gameObject.AddComponent<PeerView>();
			for (int i = 0; i < 7; i++) row.FindChild("Rank/Digit" + i);
		};
		// The story's dialog takes the tap that plays the next clip (StoryView.Next).
		Engine.Prefabs["Story/Story"] = delegate(GameObject prefab)
		{
			StoryView story = prefab.AddComponent<StoryView>();
			EventDelegate.Add(story.dialogObject.AddComponent<UIButton>().onClick, new EventDelegate(story, "Next"));
		};
	}

	static void Prefab<T>(string path) where T : Component
	{
		Engine.Prefabs[path] = delegate(GameObject prefab) { prefab.AddComponent<T>(); };
	}

	// Parts of the combine and store prefabs that a blank placeholder lacks.
	static void CombineAndStorePrefabs()
	{
		// A prefab whose script the code asks for by its base class UIListRender.
		Prefab<EachCardRender>("Combine/CombineIcon/EnhanceIconPfb");
		// The item icons' frame sprite ("icon_<size>_<0: 76, 1: 104>_<colour>"), which ItemIconViewLogic.setPicGray edits.
		Engine.Prefabs["Templates/itemIcons/ItemIcon76x76"] = delegate(GameObject prefab) { prefab.GetComponent<UISprite>().spriteName = "icon_76_0_1"; };
		Engine.Prefabs["Templates/itemIcons/ItemIcon104x104"] = delegate(GameObject prefab) { prefab.GetComponent<UISprite>().spriteName = "icon_104_1_1"; };
		// The store draw's carousel (ChoukaAnim): its four role roots and its burst effects for one and for ten cards.
		Engine.Prefabs["Store_Views/ChoujiangAnim"] = delegate(GameObject prefab)
		{
			ChoukaAnim anim = prefab.AddComponent<ChoukaAnim>();
			anim.displayRoleRoots = Items(prefab, "Roles/Role", 4);
			anim.choujiangEfts = new GameObject[] { Resources.Load("Store_Views/RMBSummon") as GameObject, Resources.Load("Store_Views/RMBSummon10") as GameObject };
		};
		// The draw page's five stars (read by index).
		Engine.Prefabs["Store_Views/Store_View_Bag"] = delegate(GameObject prefab) { Items(prefab, "Belt/StarGrid/Star", 5); };
	}

	// A list (UIList) and its grid (UIListGrid), which a prefab points at each other.
	static UIListGrid List(GameObject prefab, string list, string grid)
	{
		UIList l = prefab.transform.Find(list).gameObject.AddComponent<UIList>();
		Object.DestroyImmediate(l.dataGrid.gameObject);  // a placeholder made for the field: the grid is the named child
		l.dataGrid = prefab.transform.Find(list + "/" + grid).gameObject.AddComponent<UIListGrid>();
		l.dataGrid.list = l;
		return l.dataGrid;
	}

	// The enhance page: its return and enhance buttons (wired at Init), its card list: two rows, five columns shown, and
	// the board that slides in and out with the page (its tween, which a page switch waits for).
	static void BuildEnhanceView(GameObject prefab)
	{
		prefab.transform.Find("buttons/button410");
		prefab.transform.Find("buttons/button411");
		TweenPosition slide = prefab.transform.Find("TransFromBord").gameObject.AddComponent<TweenPosition>();
		slide.from = new Vector3(0f, -1000f, 0f);
		slide.duration = 0.3f;
		slide.enabled = false;
		UIListGrid grid = List(prefab, "ScrollPanel", "CardContainer");
		grid.arrangement = UIGrid.Arrangement.Vertical;
		grid.maxPerLine = Combine_View1.rows;
		UIPanel panel = grid.list.GetComponent<UIPanel>();
		panel.clipping = UIDrawCall.Clipping.SoftClip;
		float w = grid.cellWidth * Combine_View1.columns, h = grid.cellHeight * Combine_View1.rows;
		panel.baseClipRegion = new Vector4(w / 2f, -h / 2f, w, h);
		prefab.AddComponent<Combine_View1>();
	}

	// The chip exchange page and its chip list.
	static void BuildChipView(GameObject prefab)
	{
		List(prefab, "CardChipPanel", "CardChipContainer");
		prefab.AddComponent<Combine_View5>();
	}

	// Children prefix0..prefix<n-1> of a prefab.
	static GameObject[] Items(GameObject prefab, string prefix, int n)
	{
		GameObject[] items = new GameObject[n];
		for (int i = 0; i < n; i++) items[i] = prefab.transform.FindChild(prefix + i).gameObject;
		return items;
	}

	// Empties fields of a script that the prefab left empty (a placeholder fills them).
	static void Unset(Component script, params string[] fields)
	{
		foreach (string f in fields)
		{
			System.Reflection.FieldInfo field = script.GetType().GetField(f);
			Object.DestroyImmediate(((Component)field.GetValue(script)).gameObject);
			field.SetValue(script, null);
		}
	}

	// A list (UIList) of perLine 100x100 cells a row whose grid knows the list (a placeholder, filling the list, leaves the
	// grid's list empty); Items: the grid copies T, an inactive template child, for each item.
	static void Grid(UIList list, int perLine)
	{
		list.dataGrid.list = list;
		list.dataGrid.maxPerLine = perLine;
		list.dataGrid.cellWidth = list.dataGrid.cellHeight = 100f;
	}
	static void Items<T>(UIList list, int perLine) where T : UIListRender
	{
		Grid(list, perLine);
		GameObject render = list.transform.FindChild(typeof(T).Name).gameObject;
		render.SetActive(false);
		list.dataGrid.render = render.AddComponent<T>();
	}

	static Transform BuildRoot()
	{
		Engine.Placeholder("Main Camera").AddComponent<Camera>().gameObject.AddComponent<AudioListener>();
		Transform root = Engine.Placeholder("UIRoot").AddComponent<UIRoot>().transform;
		root.FindChild("Anchor_Message");
		return root;
	}

	static void BuildLogin()
	{
		Transform root = BuildRoot();
		GameObject loginObject = root.FindChild("UILogin").gameObject;
		loginObject.SetActive(false);
		UILogin login = loginObject.AddComponent<UILogin>();
		login.enabled = false;
		login.loading = root.FindChild("PageLoading").gameObject.AddComponent<PageLoadingView>();
		UISplash splash = root.FindChild("Splash").gameObject.AddComponent<UISplash>();
		splash.gameObject.AddComponent<UIAnchor>();
		splash.uiLogin = login;

		login.platformLoginButtons.parent = login.firstInterface;
		login.loginAllButtons.parent = login.firstInterface;
		login.loginAllButtons.gameObject.SetActive(false);
		login.currentServerName.transform.parent = Button(login.loginAllButtons, "btn_server", login, "OpenServerSelecter");
		Button(login.loginAllButtons, "btn_enter", login, "DoDirectLogin");
		login.AccounttLoginButton.parent = login.loginAllButtons;
		Button(login.loginAllButtons, login.AccounttLoginButton.name, login, "ToAccountLogin");

		Transform view = login.accountLogin;
		login.accountLoginAccount.transform.parent = view;
		login.accountLoginPassword.transform.parent = view;
		Button(view, "btn_login", login, "DoAccountLogin");
		Button(view, "btn_newUser", login, "ToNewUser");
		Button(view, "btn_back", login, "ToFirstInterface");

		view = login.newUser;
		login.newUserAccount.transform.parent = view;
		login.newUserPassword.transform.parent = view;
		login.newUserConfirmPassword.transform.parent = view;
		Button(view, "btn_register", login, "DoCreateNewUser");
		Button(view, "btn_back", login, "ToAccountLogin");

		view = login.selectCharacter;
		Transform characterObject = view.FindChild("currentCharacter");
		login.characterName.transform.parent = characterObject;
		CreateCharacterController character = characterObject.gameObject.AddComponent<CreateCharacterController>();
		login.currentCharacter = character;
		character.maleName = Resources.Load("Names/maleName") as TextAsset;
		character.femaleName = Resources.Load("Names/femaleName") as TextAsset;
		character.lastName = Resources.Load("Names/lastName") as TextAsset;
		character.races = new UIToggle[3];
		for (int i = 0; i < character.races.Length; i++)
		{
			character.races[i] = view.FindChild("race" + i).gameObject.AddComponent<UIToggle>();
			character.races[i].group = 1;
		}
		login.inviteCodeObj.transform.parent = view;
		login.inviteCode.transform.parent = login.inviteCodeObj.transform;
		login.inviteCodeObj.SetActive(false);
		Button(view, "btn_random", character, "RefreshName");
		Button(view, "btn_create", login, "DoSelectCharacter");

		login.accountLogin.gameObject.SetActive(false);
		login.newUser.gameObject.SetActive(false);
		login.selectCharacter.gameObject.SetActive(false);
		loginObject.SetActive(true);
	}

	static Transform Button(Transform parent, string name, MonoBehaviour target, string method)
	{
		Transform button = parent.FindChild(name);
		EventDelegate.Add(button.gameObject.AddComponent<UIButton>().onClick, new EventDelegate(target, method));
		return button;
	}

	static void BuildGame()
	{
		Transform root = BuildRoot();
		foreach (string name in new string[] { "CoreMenuView", "BackGroundView", "FirstLoading_Board", "MainPage_Board", "PageLoading_View" })
			root.FindChild(name);
		root.FindChild("GameStart").gameObject.AddComponent<SGameStart>();
		// The battle's layers sit under an NGUI root, which scales pixels to world units (the screen is 2 high):
		// the battle times flights and moves by world distance.
		Transform battle = Engine.Placeholder("BattleUIRoot").transform;
		battle.localScale = Vector3.one * (2f / Screen.height);
		// An NGUI camera's clip range reaches behind it, so a touch's ray meets the UI in front of it.
		Camera.main.nearClipPlane = -10f;
		battle.FindChild("BackUIInBattle");
		battle.FindChild("FrontUIInBattle");
	}
}
