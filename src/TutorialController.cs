/*
 * Keeps one shared tutorial state: currentStep picks the tutorial and smallStep the hint within
 * it, both set freely from outside. It turns a step pair into description text, falling back to a
 * plain label, and tells the server when a tutorial is finished.
 */
using System;
using UnityEngine;
			
class TutorialController
{
    /// <summary>
    /// tutorialFinished is true only once currentStep goes past this, that is, from 11 up.
    /// </summary>
    const int maxStep = 10;

    static TutorialController _instance = null;

    int _currentStep = 0;

    public int currentStep
    {
        get { return _currentStep; }
        set { _currentStep = value; }
    }

    public int smallStep = 1;


    
    TutorialController()
    {

    }
    #region 外部函数
    /// <summary>
    /// Creates the single instance on first call and returns that same one afterwards.
    /// </summary>
    public static TutorialController getInstance()
    {
        if(_instance == null)
        {
            _instance = new TutorialController();
        }
        return _instance;
    }

    public bool tutorialFinished()
    {
        return currentStep > maxStep;
    }
    public string getStepDescription(int bigStep, int smallStep)
    {
        // Packs the pair into one key: (3,5) becomes 3005. When no text exists for that key, the
        // label "3_5" is returned instead.
        int tutorialNum = bigStep*1000 + smallStep;
        string desc = DefaultDataManager.Instance.getTutorialDesc(tutorialNum);
        if (desc == null)
        {
            desc = bigStep + "_" + smallStep;
        }
        return desc;
    }

    /// <summary>
    /// Sends the id as field freshstep and shows the common loading view until the reply arrives.
    /// Neither currentStep nor smallStep is changed here.
    /// </summary>
    public void finishTutorial(int tutorialId, CallBack callback = null)
    {
        WWWForm wf = new WWWForm();
        wf.AddField("freshstep", tutorialId);
        PageLoadingView pldv2 = ControllerManager.GetInstance().GetCommonPageLoadingView();
        pldv2.SetLoading(true);

        HttpClient.GetInstance().Request("freshguide.php?do=UpdateFreshStep", wf, delegate(Response res)
        {
            Debug.LogWarning("fnishi tutorial res:" + res.resString);
            // The loading view is hidden and callback called whether or not there is a network error.
            if (!String.IsNullOrEmpty(res.wwwError))
            {
                Debug.LogWarning("finish tutorial error:" + res.wwwError);
            }
            pldv2.SetActive(false);
            if (callback != null)
                callback();
        }, false);
    }
    #endregion
}
