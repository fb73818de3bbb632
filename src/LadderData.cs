/*
 * Holds the client's ladder state: a competitor or ranking list, the player's rank, a cooldown,
 * the remaining attempts and two cash costs. Each request method shows the current page's loading
 * indicator and sends an HttpClient request. In the response handler it hides the indicator,
 * parses DetailData only when Status is 0, and then runs the caller's callback. Init must be
 * called first, because it creates competitorList, which every other method reads or clears, and
 * it starts the timer that counts cd down. The ranking and paging methods fill that same
 * competitorList, so a ranking fetch replaces the competitors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LadderData {
	
	public class PlayerVO {
		
		public int uid;
		public int avatarID;
		public string nickname;
		public int level;
		public int rank;
		/// <summary>
		/// winRate is kept as the string the server sent, not parsed into a number.
		/// </summary>
		public string winRate;
		public int totalNum;
		/// <summary>
		/// The two picture fields are string.Empty when the response has no value for them.
		/// </summary>
		public string picture40;
		public string picture100;
		
		public PlayerVO(int uid, int avatarID, string nickname, int level, int rank, string winRate, int totalNum,string picture40, string picture100) {
			this.uid = uid;
			this.avatarID = avatarID;
			this.nickname = nickname;
			this.level = level;
			this.rank = rank;
			this.winRate = winRate;
			this.totalNum = totalNum;
			this.picture40 = picture40;
			this.picture100 = picture100;
		}
	}

	public List<PlayerVO> competitorList;
	public int myRank;
	/// <summary>
	/// Set from the server by GetCompetitorList and ClearCD, then counted down by one on each tick
	/// of Init's timer until it reaches 0.
	/// </summary>
	public int cd;
	public int countLeft;
	public int clearCDCash;
	public int payCountCash;
	/// <summary>
	/// Runs after every cooldown decrement. It does not run while cd is already 0.
	/// </summary>
	public EventDelegate updateCdCallback;

	public void Init()
	{
		this.competitorList = new List<PlayerVO>();

		TimeTask timeTask = new TimeTask(new object(), delegate(int t) {
			// The check stops the countdown at 0, so the timer alone never drives cd negative.
			if(this.cd > 0)
			{
				this.cd--;
				if(updateCdCallback != null)
				{
					updateCdCallback.Execute();
				}	
			}
		});

		timeTask.StartTimer();
	}

	private void test()
	{
		Debug.LogError("test");
	}

	public void GetCompetitorList(EventDelegate callback = null)
	{
		ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().StartUILoading();
		HttpClient.GetInstance().Request(ConfigStrings.LADDER_COMPETITORS, null, delegate(Response res) {
			// The indicator is hidden before parsing, so an exception in the parse code below
			// cannot leave it on screen.
			ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().EndUILoding();
			// The list is cleared before the status check. On a failed response it ends up empty,
			// while myRank, cd and the other fields keep their earlier values. The callback still
			// runs.
			this.competitorList.Clear();
			if(res.DetailData != null && res.Status == 0)
			{

				for (int i = 0; i < res.DetailData["competitors"].Count; i++)
				{
					LitJson.JsonData data = res.DetailData["competitors"][i];
		
					// int.Parse throws FormatException if any of these fields is not an integer
					// string. That would abort the handler before the callback runs.
					int uid = int.Parse(data["uid"].ToString());
					int avatar = int.Parse((data["avatar"]).ToString());
					string nickname = data["nickname"].ToString();
					int level = int.Parse(data["level"].ToString());
					int rank = int.Parse(data["rank"].ToString());
					string winRate = data["winRate"].ToString();
					int totalNum = int.Parse(data["totalNum"].ToString());
					
					string picture40;
					// The picture fields are optional in the response. A missing key or a null
					// value becomes string.Empty.
					if(data.Contains("picture40") && data["picture40"] != null)
					{
						picture40 = data["picture40"].ToString();
					} else {
						picture40 = string.Empty;
					}
					string picture100;
					if(data.Contains("picture100") && data["picture100"] != null)
					{
						picture100 = data["picture100"].ToString();
					} else {
						picture100 = string.Empty;
					}


					this.competitorList.Add(new PlayerVO(uid, avatar, nickname, level, rank, winRate, totalNum, picture40, picture100));
				}

				this.myRank = int.Parse(res.DetailData["rank"].ToString());
				this.cd = int.Parse(res.DetailData["cd"].ToString());
				this.countLeft = int.Parse(res.DetailData["count"].ToString());
				this.clearCDCash = int.Parse(res.DetailData["clearCDCash"].ToString());
				this.payCountCash = int.Parse(res.DetailData["payCountCash"].ToString());
				
			}

			if(callback != null)
			{
				callback.Execute();
			}

		});

	}
	
	/// <summary>
	/// Fills the caller's playerList, clearing it first even on failure. num is always sent.
	/// startRank is sent only when it is above 0, so passing -1 (the default) or 0 leaves it out of
	/// the form.
	/// </summary>
	public void GetPlayerRankList(List<PlayerVO> playerList, int numOnshow, EventDelegate callback = null, int startRank = -1)
	{
		WWWForm form = new WWWForm();
		if(startRank > 0)
		{
			form.AddField("startRank", startRank);
		}
		form.AddField("num", numOnshow);

		ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().StartUILoading();
		HttpClient.GetInstance().Request(ConfigStrings.LADDER_RANKING_LIST, form, delegate(Response res) {
			ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().EndUILoding();
			playerList.Clear();
			if(res.DetailData != null && res.Status == 0)
			{

				for (int i = 0; i < res.DetailData["competitors"].Count; i++)
				{
					LitJson.JsonData data = res.DetailData["competitors"][i];
		
					int uid = int.Parse(data["uid"].ToString());
					int avatar = int.Parse(data["avatar"].ToString());
					string nickname = data["nickname"].ToString();
					int level = int.Parse(data["level"].ToString());
					int rank = int.Parse(data["rank"].ToString());
					string winRate = data["winRate"].ToString();
					int totalNum = int.Parse(data["totalNum"].ToString());
					

					string picture40;
					if(data.Contains("picture40") && data["picture40"] != null)
					{
						picture40 = data["picture40"].ToString();
					} else {
						picture40 = string.Empty;
					}
					string picture100;
					if(data.Contains("picture100") && data["picture100"] != null)
					{
						picture100 = data["picture100"].ToString();
					} else {
						picture100 = string.Empty;
					}



					playerList.Add(new PlayerVO(uid, avatar, nickname, level, rank, winRate, totalNum, picture40, picture100));
				}
			}

			if(callback != null)
			{
				callback.Execute();
			}
		});

	}






	/// <summary>
	/// callback must not be null, since it is executed on both success and failure. On failure
	/// countLeft is unchanged and an error is logged.
	/// </summary>
	public void BuyCount(EventDelegate callback)
	{
		ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().StartUILoading();
		HttpClient.GetInstance().Request(ConfigStrings.LADDER_BUY_COUNT, null, delegate(Response res) {
			ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().EndUILoding();
			if(res.DetailData != null && res.Status == 0)
			{
				this.countLeft = int.Parse(res.DetailData["count"].ToString());
			}
			else
			{
				Debug.LogError("failed to buy count!");
			}	
			callback.Execute();		
		});
	}




	/// <summary>
	/// As with BuyCount, callback must not be null. On success cd takes the server's value and the
	/// Init timer keeps counting down from there.
	/// </summary>
	public void ClearCD(EventDelegate callback)
	{
		ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().StartUILoading();
		HttpClient.GetInstance().Request(ConfigStrings.LADDER_CLEAR_CD, null, delegate(Response res) {
			ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().EndUILoding();
			if(res.DetailData != null && res.Status == 0)
			{
				this.cd = int.Parse(res.DetailData["cd"].ToString());
			}
			else
			{
				Debug.LogError("failed to clear cd!");
			}	
			callback.Execute();		
		});
	}





	
	public void GetMyRankList(int itemCountPerPage, EventDelegate callback)
	{
		// Passing -1 leaves startRank out of the request. GetTopRankList passes 1 instead, which
		// sends startRank 1.
		GetPlayerRankList(competitorList, itemCountPerPage, callback, -1);
	}
	
	public void GetTopRankList(int itemCountPerPage, EventDelegate callback)
	{
		GetPlayerRankList(competitorList, itemCountPerPage, callback, 1);
	}
	
	public void PageUp(int itemCountPerPage, EventDelegate callback = null)
	{
		// Steps back one page from the first shown rank, floored at 1. First rank 21 with 10 per
		// page gives 11. First rank 5 gives max(1, -5), which is 1. An empty list also starts at
		// 1.
		int startRank = competitorList.Count == 0 ?	1 : Math.Max(1, competitorList[0].rank - itemCountPerPage);
		GetPlayerRankList(competitorList, itemCountPerPage, callback, startRank);	
	}

	public void PageDown(int itemCountPerPage, EventDelegate callback = null)
	{
		// Steps forward one page from the first shown rank, with no upper bound. First rank 11
		// with 10 per page gives 21. An empty list starts at 1.
		int startRank = competitorList.Count == 0 ?	1 : competitorList[0].rank + itemCountPerPage;
		GetPlayerRankList(competitorList, itemCountPerPage, callback, startRank);	
	}




}
