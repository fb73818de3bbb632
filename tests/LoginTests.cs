/*
 * Drives the login scene through Play. Each case starts a fresh Play on "Login", and SignIn taps a
 * platform button and waits until the current server label has text. Enter taps a button, waits up
 * to 10 s for a target object, then pauses 0.3 s before the next step. Cases with two Play.Run
 * calls depend on their order: the second run reads what the first left in the shared data folder.
 * InGameScene marks arrival in the game scene by the presence of an SGameStart object.
 */
using UnityEngine;
using Xunit;

public class LoginTests
{
	// The platform sign-in that loads the server list; the SDK's 2 s guard counts from the start, as a splash would.
	static Play SignIn(Play play, string platformButton)
	{
		play.UntilShown(platformButton, 5);
		play.Do("wait 2");
		play.Do("click " + platformButton);
		// The label must both exist and be non-empty, so a label that is shown but not yet filled
		// does not end the wait.
		play.Until(delegate() { return Engine.FindActive("currentServerName") != null && play.Text("currentServerName") != ""; }, 5, "server name");
		return play;
	}

	static void Enter(Play play, string button, string shown)
	{
		play.Do("click " + button);
		play.UntilShown(shown, 10);
		// The short pause gives the newly shown view a few frames before the caller's next action.
		play.Do("wait 0.3");
	}

	/// <summary>
	/// Object is UnityEngine.Object here, whose FindObjectOfType returns null when no such
	/// component is loaded.
	/// </summary>
	static bool InGameScene() { return Object.FindObjectOfType<SGameStart>() != null; }

	[Fact]
	public void PlatformSignInLoadsTheServerListAndShowsTheDefaultServer()
	{
		// The two platform buttons each run in a fresh Play, and each sets its own
		// ConfigStrings.GAME_NAME, checked after its sign-in.
		Play.Run(QQSignIn);
		Play.Run(WeChatSignIn);
	}
	static void QQSignIn()
	{
		using (Play play = SignIn(new Play().Load("Login"), "btn_palyWithQQ"))
		{
			// With no earlier choice, the default server is shown with the RECOMMEND suffix;
			// StartAgain expects the remembered one with LATEST instead.
			Assert.Equal("本地一服" + ConfigStrings.RECOMMEND, play.Text("currentServerName"));
			Assert.Null(Engine.FindActive("btn_palyWithQQ"));
			Assert.Equal("MKLR-QQ-ANDROID-ZH_CN_PR2", ConfigStrings.GAME_NAME);
		}
	}
	static void WeChatSignIn()
	{
		using (Play play = SignIn(new Play().Load("Login"), "btn_playWithWeixin"))
		{
			play.Shown("btn_enter");
			Assert.Equal("MKLR-WX-ANDROID-ZH_CN_PR2", ConfigStrings.GAME_NAME);
		}
	}

