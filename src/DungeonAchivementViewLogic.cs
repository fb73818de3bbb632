/*
 * Fills and runs a dungeon achievement task panel. After CreateGameObject instantiates the prefab,
 * init caches the child transforms, and then installData fills them from the achievement data and
 * stores the reset and reward callbacks. A positive resetTime shows the task rows, the reward icon
 * and a button that either resets or claims; otherwise the next refresh hour and three placeholder
 * rows are shown. The close sprite and the dark background both destroy the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class DungeonAchivementViewLogic : MonoBehaviour
{
	private SDungeonAchievementDataVO _ad;
	private Transform TaskDesc;
	private Transform Label_ResetTime ;
	private Transform Btn_Reset;
	private UIButton btn_close;
	private UIButton btn_backGround;
	private Transform Label_Title;
	private Transform Label_taskRefreshTime;
	private Transform spriteIcon;
	private CallBack _resetTaskCallBack;
	private CallBack _getAward;

	public static GameObject CreateGameObject(){
		GameObject go = ResourceSystem.InitFromLoadLocal ("Dungeon/DungeonTaskView", typeof(GameObject)) as GameObject;

		return go;
	}

	void resetTimerCallBack(int passSecond){
		// Remaining seconds are resetTime minus the seconds passed, e.g. 3600 with 600 passed
		// shows 3000 as hours, minutes and seconds; installData must have set _ad first.
		int xx = _ad.resetTime - passSecond;
		UILabel lb = Label_ResetTime.gameObject.GetComponent<UILabel> ();
		lb.text = "剩余时间\n"+TimeFormatUtil.FormatTimeToHMS(xx);
	}
	
	public void init(){
		Btn_Reset = UTTools.DeepChildSearch (this.transform, "Btn_Reset");
		TaskDesc = UTTools.DeepChildSearch (this.transform, "TaskDesc");
		Label_ResetTime = UTTools.DeepChildSearch (this.transform, "Label_ResetTime");
		Label_Title = UTTools.DeepChildSearch (this.transform, "Label_Title");
		UISprite sp = UTTools.DeepChildSearch (this.transform, "BlackBackground").GetComponent<UISprite>();
		// Sized to twice the screen in each dimension so it spans past the screen edges; its
		// button closes the panel.
		sp.width = Screen.width * 2;
		sp.height = Screen.height * 2;
		btn_backGround = sp.GetComponent<UIButton>();
		btn_close = UTTools.DeepChildSearch (this.transform, "Sprite_close").GetComponent<UIButton> ();
		Label_taskRefreshTime = UTTools.DeepChildSearch(this.transform, "Label_taskRefreshTime");
		spriteIcon = UTTools.DeepChildSearch (this.transform, "Sprite_ItemIcon");
	}
	
	public void installData(SDungeonAchievementDataVO achievementData , CallBack resetTask , CallBack getAward){
		_ad = achievementData;
		_resetTaskCallBack = resetTask;
		_getAward = getAward;
		// Every optional element is hidden first and only the branch taken below shows what it
		// uses.
		Label_ResetTime.gameObject.SetActive (false);
		Label_taskRefreshTime.gameObject.SetActive (false);
		spriteIcon.gameObject.SetActive (false);
		Btn_Reset.gameObject.SetActive (false);
		
		UILabel titleLabel = Label_Title.GetComponent<UILabel> ();
		if(!String.IsNullOrEmpty(_ad.title)){
			titleLabel.text = _ad.title;
		}
				// Colours for NGUI [rrggbb] markup: green for completed counts and totals, grey
				// for unfinished counts.
				string tiqian = "00ff00";
				string hui = "444444";
		if (_ad.resetTime > 0) {
			bool finishAll = true;
			Label_ResetTime.GetComponent<UILabel>().text = _ad.resetTime.ToString();
			// Rows are matched by the name Prefab_OneTask plus the index; tasks without a row are
			// skipped and do not affect finishAll.
			for (int i =0; i<_ad.tasks.Count;i++){
				var go = UTTools.DeepChildSearch (this.transform, "Prefab_OneTask" + i.ToString ());
				if(go != null){
					UILabel lb = UTTools.DeepChildSearch(go,"Label").GetComponent <UILabel>();
					Transform sFinish = UTTools.DeepChildSearch(go,"Sprite_Finished");
					lb.text = _ad.tasks[i].desc;
					sFinish.gameObject.SetActive(_ad.tasks[i].state == 1);

					UILabel lb_progress = UTTools.DeepChildSearch(go,"Label_progress").GetComponent<UILabel>();
										// E.g. a completed task at 3 of 3 yields
										// [00ff00]3[-][00ff00]/3[-]; an unfinished one has its
										// current count in grey.
										lb_progress.text = "[" + (_ad.tasks[i].state == 1 ? tiqian : hui) + "]" + _ad.tasks[i].curr_progress + "[-]" + "[" + tiqian + "]/" + _ad.tasks[i].full_progress + "[-]";

					// Only state 0 blocks the claim; a state other than 0 or 1 shows no finished
					// mark but still counts as done.
					if(_ad.tasks[i].state == 0){
						finishAll = false;
					}
				}
			}
			
			UIButton btn = Btn_Reset.GetComponent<UIButton>();
			Btn_Reset.gameObject.SetActive(true);
			// The click list is replaced rather than appended to, so handlers from an earlier
			// installData call do not fire again.
			btn.onClick = new List<EventDelegate>();
			UILabel lb_reset = Btn_Reset.Find("Label").GetComponent<UILabel>();
			if(finishAll){
				// EventDelegate binds by method name, which reaches the private OnGetReward and
				// OnReset.
				btn.onClick.Add(new EventDelegate(this,"OnGetReward"));
				lb_reset.text = "领取";
				Label_ResetTime.gameObject.SetActive(true);
			}else{
				btn.onClick.Add(new EventDelegate(this,"OnReset"));
				lb_reset.text = "刷新";
			}

			spriteIcon.gameObject.SetActive(true);
			SDungeonItemDefaultData data = DefaultDataManager.Instance.getDungeonItemDefault(_ad.rewardID);
			if(data != null)
			{
				spriteIcon.GetComponent<UISprite>().spriteName = data.itemId.ToString();
				UILabel titleLB = spriteIcon.Find("Label_AwardName").GetComponent<UILabel>();
				UILabel descLB = spriteIcon.Find("Label_AwardDesc").GetComponent<UILabel>();
				titleLB.text = data.itemName;
				descLB.text = data.itemDesc;
			}


		}
		else {
			// refreshTime is treated as Unix seconds: one second is 10,000,000 ticks of 100 ns, so
			// 3600 becomes one hour after the local epoch.
			TimeSpan toNow = new TimeSpan(_ad.refreshTime*1000L*1000L*10);
			DateTime dt_1970 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
			DateTime currDT = DateTime.Now;
			DateTime trueTime = dt_1970.Add(toNow);

			Label_taskRefreshTime.gameObject.SetActive(true);
			// Compares only the day of the month to choose between the two day words, then shows
			// the hour in green.
			Label_taskRefreshTime.Find("Label_refreshTime").GetComponent<UILabel>().text = (trueTime.Day - currDT.Day>0?"明日":"今日")+" ["+tiqian+"]"+trueTime.Hour + ":00"+"[-]";	

			for (int i =0; i<3;i++){
				var go = UTTools.DeepChildSearch (this.transform, "Prefab_OneTask" + i.ToString ());
				if(go != null){
					UILabel lb = UTTools.DeepChildSearch(go,"Label").GetComponent <UILabel>();
					Transform sFinish = UTTools.DeepChildSearch(go,"Sprite_Finished");
					lb.text = "暂无新任务";
					sFinish.gameObject.SetActive(false);

					UILabel lb_progress = UTTools.DeepChildSearch(go,"Label_progress").GetComponent<UILabel>();
					lb_progress.text = "[" +hui+ "]0/0[-]";
				}
			}
		}

		// Cleared before adding so repeated installs leave a single close handler.
		btn_close.onClick.Clear();
		btn_close.onClick.Add(new EventDelegate(delegate{
			closeThis();
		}));

		btn_backGround.onClick.Clear();
		btn_backGround.onClick.Add(new EventDelegate(delegate{
			closeThis();
		}));

	}

	private void OnReset(){

		Debug.Log ("reset button clicked!!");

		// Both buttons close every message box; only the first also invokes the reset callback.
		MessageBox.CreateMessageBox(MessageBox.Type.DOUBLE_BUTTON,
								    string.Format("刷新需要消耗{0}个龙币，是否刷新", _ad.refreshFee), new string[] { "继续", "取消" },
								   new MessageBox.ButtonOnclicked[] {
								   (msgbox) =>
								   {
									   MessageBox.CloseAllMessageBox();
									   Debug.Log("reset");
			if (_resetTaskCallBack != null)
			{
				_resetTaskCallBack.Invoke();
			}
		},
								   (msgbox) =>
								   {
			MessageBox.CloseAllMessageBox();
			Debug.Log("cancel reset");
		} });
	}
	
	private	void OnGetReward(){
		if (_getAward != null) {
			_getAward.Invoke ();
		}
	}
	
	private void closeThis(){
		// Detached first because Destroy takes effect only at the end of the frame; until then the
		// parent no longer lists the panel as a child.
		transform.parent = null;
		UnityEngine.Object.Destroy (gameObject);
	}
}
