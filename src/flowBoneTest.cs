using UnityEngine;
using Spine;
public class flowBoneTest : MonoBehaviour 
{
	public SkeletonRenderer sr;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame

	void Update () {
		Bone bone = sr.skeleton.FindBone ("tail6");

		// Converts the bone's x and y to world space every frame and keeps this object's own z.
		Vector3 worldPos = sr.transform.TransformPoint(new Vector3(bone.WorldX,bone.WorldY,0f));
		transform.position = new Vector3(worldPos.x,worldPos.y,transform.position.z);
	}

}
