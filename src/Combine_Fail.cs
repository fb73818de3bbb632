/*
 * Destroys its own GameObject when clicked; Init does nothing.
 */
using UnityEngine;

public class Combine_Fail : MonoBehaviour {

	public void Init()
	{
		
	}
	
	void OnClick()
	{
		Object.Destroy(this.gameObject);
	}
}
