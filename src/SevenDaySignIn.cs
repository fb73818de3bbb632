/*
 * Unity component that drives a seven-day sign-in panel. Init must run first: it finds the reward
 * button, the seven slots "award1" to "award7" under "Awards", the backdrop and the lock object,
 * and hides the lock. UpdateRewardInfor then fills every slot from SignInRewardData and marks
 * earlier days dark with a check mark. When rewardList and typeList are both non-empty, the button
 * and today's icon play the check-mark tween and then exit; otherwise both simply exit.
 * UpdateReceived switches today's slot to its finished look and rewires the button and backdrop to
 * Exit. Exit hides and destroys the panel, after half a second while isRwdStatus is false.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class SevenDaySignIn : MonoBehaviour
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

    Transform currBackground;//当前的背景板
    /// <summary>
    /// UpdateRewardInfor sets this to unreceived and UpdateReceived sets it to received.
    /// </summary>
    public RewardStatus rwdStatus;//是否领取奖励
    /// <summary>
    /// UpdateRewardInfor sets this to true as its last step, in both branches.
    /// </summary>
    public bool receiveded;//是否处理过奖励
    Transform BGback;
    Transform SignInBGLock;
    Transform btnReward;

    public enum RewardStatus
    {
        unreceived = 0,
        received = 1
    }
    /// <summary>
    /// Selects the Exit path. False waits 0.5 s in the stop coroutine before closing, and true
    /// closes at once. UpdateRewardInfor sets it to false for a claimable day and to true
    /// otherwise.
    /// </summary>
    public bool isRwdStatus = true;

    /// <summary>
    /// Filled by InitSevenRewards: index t is day t+1 of the cycle.
    /// </summary>
    Transform[] sevenRewards = new Transform[7];    //7日奖励对象数组
    /// <summary>
    /// When true, Exit calls the core menu controller's DoLoginStack before destroying the panel.
    /// </summary>
    public bool IsStackCallBack = true;
    #region Init
    /// <summary>
    /// Must be called before UpdateRewardInfor or UpdateReceived, because those dereference
    /// btnReward, sevenRewards, BGback and SignInBGLock, which are only set here.
    /// </summary>
    public void Init()
    {
        InitButton();
        InitSevenRewards();
        InitSignInBGLock();
    }

    /// <summary>
    /// GetCurrDay is 1-based and slot t is compared with dayCount-1. With dayCount 3, slots 0 and 1
    /// are past (dark plane and hook shown), slot 2 is today and is stored in currBackground, and
    /// slots 3 to 6 are future. EventDelegate.Add appends, so calling this again adds further
    /// handlers to the same buttons.
    /// </summary>
    public void UpdateRewardInfor(SignInRewardData sirdata, RewardStatus status)
    {
        rwdStatus = RewardStatus.unreceived;
        isRwdStatus = false;
        Dictionary<int, RewardList> rewards = new Dictionary<int, RewardList>();
        rewards = sirdata.RewardDic;
        int rewardCount = rewards.Count;
        // The loop always covers seven slots whatever the dictionary size, so RewardDic needs keys
        // 0 to 6. A missing key throws KeyNotFoundException.
        rewardCount = 7;
        int dayCount = sirdata.GetCurrDay();    //表示今日是7日签到的第几天
        // Both lists non-empty means today can still be claimed. Otherwise the else branch treats
        // today as already claimed.
        if (sirdata.rewardList.Count != 0 && sirdata.typeList.Count != 0)
        {   
            for (int t = 0; t < rewardCount; t++)
            {
                Transform tr = sevenRewards[t];
                Transform contentT = tr.FindChild("content");
                Transform hookT = tr.FindChild("hook");
                Transform darkPlaneT = tr.FindChild("DarkPlane");
                Transform LabelCountT = tr.FindChild("LabelCount");
                UISprite content = contentT.gameObject.GetComponent<UISprite>();
                UILabel LabelCount = LabelCountT.gameObject.GetComponent<UILabel>();
                int depth = 0;

                if (t < dayCount - 1)
                {
                    darkPlaneT.gameObject.SetActive(true);
                    hookT.gameObject.SetActive(true);
                    depth = AllRewardDispose(content, rewards[t], tr, LabelCount);
                }
                if (t == dayCount - 1)
                {
                    currBackground = tr;
                    darkPlaneT.gameObject.SetActive(false);
                    hookT.gameObject.SetActive(false);
                    depth = AllRewardDispose(content, rewards[t], tr, LabelCount);
                    // This lookup depends on AllRewardDispose having just created the single-item
                    // icon named "IconGameObject". When today's reward has more than one item, no
                    // icon is created and the icon click is skipped.
                    Transform iconT = UTTools.DeepChildSearch(tr.transform, "IconGameObject");//点击领取按钮后今日签到的图标变成空白区域
                    GameObject icon = iconT != null ? iconT.gameObject : null;
                    if (icon != null) icon.AddComponent<UIButton>();
                    UIButton iconBG = icon != null ? icon.GetComponent<UIButton>() : null;
                    // Icon click: the lock is shown, the hook starts at triple scale and its
                    // TweenScale plays forward. Only when the tween finishes are the button label,
                    // dark plane, tip and Exit applied. Since isRwdStatus is false here, Exit then
                    // waits another 0.5 s.
                    if (iconBG != null) EventDelegate.Add(iconBG.onClick, () =>
                    {
                        SIBGLockActive(true);
                        hookT.localScale = new Vector3(3, 3, 3);
                        hookT.gameObject.SetActive(true);
                        // The hook object must carry a TweenScale component; the remaining claim
                        // steps hang off its onFinished.
                        TweenScale hooktw = hookT.gameObject.GetComponent<TweenScale>();
                        hooktw.PlayForward();
                        EventDelegate.Add(hooktw.onFinished, () =>
                        {
                            UILabel label = btnReward.FindChild("Label").GetComponent<UILabel>();
                            label.text = "关闭";
                            darkPlaneT.gameObject.SetActive(true);
                            string displayText = "领取成功";
                            UTTools.CreatTips(displayText);
                            Exit();
                        });
                    });
                    //***领取keyBtn签到奖励按钮的点击事件
                    UIButton keyBtn = btnReward.GetComponent<UIButton>();
                    // The reward button runs the same claim sequence as the icon. The sequence
                    // ends in Exit, and UpdateReceived replaces this handler list if it is called
                    // before then.
                    EventDelegate.Add(keyBtn.onClick, () =>
                    {
                        //领取奖励操作
                        SIBGLockActive(true);
                        hookT.localScale = new Vector3(3, 3, 3);
                        hookT.gameObject.SetActive(true);
                        TweenScale hooktw = hookT.gameObject.GetComponent<TweenScale>();

                        hooktw.PlayForward();
                        EventDelegate.Add(hooktw.onFinished, () =>
                        {
                            UILabel label = btnReward.FindChild("Label").GetComponent<UILabel>();
                            label.text = "关闭";
                            darkPlaneT.gameObject.SetActive(true);
                            string displayText = "领取成功";
                            UTTools.CreatTips(displayText);
                            Exit();
                        });
                    });
                }
                if (t > dayCount - 1)
                {
                    darkPlaneT.gameObject.SetActive(false);
                    hookT.gameObject.SetActive(false);
                    depth = AllRewardDispose(content, rewards[t], tr, LabelCount);
                }
                hookT.GetComponent<UILabel>().depth += depth;
                darkPlaneT.GetComponent<UISprite>().depth += depth;
                LabelCountT.GetComponent<UILabel>().depth += depth;
            }
        }
        else
        {
            //奖励已领取
            isRwdStatus = true;
            for (int t = 0; t < rewardCount; t++)
            {
                Transform tr = sevenRewards[t];
                Transform contentT = tr.FindChild("content");
                Transform hookT = tr.FindChild("hook");
                Transform darkPlaneT = tr.FindChild("DarkPlane");
                Transform LabelCountT = tr.FindChild("LabelCount");
                UISprite content = contentT.gameObject.GetComponent<UISprite>();
                UILabel LabelCount = LabelCountT.gameObject.GetComponent<UILabel>();
                int depth = 0;
                if (t < dayCount - 1)
                {
                    darkPlaneT.gameObject.SetActive(true);
                    hookT.gameObject.SetActive(true);

                    depth = AllRewardDispose(content, rewards[t], tr, LabelCount);
                }
                if (t == dayCount - 1)
                {
                    currBackground = tr;
                    // Today's slot is already claimed, so it shows both the dark plane and the
                    // check mark.
                    darkPlaneT.gameObject.SetActive(true);
                    hookT.gameObject.SetActive(false);
                    depth = AllRewardDispose(content, rewards[t], tr, LabelCount);
                    hookT.gameObject.SetActive(true);
                    UIButton keyBtn = btnReward.GetComponent<UIButton>();
                    UILabel label = UTTools.DeepChildSearch(keyBtn.transform, "Label").GetComponent<UILabel>();
                    label.text = "关闭";
                    // isRwdStatus is true in this branch, so Exit closes immediately.
                    EventDelegate.Add(keyBtn.onClick, () =>
                    {
                        label.text = "关闭";
                        Exit();
                    });
                }
                if (t > dayCount - 1)
                {
                    darkPlaneT.gameObject.SetActive(false);
                    hookT.gameObject.SetActive(false);
                    depth = AllRewardDispose(content, rewards[t], tr, LabelCount);
                }

                //***领取签到奖励背板的点击事件
                UIButton keyBTN = BGback.GetComponent<UIButton>();
                // This is added only on the first slot of the loop, so the backdrop gets a single
                // Exit handler.
                if (t == 0) EventDelegate.Add(keyBTN.onClick, () =>
                {
                    Exit();
                });
                hookT.GetComponent<UILabel>().depth += depth;
                darkPlaneT.GetComponent<UISprite>().depth += depth;
                LabelCountT.GetComponent<UILabel>().depth += depth;
            }
        }
        // Set whichever branch ran.
        receiveded = true;
    }

    //刷新今日可领取奖励
    public void UpdateReceived() 
    {
        // Needs currBackground, so it must follow UpdateRewardInfor. Setting isRwdStatus makes
        // later Exit calls immediate, hiding the lock re-enables input on the panel, and ReEnter
        // restores full scale.
        rwdStatus = RewardStatus.received;
        isRwdStatus = true;
        SIBGLockActive(false);
        ReEnter();
        //删除奖励content的碰撞
        Transform content = currBackground.FindChild("content");
        Transform hook = currBackground.FindChild("hook");
        Transform darkPlane = currBackground.FindChild("DarkPlane");
        Collider currCollider = content.GetComponent<Collider>();
        // Removing today's content collider stops that slot from taking further clicks.
        Destroy(currCollider);
        darkPlane.gameObject.SetActive(true);
        hook.gameObject.SetActive(true);
        UISprite btnsprite = btnReward.FindChild("Sprite").GetComponent<UISprite>();
        // The sprite is resized to the atlas sprite's own width and height so the new image is not
        // stretched.
        string btnspriteName ="文字-关闭";
        btnsprite.spriteName = btnspriteName;
        btnsprite.width = btnsprite.GetAtlasSprite ().width;
        btnsprite.height = btnsprite.GetAtlasSprite ().height;

        //刷新领取按钮
        UIButton btn = btnReward.GetComponent<UIButton>();
        List<EventDelegate> Ontouch = new List<EventDelegate>();
        Ontouch.Add(new EventDelegate(delegate()
        {
            Exit();
        }));
        // Assigning a new list drops every earlier handler, including the claim sequence, and
        // leaves only Exit. The backdrop below uses Add, which keeps its existing handlers.
        btn.onClick = Ontouch;

        //***领取签到奖励背板的点击事件
        UIButton keyBTN = BGback.GetComponent<UIButton>();
        EventDelegate.Add(keyBTN.onClick, () =>
        {
            Exit();
        });
    }
    #endregion

    /// <summary>
    /// 功能方法 返回
    /// </summary>
    public void Exit()
    {
        // Both paths do the same work: scale the panel to zero so it vanishes, optionally call
        // DoLoginStack, then destroy the GameObject. The only difference is the 0.5 s wait.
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
        // Undoes the zero scale that Exit applies.
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Always disables the content sprite first, and reads rewardinfos[0], so every list needs at
    /// least one entry. With more than one entry, content shows the sprite named "0", no icon is
    /// made, and 0 is returned. With exactly one entry (num 5 gives "x5"), an icon is created under
    /// the content transform at the background's depth and named "IconGameObject" so
    /// UpdateRewardInfor can find it. The depth reported by CreateRewardIcon is returned.
    /// </summary>
    int AllRewardDispose(UISprite uis, RewardList rdL, Transform Background, UILabel label)
    {
        UISprite Bg = Background.GetComponent<UISprite>();
        UISprite content = uis;
        content.enabled = false;
        //倒数第二位为物品类型{奖池内物品类型 卡片:1 ,装备:2,召唤石:3,斗将:4} 
        SItemType src = rdL.rewardinfos[0].rewardType; //0为卡牌背面，其他数字对应不同物品
        int srcNumber = rdL.rewardinfos[0].typeID;
        int depth = 0;
        if (rdL.rewardinfos.Count > 1)
        {
            content.spriteName = 0.ToString();
            content.enabled = true;
        }
        else
        {
            label.text = string.Format("x{0}", rdL.rewardinfos[0].num);
            GameObject go = RewardIconCreateLogic.CreateRewardIcon(rdL.rewardinfos[0], ItemIconViewLogic.IconSize.size76, Bg.depth, out depth, uis.transform);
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

    void InitButton()
    {
        btnReward = UTTools.DeepChildSearch(transform, "ButtonReward");
    }
    void InitSevenRewards()
    {
        Transform awards = UTTools.DeepChildSearch(transform, "Awards");
        for (int i = 0; i < sevenRewards.Length; i++)
        {
            // Produces "award1" to "award7". FindChild searches only direct children of "Awards".
            string trname = "award" + (i + 1);
            sevenRewards[i] = awards.FindChild(trname);
        }
    }
    void InitSignInBGLock()
    {
        BGback = UTTools.DeepChildSearch(transform, "SignInBGback");
        SignInBGLock = UTTools.DeepChildSearch(transform, "SignInBGLock");
        // The lock starts hidden and is shown only when a claim sequence begins.
        SIBGLockActive(false);
    }

    void SIBGLockActive(bool active)
    {
        SignInBGLock.gameObject.SetActive(active);
    }
}
