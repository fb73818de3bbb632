/*
 * Holds the UI state controller passed to Init; OnUIBtnClick logs a warning and returns if Init
 * has not run first.
 */
using UnityEngine;

public class UIMsgReceiver : MonoBehaviour {

    private State<ControllerManager> currentUIStateCtr;

    public UIMsgReceiver()
    {
    }

    public void Init(State<ControllerManager> uistate)
    {
        currentUIStateCtr = uistate;
    }
	public void OnUIBtnClick (GameObject obj)
    {
        if (currentUIStateCtr == null)
        {
            Debug.LogWarning("You Need First Init State Controller");
            return;
        }
    }
}
