/*
 * On startup, caps the frame rate at 30, sets up the view controllers and registers them as player
 * observers, selects UI controller 0, and starts background music at volume 0.6.
 */
using UnityEngine;

public class SGameStart : MonoBehaviour {

	// Use this for initialization
    void Start()
    {
        Application.targetFrameRate = 30;
        Debug.Log("Game Start!!!!!!!!!!!!");
        ControllerManager ctrlmgr = ControllerManager.GetInstance();
        ctrlmgr.InitViewControllers();
        ctrlmgr.AddAllUIControllerToPlayerObserver();
        ctrlmgr.SetToDefaultUIController(0);
        SoundManager.Instance.playMusic("Audio/new Music/Main 05-06", 0.6f);

    }
}
