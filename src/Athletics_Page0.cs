/*
 * Drives the arena screen. DoLoading chains three HTTP requests, each started inside the previous
 * one's callback: the arena list fills athleticData, the user record sets userID, and the player's
 * arena data, requested with that userID, fills player. Only after the third response is the
 * loading callback invoked, so Enter and InitView run with this state filled. InitView puts two
 * view prefabs under two scene boards, and Exit destroys them. OnBtnClick reads the button id from
 * the clicked object's name, and DoingLading repeats the loading chain to refresh the same fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class Athletics_Page0 :SPageController
{
	private GameObject currentPage;
	/// <summary>
	/// Second view object, loaded under "Athletics_Board1" alongside currentPage and destroyed with
	/// it in Exit.
	/// </summary>
	private GameObject curremtPage1;

	private AthleticsData athleticData;//竞技场的数据
	private JsonData playerFight;//玩家对战列表的数据

	public GetAthleitcsPlayerData player;//玩家竞技的数据

	//获取当前玩家的userid
	private int userID;

	private SBattleReturn battleCallback;

	/// <summary>
	/// Replaced wholesale by the list read from the fight response in getPayerAthleticsData.
	/// </summary>
	private List<string> uuid = new List<string>();
//初始化.
	public Athletics_Page0 (int id) :base(id){
	}
	//初始化界面..
	public void InitView(){
				//相当于深表复制了一个.实现拷贝.
		GameObject go = GetPageViewObj("View0_athletics");
		// Builds the views only when no page view named "View0_athletics" is registered; otherwise
		// currentPage keeps whatever it held before.
		if(go==null)
		{
			GameObject board = GameObject.Find("Athletics_Board");
			GameObject board1 = GameObject.Find("Athletics_Board1");
			// Both prefabs are loaded only when "Athletics_Board" exists in the scene.
			if(board!= null)	{
				currentPage = ResourceSystem.AddLoadLocalToParent("Athletics_Views/View0_athletics",typeof(GameObject),board.transform);
				currentPage.name = "View0_athletics";
				curremtPage1 = ResourceSystem.AddLoadLocalToParent("Athletics_Views/View0_athletics1",typeof(GameObject),board1.transform);
				curremtPage1.name = "View0_athletics1";
				SUIView suView = currentPage.GetComponent<SUIView>();
				if(suView!=null){
					suView.Init();
					suView.SetActive(true);
				}

				// Only the first view is registered, so the lookup at the top of InitView finds
				// only that one.
				AddPageViewObj(currentPage);


				SUIView suView1 = curremtPage1.GetComponent<SUIView>();
				if(suView1!=null){
					suView1.Init();
					suView1.SetActive(true);
				}


			}
		}

		if(currentPage ==null)
			Debug.LogWarning("Init View Obj Failed!!!");
	}

	public override void DoEnterAnimation (SUIController type, CallBack callback)
	{
		Debug.Log(this.GetType().ToString() + "DoEnterAnimation");
	
		// No animation is played; the callback runs at once so the transition can go on.
		callback.Invoke ();
	}
	
	public override void DoExitAnimation (SUIController type, CallBack callback)
	{
		Debug.Log(this.GetType().ToString() + "DoExitAnmation");
	
		callback.Invoke ();
	}

	public override void OnNetUpdate(object data){
		// Updates are taken only while the view is active in the hierarchy, and the exact type
		// must match, so subclasses of SUserData are ignored.
		if(currentPage!=null && currentPage.activeInHierarchy){
			if(data.GetType()==typeof(SUserData)){

				SUserData sdata = data as SUserData;
				userID = sdata.UserID;

					Debug.Log(sdata.UserID);

			}
		}
	}


	public override void OnBtnClick(System.Object data){
		string name = data as string;
		// The id is the text after the "Button" prefix, e.g. "Button302" gives 302. A name without
		// a numeric suffix makes int.Parse throw.
		int id = int.Parse(name.Substring("Button".Length));
		switch(id){
		case 300:
			{
				Debug.Log("BTN_Athleitcs_Page0Return");
				ControllerManager.GetInstance().ChangeToViewController(1);
			}
			break;
		case 301:{
				//匹配功能
				Debug.Log("BTN_AthleitcsPage0_matching");

				Debug.Log(athleticData.arenalefttime);

				}
			break;
		case 302:{//荣誉兑换.
				Debug.Log("BTN_AthleitcsPage0_honor");
				// The command is queued before switching so the opened page can pop it to find its
				// way back.
				ControllerManager.GetInstance().AddUICommand(27,null);
				ControllerManager.GetInstance().ChangeToPageController(27);

				}
			break;
		case 303:{//竞技拍卖

				Debug.Log("BTN_AthleitcsPage0_auctionRoom");
				ControllerManager.GetInstance().AddUICommand(28,null);
				ControllerManager.GetInstance().ChangeToPageController(28);
				}
			break;
		case 304:{
				Debug.Log("BNT_athleitcspage0match0opp1");
				}
			break;
		case 305:{
				Debug.Log("BNT_athleitcspage0opp2");

			}
			break;
		case 306:{
				Debug.Log("ddddddddddddddddd");

			}
			break;

		default:
			break;
		}

	}

	//的到开始战斗的信息
	public void getPayerAthleticsData(ReturnGet ret){
		// Same battle endpoint the challenge mode uses, told apart by the "module" field, here
		// "arena".
		WWWForm form = new WWWForm();
		form.AddField("module","arena");

		int status;
		HttpClient.GetInstance().Request(ConfigStrings.BATTLE_REQUEST,form,delegate(Response res) {
			this.playerFight = res.DetailData;
			Debug.Log(res.resString);
			status = res.Status;
			AthleticsFightData aFight = new AthleticsFightData();
			aFight.InitFromJson(this.playerFight);
			string battleid = aFight.battleid;
			uuid = aFight.craduuid;
			Debug.Log("status "+status);
			if(status ==0)
			{
			}
			else if(status ==1)
			{
			}

		},false);
	}
//	继续进行战斗的方法.
	public void getPayerdata(){
		getPayerAthleticsData(new ReturnGet(onget1));
	}

	public void onget1(object resobj){
	}

	public override void Enter (SUIController type)
	{
		InitView();
	}
	
	public override void Exit (SUIController type)
	{
		if(currentPage!=null){
			GameObject.Destroy(currentPage);
			GameObject.Destroy(curremtPage1);
		}
	}

	/// <summary>
	/// Returns true at once; completion is reported only through callback, after the arena list,
	/// user and player-data responses have arrived in that order.
	/// </summary>
	public override bool DoLoading (SUIController ctrl, CallBack callback)//ctrl 控制这个界面加载.
	{
		HttpClient.GetInstance().Request(ConfigStrings.ATHLETICS_GETAREALIST, null,(Response res)=>{
			JsonData data = res.DetailData;//拿到返回值List .
			Debug.Log("竞技的排名"+res.resString);
			athleticData = new AthleticsData();
			athleticData.InitFromJson(data);


			// Nested inside the first callback so this request starts only after the arena list is
			// parsed.
			HttpClient.GetInstance().Request(ConfigStrings.GET_USER,null,(Response res1)=>{
				JsonData data1 = res1.DetailData;
				Debug.Log("玩家的信息"+res1.resString);
				SUserData sdata = new SUserData();
				sdata.InitFromJson(data1);
				userID = sdata.UserID;

				WWWForm athletir = new WWWForm();
				// userID was set just above from the user response, so the player-data request
				// always carries the id from this same load.
				athletir.AddField("userid",userID);
				Debug.Log(userID+"nidd d d d d");
				HttpClient.GetInstance().Request(ConfigStrings.ATHLRTICS_GETPLAYERDAT,athletir,(Response abc)=>{
					JsonData playdata = abc.DetailData;
					Debug.Log("玩家的竞技数据"+abc.resString);
					player = new GetAthleitcsPlayerData();
					player.InitFromJson(playdata);

					// Signals that loading is done only when all three fields are filled.
					callback.Invoke();


				},false);

			},false);



		},false);



		return true;
	}








	/// <summary>
	/// Runs the same three-request chain as DoLoading but takes no callback, so callers cannot tell
	/// when the fields have been refreshed.
	/// </summary>
	public void DoingLading(){
		Debug.Log("进入在一次跟新");
		HttpClient.GetInstance().Request(ConfigStrings.ATHLETICS_GETAREALIST, null,(Response res)=>{
			JsonData data = res.DetailData;
			Debug.Log("竞技的排名"+res.resString);
			athleticData = new AthleticsData();
			athleticData.InitFromJson(data);


			HttpClient.GetInstance().Request(ConfigStrings.GET_USER,null,(Response res1)=>{
				JsonData data1 = res1.DetailData;
				Debug.Log("玩家的信息"+res1.resString);
				SUserData sdata = new SUserData();
				sdata.InitFromJson(data1);
				userID = sdata.UserID;

				WWWForm athletir = new WWWForm();
				athletir.AddField("userid",userID);
				Debug.Log(userID+"nidd d d d d");
				HttpClient.GetInstance().Request(ConfigStrings.ATHLRTICS_GETPLAYERDAT,athletir,(Response abc)=>{
					JsonData playdata = abc.DetailData;
					Debug.Log("玩家的竞技数据"+abc.resString);
					player = new GetAthleitcsPlayerData();
					player.InitFromJson(playdata);



				},false);

			},false);



		},false);
	}
}
