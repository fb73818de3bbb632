/*
 * Creates a page-loading panel under the "Info_Board" descendant of the scene object
 * "FrontUIInBattle" and forwards waiting and loading toggles to it. Until Init has created the
 * panel, both setters do nothing because loadingView is null.
 */
using UnityEngine;

public class SBattleLoadingCtrl:MonoBehaviour
{
	private PageLoadingView loadingView;

	public void Init(int cardid)
	{
		GameObject curveGO = GameObject.Find("FrontUIInBattle");
		Transform curveTF = (curveGO != null) ? curveGO.transform : null;

		if(curveTF == null)
		{
			Debug.LogWarning("can not find FrontUIInBattle!!");
		}
		else
		{
			Transform curveParent = UTTools.DeepChildSearch(curveTF, "Info_Board");
			GameObject curveObj = ResourceSystem.AddLoadLocalToParent("UILoading/PageLoading", typeof(GameObject), curveParent);
			// The panel takes its parent's layer so it is drawn by the same UI camera as the board
			// it sits in.
			NGUITools.SetLayer(curveObj, curveParent.gameObject.layer);

			this.loadingView = curveObj.GetComponent<PageLoadingView>();
			this.loadingView.Init();
		}
	}

	public void SetRoleLoadingActive(bool bactive)
	{
		if(this.loadingView != null)
		{
			this.loadingView.SetWaiting(bactive);
		}
	}

	public void SetLoadingActive(bool bactive)
	{
		if(this.loadingView != null)
		{
			this.loadingView.SetLoading(bactive);
		}
	}
}
