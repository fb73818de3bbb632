/*
 * At start, replaces the attachment on slot tail6 with a new region attachment. The attachment is
 * built from the Weapon region of a copy of the atlas asset. It reuses the old attachment's
 * position and rotation and takes its size from the region.
 */
using UnityEngine;

using Spine;

public class TestChangeAtlas : MonoBehaviour 
{
	public SkeletonRenderer sr;

	public AtlasAsset asset;

	Atlas atlas;

	AtlasAttachmentLoader al;
	
	RegionAttachment region;

	// Use this for initialization
	void Start () {

		Slot slot = sr.skeleton.FindSlot ("tail6");

		AtlasAsset tex = (AtlasAsset)Instantiate (asset);


		Atlas at = tex.GetAtlas ();

		AtlasRegion reg = at.FindRegion ("Weapon");

		al = new AtlasAttachmentLoader (at);

		string name = "Weapon";

		string path = "Weapon";

		region = al.NewRegionAttachment (null, path, name);

		region.Path = path;

		region.x = (slot.Attachment as RegionAttachment).X;

		region.y = (slot.Attachment as RegionAttachment).Y;

		region.rotation = (slot.Attachment as RegionAttachment).Rotation;
		
		region.width= reg.width;
		
		region.height = reg.height;

		// Recomputes the offsets from the position, rotation and size set above, so it must come
		// after them.
		region.UpdateOffset ();

		Bone bone = sr.skeleton.FindBone ("tail6");

		slot.Attachment = region;
		
		Debug.LogWarning (region.Name + "-----------------" + region.GetHashCode());


	}

	// Update is called once per frame
	void Update () {
	
	}

	
}
