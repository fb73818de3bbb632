/*
 * Opens the dungeon detail popup under "Anchor_Message" with a scale-in tween and closes it with a
 * scale-out tween. Both Init overloads load the same prefab and give DungeonsDetial a callback,
 * which it calls with a Transform when the popup should close. The overload with parameters
 * returns without building anything when the anchor is missing; the parameterless one requires the
 * anchor to exist.
 */
using System.Collections.Generic;
using UnityEngine;

public class DungeonsDetialCtrl
{
    public DungeonsDetialCtrl()
	{
	}

    public void Init(string title, CallBack setCardGroup, CallBack changeTools, CallBack challenge, int Actions, int Coin, int Token, List<SCardEquipDefaultData> equiplist, SCardPackData pack)
    {
        GameObject go1 = GameObject.Find("Anchor_Message");
        if (go1 == null)
        {
            return;
        }
        Transform trParent = go1.transform;
        GameObject go = (UnityEngine.GameObject)ResourceSystem.AddLoadLocalToParent("DgDetial/Dungeons Detial", typeof(GameObject), trParent);
        EnterAnimation(go.transform);
        DungeonsDetial dgdetial = go.GetComponent<DungeonsDetial>();
        dgdetial.InitAll(title, setCardGroup, changeTools, challenge, Actions, Coin, Token, equiplist, pack, new CallBackWithObj((retobj)=> {
            Transform tp = retobj as Transform;
            ExitAnimation(tp);
        }));
    }

    public void Init() {
        Transform trParent = GameObject.Find("Anchor_Message").transform;
        GameObject go = (UnityEngine.GameObject)ResourceSystem.AddLoadLocalToParent("DgDetial/Dungeons Detial", typeof(GameObject), trParent);
        EnterAnimation(go.transform);
        DungeonsDetial dgdetial = go.GetComponent<DungeonsDetial>();
        dgdetial.Init(new CallBackWithObj((retobj) => {
            Transform tp = retobj as Transform;
            ExitAnimation(tp);
        }));
    }

    private void EnterAnimation(Transform tp)
    {
        // Starts at zero scale and grows to full size over 0.3 seconds.
        tp.localScale = new Vector3(0, 0, 0);
        TweenScale.Begin(tp.gameObject, 0.3f, new Vector3(1, 1, 1));
    }

    private void ExitAnimation(Transform tp)
    {
        TweenScale.Begin(tp.gameObject, 0.3f, new Vector3(0, 0, 0));
        // The popup root is two levels above the transform passed in. It is destroyed after 0.3
        // seconds, matching the tween length, so the shrink can finish first.
        Transform occur = tp.parent.parent;
        GameObject.Destroy(occur.gameObject, 0.3f);
    }
}
