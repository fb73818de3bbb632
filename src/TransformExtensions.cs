using UnityEngine;

// Extension form of UTTools.DeepChildSearch, as the ChapterReward views call it.
public static class TransformExtensions
{
	public static Transform DeepChildSearch(this Transform t, string s)
	{
		return UTTools.DeepChildSearch(t, s);
	}
}
