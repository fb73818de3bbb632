using UnityEngine;


// 用于GridList组件里面的PeerView渲染器
public class LadderItemRender : UIListRender {



	/// <summary>
	/// Fills a pooled row from a PlayerVO. Any other data type leaves the row's previous contents
	/// as they were.
	/// </summary>
	public override void installData (object data, UIListGrid masterG, bool onlyRefreshData = false) //onlyRefreshData 如果为true,则不重新添加事件
	{
	
		base.installData (data, masterG, onlyRefreshData);
		
		if(data is LadderData.PlayerVO){
			//data should be cast to proper type and change view data .
			transform.GetComponent<PeerView>().SetProperty(data as LadderData.PlayerVO);
			// Relies on the grid being two levels below the LadderView in the hierarchy.
			this.GetComponent<PeerView>().SetChallengeBtn(masterG.transform.parent.parent.GetComponent<LadderView>().showChallengeBtn);
		}
	}
	//格子获得后就会调用此方法，方法最好已经提前把重要的变量存储
	public override void init ()
	{
		this.GetComponent<PeerView>().Init ();
	}
	public override void unInstallData ()
	{}
	public override void destory ()
	{
	}

}
