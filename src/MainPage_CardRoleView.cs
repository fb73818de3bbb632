/*
 * Shows a card's animated role under the CardRole child: UpdateRole clears the old role and loads
 * a spine skeleton asynchronously, and Update keeps it drawing just past the enclosing panel's
 * draw calls.
 */
using UnityEngine;

public class MainPage_CardRoleView : MonoBehaviour {

	UIPanel m_bgPanel;
	Transform roleParent;

	private SSimpleSpineView spineview;

	public void UpdateRole(SUserCardData sucd)
	{
		roleParent = UTTools.DeepChildSearch(this.transform,"CardRole");
		// Only the first child is removed, and Destroy takes effect at the end of the frame.
		if(roleParent.childCount>0)
		{
			Destroy(roleParent.GetChild(0).gameObject);
		}

		if(sucd==null)
		{
			return;
		}


		m_bgPanel = NGUITools.FindInParents<UIPanel>(transform);

		int gradeid=sucd.CardID;
		string skeletonname="cardrole"+gradeid;
		SSpineRoleCreater.GetInstance().CreateRole(skeletonname,(res)=>{
			GameObject skeletonAnimation = Instantiate(res as Object) as GameObject;
			
			skeletonAnimation.transform.parent = roleParent;
			skeletonAnimation.transform.localScale = Vector3.one;
			skeletonAnimation.transform.localPosition = Vector2.zero;
			skeletonAnimation.SetActive(true);
			skeletonAnimation.layer = skeletonAnimation.transform.parent.gameObject.layer;
			
			spineview = skeletonAnimation.AddComponent<SSimpleSpineView>();
			spineview.PlayStand();
		},false);
	}

	void Update()
	{
		if (spineview != null && m_bgPanel != null && m_bgPanel.drawCalls != null)
		{
			// Reapplied every frame, because the panel's draw call count can change.
			spineview.BringRenderQ(m_bgPanel.startingRenderQueue + m_bgPanel.drawCalls.size);
		}
	}

	/// <summary>
	/// roleParent is set in UpdateRole, which must run first.
	/// </summary>
	public void HideRole()
	{
		roleParent.gameObject.SetActive(false);
	}

	public void ShowRole()
	{
		roleParent.gameObject.SetActive(true);
	}
}
