/*
 * Drives a loading screen. Init finds the tip label, the "LoadTip" label, the role attach point
 * and the background sprite by name, and sizes the background to twice the screen size.
 * SetRoleObject attaches a model and starts its stand animation. Update animates the "LOADING"
 * text with trailing dots.
 */
using UnityEngine;

public class SBattleLoadingView:MonoBehaviour
{
	private UILabel tipLabel;
	private UILabel loadingStr;
	private UISprite blackBG;
	private Transform aniRoleAttachTF;
	private GameObject roleObject;
	private float updateRate = 0.2f;
	private string dynamicPoint = ".";
	private float activeTime;
	private int pointCount;

	public void Init()
	{
		InitUIItems();
	}

	private void InitUIItems()
	{
		tipLabel = UTTools.DeepChildSearch(transform, "Tips").GetComponent<UILabel>();
		loadingStr = UTTools.DeepChildSearch(transform, "LoadTip").GetComponent<UILabel>();
		aniRoleAttachTF = UTTools.DeepChildSearch(transform, "AniRole");

		blackBG = UTTools.DeepChildSearch(transform, "LoadBG").GetComponent<UISprite>();
		blackBG.width = Screen.width * 2; //adjust
		blackBG.height = Screen.height * 2; //adjust
	}

	public void SetTips(string tip)
	{
		if(tipLabel != null)
		{
			this.tipLabel.text = tip;
		}
	}

	public void SetRoleObject(GameObject obj)
	{
		if(obj != null)
		{
			this.roleObject = obj;
			// The role takes the attach point's layer so it renders with the same camera.
			UTTools.AddChildToParent(this.roleObject, this.aniRoleAttachTF.gameObject);
			NGUITools.SetLayer(this.roleObject, this.aniRoleAttachTF.gameObject.layer);

			SSimpleSpineView cardview = this.roleObject.AddComponent<SSimpleSpineView>();
			cardview.PlayStand();
		}
	}

	/// <summary>
	/// Once more than 0.2 seconds have built up, the text is rebuilt and the timer restarts.
	/// Because the count is taken modulo 4 before use, the dots run 0, 1, 2, 3, 0 and so on.
	/// </summary>
	private void Update()
	{
		if(this.loadingStr != null && base.enabled)
		{
			this.activeTime += Time.deltaTime;

			if(this.activeTime > this.updateRate)
			{
				this.pointCount %= 4;
				this.loadingStr.text = "LOADING";

				for(int i = 0; i < this.pointCount; i++)
				{
					this.loadingStr.text += this.dynamicPoint;
				}

				this.pointCount++;
				this.activeTime = 0.0f;
			}
		}
	}
}
