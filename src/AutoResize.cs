using UnityEngine;

/// <summary>
/// Scales this object evenly so a layout made for the design size fits the screen as the UIRoot
/// above sees it; code under it divides screen sizes by this scale (DragLayerMove, SBattleBGView).
/// </summary>
public class AutoResize : MonoBehaviour
{
	public float designWidth = 640f;
	public float designHeight = 960f;

	void Start()
	{
		DoAutoResize();
	}

	public void DoAutoResize()
	{
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		float adjust = (root != null) ? root.pixelSizeAdjustment : 1f;
		float scale = Mathf.Min(Screen.width * adjust / designWidth, Screen.height * adjust / designHeight);
		transform.localScale = new Vector3(scale, scale, scale);
	}
}
