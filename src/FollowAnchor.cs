/*
 * Each frame, copies the anchor's world X and/or Y onto this object's position.
 */
using UnityEngine;

public class FollowAnchor : MonoBehaviour
{
	public Transform anchorT;
	public bool followX;
	public bool followY;

	private void Update()
	{
		if (anchorT != null)
		{
			// Starts from the current position so unfollowed axes, including Z, stay where they
			// are.
			Vector3 position = base.transform.position;
			if (followX)
			{
				position.x = anchorT.position.x;
			}
			if (followY)
			{
				position.y = anchorT.position.y;
			}
			base.transform.position = position;
		}
	}
}
