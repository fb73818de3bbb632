/*
 * Shows a role's HP as a filled sprite that animates toward the new value and hides itself 1.5
 * seconds after the last update.
 */
using UnityEngine;

public class SRoleHPView : MonoBehaviour {

	UISprite hpSprite; 

	public void Init()
	{
		hpSprite = transform.FindChild("Foreground").GetComponent<UISprite>();
	}

	public void SetActive(bool bactive)
	{
		gameObject.SetActive(bactive);
	}

	public void InitToBattle(Transform parent, Vector3 pos)
	{
		transform.parent = parent;
		transform.localPosition = Vector3.zero;
		// Placed under the parent, copying the parent's layer so the same camera draws it, and
		// hidden until the first HP update.
		transform.localPosition = pos;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;

		this.transform.gameObject.layer = parent.gameObject.layer; 

		SetActive(false); 
 
	}

	public void UpdateLocalPos(Vector3 pos)
	{
		transform.localPosition = pos;
	}

	public void UpdateHP(int hp, int maxhp)
	{
		SetActive(true);

		// Cancels the pending hide, so repeated hits keep the bar visible until 1.5 seconds after
		// the last one.
		CancelInvoke("DelayHide");


		// Fill ratio, for example 30 of 120 HP gives 0.25. The tween runs from the current fill at
		// speed 1.5 and applies each step through OnHpValueChange.
		float newvalue = ((float)hp/(float)maxhp);

		iTween.Stop(this.gameObject);

		iTween.ValueTo(this.gameObject, iTween.Hash("From", hpSprite.fillAmount, "to", newvalue, "easetype", iTween.EaseType.easeInQuad, "onupdate", "OnHpValueChange", "speed",1.5f));

		Invoke("DelayHide", 1.5f); 

	}

	void OnHpAniComplete()
	{

		Debug.LogError("OnHpAniComplete:" + this.gameObject.name);

		Invoke("DelayHide", 1.5f); 

		
	}

	void OnHpValueChange(float value)
	{
		hpSprite.fillAmount = value;
	}

	void DelayHide()
	{
		SetActive(false); 
	}

	public void Clear()
	{
		Destroy(this.gameObject);
	}
}
