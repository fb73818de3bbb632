/*
 * Drives the login screen, from platform sign-in through server choice, account login or
 * registration, to character creation. Start initialises the platform interface and wires the two
 * platform buttons, and a successful platform login swaps in the main buttons and fetches the
 * server list through LoginProcessor. Depending on autoLogin, the fetch either tries a stored
 * login or preselects the last-used or default server. Login, registration and character creation
 * read the input fields, validate them with regular expressions and pass currentSelectedServerId
 * to the processor, whose callbacks call LogonGameServer on SUCCESS. The view methods keep one of
 * four panels visible, and most actions return early until the processor reports its servers
 * loaded.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class UILogin : MonoBehaviour {

	/// <summary>
	/// Result the processor passes to the login and registration callbacks; the callbacks here act
	/// only on SUCCESS.
	/// </summary>
	public enum LoginResult
	{
		SUCCESS,
		FAIL,
		TIMEOUT,
		MESSAGE
	}

	public LoginProcessor processor;
	public PageLoadingView loading;

	public UIAnchor loginAnchor;

	public Transform firstInterface;
	public Transform accountLogin;
	public Transform newUser;
	public Transform selectCharacter;

	public GameObject loginButtons;
	public UILabel currentServerName;
	public UIInput accountLoginAccount;
	public UIInput accountLoginPassword;
	public GameObject inviteCodeObj;
	public UIInput characterName;
	public UIInput inviteCode;
	public CreateCharacterController currentCharacter;
	public UIInput newUserAccount;
	public UIInput newUserPassword;
	public UIInput newUserConfirmPassword;
	public TweenAlpha curtain;
	public Transform loginAllButtons;
	public Transform platformLoginButtons;


	private bool selectServerToggle = false;

	private Vector3 centerAnchor = Vector3.zero;
	private Vector3 sideAnchor = new Vector3(-1000f, 0, 0);

	public bool autoLogin = true;
	/// <summary>
	/// -1 means no server chosen yet; the login and registration methods require a value above 0,
	/// so 0 also counts as none.
	/// </summary>
	public int currentSelectedServerId = -1;
	public Transform AccounttLoginButton;

	public void Start(){
		Caching.maximumAvailableDiskSpace = 419430400;
		AccounttLoginButton.gameObject.SetActive(false);
		TencentPlatformInterface.Instance.init (); 
		platformLoginIn ();
	}

	private void platformLoginIn(){
		UIButton WeixinLogin = platformLoginButtons.Find ("btn_playWithWeixin").GetComponent<UIButton> ();
		// Clearing first means calling this again replaces the handler instead of stacking a
		// second one.
		WeixinLogin.onClick.Clear ();
		WeixinLogin.onClick.Add (new EventDelegate (delegate() {
			
			// The first argument picks the login channel for this button (2 here, 1 for the
			// other), and platformLoginSuccess runs once the platform reports success.
			TencentPlatformInterface.Instance.LoginIn(2,platformLoginSuccess);
		}));

		UIButton QQLogin = platformLoginButtons.Find ("btn_palyWithQQ").GetComponent<UIButton> ();
		QQLogin.onClick.Clear ();
		QQLogin.onClick.Add (new EventDelegate (delegate() {
			TencentPlatformInterface.Instance.LoginIn(1,platformLoginSuccess);
		}));
	}

	/// <summary>
	/// The platform's result object is ignored; success only moves on to fetching the server list.
	/// </summary>
	private void platformLoginSuccess(object obj){
		severListLogIn ();
	}

	private void severListLogIn(){

		loginAllButtons.gameObject.SetActive (true);
		platformLoginButtons.gameObject.SetActive (false);

		// The processor is fetched lazily and given a reference back to this screen.
		if (processor == null) {
			processor = LoginProcessor.GetInstance ();
			processor.ui = this;
		}

		loading.Init ();
		loading.SetLoading (true);

		if (autoLogin) {
			// With autoLogin the stored login is tried once the fetch returns, even if result is
			// null.
			processor.GetServerList (delegate(LitJson.JsonData result) {
				
				loading.SetLoading(false);
				processor.TryLoginFromLocalData();
			});
		} else {
			processor.GetServerList (delegate(LitJson.JsonData result) {
				
				// A null result means the list did not load, so only the spinner is cleared and no
				// server is chosen.
				if(result == null)
				{
					loading.SetLoading(false);
					return;
				}
				
				if(currentSelectedServerId == -1)
				{
					// PlayerPrefs.GetInt returns 0 when the key is absent, so a first run falls to
					// the default branch unless 0 is a listed server ID.
					int index = PlayerPrefs.GetInt("spp_last_login_server");
					if(processor.serverInfoIdIndex.ContainsKey(index))
					{
						ServerSelected(index);
						// ServerSelected sets the plain name first; this line must follow it to
						// add the suffix.
						currentServerName.text = processor.serverInfoIdIndex[index]["ServerName"] + ConfigStrings.LATEST;
					}
					else
					{
						// defaultServerId must be in serverInfoIdIndex, or the lookup inside
						// ServerSelected throws.
						ServerSelected(processor.defaultServerId);
						currentServerName.text = processor.serverInfoIdIndex[currentSelectedServerId]["ServerName"] + ConfigStrings.RECOMMEND;
					}
				}
				loading.SetLoading(false);
			});
		}
	}
	
	public void StartAppear()
	{

	}

	public void DoDirectLogin()
	{
		if(currentSelectedServerId > 0)
		{
			loading.SetLoading(true);

			// The spinner is cleared for any result and turned back on only for SUCCESS, while
			// LogonGameServer runs.
			processor.DoUUIDLogin(currentSelectedServerId, delegate(LoginResult callback) {
				
				loading.SetLoading(false);
				switch(callback)
				{
				case LoginResult.SUCCESS:
					Debug.Log("dangdangdangdang");
					loading.SetLoading(true);
					processor.LogonGameServer();
					break;
				}
			});
		}
	}
	
	private void _DoAccountLogin(string account, string password)
	{
		if(currentSelectedServerId > 0)
		{
			loading.SetLoading(true);
			processor.DoAccountLogin(account, password, currentSelectedServerId, delegate(LoginResult callback) {
				
				loading.SetLoading(false);
				switch(callback)
				{
				case LoginResult.SUCCESS:
					Debug.Log("hahahaha");
					loading.SetLoading(true);
					processor.LogonGameServer();
					break;
				}
			});
		}
	}

	public void DoAccountLogin()
	{
		// Login is ignored until the server list has loaded, because the selected server comes
		// from it.
		if(processor == null || !processor.serversLoaded)
		{
			return;
		}

		string account = accountLoginAccount.value;
		string password = accountLoginPassword.value;

		if(CheckAccountLoginInput(account, password))
		{
			_DoAccountLogin(account, password);
		}
	}

	public void DoFindPassword()
	{
		string account = accountLoginAccount.value;
		if(CheckFindPasswordInput(account))
		{
			_DoFindPassword(account);
		}
	}

	private void _DoFindPassword(string mailAddress)
	{
		if(CheckFindPasswordInput(mailAddress))
		{
		}
	}

	public void DoCreateNewUser()
	{
		string account = newUserAccount.value;
		string password = newUserPassword.value;
		string confirmPassword = newUserConfirmPassword.value;

		if(CheckCreateNewUserInput(account, password, confirmPassword))
		{
			_DoCreateNewUser(account, password);
		}
	}

	public void _DoCreateNewUser(string account, string password)
	{
		if(currentSelectedServerId > 0)
		{
			// Unlike the login paths, registration shows no spinner.
			processor.RegisterAccount(account, password, currentSelectedServerId, delegate(LoginResult callback) {
				switch(callback)
				{
				case LoginResult.SUCCESS:
					processor.LogonGameServer();
					Debug.Log("reg ok!");
					break;
				}
			});
		}
	}

	public void DoSelectCharacter()
	{
		string name = characterName.value;
		string inviteCode = this.inviteCode.value;
		// The race index chosen in the character controller is sent to the processor as a string.
		int spec = currentCharacter.selectedRace;

		processor.CreateCharacter(name, inviteCode, spec.ToString());
	}

	public void ServerSelected(int id)
	{
		currentSelectedServerId = id;
		// Throws if id is not in serverInfoIdIndex; the ID is also written to the platform info so
		// both sides use the same zone.
		currentServerName.text = processor.serverInfoIdIndex[id]["ServerName"];
		TencentPlatformInterface.Instance.info.selectZoneId = id;
	}

	public void OpenServerSelecter()
	{
		if(processor == null || !processor.serversLoaded)
		{
			return;
		}

		// The prefab is instantiated and wrapped in a MessageBox before Init runs, so the rows are
		// built on the shown instance.
		var prefab = Instantiate(Resources.Load("Login/ServerSelecter")) as GameObject;
		MessageBox.CreateMessageBox(prefab, false);
		LoginServerList script = prefab.GetComponent(typeof(LoginServerList)) as LoginServerList;
		script.Init(processor, this);
	}

	/// <summary>
	/// Called by each To... method, so exactly one of the four panels is visible afterwards.
	/// </summary>
	void HideAllViews()
	{
		firstInterface.gameObject.SetActive(false);
		accountLogin.gameObject.SetActive(false);
		newUser.gameObject.SetActive(false);
		selectCharacter.gameObject.SetActive(false);
	}

	public void ToFirstInterface()
	{
		HideAllViews ();
		firstInterface.gameObject.SetActive(true);
	}

	public void ToAccountLogin()
	{
		if(processor == null || !processor.serversLoaded)
		{
			return;
		}

		HideAllViews ();
		accountLogin.gameObject.SetActive(true);

		// The check for an empty list attaches the hint-label handler only on the first visit, so
		// coming back here leaves the existing handler in place.
		if(accountLoginAccount.onChange.Count == 0)
		{
			List<EventDelegate> list = new List<EventDelegate>();
			list.Add(new EventDelegate(delegate() {
				Transform label = accountLoginAccount.transform.FindChild("Account Label");
				if(accountLoginAccount.value != string.Empty)
				{
					label.gameObject.SetActive(false);
				}
				else
				{
					label.gameObject.SetActive(true);
				}
			}));
			accountLoginAccount.onChange = list;
		}
		
		if(accountLoginPassword.onChange.Count == 0)
		{
			List<EventDelegate> list = new List<EventDelegate>();
			list.Add(new EventDelegate(delegate() {
				Transform label = accountLoginPassword.transform.FindChild("Password Label");
				if(accountLoginPassword.value != string.Empty)
				{
					label.gameObject.SetActive(false);
				}
				else
				{
					label.gameObject.SetActive(true);
				}
			}));
			accountLoginPassword.onChange = list;
		}
	}

	public void ToNewUser()
	{
		HideAllViews ();
		newUser.gameObject.SetActive(true);

		// Carries over whatever was typed on the login panel into the registration form.
		newUserAccount.value = accountLoginAccount.value;
		Debug.Log ("ToNewUserToNewUserToNewUserToNewUser " +  newUserAccount.onChange.Count);
		if(newUserAccount.onChange.Count == 0)
		{
			List<EventDelegate> list = new List<EventDelegate>();
			list.Add(new EventDelegate(delegate() {
				Transform label = newUserAccount.transform.FindChild("Account Label");
				if(newUserAccount.value != string.Empty)
				{
					label.gameObject.SetActive(false);
				}
				else
				{
					label.gameObject.SetActive(true);
				}
			}));
			newUserAccount.onChange = list;
		}
		
		if(newUserPassword.onChange.Count == 0)
		{
			List<EventDelegate> list = new List<EventDelegate>();
			list.Add(new EventDelegate(delegate() {
				Transform label = newUserPassword.transform.FindChild("Password Label");
				if(newUserPassword.value != string.Empty)
				{
					label.gameObject.SetActive(false);
				}
				else
				{
					label.gameObject.SetActive(true);
				}
			}));
			newUserPassword.onChange = list;
		}

		if(newUserConfirmPassword.onChange.Count == 0)
		{
			List<EventDelegate> list = new List<EventDelegate>();
			list.Add(new EventDelegate(delegate() {
				Transform label = newUserConfirmPassword.transform.FindChild("Confirm Password Label");
				if(newUserConfirmPassword.value != string.Empty)
				{
					label.gameObject.SetActive(false);
				}
				else
				{
					label.gameObject.SetActive(true);
				}
			}));
			newUserConfirmPassword.onChange = list;
		}

		// Runs the account handler directly so the hint label matches the copied value right away.
		newUserAccount.onChange [0].Execute ();
	}

	public void ToSelectCharacter()
	{
		// The controller is initialised before the panel is shown and its name refreshed after.
		currentCharacter.Init ();

		HideAllViews ();
		selectCharacter.gameObject.SetActive(true);

		currentCharacter.RefreshName();

		if(inviteCode.onChange.Count == 0)
		{
			List<EventDelegate> list = new List<EventDelegate>();
			list.Add(new EventDelegate(delegate() {
				Transform label = inviteCode.transform.FindChild("Label");
				if(inviteCode.value != string.Empty)
				{
					label.gameObject.SetActive(false);
				}
				else
				{
					label.gameObject.SetActive(true);
				}
			}));
			inviteCode.onChange = list;
		}
	}

	public void ShowInviteCode()
	{
		inviteCodeObj.SetActive (true);
	}

	/// <summary>
	/// Checks run in order (empty, account format, password format), and the first failure shows
	/// its notice and returns false.
	/// </summary>
	private bool CheckAccountLoginInput(string account, string password)
	{
		if (account == null || account == string.Empty || password == null || password == string.Empty) 
		{
			Debug.Log("fill all blanks!");
			MessageBox.OneSentenceNotice(ConfigStrings.ERR_FILLALLBLANKS);
			return false;
		}
		
		if (!Regex.IsMatch (account, @"^\w{6,24}$") && !Regex.IsMatch (account, @"^\w+([-+.]?\w+)*@\w+([-+.]?\w+)*\.\w+$")) 
		{
			Debug.Log("email invalid!");
			MessageBox.OneSentenceNotice(ConfigStrings.ERR_EMAILADDRESS);
			return false;
		}
		
		// Password must be 6–12 word characters: "pass12" passes, "pass-123" fails on the hyphen.
		if (!Regex.IsMatch (password, @"^\w{6,12}$")) 
		{
			Debug.Log("password invalid");
			MessageBox.OneSentenceNotice(ConfigStrings.ERR_PASSWORDFORMAT);
			return false;
		}
		
		return true;
	}

	private bool CheckCreateNewUserInput(string account, string password, string confirmPassword)
	{
		if (account == null || account == string.Empty || password == null || password == string.Empty || 
		    confirmPassword == null || confirmPassword == string.Empty) 
		{
			Debug.Log("fill all blanks");
			MessageBox.OneSentenceNotice(ConfigStrings.ERR_FILLALLBLANKS);
			return false;
		}

		// Mismatch is checked before the format checks, so it is the message shown when both
		// apply.
		if (password != confirmPassword) 
		{
			Debug.Log("password not equal");
			MessageBox.OneSentenceNotice(ConfigStrings.ERR_PASSWORDNOTEQUAL);
			return false;
		}
		
		if (!Regex.IsMatch (account, @"^\w{6,24}$") && !Regex.IsMatch (account, @"^\w+([-+.]?\w+)*@\w+([-+.]?\w+)*\.\w+$")) 
		{
			Debug.Log("email invalid");
			MessageBox.OneSentenceNotice(ConfigStrings.ERR_EMAILADDRESS);
			return false;
		}
		
		if (!Regex.IsMatch (password, @"^\w{6,12}$")) 
		{
			Debug.Log("password invalid");
			MessageBox.OneSentenceNotice(ConfigStrings.ERR_PASSWORDFORMAT);
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Same account rules as login, but failures are only logged, with no notice shown.
	/// </summary>
	private bool CheckFindPasswordInput(string account)
	{
		if (account == null || account == string.Empty) 
		{
			Debug.Log("fill the email");
			return false;
		}
		
		if (!Regex.IsMatch (account, @"^\w{6,24}$") && !Regex.IsMatch (account, @"^\w+([-+.]?\w+)*@\w+([-+.]?\w+)*\.\w+$")) 
		{
			Debug.Log("email invalid");
			return false;
		}
		
		return true;
	}


}
