/*
 * Drives one row of the social friend list. Init finds the row's child widgets by name.
 * FriendTypeInit then fills the row from a Person, and chooses the button labels and hidden parts
 * according to whether the row shows a friend, a stranger or a friend request. Each button is
 * renamed to a fixed code, and its click handler sends the action to the social page according to
 * that name. FriendTypeInit depends on the fields that Init sets, so Init must run first.
 */
using UnityEngine;
using Britenia.SGCard.Models.Chatting.Protocols;
using System;
using System.Collections.Generic;
using Britenia.SGCard.Models.Chatting;

public class Friendtemplate : SUIView
{
    private Transform Tween;
    private Transform TweenBG;
    private Transform TweenCardGroup;

    public UIPlayTween background { get; set; }
    public UISprite HeadIcon { get; set; }
    public UILabel Level { get; set; }
    public UILabel Name { get; set; }
    public UILabel Login1 { get; set; }
    public UILabel Login2 { get; set; }
    public Transform Log2 { get; set; }
    public Transform Button1 { get; set; }
    public Transform Button2 { get; set; }

    static Dictionary<string, int> dicFirstReload = null;
    static Dictionary<string, int> dicSecondReload = null;

    public override void Init()
    {
        InitSprite();
        InitLabel();
        InitButtons();
        InitPlayTween();
    }

    /// <summary>
    /// FdShowContent sets Login1 to the last-login caption. The Stranger and ApplyFd branches call
    /// it first and then overwrite Login1, so that order has to stay.
    /// </summary>
    public void FriendTypeInit(FriendlistType type,Person fd)
    {
        switch (type)
        {
            case FriendlistType.Friend:
                Button1.name = "Button605";
                BtnEvnDelegate(Button1, ConfigStrings.SOCIAL_BUTTON_CHAT,fd);
                Button2.name = "Button604";
                BtnEvnDelegate(Button2, ConfigStrings.SOCIAL_BUTTON_DELET,fd);
                FdShowContent(fd);
                break;
            // The null check only logs; the next line still uses Button1.
            case FriendlistType.Stranger:
                if(Button1 == null){
                    Debug.LogError("button1 is: null");
                }
                Button1.name = "Button606";
                BtnEvnDelegate(Button1, ConfigStrings.SOCIAL_BUTTON_ADDFD, fd);
                Button2.gameObject.SetActive(false);
                FdShowContent(fd);
                Login1.text = String.Empty;
                Log2.gameObject.SetActive(false);
                background.playDirection = AnimationOrTween.Direction.Reverse;
                break;
            case FriendlistType.ApplyFd:
                Button1.name = "Button608";
                BtnEvnDelegate(Button1, ConfigStrings.SOCIAL_BUTTON_AGREE, fd);
                Button2.name = "Button607";
                BtnEvnDelegate(Button2, ConfigStrings.SOCIAL_BUTTON_REJECT, fd);
                FdShowContent(fd);
                Login1.text = ConfigStrings.SOCIAL_APPLYFD;
                Log2.gameObject.SetActive(false);
                background.playDirection = AnimationOrTween.Direction.Reverse;
                break;
        }
    }

    /// <summary>
    /// Sets the text of the button's child Label. It then appends a click callback, so each call
    /// adds one more callback to the same button.
    /// </summary>
    private void BtnEvnDelegate(Transform Button,string content,Person Fd)
    {
        UILabel label = Button.FindChild("Label").gameObject.GetComponent<UILabel>();
        label.text = content;

        GameObject btnObj = Button.gameObject;
        UIButton btn = btnObj.GetComponent<UIButton>();
        if (btn != null)
        {
            // The callback reads btnObj.name when the button is clicked, not when the callback is
            // added. The renaming in FriendTypeInit therefore decides which action runs.
            EventDelegate.Add(btn.onClick, () =>
            {
                SUIController ufc = ControllerManager.GetInstance().GetStateUIController(6);
                if (ufc != null)
                {
                    SPageController pc = ufc.GetPageController(48);
                    if (pc != null)
                    {
                        UnityEngine.Debug.Log("the btnObj is:" + btnObj.name);
                        pc.OnBtnClick(btnObj.name);
                        Social_Page1 social = pc as Social_Page1;

                        // Each name maps to one action: 604 deletes, 605 opens a whisper chat, 606
                        // applies to add the friend, 607 rejects a request and 608 agrees to one.
                        // Delete, reject and agree also pass this row's GameObject to the page.
                        switch (btnObj.name)
                        {
                            case "Button604":
                                social.PutFriendDeletData(Fd.Uid,this.transform.gameObject);
                                break;
                            case "Button605":
                                social.GotoChatViewWhisper(Fd);
                                break;
                            case "Button606":
                                social.PutApplyFriendData(Fd.Uid,Login1,Button1);
                                break;
                            case "Button607":
                                string Reject = "reject";
                                social.DisposeFriendApply(Reject,Fd.Uid, this.transform.gameObject);
                                break;
                            case "Button608":
                                string Agree = "agree";
                                social.DisposeFriendApply(Agree,Fd.Uid, this.transform.gameObject);
                                break;
                        }
                    }
                }
            }
            );
        }
    }

