/*
 * Minimal list renderer: stores the item and grid through the base class, then shows the item's
 * text on a child label.
 */
using UnityEngine;

/// <summary>
/// 测试用的Render
/// </summary>
public class TestListRender : UIListRender
{
	public override void installData (object data, UIListGrid masterG, bool onlyRefreshData = false)
	{
		base.installData (data,masterG);
		transform.Find("Label").GetComponent<UILabel>().text = data.ToString();
	}

	public override void unInstallData ()
	{
		_data = null;
	}

	public override void destory ()
	{
	}
}