	[Fact]
	public void AChosenServerIsShownAndRememberedForTheNextStart()
	{
		Play.Run(ChooseServer);
		Play.Run(StartAgain);
	}
	/// <summary>
	/// This fixed folder is shared by ChooseServer and StartAgain, so they only pass when run in
	/// that order.
	/// </summary>
	static readonly string Remembered = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "cardgame-test-chosen-server");
	static void ChooseServer()
	{
		// The folder is emptied first, so the first run starts with no remembered server.
		if (System.IO.Directory.Exists(Remembered)) System.IO.Directory.Delete(Remembered, true);
		using (Play play = SignIn(new Play(Remembered).Load("Login"), "btn_palyWithQQ"))
		{
			Enter(play, "btn_server", "002_Server_2");
			play.Do("click closeButton");
			// Closing the list must hide its entries; the list is then reopened to make the real
			// choice.
			Assert.Null(Engine.FindActive("002_Server_2"));
			Enter(play, "btn_server", "002_Server_2");
			play.Do("click 002_Server_2");
			Assert.Equal("本地二服", play.Text("currentServerName"));
			// The chosen server is confirmed by entering, which must reach the character creation
			// view.
			Enter(play, "btn_enter", "btn_create");
		}
	}
	static void StartAgain()
	{
		using (Play play = SignIn(new Play(Remembered).Load("Login"), "btn_palyWithQQ"))
			Assert.Equal("本地二服" + ConfigStrings.LATEST, play.Text("currentServerName"));
	}

	[Fact]
	public void AccountLoginRefusesAMalformedNameAndLetsARegisteredAccountIn() { Play.Run(AccountLogin); }
	static void AccountLogin()
	{
		using (Play play = SignIn(new Play().Load("Login"), "btn_palyWithQQ"))
		{
			// The scene's way to this view (AccounttLoginButton) is hidden at Start and nothing shows it again.
			Object.FindObjectOfType<UILogin>().ToAccountLogin();
			play.Do("type accountLoginAccount ab");
			play.Do("type accountLoginPassword pass1234");
			// "ab" is refused with the email-address error before any login succeeds.
			Enter(play, "btn_login", "MessageBox/Message");
			Assert.Equal(ConfigStrings.ERR_EMAILADDRESS, play.Text("MessageBox/Message"));
			play.Do("click Button0");
			play.Do("type accountLoginAccount player01");
			play.Do("type accountLoginPassword wrong99");
			Enter(play, "btn_login", "MessageBox/Message");
			play.Do("click Button0");
			// The wrong password only brings a message box; the scene must not change.
			Assert.False(InGameScene());
			play.Do("type accountLoginPassword pass1234");
			// A plain click is used here because the wait is for the scene change, not for a shown
			// object.
			play.Do("click btn_login");
			play.Until(InGameScene, 10, "the game scene");
			Assert.False(PlayerPrefs.HasKey("spp_stored_userpassword"));  // the password is not kept on the device
		}
	}

	[Fact]
	public void RegisterRefusesADifferentConfirmationAndLogsTheNewAccountIn() { Play.Run(Register); }
	static void Register()
	{
		using (Play play = SignIn(new Play().Load("Login"), "btn_palyWithQQ"))
		{
			Object.FindObjectOfType<UILogin>().ToAccountLogin();
			// Enter opens the new-user view, whose confirm field marks it as shown.
			Enter(play, "btn_newUser", "newUserConfirmPassword");
			play.Do("type newUserAccount newplayer1");
			play.Do("type newUserPassword secret12");
			play.Do("type newUserConfirmPassword secret13");
			Enter(play, "btn_register", "MessageBox/Message");
			Assert.Equal(ConfigStrings.ERR_PASSWORDNOTEQUAL, play.Text("MessageBox/Message"));
			play.Do("click Button0");
			play.Do("type newUserConfirmPassword secret12");
			Enter(play, "btn_register", "btn_create");
			// The test server's state must now hold an account under the new name.
			Assert.NotNull(play.Server.State.ByName("newplayer1"));
			Assert.False(PlayerPrefs.HasKey("spp_stored_userpassword"));
		}
	}

	[Fact]
	public void ANewAccountCreatesItsCharacterAndEntersTheGame() { Play.Run(CreateCharacter); }
	static void CreateCharacter()
	{
		using (Play play = SignIn(new Play().Load("Login"), "btn_palyWithQQ"))
		{
			Enter(play, "btn_enter", "btn_create");
			play.Shown("inviteCode");
			play.Do("click race1");
			// Choosing race1 must clear race0, so the toggles act as one group.
			Assert.False(Engine.FindActive("race0").GetComponent<UIToggle>().value);
			// The prefilled name is read before it is overwritten and is checked at the end to be
			// non-empty.
			string name = play.Shown("characterName").GetComponent<UIInput>().value;
			play.Do("type characterName 新的勇者");
			play.Do("click btn_create");
			play.Until(InGameScene, 10, "the game scene");
			// The new account is taken as the last one in the server's list.
			GameServer.Character made = play.Server.State.Accounts[play.Server.State.Accounts.Count - 1].Character;
			Assert.Equal("新的勇者", made.Nickname);
			// The race1 choice is stored as avatar 2.
			Assert.Equal(2, made.Avatar);
			Assert.NotEqual("", name);
		}
	}
}
