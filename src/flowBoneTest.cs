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

		// Copies the bone's x and y every frame and keeps this object's own z.
		transform.position = new Vector3(bone.WorldX,bone.WorldY,transform.position.z);
	}

}
