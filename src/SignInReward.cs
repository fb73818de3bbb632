/*
 * Unity component for a monthly sign-in panel with 20 slots, "Reward_0" to "Reward_19", under
 * "GridReward". Init finds the button, labels, grid, backdrop, lock and animation root, and writes
 * the current month into the title. UpdateRewardInfor fills each slot, sets the count label, wires
 * the claim or close behaviour depending on whether rewardList and typeList are non-empty, and
 * plays the enter animation. UpdateReceived replays that animation, marks today's slot as claimed
 * and leaves the button and backdrop wired only to Exit. Exit follows the same immediate or
 * half-second-delayed teardown as the seven-day panel, chosen by isRwdStatus.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;

public class SignInReward : MonoBehaviour
{
    /// <summary>
    /// 奖池内物品类型 卡片碎片1 装备碎片2 召唤石碎片3 斗将碎片4
    /// </summary>
    public enum ChipsType
    {
        CardChip = 1,
        EquipChip = 2,
        SummonChip = 3,
        SumSkillChip = 4
    }
    private Transform gridReward;
    /// <summary>
    /// The "Animation" child that DoEnterAnimation scales in; GetAniParent exposes it to other
    /// code.
    /// </summary>
    private Transform Animation;
    Transform currBackground;//当前的背景板
    private enum RewardStatus
    {
        received = 0,
        unreceived = 1
    }
    public bool receiveded;//是否处理过奖励
    public Dictionary<int, Transform> RewardDic = new Dictionary<int, Transform>();

    Transform BGback;
    Transform SignInBGLock;
    public Transform ButtonReward { get; set; }
    /// <summary>
    /// Bound to the child named "Label2" by InitLabel; shows the signed-day count.
    /// </summary>
    public UILabel Numberlabel { get; set; }
    public UILabel Titlelabel { get; set; }

    /// <summary>
    /// False selects the delayed Exit path through the stop coroutine; true closes immediately.
    /// </summary>
    public bool isRwdStatus = true;
    public bool IsStackCallBack = true;
    public Transform GetAniParent() { return Animation; }

    /// <summary>
    /// InitLabel must precede SetTitleLabel, which writes Titlelabel. All of these must finish
    /// before UpdateRewardInfor, which uses the grid, button, labels, lock and animation root.
    /// </summary>
    public void Init()
    {
        InitRewards();
        InitButton();
        InitLabel();
        InitGrid();
        InitSignInBGLock();
        SetTitleLabel();
    }

    public void UpdateRewardInfor(SignInRewardData sirdata)
    {
        isRwdStatus = false;
        Dictionary<int, RewardList> rewards = new Dictionary<int, RewardList>();
        rewards = sirdata.RewardDic;
        int rewardCount = rewards.Count;
        // The loop always covers 20 slots, so RewardDic needs keys 0 to 19 or the lookups throw.
        rewardCount = 20;
        int currDay = sirdata.GetCurrDay();
        // Before claiming, the count shows the days before today. With currDay 5 it shows "4", and
        // a claim raises it to "5".
        SetNumLabel((currDay - 1));

        if (sirdata.rewardList.Count != 0 && sirdata.typeList.Count != 0)
        {
            for (int i = 0; i < rewardCount; i++)
            {
                // Find searches only direct children of the grid; a missing "Reward_" + i child
                // makes .gameObject throw.
                GameObject gameobj = gridReward.Find("Reward_" + i).gameObject;

                Transform Background = UTTools.DeepChildSearch(gameobj.transform, "Background");
                Transform Transformcontent = UTTools.DeepChildSearch(gameobj.transform, "Content");
                UISprite content = Transformcontent.GetComponent<UISprite>();
                // Re-enabled each pass because AllRewardDispose hides content for single-item
                // rewards.
                content.enabled = true;
                Transform hookT = UTTools.DeepChildSearch(gameobj.transform, "Geted");
                Transform darkPlaneT = UTTools.DeepChildSearch(gameobj.transform, "DarkPlane");
                Transform TransformNumLabel = UTTools.DeepChildSearch(gameobj.transform, "NumberLabel");
                UISprite contentsprite = Transformcontent.gameObject.GetComponent<UISprite>();
                UILabel NumberLabel = TransformNumLabel.gameObject.GetComponent<UILabel>();
                int depth = 0;

                if (i < currDay - 1)
                {
                    darkPlaneT.gameObject.SetActive(true);
                    hookT.gameObject.SetActive(true);
                    // Past days also replay the hook's scale tween.
                    TweenScale hooktw = hookT.GetComponent<TweenScale>();
                    hooktw.PlayForward();
                    depth = AllRewardDispose(contentsprite, rewards[i], Background, NumberLabel);
                }
                if (i == currDay - 1)
                {
                    currBackground = gameobj.transform;
                    darkPlaneT.gameObject.SetActive(false);
                    hookT.gameObject.SetActive(false);
                    depth = AllRewardDispose(contentsprite, rewards[i], Background, NumberLabel);
                    // This relies on the icon that AllRewardDispose created under Background. A
                    // multi-item reward today creates no icon, so the icon wiring is skipped.
                    Transform iconT = UTTools.DeepChildSearch(Background.transform, "IconGameObject");//点击领取按钮后今日签到的图标变成空白区域
                    // Only a single-item reward produces an icon, so this check is what skips the
                    // icon click for multi-item days.
                    if (iconT != null)
                    {
                    GameObject icon = iconT.gameObject;
                    icon.AddComponent<UIButton>();
                    UIButton iconBG = icon.GetComponent<UIButton>();
                    EventDelegate.Add(iconBG.onClick, () =>
                    {
                        SIBGLockActive(true);
                        hookT.localScale = new Vector3(3, 3, 3);
                        hookT.gameObject.SetActive(true);
                        TweenScale hooktw = hookT.gameObject.GetComponent<TweenScale>();

                        hooktw.PlayForward();
                        UILabel labelInstance = ButtonReward.Find("SpriteLabel").GetComponent<UILabel>();
                        labelInstance.text = "关闭";

                        string displayText = "领取成功";
                        UTTools.CreatTips(displayText);
                        darkPlaneT.gameObject.SetActive(true);
                        // Unlike the seven-day panel, the label, tip, dark plane and count change
                        // as soon as the icon is clicked. Only Exit waits for the tween to finish,
                        // and then another 0.5 s because isRwdStatus is false.
                        SetNumLabel(currDay);
                        EventDelegate.Add(hooktw.onFinished, () =>
                        {
                            Exit();
                        });
                    });
                    }
                    UIButton keyBtn = ButtonReward.GetComponent<UIButton>();
                    // The reward button repeats the icon's claim sequence, appended to any earlier
                    // handlers.
                    EventDelegate.Add(keyBtn.onClick, () =>
                    {
                        SIBGLockActive(true);
                        UILabel labelInstnace = ButtonReward.Find("SpriteLabel").GetComponent<UILabel>();
                        labelInstnace.text = "关闭";
                        hookT.localScale = new Vector3(3, 3, 3);
                        hookT.gameObject.SetActive(true);
                        TweenScale hooktw = hookT.gameObject.GetComponent<TweenScale>();

                        hooktw.PlayForward();
                        string displayText = "领取成功";
                        UTTools.CreatTips(displayText);
                        darkPlaneT.gameObject.SetActive(true);
                        SetNumLabel(currDay);
                        EventDelegate.Add(hooktw.onFinished, () =>
                        {
                            Exit();
                        });
                    });
                }
                if (i > currDay - 1)
                {
                    darkPlaneT.gameObject.SetActive(false);
                    hookT.gameObject.SetActive(false);
                    depth = AllRewardDispose(contentsprite, rewards[i], Background, NumberLabel);
                }

                hookT.GetComponent<UILabel>().depth += depth;
                darkPlaneT.GetComponent<UISprite>().depth += depth;
                TransformNumLabel.GetComponent<UILabel>().depth += depth;
            }
        }
        else
        {
            isRwdStatus = true;

            for (int i = 0; i < rewardCount; i++)
            {
                GameObject gameobj = gridReward.Find("Reward_" + i).gameObject;

                Transform Background = UTTools.DeepChildSearch(gameobj.transform, "Background");
                Transform Transformcontent = UTTools.DeepChildSearch(gameobj.transform, "Content");
                Transform hookT = UTTools.DeepChildSearch(gameobj.transform, "Geted");
                Transform darkPlaneT = UTTools.DeepChildSearch(gameobj.transform, "DarkPlane");
                Transform TransformNumLabel = UTTools.DeepChildSearch(gameobj.transform, "NumberLabel");
                UISprite contentsprite = Transformcontent.gameObject.GetComponent<UISprite>();
                UILabel NumberLabel = TransformNumLabel.gameObject.GetComponent<UILabel>();
                int depth = 0;

                if (i < currDay - 1)
                {
                    darkPlaneT.gameObject.SetActive(true);
                    hookT.gameObject.SetActive(true);
                    
                    depth = AllRewardDispose(contentsprite, rewards[i], Background, NumberLabel);
                }
                // Runs on every iteration with the same value, so the claimed panel shows currDay.
                SetNumLabel(currDay);
                if (i == currDay - 1)
                {
                    currBackground = gameobj.transform;
                    darkPlaneT.gameObject.SetActive(true);
                    hookT.gameObject.SetActive(false);
                    depth = AllRewardDispose(contentsprite, rewards[i], Background, NumberLabel);
                    hookT.gameObject.SetActive(true);
                    UILabel labelInstance = ButtonReward.FindChild("SpriteLabel").GetComponent<UILabel>();
                    labelInstance.text = "关闭";
                    UIButton keyBtn = ButtonReward.GetComponent<UIButton>();
                    // isRwdStatus is true in this branch, so Exit closes at once.
                    EventDelegate.Add(keyBtn.onClick, () =>
                    {
                        Exit();
                    });
                }
                if (i > currDay - 1)
                {
                    darkPlaneT.gameObject.SetActive(false);
                    hookT.gameObject.SetActive(false);
                    depth = AllRewardDispose(contentsprite, rewards[i], Background, NumberLabel);
                }
                hookT.GetComponent<UILabel>().depth += depth;
                darkPlaneT.GetComponent<UISprite>().depth += depth;
                TransformNumLabel.GetComponent<UILabel>().depth += depth;
            }
        }
        receiveded = true;
        // Plays once after all slots are filled, in either branch.
        DoEnterAnimation();
    }

    /// <summary>
    /// Needs currBackground from UpdateRewardInfor, otherwise the lookups below throw. Setting
    /// isRwdStatus makes Exit immediate, and hiding the lock re-enables the panel.
    /// </summary>
    public void UpdateReceived()//刷新今日可领取奖励
    {
        DoEnterAnimation();
        isRwdStatus = true;
        SIBGLockActive(false);
        ReEnter();
        //删除奖励的content的碰撞
        Transform content = currBackground.FindChild("Content");
        // The grid prefab names the check mark "Geted", as elsewhere in this class; "Content"
        // is searched for directly under the slot root.
        Transform hook = UTTools.DeepChildSearch(currBackground, "Geted");
        Transform darkPlane = currBackground.FindChild("DarkPlane");
        Collider currCollider = content.GetComponent<Collider>();
        // Removing the content collider stops today's slot from taking clicks again.
        Destroy(currCollider);
        darkPlane.gameObject.SetActive(true);
        hook.gameObject.SetActive(true);
        UIButton btn = ButtonReward.GetComponent<UIButton>();
        List<EventDelegate> Ontouch = new List<EventDelegate>();
        // The label is looked up once here; the handler below only sets its text.
        UILabel labelInstance = UTTools.DeepChildSearch(btn.transform, "SpriteLabel").GetComponent<UILabel>();
        Ontouch.Add(new EventDelegate(delegate()
        {
            labelInstance.text = "关闭";
            Exit();
        }));
        // Assigning a new list discards the earlier claim handlers, so the button now only closes
        // the panel.
        btn.onClick = Ontouch;
        //***领取签到奖励背板的点击事件
        UIButton keyBTN = BGback.GetComponent<UIButton>();
        // Add appends, so the backdrop keeps any earlier handlers as well.
        EventDelegate.Add(keyBTN.onClick, () =>
        {
            Exit();
        });
    }
    //退出特效
    public void Exit()
    {
        // Scaling to zero hides the panel before it is destroyed, optionally after DoLoginStack.
        // While isRwdStatus is false, all of this runs after a 0.5 s wait in stop.
        if (!isRwdStatus)
        {
            StartCoroutine(stop());
        }
        else
        {
            transform.localScale = new Vector3(0, 0, 0);
            if (IsStackCallBack)
            {
                ControllerManager.GetInstance().GetCoreMenuController().DoLoginStack();
            }
            destory();
        }
    }

    IEnumerator stop()
    {
        yield return new WaitForSeconds(0.5f);
        transform.localScale = new Vector3(0, 0, 0);
        if (IsStackCallBack)
        {
            ControllerManager.GetInstance().GetCoreMenuController().DoLoginStack();
        }
        destory();
    }

    void destory()
    {
        // Destroys the whole panel GameObject, including this component.
        Destroy(gameObject);
    }

    public void ReEnter()
    {
        // Restores full scale, undoing Exit's zero scale.
        transform.localScale = Vector3.one;
    }

    public void SetNumLabel(int number)
    {
        // Requires InitLabel to have bound Numberlabel first.
        Numberlabel.text = number.ToString();
    }

    public void SetTitleLabel()
    {
        // Uses the month of the local clock: in March the title reads "3月签到奖励".
        DateTime nowtime = new DateTime();
        nowtime = System.DateTime.Now;
        int nowmonth = nowtime.Month;
        Titlelabel.text = string.Format ("{0}月签到奖励",nowmonth.ToString ());
    }
    void InitButton()
    {
        ButtonReward = UTTools.DeepChildSearch(transform, "ButtonReward");
        if (ButtonReward != null)
        {
            GameObject btnObj = ButtonReward.gameObject;

            UIButton btn = btnObj.GetComponent<UIButton>();
            if (btn != null)
            {
                EventDelegate.Add(btn.onClick, () =>
                {
                });
            }
        }
    }

    void InitLabel()
    {
        // GetComponent is called on the search results directly, so a missing "Label2" or
        // "TitleLabel" child throws here.
        Numberlabel = UTTools.DeepChildSearch(transform, "Label2").GetComponent<UILabel>();
        Titlelabel = UTTools.DeepChildSearch(transform, "TitleLabel").GetComponent<UILabel>();
    }

    void InitGrid()
    {
        gridReward = UTTools.DeepChildSearch(transform, "GridReward");
    }

    void InitRewards()
    {
       
    }

    //对所有的Reward的奖励显示进行处理
    int AllRewardDispose(UISprite uis, RewardList rdL, Transform Background, UILabel label)
    {
        // Unlike the seven-day version, this always hides the slot's Background sprite. A
        // multi-item reward sets content to the sprite named "0", makes no icon and returns 0. A
        // single item hides the content object, writes "x" plus the count, and creates
        // "IconGameObject" under Background at its depth. The reported depth is returned so the
        // caller can lift the hook, dark plane and count label above the icon.
        int depth = 0;
        UISprite Bg = Background.GetComponent<UISprite>();
        Bg.enabled = false;
        UISprite content = uis;
        //倒数第二位为物品类型{奖池内物品类型 卡片:1 ,装备:2,召唤石:3,斗将:4} 
        SItemType src = rdL.rewardinfos[0].rewardType; //0为卡牌背面，其他数字对应不同物品
        int srcNumber = rdL.rewardinfos[0].typeID;
        if (rdL.rewardinfos.Count > 1)
        {
            content.spriteName = 0.ToString();
        }
        else
        {
            content.gameObject.SetActive(false);
            label.text = string.Format("x{0}", rdL.rewardinfos[0].num);

            GameObject go = RewardIconCreateLogic.CreateRewardIcon(rdL.rewardinfos[0], ItemIconViewLogic.IconSize.size76, Bg.depth, out depth, Bg.transform);
            go.name = "IconGameObject";
            UIButton btn = go.AddComponent<UIButton>();
            // Clearing first leaves the tip popup as the icon button's only handler.
            btn.onClick.Clear();
            EventDelegate.Add(btn.onClick, () =>
            {
                UTTools.CreatTips(rdL.rewardinfos[0].ToString());
            });
        }
        return depth;
    }

    void InitSignInBGLock()
    {
        BGback = UTTools.DeepChildSearch(transform, "SignInBGback");
        SignInBGLock = UTTools.DeepChildSearch(transform, "SignInBGLock");
        // The lock starts hidden and is shown only while a claim sequence runs.
        SIBGLockActive(false);
        Animation = UTTools.DeepChildSearch(transform, "Animation");
    }

    void SIBGLockActive(bool active)
    {
        SignInBGLock.gameObject.SetActive(active);
    }

    void DoEnterAnimation()
    {
        // Shrinks the animation root to 0.01 and tweens it back to full size over 0.2 s. NGUI's
        // TweenScale.Begin adds or reuses the tween on that object.
        Animation.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        TweenScale.Begin(Animation.gameObject, 0.2f, Vector3.one);
    }
}
