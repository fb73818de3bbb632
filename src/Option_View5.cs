using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Notice list of the options (button 703): one "OptionPage/Notices/NoticeRender" row per notice,
/// named "Notice" plus its id, with its title and a red point while unread. A row opens the
/// notice's detail; Button707 goes back.
/// </summary>
public class Option_View5 : SUIView {

	private Transform gridNotice;
	private Dictionary<int, GameObject> rows = new Dictionary<int, GameObject>();

	public override void Init()
	{
		gridNotice = UTTools.DeepChildSearch(this.transform, "GridNotice");
		Transform btn = UTTools.DeepChildSearch(this.transform, "Button" + 707);
		if (btn != null) {
			GameObject btnObj = btn.gameObject;
			UIButton button = btnObj.GetComponent<UIButton>();
			if( button!=null ){
				EventDelegate.Add( button.onClick , ()=>{ControllerManager.GetInstance().GetCoreMenuController().ButtonDispose(btnObj); });}
		}
	}

	public void CreatNotices(Dictionary<int, Notice> notices)
	{
		foreach (Notice one in notices.Values)
		{
			Notice notice = one;
			GameObject row = ResourceSystem.AddLoadLocalToParent(RL.OptionPage_Notices_NoticeRender, typeof(GameObject), gridNotice);
			row.name = "Notice" + notice.noticeId;
			row.transform.FindChild("Label_title").GetComponent<UILabel>().text = notice.mTitle;
			GameObject redPoint = row.transform.FindChild("redPoint").gameObject;
			redPoint.SetActive(notice.mStatus == 0);
			EventDelegate.Add(row.GetComponent<UIButton>().onClick, ()=>{
				redPoint.SetActive(false);
				ControllerManager.GetInstance().GetCoreMenuController().showNoticeDetail(notice);
			});
			rows[notice.noticeId] = row;
		}
		gridNotice.GetComponent<UIGrid>().Reposition();
		gridNotice.parent.GetComponent<UIScrollView>().ResetPosition();
	}

	/// <summary>
	/// Drops the row of a notice whose reward was claimed.
	/// </summary>
	public void RemoveNotice(int noticeId)
	{
		GameObject row;
		if (rows.TryGetValue(noticeId, out row))
		{
			rows.Remove(noticeId);
			// Unparented first so the grid lays out without it now; Destroy waits for the frame end.
			row.transform.parent = null;
			Destroy(row);
			gridNotice.GetComponent<UIGrid>().Reposition();
		}
	}
}
