using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the page views. A page calls Init once after loading its view and SetActive to show or
/// hide it; a view registers the items that move on a page switch with AddUIAniItems, and the page
/// plays them with PlayAniItems from its enter and exit animations.
/// </summary>
public class SUIView : MonoBehaviour
{
	private List<GameObject> aniItems = new List<GameObject>();

	public virtual void Init()
	{
	}

	public virtual void Clear()
	{
	}

	public void SetActive(bool bactive)
	{
		gameObject.SetActive(bactive);
	}

	protected void AddUIAniItems(GameObject item)
	{
		if (!aniItems.Contains(item))
		{
			aniItems.Add(item);
		}
	}

	/// <summary>
	/// Plays the tweens of the registered items in (from the beginning, forward) or out (backward).
	/// callback runs once, when the last of them has finished, or at once when there is none; the
	/// page switch waits for it. Looping tweens never finish, so they are left alone.
	/// </summary>
	public void PlayAniItems(bool bIn, CallBack callback)
	{
		List<UITweener> tweens = new List<UITweener>();
		foreach (GameObject item in aniItems)
		{
			if (item == null)
			{
				continue;
			}
			foreach (UITweener tw in item.GetComponents<UITweener>())
			{
				if (tw.style == UITweener.Style.Once)
				{
					tweens.Add(tw);
				}
			}
		}
		int left = tweens.Count;
		if (left == 0)
		{
			if (callback != null)
			{
				callback();
			}
			return;
		}
		foreach (UITweener tw in tweens)
		{
			// Cleared so callbacks of an earlier play do not run again.
			tw.onFinished.Clear();
			EventDelegate.Add(tw.onFinished, delegate()
			{
				if (--left == 0 && callback != null)
				{
					callback();
				}
			});
			if (bIn)
			{
				tw.ResetToBeginning();
				tw.PlayForward();
			}
			else
			{
				tw.PlayReverse(false);
			}
		}
	}
}
