// The start's scene table: what the "Login" and "UIScene1" scenes and some prefabs held beyond blank placeholders
// (scenes and prefabs are not here; see README).
using UnityEngine;

public static class SceneTable
{
	public static void Register()
	{
		Engine.Scenes["Login"] = BuildLogin;
		Engine.Scenes["UIScene1"] = BuildGame;
		// Prefabs whose script the code asks for by its base class SUIView.
		Prefab<FirstLoadingView>("FirstLoading/FirstLoading");
		Prefab<Combine_View1>("Combine/CombinePage/Combine_View1");
		Prefab<Combine_View5>("Combine/CombinePage/Combine_View5");
		Prefab<SocialView0>("SocialPage/SocialView0");
		Prefab<SocialView1>("SocialPage/SocialView1");
		Prefab<Store_View0_main>("Store_Views/StoreMain");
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
		CreateCharacterController character = view.FindChild("currentCharacter").gameObject.AddComponent<CreateCharacterController>();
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
		character.characterName = login.characterName;
		login.characterName.transform.parent = view;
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
