/*
 * Drives the store part of the tutorial through a singleton that the static constructor builds
 * together with the shared StoreGuiderView and a hidden barrier object under Anchor. Each
 * RunGuiderStep call reads the tutorial's current step and picks a guider type. For the second
 * type it performs the action for the current value of step and then increments it; the fifth type
 * is recorded but starts no action. The helpers pass a target button, text and offset to the view,
 * which draws the highlight or description, and ClearGuiderStep removes it.
 */
using UnityEngine;

public class StoreGuiderCtrl
{
    private static StoreGuiderView storeGuiderView;
    private static StoreGuiderCtrl storeGuiderCtrl;
    private StorePage_page0 storePage0;
    private StorePage_Common storePageCommon;
    private static GameObject storeBarrier;
    /// <summary>
    /// Set to true in the static constructor and checked by RunGuiderStep.
    /// </summary>
    private static bool open;
    private static CallBack uj;
    /// <summary>
    /// none means no guider runs; second and fifth are chosen when the tutorial is at step 2 or
    /// step 5.
    /// </summary>
    public enum GuiderType { none, second, fifth };
    public GuiderType guiderActived;
    /// <summary>
    /// Next action of the second guider, starting at 1; RunGuiderStep increments it after each
    /// call, and the step-3 target callback sets it back to 1.
    /// </summary>
    private int step = 1;
    /// <summary>
    /// Runs once, on first use of the class, so GetInstance and GetBarrier return objects built
    /// here; the scene must hold an object named Anchor by then.
    /// </summary>
    static StoreGuiderCtrl()
    {
        storeGuiderView = StoreGuiderView.GetInstance();
        storeGuiderCtrl = new StoreGuiderCtrl();
        storeGuiderCtrl.guiderActived = GuiderType.none;

        storeBarrier = ResourceSystem.AddLoadLocalToParent("Store_Views/StoreBarrier", typeof(GameObject), GameObject.Find("Anchor").transform);
        storeBarrier.SetActive(false);
        open = true;
    }
    public static StoreGuiderCtrl GetInstance()
    {
        return storeGuiderCtrl;
    }

    public static GameObject GetBarrier()
    {
        return storeBarrier;
    }
    public void RunGuiderStep()
    {
        
        // Both store pages are fetched again on every call from state controller 5, using page ids
        // 38 and 44.
        storeGuiderCtrl.storePage0 = (((ControllerManager.GetInstance().GetStateUIController(5) as StoreController).GetPageController(38)) as StorePage_page0);
        storeGuiderCtrl.storePageCommon = (((ControllerManager.GetInstance().GetStateUIController(5) as StoreController).GetPageController(44)) as StorePage_Common);
        if (open == true)
        {
            // Tutorial steps other than 2 and 5 leave guiderActived as it was.
            if (TutorialController.getInstance().currentStep == 2)
            {
                guiderActived = GuiderType.second;
            }
            else if (TutorialController.getInstance().currentStep == 5)
            {
                guiderActived = GuiderType.fifth;
            }
            if (guiderActived == GuiderType.second)
            {

                // Trace of three calls: step 1 highlights Card2/OneBtn on the store grid, step 2
                // clears that highlight, and step 3 shows description text. The increment then
                // leaves step at 4, so later calls hit default until the target callback resets
                // it.
                switch (step)
                {
                    case 1:
                        FindAndShowWithoutDescription(storePage0.storeView0.btnGrid.Find("Card2/OneBtn").gameObject);
                        break;
                    case 2:
                        ClearGuiderStep();
                        break;
                    case 3:
                        // Shows the text for tutorial step 2, entry 4, 200 units below with no
                        // pointer.
                        ShowWithoutPointer(TutorialController.getInstance().getStepDescription(2, 4), string.Empty, Vector3.down * 200);
                        // Registered now and run later: it hides the card panel, clears the cards,
                        // exits the common store page, restores the core menus and resets this
                        // guider, then switches to the login tab once EndGuider calls back.
                        GuiderLesson.GetInstance().SetGuiderTargetInfo(() =>
                        {
                            storePage0.storeView0.showPanel.gameObject.SetActive(false);
                            storePage0.storeView0.ClearCards();
                            storePageCommon.Exit();

                            ControllerManager.GetInstance().GetCoreMenuController().SetCoreTopActive(true);
                            ControllerManager.GetInstance().GetCoreMenuController().SetCoreBottomActive(true);

                            ClearGuiderStep();
                            step = 1;
                            guiderActived = GuiderType.none;

                            storeGuiderView.EndGuider(TutorialController.getInstance().currentStep, () =>
                            {
                                SoundManager.Instance.playEffect("Audio/Effect27", 1);
                                ControllerManager.GetInstance().ClearUICommand();
                                ControllerManager.GetInstance().ChangeToViewController((int)TabName.LOGIN);
                            });
                        });
                        break;
                    default:
                        break;
                }
                step++;
            }
        }
    }
    /// <summary>
    /// Looks the button up by its scene name; a missing object is only logged.
    /// </summary>
    private void FindAndShow(string buttonName, string content, string name, Vector3 posOffset)
    {
        GameObject button = GameObject.Find(buttonName);
        if (button != null)
        {
            storeGuiderView.ShowGuider(button, content, name, posOffset);
        }
        else
        {
            Debug.LogError("Can't find button" + buttonName);
        }
    }

    private void FindAndShow(GameObject button, string content, string name, Vector3 posOffset)
    {
        if (button != null)
        {
            storeGuiderView.ShowGuider(button, content, name, posOffset);
        }
        else
        {
            Debug.LogError("Can't find button");
        }
    }

    private void ShowWithoutPointer(string content,string name,Vector3 posOffset)
    {
        storeGuiderView.ShowGuiderWithoutPointer(content, name, posOffset);
    }

    private void FindAndShowWithoutDescription(string buttonName)
    {
        GameObject button = GameObject.Find(buttonName);
        if (button != null)
        {
            storeGuiderView.ShowGuiderWithoutDescription(button);
        }
        else
        {
            Debug.LogError("Can't find button" + buttonName);
        }
    }

    private void FindAndShowWithoutDescription(GameObject button)
    {
        if (button != null)
        {
            storeGuiderView.ShowGuiderWithoutDescription(button);
        }
        else
        {
            Debug.LogError("Can't find button");
        }
    }

    public void ClearGuiderStep()
    {
        storeGuiderView.ClearGuider();
    }

    public void EndStoreGuider()
    {
    }

}
