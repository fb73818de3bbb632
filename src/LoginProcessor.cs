/*
 * Drives the pre-game login flow: it fetches and indexes the server list, logs in by device
 * identity, platform token, or account and password, and then signs on to the chosen game server.
 * GetServerList must complete first, because every successful login looks the chosen server up in
 * serverInfoIdIndex to set ConfigStrings' server, resource and chat addresses. Each login saves
 * the returned credentials into AccountInfo and PlayerPrefs, and records the login mode and server
 * so TryLoginFromLocalData can replay it on a later launch. LogonGameServer then sends those
 * credentials and decides whether to start the game or open character creation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// A MonoBehaviour, usually reached through GetInstance, that keeps the loaded server tables as
/// instance state shared by all login methods.
/// </summary>
public class LoginProcessor : MonoBehaviour
{
		/// <summary>
		/// Every request path shows or hides its loading indicator and calls StartAppear on it, so
		/// this must be assigned before any login or server-list call.
		/// </summary>
		public UILogin ui;
	
		/// <summary>
		/// In the methods here these callbacks are only ever invoked with SUCCESS; failure paths
		/// never call them.
		/// </summary>
		public delegate void LoginProcessorCallback(UILogin.LoginResult result);

		/// <summary>
		/// Receives the raw "serverlist" array from GetServerList, or null when the HTTP request
		/// itself failed.
		/// </summary>
		public delegate void JsonDataCallback(JsonData jsonData);

		//the server list sent by the server
		public bool serversLoaded=false;
		
		/// <summary>
		/// Keyed by the server's display name and used by GetServerIdByDisplayName; Add throws on a
		/// repeated name, so names must be unique within one list.
		/// </summary>
		Dictionary<string,Dictionary<string,string>> serverInfo = new Dictionary<string, Dictionary<string, string>>();
		
		/// <summary>
		/// Keyed by ServerId; every login success path indexes it directly, so a server id absent
		/// from the loaded list throws KeyNotFoundException there.
		/// </summary>
		public Dictionary<int,Dictionary<string,string>> serverInfoIdIndex = new Dictionary<int, Dictionary<string, string>>();
		
		/// <summary>
		/// Holds the same dictionary instances as the two maps, in the order the server sent them.
		/// </summary>
		public List<Dictionary<string,string>> serverList=new List<Dictionary<string,string>>();
		
		//the default login server id
		public int defaultServerId=-1;

		private static LoginProcessor _loginProcessor;
		/// <summary>
		/// Returns the cached instance, otherwise reuses a GameObject named "_LoginProcessor" or
		/// creates one, and reuses or adds the component, so repeated calls yield one shared
		/// processor.
		/// </summary>
		public static LoginProcessor GetInstance ()
		{
				if (_loginProcessor == null) {
			
						// GameObject.Find only sees active objects, so an inactive hook object is
						// not reused.
						GameObject hookObj = GameObject.Find ("_LoginProcessor");
						//if no object found, create a new one
						if (hookObj == null) {
								hookObj = new GameObject ("_LoginProcessor");
						}
						//get the LoginProcessor instance in hook
						_loginProcessor = hookObj.GetComponent (typeof(LoginProcessor)) as LoginProcessor;
						//if no instance in hook, create one and attach it to hook 
						if (_loginProcessor == null) {
								_loginProcessor = hookObj.AddComponent (typeof(LoginProcessor)) as LoginProcessor;
						}
				}
				return _loginProcessor;
	
		}

		private static OnResponse ve;
		
		/// <summary>
		/// Upper bound on how many recent server ids SetLastLoginServerId keeps; the newest id is
		/// always first.
		/// </summary>
		public static int SAVE_SERVER_COUNT = 3;
		
		
	/// <summary>
	/// try to login from local data
	/// </summary>
		public void TryLoginFromLocalData ()
		{
				// The mode is written by the login methods on success: "direct" by the device and
				// platform logins, "account" by AccountLogin and RegisterAccount; "none" means no
				// earlier success, so the login UI is shown.
				string lastLoginMethod = PlayerPrefs.GetString("spp_last_login_mode", "none");
				
				if (lastLoginMethod == "direct") {
						// A stored server id of 0 or less (including the missing-key default)
						// skips the automatic login entirely.
						int loginServer = PlayerPrefs.GetInt("spp_last_login_server", 0);
						if (loginServer > 0) {
								// DoUUIDLogin picks the platform login again from the current
								// login type, so a replayed "direct" login follows whichever
								// platform is active now.
								DoUUIDLogin (loginServer, delegate(UILogin.LoginResult result) {
					
										if (result == UILogin.LoginResult.SUCCESS) {
                     // On success the game-server sign-on starts immediately instead of waiting
                     // for user input.
                     AfterAutoLogin();
										} else {
												ui.StartAppear ();
										}
					
								});
						}
				} else if (lastLoginMethod == "account") {
						// Passing null as default means a missing key yields null, which the
						// password check below relies on.
						string username = PlayerPrefs.GetString("spp_stored_username", null);
						string password = PlayerPrefs.GetString("spp_stored_userpassword", null);
						
						int loginServer = PlayerPrefs.GetInt("spp_last_login_server", 0);
						// If either check fails, this branch returns without showing the login UI.
						if (loginServer > 0 && password != null) {
								DoAccountLogin (username, password, loginServer, delegate(UILogin.LoginResult result) {
										if (result == UILogin.LoginResult.SUCCESS) {
                     AfterAutoLogin();
										} else {
												ui.StartAppear ();
										}
								});
						}
				} else {
						ui.StartAppear ();
				}
		}

		/// <summary>
		/// Dispatches to the platform login chosen by the login type: 1 goes to QQLogin, any other
		/// value to WeChatSLogin.
		/// </summary>
		public void DoUUIDLogin (int loginServer, LoginProcessorCallback callback)
		{
      if(TencentPlatformInterface.Instance.info.loginType==1){
			   QQLogin (loginServer, callback);
      }
      else{
      
         WeChatSLogin (loginServer, callback);	
      }
		}

		/// <summary>
		/// Logs the account name and forwards to AccountLogin unchanged.
		/// </summary>
		public void DoAccountLogin (string account, string password, int loginServer, LoginProcessorCallback callback)
		{
				Debug.Log (account);
AccountLogin (account, password, loginServer, callback);
		}
    
    
    /// <summary>
    /// Runs only after an automatic login succeeds; the game-server sign-on reuses the credentials
    /// SavePlayerAccount just stored.
    /// </summary>
    private void AfterAutoLogin ()
    {
        LogonGameServer();
    }

		public void DoChangePassword (string account, string oldPassword, string newPassword, string confirmPassword, LoginProcessorCallback callback)
		{
				
		}

		public void DoFindPassword (string mailAddress, LoginProcessorCallback callback)
		{
		}

		public void DoBindAccount (string account, string password, string confirmPassword, LoginProcessorCallback callback)
		{
				
		}

		/// <summary>
		/// Logs in by device identity: the form carries game name, server id, language, the Android
		/// id as "imei" and the Wi-Fi MAC, posted to OP_SLOGIN.
		/// </summary>
		public void UUIDLogin (int loginServer, LoginProcessorCallback callback)
		{
				WWWForm wwwForm = new WWWForm ();
				wwwForm.AddField ("gamename", ConfigStrings.GAME_NAME);
				wwwForm.AddField ("ServerId", loginServer);
				wwwForm.AddField ("lang", ConfigStrings.LANGUAGE);
				
				//set to get imei from android phone
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				// These calls go through Unity's JNI bridge to the current Android activity and
				// read Settings.Secure "android_id", so they depend on running in an Android
				// player.
				AndroidJavaObject curActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject contentResolver=	curActivity.Call<AndroidJavaObject>("getContentResolver");
				
			AndroidJavaClass secure=	new AndroidJavaClass("android.provider.Settings$Secure");
			string  imei = secure.CallStatic<string>("getString",contentResolver,"android_id");
				
				wwwForm.AddField ("imei", imei);
			Debug.Log (imei);
			// The MAC comes from WifiManager.getConnectionInfo().getMacAddress() and is sent as
			// reported, without checks.
			AndroidJavaObject wifiManager=curActivity.Call<AndroidJavaObject>("getSystemService","wifi");
      		
				string mac = wifiManager.Call<AndroidJavaObject>("getConnectionInfo").Call<string>("getMacAddress");

				wwwForm.AddField ("mac", mac);
      Debug.Log(mac);

				// A TouchStopper prefab is placed under "Anchor_Message" with unit scale and zero
				// offset, blocking touches until the response handler destroys it.
				GameObject touchStopper = Instantiate (Resources.Load ("TouchStopper"))as GameObject;
				touchStopper.transform.parent = GameObject.Find ("Anchor_Message").transform;
				touchStopper.transform.localScale = Vector3.one;
				touchStopper.transform.localPosition = Vector3.zero;
				
				ui.loading.SetLoading (true);

				// The handler owns cleanup: the touch blocker and loading indicator are removed at
				// its end whatever the outcome.
				HttpClient.GetInstance ().Request (ConfigStrings.SPP_SERVER_ROOT, ConfigStrings.OP_SLOGIN, wwwForm, delegate(Response response) {
			
						// On a transport error nothing else happens here, so no callback runs and
						// the UI is not reshown.
						if (response.wwwError == null) {	
					
					
							// The parser hands null to the delegate when the response data is not
							// a usable result; that case reshows the login UI.
							LoginDataParser.HandleDataFromResponse (response.resData, false, delegate(JsonData data) {
                if(data!=null){
							PlayerPrefs.SetString("spp_last_login_mode", "direct");
							PlayerPrefs.SetInt("spp_last_login_server", loginServer);
							
							// Moves this server to the front of the recent-servers list before the
							// account data is saved.
							SetLastLoginServerId (loginServer);
								JsonData puinfo = data ["puinfo"];
                SavePlayerAccount (puinfo);
								// Requires GetServerList to have loaded this id; the display name
								// is stored so the last server can be shown later.
								string displayName = serverInfoIdIndex [loginServer] ["ServerName"];
								PlayerPrefs.SetString ("spp_last_login_server_name", displayName);
								
								Dictionary<string,string> theServer = serverInfoIdIndex [loginServer];
				
								// These statics redirect all later game, resource and chat traffic
								// to the chosen server, so they must be set before the callback
								// starts game-server sign-on.
								ConfigStrings.SERVER_ROOT = theServer ["ServerUrl"];
								ConfigStrings.RESOURCE_ROOT=theServer["ResourceUrl"];
								ConfigStrings.CHAT_SERVER_ROOT=theServer["ServerChatHost"];
								ConfigStrings.CHAT_SERVER_PORT=theServer["ServerChatPort"];	
								
                
                Debug.Log("uuid login success!!!");

                callback.Invoke (UILogin.LoginResult.SUCCESS);
                }
                else{
                     ui.StartAppear();
                }
							
						});
					}
					Destroy (touchStopper);
					ui.loading.SetLoading (false);
			});
		}

		/// <summary>
		/// Posts the entered username and password to OP_LOGIN; the device identifier fills both
		/// "mac" and "imei" instead of the Android values the platform logins send.
		/// </summary>
		public void AccountLogin (string username, string password, int loginServer, LoginProcessorCallback callback)
		{
				WWWForm wwwForm = new WWWForm ();
				wwwForm.AddField ("gamename", ConfigStrings.GAME_NAME);
				wwwForm.AddField ("ServerId",loginServer);
				wwwForm.AddField ("lang", ConfigStrings.LANGUAGE);
				wwwForm.AddField ("uname", username);
				wwwForm.AddField ("upassword", password);
				
				wwwForm.AddField ("mac", SystemInfo.deviceUniqueIdentifier);
				
				wwwForm.AddField ("imei", SystemInfo.deviceUniqueIdentifier);
				
		

				GameObject touchStopper = Instantiate (Resources.Load ("TouchStopper"))as GameObject;
				touchStopper.transform.parent = GameObject.Find ("Anchor_Message").transform;
				touchStopper.transform.localScale = Vector3.one;
				touchStopper.transform.localPosition = Vector3.zero;
				
				ui.loading.SetLoading (true);
			
				HttpClient.GetInstance ().Request (ConfigStrings.SPP_SERVER_ROOT, ConfigStrings.OP_LOGIN, wwwForm, delegate(Response response) {					
	
						if (response.wwwError == null) {						
							LoginDataParser.HandleDataFromResponse (response.resData, false, delegate(JsonData data) {
                if(data!=null){
							// Only the username is kept for the next launch; the password key is
							// removed on every successful account login.
							PlayerPrefs.SetString("spp_last_login_mode", "account");
				
							PlayerPrefs.SetString("spp_stored_username", username);
							PlayerPrefs.DeleteKey("spp_stored_userpassword");
							
							PlayerPrefs.SetInt("spp_last_login_server", loginServer);
          
							
							SetLastLoginServerId (loginServer);
				
								JsonData puinfo = data ["puinfo"];
								//save in game 
				
								SavePlayerAccount (puinfo);
								
								// Same server lookup as the other logins; an id missing from the
								// loaded list throws before the callback runs.
								Dictionary<string,string> theServer = serverInfoIdIndex [loginServer];
					
								ConfigStrings.SERVER_ROOT = theServer ["ServerUrl"];
								ConfigStrings.RESOURCE_ROOT=theServer["ResourceUrl"];
								string displayName = theServer ["ServerName"];
              
								PlayerPrefs.SetString("spp_last_login_server_name", displayName);
		
								ConfigStrings.CHAT_SERVER_ROOT=theServer["ServerChatHost"];
								ConfigStrings.CHAT_SERVER_PORT=theServer["ServerChatPort"];							
								
                Debug.Log("account login success!!!");

                callback.Invoke (UILogin.LoginResult.SUCCESS);
                }
                else{
                                       ui.StartAppear();
                }


							
						});
					} else {
						// A transport error reshows the login UI, as does a response the parser
						// rejects.
						ui.StartAppear ();
					}
					
					Destroy (touchStopper);

					ui.loading.SetLoading (false);
			});
		}
    
    
    
    /// <summary>
    /// Platform login that adds the platform openId as "openid" and its access token as "openkey"
    /// to the device fields, posted to OP_QQ_LOGIN.
    /// </summary>
    public void QQLogin (int loginServer, LoginProcessorCallback callback)
		{
				WWWForm wwwForm = new WWWForm ();
				wwwForm.AddField ("gamename", ConfigStrings.GAME_NAME);
				wwwForm.AddField ("ServerId", loginServer);
				wwwForm.AddField ("lang", ConfigStrings.LANGUAGE);
				
				//set to get imei from android phone
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject curActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject contentResolver=	curActivity.Call<AndroidJavaObject>("getContentResolver");
				
			AndroidJavaClass secure=	new AndroidJavaClass("android.provider.Settings$Secure");
			string  imei = secure.CallStatic<string>("getString",contentResolver,"android_id");
				
				wwwForm.AddField ("imei", imei);
			Debug.Log (imei);
			AndroidJavaObject wifiManager=curActivity.Call<AndroidJavaObject>("getSystemService","wifi");
      		
				string mac = wifiManager.Call<AndroidJavaObject>("getConnectionInfo").Call<string>("getMacAddress");

				wwwForm.AddField ("mac", mac);
      Debug.Log(mac);
      
      // These values come from the platform interface's current login info, so the platform
      // sign-in must have finished before this call.
      wwwForm.AddField("openid",TencentPlatformInterface.Instance.info.openId);
      wwwForm.AddField("openkey",TencentPlatformInterface.Instance.info.accessToken);

				GameObject touchStopper = Instantiate (Resources.Load ("TouchStopper"))as GameObject;
				touchStopper.transform.parent = GameObject.Find ("Anchor_Message").transform;
				touchStopper.transform.localScale = Vector3.one;
				touchStopper.transform.localPosition = Vector3.zero;
				
				ui.loading.SetLoading (true);

				HttpClient.GetInstance().Request (ConfigStrings.SPP_SERVER_ROOT, ConfigStrings.OP_QQ_LOGIN, wwwForm, delegate(Response response) {
			
						if (response.wwwError == null) {	
					
					
							LoginDataParser.HandleDataFromResponse (response.resData, false, delegate(JsonData data) {
                if(data!=null){
							// Stored as "direct", the same as the device login, so a replay goes
							// back through DoUUIDLogin and its login-type check.
							PlayerPrefs.SetString("spp_last_login_mode", "direct");
							PlayerPrefs.SetInt("spp_last_login_server", loginServer);
							
							SetLastLoginServerId (loginServer);
								JsonData puinfo = data ["puinfo"];
                SavePlayerAccount (puinfo);
								string displayName = serverInfoIdIndex [loginServer] ["ServerName"];
								PlayerPrefs.SetString("spp_last_login_server_name", displayName);
								Dictionary<string,string> theServer = serverInfoIdIndex [loginServer];
				
								ConfigStrings.SERVER_ROOT = theServer ["ServerUrl"];
								ConfigStrings.RESOURCE_ROOT=theServer["ResourceUrl"];
								ConfigStrings.CHAT_SERVER_ROOT=theServer["ServerChatHost"];
								ConfigStrings.CHAT_SERVER_PORT=theServer["ServerChatPort"];	
								
                
                Debug.Log("uuid login success!!!");

                callback.Invoke (UILogin.LoginResult.SUCCESS);
                }
                else{
                     ui.StartAppear();
                }
							
						});
					} else {
						ui.StartAppear ();
					}
					// Cleanup runs after the error branch as well, so the touch blocker never
					// outlives the request handler.
					Destroy (touchStopper);
					ui.loading.SetLoading (false);
			});
		}
    
    
    /// <summary>
    /// Same as QQLogin except the token is sent under the field name "accessToken" and the request
    /// goes to OP_WECHAT_LOGIN.
    /// </summary>
    public void WeChatSLogin (int loginServer, LoginProcessorCallback callback)
		{
				WWWForm wwwForm = new WWWForm ();
				wwwForm.AddField ("gamename", ConfigStrings.GAME_NAME);
				wwwForm.AddField ("ServerId", loginServer);
				wwwForm.AddField ("lang", ConfigStrings.LANGUAGE);
				
				//set to get imei from android phone
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject curActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject contentResolver=	curActivity.Call<AndroidJavaObject>("getContentResolver");
				
			AndroidJavaClass secure=	new AndroidJavaClass("android.provider.Settings$Secure");
			string  imei = secure.CallStatic<string>("getString",contentResolver,"android_id");
				
				wwwForm.AddField ("imei", imei);
			Debug.Log (imei);
			AndroidJavaObject wifiManager=curActivity.Call<AndroidJavaObject>("getSystemService","wifi");
      		
				string mac = wifiManager.Call<AndroidJavaObject>("getConnectionInfo").Call<string>("getMacAddress");

				wwwForm.AddField ("mac", mac);
      Debug.Log(mac);
      
      wwwForm.AddField("openid",TencentPlatformInterface.Instance.info.openId);
      wwwForm.AddField("accessToken",TencentPlatformInterface.Instance.info.accessToken);

				GameObject touchStopper = Instantiate (Resources.Load ("TouchStopper"))as GameObject;
				touchStopper.transform.parent = GameObject.Find ("Anchor_Message").transform;
				touchStopper.transform.localScale = Vector3.one;
				touchStopper.transform.localPosition = Vector3.zero;
				
				ui.loading.SetLoading (true);

				HttpClient.GetInstance().Request (ConfigStrings.SPP_SERVER_ROOT, ConfigStrings.OP_WECHAT_LOGIN, wwwForm, delegate(Response response) {
			
					
				if (response.wwwError == null) {						
							LoginDataParser.HandleDataFromResponse (response.resData, false, delegate(JsonData data) {
                if(data!=null){
							PlayerPrefs.SetString("spp_last_login_mode", "direct");
							PlayerPrefs.SetInt("spp_last_login_server", loginServer);
							
							SetLastLoginServerId (loginServer);
				
								JsonData puinfo = data ["puinfo"];
								//save in game 
				
								SavePlayerAccount (puinfo);
								
								// The server entry is fetched once and reused for the display name
								// and all four ConfigStrings addresses.
								Dictionary<string,string> theServer = serverInfoIdIndex [loginServer];
					
								string displayName = theServer ["ServerName"];
              
								PlayerPrefs.SetString("spp_last_login_server_name", displayName);
        
								ConfigStrings.SERVER_ROOT = theServer ["ServerUrl"];
								ConfigStrings.RESOURCE_ROOT=theServer["ResourceUrl"];
								ConfigStrings.CHAT_SERVER_ROOT=theServer["ServerChatHost"];
								ConfigStrings.CHAT_SERVER_PORT=theServer["ServerChatPort"];							
								
                Debug.Log("uuid login success!!!");

                callback.Invoke (UILogin.LoginResult.SUCCESS);
                }
                else{
                                        ui.StartAppear();
                }

							
						});
					} else {
						// A transport error reshows the login UI, matching the parser-rejection
						// branch.
						ui.StartAppear ();
					}
					Destroy (touchStopper);
			
					ui.loading.SetLoading (false);
			});
		}

/***************************GetServerList and login**********************/
		public void GetServerList (JsonDataCallback callback)
		{
				WWWForm wwwForm = new WWWForm ();
		
				// These keys are written by SavePlayerAccount; on a first launch all three are
				// empty strings.
				string puid= PlayerPrefs.GetString("spp_puid", string.Empty);
				// PTime is stored as an int, so HasKey is checked to send an empty string rather
				// than a default number.
				string ptime= PlayerPrefs.HasKey("spp_ptime") ? PlayerPrefs.GetInt("spp_ptime").ToString() : string.Empty;
				string psign=PlayerPrefs.GetString("spp_psigin", string.Empty);
      Debug.Log(puid+" "+ptime+" "+psign);
      wwwForm.AddField("gamename",ConfigStrings.GAME_NAME);
				wwwForm.AddField ("lang", ConfigStrings.LANGUAGE);
				wwwForm.AddField ("PUID", puid);
      wwwForm.AddField ("PTime", ptime);
      wwwForm.AddField ("PSign",psign);

				ui.loading.SetLoading (true);
			
			HttpClient.GetInstance ().Request (ConfigStrings.SPP_SERVER_ROOT, ConfigStrings.OP_SERVER_LIST, wwwForm, delegate(Response response) {					

						if (response.wwwError == null) {
								LoginDataParser.HandleDataFromResponse (response.resData, false, delegate(JsonData data) {
										if(data!=null){
											// The same text serves as the response field name and
											// the PlayerPrefs key holding the last version for
											// which the asset cache was cleared.
											string versionKey="bigVersion";
											if(data.Contains(versionKey)){
												int bigVersion=(int)data[versionKey];
												int localBigVersion=PlayerPrefs.GetInt(versionKey,-1);
												// A stored value below the server's triggers a cache
												// clear; with no stored value (-1) any version of 0
												// or more triggers it. Example: stored 3, server 4
												// clears the cache; stored 4 does not.
												if(localBigVersion<bigVersion){
											bool cleanResult=	Caching.CleanCache();
													// The new version is saved only when the clear
													// succeeds, so a failed clear is retried on the next
													// server-list fetch.
													if(cleanResult){
														PlayerPrefs.SetInt(versionKey,bigVersion);
														PlayerPrefs.Save();
													}
												}
											}
										// Server id that the login UI can preselect; it stays -1
										// until this point.
										defaultServerId = (int)data ["defaultsid"];
										
										string defaultServerDisplayName=string.Empty;
										JsonData serverArray = data ["serverlist"];
										int serverCount = serverArray.Count;
								
										List<string> displayNameList=new List<string>();
			
										// Each entry is flattened into a string-to-string
										// dictionary so every field can be read uniformly as text.
										for (int i = 0; i< serverCount; i++) {					
									JsonData serverInfoJson=	serverArray[i];

												Dictionary<string,string> eachServerDict=new Dictionary<string, string>();
												
												ICollection<string> jsonKeys= serverInfoJson.Keys;
												
												foreach(string key in jsonKeys){
													
													// Integer fields are converted to decimal text, so
													// ServerId 12 is stored as "12" and
													// GetServerIdByDisplayName parses it back; other
													// values are cast as strings.
													if(serverInfoJson[key].IsInt){
														eachServerDict.Add(key,((int)serverInfoJson[key]).ToString());
													}
													else{
													eachServerDict.Add(key,(string)serverInfoJson[key]);
													
													}
												}
												
												string displayName = (string)serverInfoJson ["ServerName"];
												
												Debug.Log ("server name: " + serverInfoJson["ServerName"] + "  server url: " + serverInfoJson["ServerUrl"]);
												displayNameList.Add (displayName);
							
												// ServerId must be an int in the JSON because it is
												// cast directly here.
												int serverId = (int)serverInfoJson ["ServerId"];
												if (serverId == defaultServerId) {
														defaultServerDisplayName = displayName;
												}
												// The one dictionary instance goes into all three
												// collections. Because entries are added without
												// clearing, a second successful fetch on the same
												// instance would throw on repeated keys.
												serverInfo.Add (displayName, eachServerDict);
												
												serverInfoIdIndex.Add(serverId,eachServerDict);
												
												serverList.Add(eachServerDict);
										}
												
										
										
										
											// Set only after every entry is indexed, so a true
											// value means the tables are complete.
											serversLoaded=true;
											
									
											
												// The callback gets the raw JSON array rather than
												// the built dictionaries.
												callback (serverArray);

						}
								
								});

						} else {
								
								Debug.Log("oh, some error occurred! ");
						
								// Only the transport-error path checks the callback for null
								// before invoking it.
								if (callback != null) {
										callback (null);
								}
						}					
						
						// Runs for both the success and error branches, ending the loading state.
						ui.loading.SetLoading (false);
			});
	}

		/// <summary>
		/// Registers a new account through OP_REGISTER with the same fields as AccountLogin; on
		/// success it persists state exactly like an account login, except that the server display
		/// name is not stored.
		/// </summary>
		public void RegisterAccount (string username, string password, int loginServer, LoginProcessorCallback callback)
		{
				WWWForm wwwForm = new WWWForm ();
      
      wwwForm.AddField ("gamename", ConfigStrings.GAME_NAME);
				wwwForm.AddField ("ServerId", loginServer);
				wwwForm.AddField ("lang", ConfigStrings.LANGUAGE);
				wwwForm.AddField ("uname", username);
				wwwForm.AddField ("upassword", password);
				
				wwwForm.AddField ("mac", SystemInfo.deviceUniqueIdentifier);
				
				wwwForm.AddField ("imei", SystemInfo.deviceUniqueIdentifier);

				GameObject touchStopper = Instantiate (Resources.Load ("TouchStopper"))as GameObject;
				touchStopper.transform.parent = GameObject.Find ("Anchor_Message").transform;
				touchStopper.transform.localScale = Vector3.one;
				touchStopper.transform.localPosition = Vector3.zero;
				
				ui.loading.SetLoading (true);
				HttpClient.GetInstance ().Request (ConfigStrings.SPP_SERVER_ROOT, ConfigStrings.OP_REGISTER, wwwForm, delegate(Response response) {											
						if (response.wwwError == null) {
								
								LoginDataParser.HandleDataFromResponse (response.resData, false, delegate(JsonData data) {
								
										// When the parser rejects the response nothing is shown or
										// invoked; the touch blocker and loading indicator are
										// still removed below.
										if (data != null) {
												
												PlayerPrefs.SetString("spp_last_login_mode", "account");
  
												PlayerPrefs.SetString("spp_stored_username", username);
												PlayerPrefs.DeleteKey("spp_stored_userpassword");
												
												PlayerPrefs.SetInt("spp_last_login_server", loginServer);
							
												SetLastLoginServerId (loginServer);
					
												JsonData puinfo = data ["puinfo"];
												//save in game 
					
												SavePlayerAccount (puinfo);
					
												// The chosen server must be in the loaded list, as
												// in the login methods.
												Dictionary<string,string> theServer = serverInfoIdIndex [loginServer];
					
												ConfigStrings.SERVER_ROOT = theServer ["ServerUrl"];
												ConfigStrings.RESOURCE_ROOT=theServer["ResourceUrl"];
						
												ConfigStrings.CHAT_SERVER_ROOT=theServer["ServerChatHost"];
												ConfigStrings.CHAT_SERVER_PORT=theServer["ServerChatPort"];
                        
                        
                        
                        callback.Invoke (UILogin.LoginResult.SUCCESS);
                        
                        Debug.Log("register success!!");
										}
								
								});
						}
						
						Destroy (touchStopper);
				
						ui.loading.SetLoading (false);
				});
		}

		/***************************************LogOnGameServer********************************/
		public void LogonGameServer ()
		{					
				// Signs on to the game server using the credentials SavePlayerAccount placed in
				// AccountInfo, so one of the login methods must succeed first.
				WWWForm wwwForm = new WWWForm ();
				wwwForm.AddField ("PUID", AccountInfo.PUID);
				wwwForm.AddField ("PSign", AccountInfo.PSign);
				wwwForm.AddField ("PTime", AccountInfo.PTime.ToString ());
				wwwForm.AddField ("PWSign", AccountInfo.PWSign);
				// The device unique identifier is repeated across four fields.
				wwwForm.AddField ("Udid", SystemInfo.deviceUniqueIdentifier);
				wwwForm.AddField ("DeviceToken",SystemInfo.deviceUniqueIdentifier);
				wwwForm.AddField ("Origin", SystemInfo.deviceUniqueIdentifier);
				wwwForm.AddField ("idfa", SystemInfo.deviceUniqueIdentifier);
				
				//set to get imei from android phone
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject curActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject contentResolver=	curActivity.Call<AndroidJavaObject>("getContentResolver");
				
			AndroidJavaClass secure=	new AndroidJavaClass("android.provider.Settings$Secure");
			string  imei = secure.CallStatic<string>("getString",contentResolver,"android_id");
				
				// Reads the same Android id and MAC as the platform logins, sent here as "imei"
				// and "macaddr".
				wwwForm.AddField ("imei", imei);
			Debug.Log (imei);
			AndroidJavaObject wifiManager=curActivity.Call<AndroidJavaObject>("getSystemService","wifi");
			string mac = wifiManager.Call<AndroidJavaObject>("getConnectionInfo").Call<string>("getMacAddress");
			wwwForm.AddField ("macaddr",mac);
			Debug.Log (mac);
				wwwForm.AddField ("clientversion", ConfigStrings.CLIENT_VERSION);
				wwwForm.AddField ("clientinfo", ConfigStrings.CLIENT_INFO);
				
			// Txt/version must exist under Resources; its text is sent as "ClientVersion"
			// alongside the separate "clientversion" constant.
			TextAsset ta=Resources.Load("Txt/version",typeof(TextAsset)) as TextAsset;
				string clientVersion= ta.text;
        
				wwwForm.AddField ("ClientVersion", clientVersion);
				wwwForm.AddField ("SystemSoftware", SystemInfo.operatingSystem);
 
        
        // The login type also serves as the registration channel; the platform tokens that follow
        // come from the same login info.
        wwwForm.AddField ("RegChannel",TencentPlatformInterface.Instance.info.loginType);
				wwwForm.AddField ("openid", TencentPlatformInterface.Instance.info.openId);
				wwwForm.AddField ("openkey", TencentPlatformInterface.Instance.info.accessToken);
				wwwForm.AddField ("pay_token", TencentPlatformInterface.Instance.info.payToken);
				wwwForm.AddField ("pf", TencentPlatformInterface.Instance.info.pf);
				wwwForm.AddField ("pfkey", TencentPlatformInterface.Instance.info.pfKey);			
				wwwForm.AddField ("refreshToken",TencentPlatformInterface.Instance.info.refreshToken);

				GameObject touchStopper = Instantiate (Resources.Load ("TouchStopper"))as GameObject;
				touchStopper.transform.parent = GameObject.Find ("Anchor_Message").transform;
				touchStopper.transform.localScale = Vector3.one;
				touchStopper.transform.localPosition = Vector3.zero;
				
				ui.loading.SetLoading (true);
				// This overload takes a full URL constant with no separate operation name; its
				// trailing false argument is passed through as is.
				HttpClient.GetInstance ().Request (ConfigStrings.LOGIN_SPPLOGIN, wwwForm, delegate(Response response) {
						if (response.wwwError == null) {
								// Uses the response's parsed DetailData instead of
								// LoginDataParser, so a null result skips everything except
								// cleanup.
								JsonData jsonData = response.DetailData;
								
								if (jsonData != null) {
								Debug.Log (response.resString);
								// Both fields are cast straight to int and must be present as
								// integers.
								int newCreateUser = (int)jsonData ["newuser"];
								int inviteCode = (int)jsonData ["invitecode"];
								//logon server success, now switch to main scene
               if (newCreateUser == 0) {
												// newuser 0 means the player already exists, so the
												// game starts at once; values other than 0 or 1 do
												// nothing beyond cleanup.
												Debug.Log ("login process completed, now switch to main scene");
												HttpClient.GetInstance ().DoStartGame ();
												
										}else if (newCreateUser == 1){
										// For a new player, the invite-code UI appears first only
										// when the server requests it; then the login UI reappears
										// on character selection.
										if (inviteCode == 1) {
									ui.ShowInviteCode();
													}

													ui.StartAppear ();
													ui.ToSelectCharacter ();	
												}
								}
						}
						
						Destroy (touchStopper);
				
						ui.loading.SetLoading (false);
						
                     				
				}, false);
		}

		/// <summary>
		/// Sends the chosen nickname, invite code and avatar index; the game starts only when there
		/// is no transport error and Status is 0, and no touch blocker or loading indicator is
		/// shown for this call.
		/// </summary>
		public void CreateCharacter (string characterName, string inviteCode, string index)
		{
				WWWForm wwwForm = new WWWForm ();
				wwwForm.AddField ("nickname", characterName);
				wwwForm.AddField ("invitecode", inviteCode);
				wwwForm.AddField ("avatar",index);

				HttpClient.GetInstance ().Request (ConfigStrings.LOGIN_CREATE_USER, wwwForm, delegate(Response response) {

					if (response.wwwError == null && response.Status == 0) {
							Debug.Log ("login process completed, now switch to main scene");
							HttpClient.GetInstance ().DoStartGame ();
					}
				}, false);
		}

		/// <summary>
		/// Copies each credential field from the login response into the static AccountInfo and
		/// mirrors it in PlayerPrefs so GetServerList and later launches can reuse it.
		/// </summary>
		private void SavePlayerAccount (JsonData puinfo)
		{
        
		AccountInfo.PUID = puinfo ["PUID"].ToString ();
		PlayerPrefs.SetString ("spp_puid", AccountInfo.PUID);
		
		AccountInfo.Puname = puinfo ["Puname"].ToString ();
		PlayerPrefs.SetString ("spp_puname", AccountInfo.Puname);
		
		AccountInfo.PSign = puinfo ["PSign"].ToString ();
		// The key is spelled "spp_psigin" and GetServerList reads it under that exact spelling, so
		// both must change together.
		PlayerPrefs.SetString ("spp_psigin", AccountInfo.PSign);
		
		// PTime is round-tripped through text and int.Parse, so a non-integer value throws
		// FormatException and the remaining fields are not saved.
		AccountInfo.PTime = int.Parse (puinfo ["PTime"].ToString ());
		
		PlayerPrefs.SetInt ("spp_ptime", AccountInfo.PTime);
		
		AccountInfo.PWSign = puinfo ["PWSign"].ToString ();
		PlayerPrefs.SetString ("spp_pwsign", AccountInfo.PWSign);
		
		AccountInfo.IsBind = puinfo ["IsBind"].ToString ();
		PlayerPrefs.SetString ("spp_isbind", AccountInfo.IsBind);
		
		// Read back from PlayerPrefs only to log the stored bind flag.
		string temp = PlayerPrefs.GetString ("spp_isbind", "none");
      
      Debug.Log("Bind or not:" + temp+"\n /**************debug***********/");
		Debug.Log ("mac is: " + SystemInfo.deviceUniqueIdentifier);
		}
    
    /// <summary>
    /// Looks up by display name and parses the stored ServerId text; a null name, an unknown name,
    /// or a lookup before the list has loaded returns -1.
    /// </summary>
    public int GetServerIdByDisplayName(string displayName){
      Dictionary<string,string> theServer;
      
      if(displayName!=null && serverInfo.TryGetValue(displayName, out theServer) && theServer!=null){
        string id= theServer["ServerId"];
        
        if(id!=null){
            return int.Parse(id);
        }
      }
      
      return -1;
    }

		/// <summary>
		/// Parses the "_"-joined recent-server string; empty pieces are dropped, so an empty or
		/// missing value yields an empty array and "5_2_9" yields [5, 2, 9]. A non-numeric piece
		/// makes int.Parse throw.
		/// </summary>
		public int[] GetLastLoginServerIds ()
		{
				string lastLoginServersString = PlayerPrefs.GetString ("spp_last_login_servers", string.Empty);
		
				string[] lastLoginServersStringArray = lastLoginServersString.Split (new string[]{"_"}, System.StringSplitOptions.RemoveEmptyEntries);
			int[] storedServers = new int[lastLoginServersStringArray.Length];

				for (int i = 0; i < lastLoginServersStringArray.Length; i++) {
						storedServers [i] = int.Parse (lastLoginServersStringArray [i]);
				}
				return storedServers;
		}

		/// <summary>
		/// Maintains a most-recent-first list of server ids, capped at SAVE_SERVER_COUNT when a new
		/// id is added, and saves it back as a "_"-joined string.
		/// </summary>
		public void SetLastLoginServerId (int id)
		{
				int[] storedServers = GetLastLoginServerIds ();

				bool isInStoredServers = false;
				for (int i=0; i<storedServers.Length; i++) {
						// A known id moves to the front and the earlier entries shift right by
						// one. Example: [5, 2, 9] with id 9 becomes [9, 5, 2].
						if (storedServers [i] == id) {
								int temp = storedServers [0];
								storedServers [0] = id;
								for (int j=1; j<=i; j++) {
										int tempB = storedServers [j];
										storedServers [j] = temp;
										temp = tempB;
								}
								isInStoredServers = true;
								break;
						}
				}
		
				// With no stored ids the list becomes just this id.
				if (storedServers.Length == 0) {
						storedServers = new int[1]{id};
						isInStoredServers = true;
				}
		
				if (!isInStoredServers) {
						// Keeps at most SAVE_SERVER_COUNT - 1 old ids behind the new one. Example
						// with a cap of 3: [5, 2, 9] with id 7 gives serverCount 2 and [7, 5, 2];
						// [5] with id 7 gives serverCount 1 and [7, 5].
						int serverCount = (SAVE_SERVER_COUNT > storedServers.Length + 1 ? storedServers.Length + 1 : SAVE_SERVER_COUNT) - 1;
						int[] newStoredServers = new int[serverCount + 1];
						newStoredServers [0] = id;
						for (int i=0; i<serverCount; i++) {
								newStoredServers [i + 1] = storedServers [i];
						}
						storedServers = newStoredServers;
				}

				string[] newServersStringArray=new string[storedServers.Length];
				
				for (int i = 0; i < newServersStringArray.Length; i++) {
					newServersStringArray[i]=	storedServers[i].ToString();
				}
				
		 // The joined form, such as "7_5_2", is exactly what GetLastLoginServerIds splits on its
		 // next call.
		 string newServersString=	string.Join("_",newServersStringArray);
		
				PlayerPrefs.SetString ("spp_last_login_servers", newServersString);
		}
}
