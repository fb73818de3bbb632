/*
 * Singleton made in the static constructor that forwards guider actions to GuiderLesson and
 * TutorialController: pointing at a button with or without a description, showing a description
 * alone, clearing it, and finishing a tutorial.
 */
using UnityEngine;

public class StoreGuiderView {
    private static StoreGuiderView storeGuiderView;

    static StoreGuiderView() {
        storeGuiderView = new StoreGuiderView();
    }

    public static StoreGuiderView GetInstance() {
        return storeGuiderView;
    }

    public void ShowGuider(GameObject button, string content, string name, Vector3 posOffset) {
        // A null button shows nothing, not even the description.
        if (button != null) {
            GuiderLesson.GetInstance().SetGuiderTargetInfo(button.transform, PosGuiderTip.Up);
            GuiderLesson.GetInstance().CreateGuiderDestribe(posOffset, content, name);
        }
    }

    public void ShowGuiderWithoutPointer(string content, string name, Vector3 posOffset) {

        GuiderLesson.GetInstance().CreateGuiderDestribe(posOffset, content, name);
    }

    public void ShowGuiderWithoutDescription(GameObject button) {
        if (button != null) {
            GuiderLesson.GetInstance().SetGuiderTargetInfo(button.transform, false, PosGuiderTip.Up);
        }
    }

    public void ClearGuider() {
        GuiderLesson.GetInstance().ClearGuider();
    }

    /// <summary>
    /// The tutorial id and callback are passed through unchanged.
    /// </summary>
    public void EndGuider (int tutorialId, CallBack callback) {
        TutorialController.getInstance().finishTutorial(tutorialId, callback);
    }
}
