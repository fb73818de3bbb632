/*
 * Drives the arena auction page. DoLoading fetches the auction list into auction and then invokes
 * the loading callback. Enter then calls InitView, which loads the view, looks up page 26 as an
 * Athletics_Page0 and copies the frozen honor value from the loaded auction data. GetBuyGood posts
 * a bid; on status 0 it refreshes honor, frozen honor and the remaining bid counts from the
 * response and shows a confirmation box. The back button returns to the page named by the popped
 * UI command.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class Athletics_Page2 :SPageController
{
	private GameObject currentPage;

	private AthliticAuctionListData auction;
	/// <summary>
	/// Taken from the user-update part of a successful bid response.
	/// </summary>
	public int honorpoint;//玩家当前的荣誉值.

	private Athletics_Page0 page0;

	public int frenze_honorpint;//冻结荣誉值

	/// <summary>
	/// Holds the per-item counts from the latest successful bid response only.
	/// </summary>
	private List<int> left_bidcount = new List<int>();//剩余出价次数

	public Athletics_Page2 (int id) :base(id){//竞技拍卖的出价.
		
	}
	public void InitView(){
				//相当于深表复制了一个.实现拷贝.
		GameObject go = GetPageViewObj("View2_athletics");
		if(go==null)
		{
			GameObject board = GameObject.Find("Athletics_Board");
			if(board!= null)	{
				currentPage = ResourceSystem.AddLoadLocalToParent("Athletics_Views/View2_athletics",typeof(GameObject),board.transform);
				currentPage.name = "View2_athletics";
				SUIView suView = currentPage.GetComponent<SUIView>();
				if(suView!=null){
					suView.Init();
					suView.SetActive(true);
				}

				AddPageViewObj(currentPage);

			}
		}

		if(currentPage ==null)
			Debug.LogWarning("Init View Obj Failed!!!");

		// Null if the current UI controller has no page 26 or that page is not an Athletics_Page0.
		page0 = ControllerManager.GetInstance().GetCurrentUIController().GetPageController(26) as Athletics_Page0;
		if(page0!=null){
		}
		// auction is set in DoLoading, so the frozen value is copied only after loading has
		// finished.
		if(auction!=null){
			Debug.Log("竞技数据不为空");
			frenze_honorpint = auction.freeze_honorpoint;
		}
	}
		
	public override void DoEnterAnimation (SUIController type, CallBack callback)
	{
		Debug.Log(this.GetType().ToString() + "DoEnterAnimation");
	
		callback.Invoke ();
	}
	
	public override void DoExitAnimation (SUIController type, CallBack callback)
	{
		Debug.Log(this.GetType().ToString() + "DoExitAnmation");
	
		callback.Invoke ();
	}

	public void GetPlayerHonorData(){
	}
	private static MessageBox.ButtonOnclicked so;
	public override void OnBtnClick(System.Object data){
		string name = data as string;
		int id = int.Parse(name.Substring("Button".Length));
		switch(id){
		case 350:{
				Debug.Log("BTN_Athleitcs_page2return");

				// Pops the command queued by the page that opened this one; with no command queued
				// the click does nothing.
				SUICommand command = ControllerManager.GetInstance().PopUICommand();//页面跳转的.
				if(command!=null)
				{
					ControllerManager.GetInstance().ChangeToPageController(command.GetCommandPageID());
				}
			}
			break;
		case 351:{
			}
			break;
		case 352:
			{
			}
			break;
		case 353:
			{
			}
			break;
		case 354:
			{
			}
			break;
		default:
			break;
		}
	}

/// <summary>
/// Sends the goods id and price as form fields; every state update below happens only when the
/// response status is 0.
/// </summary>
public void GetBuyGood(int gooodisd,int price){

	WWWForm bugood = new WWWForm();
	bugood.AddField("goodsid",gooodisd);
	bugood.AddField("price",price);
	HttpClient.GetInstance().Request(ConfigStrings.ATHLRTICD_GETAUCTIONHOUSBIGSHOP,bugood,(Response res) => {
		JsonData jd = res.DetailData;
		Debug.Log(res.resString);
		int statusthr = res.Status;
		if(statusthr ==0){
			// Cleared before the refill so the list never mixes counts from two responses.
			left_bidcount.Clear();

			// honorpoint changes only when the response carries user-update data.
			if(res.UserUpdateJsonData!=null)
			{
				honorpoint = int.Parse(res.UserUpdateJsonData["honorpoint"].ToString());
			}

			int jsoleft_count = int.Parse(res.resData["data"]["left_bidcount"].Count.ToString());
			Debug.Log(jsoleft_count);
			frenze_honorpint = int.Parse(res.resData["data"]["freeze_honorpoint"].ToString());
			// Copies each array element in order, e.g. [2, 0] gives a list of 2 then 0.
			for(int i = 0;i<jsoleft_count;i++){
				int member = int.Parse(res.resData["data"]["left_bidcount"][i].ToString());

				left_bidcount.Add(member);


			}
			int auctionPrice = int.Parse(res.resData["data"]["bid_price"].ToString());

			// A single "退出" button that just closes the box.
			MessageBox.CreateMessageBox(MessageBox.Type.SINGLE_BUTTON, "出价成功，希望你中标哦，亲。",new string[]{"退出"},new MessageBox.ButtonOnclicked[]{
				delegate(MessageBox box) {
					box.Finish();
				}
			});



		}else{
		}
	},false );
}

	public override void Enter (SUIController type)
	{
		InitView();
	}
	
	public override void Exit (SUIController type)
	{
		if(currentPage!=null){
			GameObject.Destroy(currentPage);
		}
	}

	public override bool DoLoading (SUIController type, CallBack callback)
	{

		HttpClient.GetInstance().Request(ConfigStrings.ATHLRTICD_GETAUCTIONHOUS, null,(Response res)=>{
			JsonData data = res.DetailData;
			Debug.Log(res.resString);
			auction = new AthliticAuctionListData();
			auction.InitFromJson(data);
			// Signals loading done only after auction has been parsed.
			callback.Invoke();

		},false);

		return true;
	}
}
