/*
 * Wraps a Spine SkeletonAnimation on the same object to play stand and random one-shot animations,
 * reapply a tint every frame, and set the render order of the skeleton and an optional "shadow"
 * child together. Init caches both components, and GetSkeleton also fetches the skeleton lazily.
 */
using UnityEngine;
using System;
using Spine;

public class SSimpleSpineView : MonoBehaviour
{
	private SkeletonAnimation skeletonAnimation;
	private Material soloMaterial;
	private Material[] materialArray;
	private MeshRenderer shadowRender;
	private Color roleColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

	public void Init()
	{
		skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
		Transform shadow = transform.FindChild("shadow");
		if (shadow != null)
		{
			shadowRender = shadow.GetComponentInChildren<MeshRenderer>();
		}
	}

	private SkeletonAnimation GetSkeleton()
	{
		if (skeletonAnimation == null)
		{
			skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
		}
		if (skeletonAnimation == null)
		{
			Debug.LogError("can not find skeletonAnimation!!!");
		}
		return skeletonAnimation;
	}
	public bool CheckAnimation(string name)
	{
		if (GetSkeleton() == null)
		{
			return false;
		}
		// Reads the field GetSkeleton just filled; an unknown animation name returns false, so the
		// Play methods do nothing for it.
		Spine.Animation anim = skeletonAnimation.state.Data.skeletonData.FindAnimation(name);
		if (anim == null)
		{
			return false;
		}
		return true;
	}
	private int currentRenderQ
	{
		set
		{
			GetSkeleton().zIndex = value;
			if(shadowRender != null)
			shadowRender.material.renderQueue = value;
		}
	}
	void Update()
	{
		if (skeletonAnimation == null)
			return;

		// The color is reapplied every frame, so a color set through OnChangeColor shows on the
		// next Update.
		skeletonAnimation.customColor = roleColor;
	}
	public void PlayStand()
	{
		if (CheckAnimation("stand"))
		{
			skeletonAnimation.state.AddAnimation(0, "stand", true, 0);
		}
	}
	public void PlayRandomAction()
	{
		// Range(0, 100) returns 0 to 99, so 51 to 99 picks "attack" and 0 to 50 picks "skill"; a
		// looping stand is queued after either.
		int sh = UnityEngine.Random.Range(0, 100);
		string animationName = sh > 50 ? "attack" : "skill";
		if (CheckAnimation(animationName))
		{
			skeletonAnimation.state.SetAnimation(0, animationName, false);
			skeletonAnimation.state.AddAnimation(0, "stand", true, 0);
		}
	}
	public void SetIgnoreTimeScale(bool bignore)
	{
		GetSkeleton().SetIngoreTimeScale(bignore);
	}
	public void BringRenderQ(int renderQ)
	{
		currentRenderQ = renderQ;
	}
	public void OnChangeColor(Color color)
	{
		roleColor = color;
	}
}