    /// <summary>
    /// The avatar number is used twice: as the icon key within the CardIconAtlas lookup, and as the
    /// sprite name inside the returned atlas.
    /// </summary>
    private void FdShowContent(Person fd)
    {
        Level.text = "LV." + (fd.Level);
        Name.text = fd.Nickname;
        Login1.text = ConfigStrings.SOCIAL_LASTLOGIN;
        Login2.text = DateDispose(fd.Lastlogin);
        int avatar = fd.Avatar;
        //设置头像
        UIAtlas headAtlas = DefaultDataManager.Instance.GetDynamicIcons("CardIconAtlas", avatar.ToString());
        HeadIcon.atlas = headAtlas;
        HeadIcon.spriteName = avatar.ToString(); ;
    }

    /// <summary>
    /// Turns a Unix-seconds string into a coarse time-ago label by buckets of elapsed days.
    /// </summary>
    private string DateDispose(string st)
    {
        // Int32.Parse throws if the string is not a whole number.
        int lastlogin = Int32.Parse(st);
        DateTime dt = new DateTime(1970,1,1) + TimeSpan.FromSeconds(lastlogin);
        TimeSpan lt = DateTime.Now - dt;
        string res = ConfigStrings.SOCIAL_DATE_TODAY;
        // This bucket also catches a timestamp in the future, because its negative day count is
        // below 1.
        if (lt.TotalDays < 1)
        {
            res = ConfigStrings.SOCIAL_DATE_TODAY;
        }
        else if (lt.TotalDays < 7 && lt.TotalDays >= 1)
        {
            // Whole days with the suffix appended: 3.6 elapsed days gives 3.
            res = ((int)lt.TotalDays) + ConfigStrings.SOCIAL_DATE_LASTD;
        }
        else if (lt.TotalDays < 30 && lt.TotalDays >= 7)
        {
            // The fractional days are truncated and then divided by 7 as integers: 20.5 days gives
            // 20 / 7 = 2 weeks.
            res = ((int)(lt.TotalDays) / 7) + ConfigStrings.SOCIAL_DATE_LASTW;
        }
        else
        {
            res = ConfigStrings.SOCIAL_DATE_LASTM;
        }

        return res;
    }

    private void InitSprite()
    {
        HeadIcon = UTTools.DeepChildSearch(this.transform, "person").gameObject.GetComponent<UISprite>();
    }

    private void InitLabel()
    {
        Level = UTTools.DeepChildSearch(this.transform, "Level").gameObject.GetComponent<UILabel>();
        Name = UTTools.DeepChildSearch(this.transform, "Name").gameObject.GetComponent<UILabel>();
        Login1 = UTTools.DeepChildSearch(this.transform, "Log in1").gameObject.GetComponent<UILabel>();
        // The Transform is kept as well as its label, so the "Log in2" object can be hidden as a
        // whole for strangers and friend requests.
        Log2 = UTTools.DeepChildSearch(this.transform, "Log in2");
        Login2 = Log2.gameObject.GetComponent<UILabel>();

   

    }

    private void InitButtons()
    {
        Button1 = UTTools.DeepChildSearch(this.transform, "Button1");
        Button2 = UTTools.DeepChildSearch(this.transform, "Button2");
    }

    private void InitPlayTween()
    {
        background = UTTools.DeepChildSearch(this.transform, "background").gameObject.GetComponent<UIPlayTween>();
    }

    private void InitTweenContent()
    {
        Tween = UTTools.DeepChildSearch(this.transform, "Tween1");
        TweenBG = Tween.FindChild("Background");
        TweenCardGroup = Tween.FindChild("TableCard");
    }
}
