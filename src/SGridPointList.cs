using UnityEngine;

public class SGridPointList : MonoBehaviour {

	/// <summary>
	/// Points are filled in from the Inspector. The component has no behaviour of its own.
	/// </summary>
	public Vector2[] pointList;

	// Use this for initialization
	void Start () {
	
	}
	
}
