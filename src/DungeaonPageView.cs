/*
 * Unity component whose only method, Init, does no work when called.
 */
using UnityEngine;
using AnimationOrTween;

public class DungeaonPageView : MonoBehaviour {
	public void Init()
	{
	}
}
