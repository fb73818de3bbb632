/*
 * Starts the login screen in manual server-selection mode: Start turns off UILogin's autoLogin,
 * waits out the optional curtain fade, then moves the splash aside and enables UILogin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UISplash : MonoBehaviour {

	public UILogin uiLogin;
	public TweenAlpha blackCurtain;

	// Use this for initialization
	void Start () {
		SelectServer ();
	}
	
	public void TouchStart()
	{
		StartCoroutine (SwitchToLoginInterface ());
	}

	public void SelectServer()
	{
		// With autoLogin off, UILogin takes the select-server branch after fetching the list
		// instead of trying a stored login.
		uiLogin.autoLogin = false;
		TouchStart ();
	}

	private IEnumerator SwitchToLoginInterface()
	{
		float delay = 0f;
		// Without a curtain the delay stays 0 and the coroutine continues right after the yield.
		if(blackCurtain != null)
		{
			delay = blackCurtain.duration;
			blackCurtain.enabled = true;
		}

		yield return new WaitForSeconds(delay);

		UIAnchor anchor = GetComponent(typeof(UIAnchor)) as UIAnchor;
		// UILogin is enabled only when this object has a UIAnchor.
		if(anchor != null)
		{
			anchor.relativeOffset = new Vector2(0, 2f);
			uiLogin.enabled = true;
		}
	}
		

	public void Aaaa(MessageBox messageBox)
	{
		Debug.Log ("hahahha");
		messageBox.Finish ();
	}
}
