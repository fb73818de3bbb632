/*
 * Lazily created singleton that forwards guide requests to the STutorialView component found on
 * the scene object named TutorialFront. The component is looked up on first use and cached, and
 * each forwarding method does nothing when GetTutorialView returns null. The regions group the
 * overloads that show a description with the target apart from those that do not.
 */
using UnityEngine;

public class GuiderLesson 
{
    internal static GuiderLesson m_instance = null;

    private static readonly object lockHelper = new object();

    public static GuiderLesson GetInstance()
    {
        // Double-checked locking: the outer test skips the lock once the instance exists, and the
        // inner test stops two threads that both passed the outer one from creating two instances.
        if (m_instance == null)
        {
            lock (GuiderLesson.lockHelper)
            {
                if (m_instance == null)
                {
                    m_instance = new GuiderLesson();
                }
            }
        }

        return m_instance;
    }
    /// <summary>
    /// Private, so GetInstance is the only way to obtain an instance.
    /// </summary>
    private GuiderLesson()
    {
    }
    private STutorialView tutorialview;
    public STutorialView GetTutorialView()
    {
        // Unity's null comparison also treats a destroyed component as null, so the view is looked
        // up again after it has been destroyed.
        if (tutorialview == null)
        {
            tutorialview = GameObject.Find("TutorialFront").GetComponent<STutorialView>();
        }
        return tutorialview;
        
    }

    public Transform GetAttachTranform()
    {
        STutorialView tuview = GetTutorialView();
        if (tuview!=null)
            return tuview.GetAttachTranform();
        return null;
    }
    #region 带描述

    public void CreateGuiderDestribe(Vector3 v3, string content, string name)
    {
        STutorialView tuview = GetTutorialView();
        if (tuview == null) return;
        tuview.CreateGuiderDestribe(v3, content, name);
    }
   

    public void SetGuiderTargetInfo(Transform guiderTarget,bool withdes, PosGuiderTip tip = PosGuiderTip.Up)
    {
        STutorialView tuview = GetTutorialView();
        if (tuview == null) return;
        tuview.SetGuiderTargetInfo(guiderTarget,withdes, tip);
    }
    #endregion
    #region 不带描述

    public void SetGuiderTargetInfo(Transform guiderTarget,  PosGuiderTip tip = PosGuiderTip.Up)
    {
        STutorialView tuview = GetTutorialView();
        if (tuview == null) return;
        tuview.SetGuiderTargetInfo(guiderTarget,  tip);
    }

    public void SetGuiderTargetInfo(Vector3 postion, float width, float height, PosGuiderTip tip = PosGuiderTip.Up)
    {
        STutorialView tuview = GetTutorialView();
        if (tuview == null) return;
        tuview.SetGuiderTargetInfo(postion, width, height,tip);
    }
    #endregion
    public void SetEmpty()
    {
        STutorialView tuview = GetTutorialView();
        if (tuview == null) return;
        tuview.SetEmpty();
    }
    public void SetGuiderTargetInfo(CallBack callBack)
    {
        STutorialView tuview = GetTutorialView();
        if (tuview == null) return;
        tuview.SetGuiderTargetInfo(callBack);
    }
    public void ClearGuider()
    {
        STutorialView tuview = GetTutorialView();
        if (tuview == null) return;
        tuview.ClearGuider();
    }


    public void DestoryAll()
    {
        STutorialView tuview = GetTutorialView();
        if (tuview == null) return;
        tuview.DestoryAll();
    }
}
