/*
 * Counts down load completions and, at zero or below, runs the callback set by SetCounter and
 * destroys its own object 0.1 seconds later.
 */
using UnityEngine;

public class SLoadCounter : MonoBehaviour {
    private  int requestcount ;
    private CallBack returnCallback;

    public void SetCounter(int count, CallBack callback)
    {
        requestcount = count;
        returnCallback = callback;
    }
    public void LoadEnd(object data)
    {
         requestcount--;
        if (requestcount <= 0 && returnCallback!=null)
        {
            returnCallback();
            GameObject.Destroy(gameObject, 0.1F);
        }
    }
	
}
