/*
 * Drives a chat page of the social UI: Enter builds or reuses the SocialView0 view under
 * Social_Board, TweenPosition slides it in and out, and button clicks either send a message or
 * open the friend-selection page. Friends chosen for private chat are kept in Fdlist and fdUidlist
 * and added to the view's popup list, and the whisper target is looked up by nickname in Fdlist.
 * Sending goes to ChatModel as a world message or a whisper, depending on which toggle is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Britenia.SGCard.Models.Chatting;

public class Social_Page0 : SPageController
{ private SocialView0 ChatView;
    private SocialController sctrl;
    private Person currPerson;
    private readonly List<ChatMessage> mChatMessages = new List<ChatMessage>();
    //保存会话列表
    private List<Person> Fdlist = new List<Person>();
    private List<int> fdUidlist = new List<int>();

    public Social_Page0(int id)
        : base(id)
    {
    }

    public IEnumerable<ChatMessage> ChatMessage
    {
        get { return mChatMessages; }
    }

    /// <summary>
    /// The view is found by the name SocialViewtest0; it is created and registered only once and
    /// then reused. ChatView is set only at creation and stays null if the SUIView is not a
    /// SocialView0.
    /// </summary>
    public void InitView()
    {

        GameObject view = GetPageViewObj("SocialViewtest0");
        if (view == null)
        {
            GameObject boardObject = GameObject.Find("Social_Board");
            view = ResourceSystem.AddLoadLocalToParent("SocialPage/SocialView0", typeof(GameObject), boardObject.transform);
            view.name = "SocialViewtest0";

            SUIView subUI = view.GetComponent<SUIView>();
            if (subUI != null)
            {
                ChatView = subUI as SocialView0;
                subUI.Init();
            }
            AddPageViewObj(view);
        }
        view.GetComponent<SUIView>().SetActive(true);

    }

    public override void Enter(SUIController type)
    {
        int uid = PlayerController.GetInstance().GetSplayer().GetUserID();
        Debug.Log("the uid is : " + uid);
        InitView();
    }


    /// <summary>
    /// Starts the view 1000 units below and tweens it to the origin over 0.3 seconds, running the
    /// callback when done; without a view the callback runs at once.
    /// </summary>
    public override void DoEnterAnimation(SUIController ctrl, CallBack callback)
    {
        if (ChatView != null)
        {
            ChatView.transform.localPosition = new Vector3(0, -1000, 0);

            TweenPosition tpos = TweenPosition.Begin(ChatView.gameObject, 0.3f, Vector3.zero);
            List<EventDelegate> list = new List<EventDelegate>();
            list.Add(new EventDelegate(() =>
            {
                if (callback != null)
                {
                    callback.Invoke();
                }
            }));
            tpos.onFinished = list;
        }
        else {
            callback.Invoke();
        }
    }

    /// <summary>
    /// Mirror of the enter tween: moves the view 1000 units down over 0.3 seconds, then runs the
    /// callback.
    /// </summary>
    public override void DoExitAnimation(SUIController ctrl, CallBack callback)
    {

        TweenPosition tpos = TweenPosition.Begin(ChatView.gameObject, 0.3f, new Vector3(0, -1000, 0));
        List<EventDelegate> list = new List<EventDelegate>();
        list.Add(new EventDelegate(() =>
        {
            if (callback != null)
            {
                callback.Invoke();
            }
            else
            {
                return;
            }
        }));
        tpos.onFinished = list;

    }

    public override void Exit(SUIController type)
    {
        Debug.Log("Exit:" + this.GetType().ToString());
        GameObject view = GetPageViewObj("SocialViewtest0");
        view.GetComponent<SUIView>().SetActive(false);
    }


    /// <summary>
    /// The name must be "Button" plus a number, for example "Button600" gives 600, which sends and
    /// clears the input; 601 queues UI command 47 and switches to page controller 48. A non-numeric
    /// suffix makes int.Parse throw. The click sound plays for every parsed id.
    /// </summary>
    public override void OnBtnClick(object data)
    {
        string btnName = data as string;
        int btnID = int.Parse(btnName.Substring("Button".Length));

        switch (btnID)
        {
            case 600:
                SendMessage();
                ChatView.mInput.value = string.Empty;
                break;
            case 601:
                ControllerManager.GetInstance().AddUICommand(47, null);
                ControllerManager.GetInstance().ChangeToPageController(48);
                break;
            default:
                break;
        }
        SoundManager.Instance.playEffect("Audio/Effect27", 1f);
    }



    /// <summary>
    /// No loading is needed, so the callback runs immediately.
    /// </summary>
    public override bool DoLoading(SUIController type, CallBack callback)
    {
        callback.Invoke();
        return true;
    }


    /// <summary>
    /// A friend whose uid is new is added to the popup list and both friend lists. In every case it
    /// becomes the current target, the popup shows its name and private mode is chosen; the world
    /// toggle's group is set to 0 while turning it off, then restored.
    /// </summary>
    public void ChatDispose(Person fd)
    {
        if (fdUidlist.Contains(fd.Uid))
        {

            SetCurrPerson(fd.Nickname);
        }
        else
        {
            SaveSelection(fd);
            Fdlist.Add(fd);
            fdUidlist.Add(fd.Uid);
        }
        SetCurrPerson(fd.Nickname);
        ChatView.SetPoplst(fd.Nickname);
        int oldgroup = ChatView.WorldTog.group;
        ChatView.WorldTog.group = 0;
        ChatView.WorldTog.value = false;
        ChatView.WorldTog.group = oldgroup;
        ChatView.PrivateTog.value = true;
    }

    /// <summary>
    /// Both toggles are checked separately.
    /// </summary>
    private void SendMessage()
    {
        if (ChatView.WorldTog.value == true)
        {
            SetWordTo();
        }
        if (ChatView.PrivateTog.value == true)
        {
            SetPrivateTo();
        }
    }

    /// <summary>
    /// An empty input shows a tip and nothing is sent.
    /// </summary>
    private void SetWordTo()
    {
        string msg = ChatView.mInput.value;
        if (msg == string.Empty)
        {
            string _msg = "请输入聊天内容";
            UTTools.CreatTips(_msg);
            return;
        }
        ChatModel.Instance.SendToWorld(msg);         
    }
    /// <summary>
    /// With no stored friend a tip is shown; otherwise the message is whispered to the current
    /// target's uid as a string.
    /// </summary>
    private void SetPrivateTo()
    {
        if (Fdlist.Count == 0)
        {
            string msg = "请选择好友私聊";
            UTTools.CreatTips(msg);
        }
        else
        {
            string msg = ChatView.mInput.value;
            Person _person = GetCurrPerson();
            ChatModel.Instance.SendWhisper(_person.Uid.ToString(), msg);            //这里上传私聊信息
        }

    }

    /// <summary>
    /// The popup list holds at most 15 names: once full, a new name overwrites the last entry, so a
    /// 16th friend replaces the 15th.
    /// </summary>
    private void SaveSelection(Person fd)
    {
        string fdname = fd.Nickname;
        UIPopupList lst = ChatView.GetPoplst();
        if (lst.items.Count < 15)
        {
            lst.items.Add(fdname);
        }
        else
        {
            lst.items[lst.items.Count - 1] = fdname;
        }
        //保存之前选择过的玩家

    }

    /// <summary>
    /// Choosing the placeholder entry opens friend selection as button 601 does; any other name
    /// becomes the whisper target.
    /// </summary>
    public void OnPoplstClick()
    {
        string currname = ChatView.GetPoplst().value;
        string str = "点击选择私聊对象";
        if (currname == str)
        {
            ControllerManager.GetInstance().AddUICommand(47, null);
            ControllerManager.GetInstance().ChangeToPageController(48);
        }
        else
        {
            SetCurrPerson(currname);
        }
    }

    /// <summary>
    /// Scans all friends, so with duplicate nicknames the last match wins; an unknown name leaves
    /// the target unchanged.
    /// </summary>
    private void SetCurrPerson(string Nickname)
    {
        foreach (Person fd in Fdlist)
        {
            if (Nickname == fd.Nickname)
            {
                currPerson = fd;
            }
        }
    }

    private Person GetCurrPerson()
    {
        return currPerson;
    }

}
