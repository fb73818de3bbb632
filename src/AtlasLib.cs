/*
 * Holds an array of UI atlases that other views pick by index.
 */
using UnityEngine;

public class AtlasLib : MonoBehaviour {
	public UIAtlas[] atlas;
}
