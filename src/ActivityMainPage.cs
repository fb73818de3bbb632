/*
 * Shows the activity panel. Enter loads the Activity/ActivityPanel prefab under the Activity_Board
 * object, initialises its ActivityViewLogic and fills it with installData(null). Exit detaches and
 * destroys the panel. The enter animation slides the panel up 1000 units into place over 0.3
 * seconds, and the exit animation slides it down by the same amount; each runs callback when its
 * tween finishes. Enter must run before either animation, because both use the panel and view
 * logic it creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;


/// <summary>
/// 
/// 活动界面的逻辑，暂时控制插入活动和新手引导活动的入口和内容
/// 加入其他活动的话，需要改一下资源，ActivityViewLogic和这里的东西
/// 
/// </summary>
public class ActivityMainPage: SPageController
{
    public ActivityMainPage(int id) : base(id) { }

    private GameObject activityG;
    ActivityViewLogic _activityL;


    public override bool DoLoading(SUIController type, CallBack callback)
    {
        return base.DoLoading(type, callback);
    }

    public override void Enter(SUIController type)
    {
        base.Enter(type);
        GameObject home = GameObject.Find("Activity_Board");
        activityG = (GameObject)ResourceSystem.AddLoadLocalToParent("Activity/ActivityPanel", typeof(GameObject), home.transform);
        _activityL = activityG.GetComponent<ActivityViewLogic>();
        _activityL.init();
        _activityL.installData(null);
    }

    public override void Exit(SUIController type)
    {
        base.Exit(type);
        _activityL = null;
        // The panel is detached first so it leaves the board at once, because Destroy only removes
        // it at the end of the frame.
        activityG.transform.parent = null;
        UnityEngine.Object.Destroy(activityG);
        activityG = null;
    }


    #region custom animation

    //my enter animation
    private IEnumerator doselfEnterAnimation(CallBack callback)
    {
        if (activityG != null)
        {
            Vector3 currentP = activityG.transform.localPosition;
            // The panel starts 1000 units below its resting position, and currentP keeps that
            // resting position as the tween target.
            activityG.transform.localPosition = new Vector3(currentP.x, currentP.y - 1000, currentP.z);

            yield return null;
            yield return null;
            TweenPosition tp = TweenPosition.Begin(activityG, 0.3f, currentP);
            tp.onFinished.Clear();
            tp.onFinished.Add(new EventDelegate(() =>
            {
                callback();
                tp.onFinished.Clear();
            }));
        }
    }

    public override void DoEnterAnimation(SUIController type, CallBack callback)
    {
        // The coroutine runs on the view logic component, so it needs the panel that Enter
        // created.
        _activityL.StartCoroutine(doselfEnterAnimation(callback));
    }
    public override void DoExitAnimation(SUIController type, CallBack callback)
    {
        {
            Vector3 currentP = activityG.transform.localPosition;
            TweenPosition tp = TweenPosition.Begin(activityG, 0.3f, new Vector3(currentP.x, currentP.y - 1000, currentP.z));
            tp.onFinished.Add(new EventDelegate(() =>
            {
                callback();
                tp.onFinished.Clear();
            }));

        }
    }

    #endregion
}
