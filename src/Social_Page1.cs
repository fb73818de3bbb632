/*
 * Runs a social page that builds or reuses its list view, slides it in and out, and fills it from
 * server requests for the friend list, a nickname search and pending friend requests. Most
 * requests show the shared loading overlay. Each request callback replaces one of the three Person
 * dictionaries and then asks SocialView1 to create rows and reposition them. Button clicks arrive
 * as names through OnBtnClick, where the search button switches between search results and the
 * full friend list using isSearch. The row actions (apply, delete, agree or reject) are public and
 * take the row's widgets or GameObject, which they update or destroy on success.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class Social_Page1 : SPageController
{
 
    /// <summary>
    /// Set only when InitView creates the view; the animation methods and every request callback
    /// dereference it, so Enter has to have run first.
    /// </summary>
    private SocialView1 FdlistView;
    /// <summary>
    /// True while the list shows nickname search results; the search button reads it to choose
    /// between searching and going back to the full list, and both list callbacks set it again when
    /// their response arrives.
    /// </summary>
    private bool isSearch = false;
    private GameObject obj;

    /// <summary>
    /// Each dictionary is replaced whole by the matching response, never merged with what was there
    /// before.
    /// </summary>
    public Dictionary<int, Person> FriendDic = new Dictionary<int, Person>();
    public Dictionary<int, Person> AddFriendDic = new Dictionary<int, Person>();
    public Dictionary<int, Person> ApplyFriendDic = new Dictionary<int, Person>();


    /// <summary>
    /// OwnfdsCount is the server's friendnum field; the other two counts are the sizes of the
    /// parsed dictionaries.
    /// </summary>
    private int OwnfdsCount { get; set; }
    private int AddfdCount { get; set; }
    private int ApplyfdCount { get; set; }

    public Social_Page1(int id) : base(id)
    {

    }


    public void InitView()
    {
        // Reuses a view registered earlier under this name; the rename below is what lets this
        // lookup find it on a later entry.
        obj = GetPageViewObj("SocialViewtest1");

        if (obj == null)
        {
            GameObject socialBoard = GameObject.Find("Social_Board");

            if (socialBoard != null)
            {
                // A fresh view is loaded as a child of Social_Board and renamed to the lookup key
                // used above.
                obj = ResourceSystem.AddLoadLocalToParent("SocialPage/SocialView1", typeof(GameObject), socialBoard.transform);
                obj.name = "SocialViewtest1";
                SUIView su = (SUIView)obj.GetComponent<SUIView>();

                if (su != null)
                {
                    su.Init();
                }


                AddPageViewObj(obj);


                // FdlistView is assigned only on this creation path; the reuse path leaves it as
                // it was.
                FdlistView = su as SocialView1;

            }
        }

        // Activation runs on both the reuse path and the creation path.
        obj.GetComponent<SUIView>().SetActive(true);

    }

    public override void Enter(SUIController type)
    {
        InitView();
    }

    public override void DoEnterAnimation(SUIController type, CallBack callback)
    {
        // The view starts 1000 units to the right and slides to its parent's origin in 0.3
        // seconds; the exit animation runs the same path in reverse.
        FdlistView.transform.localPosition = new Vector3(1000, 0, 0);
        TweenPosition tp = TweenPosition.Begin(FdlistView.gameObject, 0.300f, Vector3.zero);
        // Assigning onFinished replaces the tween's delegate list, so only this callback runs when
        // the tween ends.
        tp.onFinished = new List<EventDelegate> { new EventDelegate(delegate() { if (callback != null) callback(); }) };
    }

    public override void DoExitAnimation(SUIController type, CallBack callback)
    {
        if (FdlistView != null)
        {
            TweenPosition tp = TweenPosition.Begin(FdlistView.gameObject, 0.300f, new Vector3(1000, 0, 0));
            tp.onFinished = new List<EventDelegate> { new EventDelegate(delegate() { if (callback != null) callback(); }) };
        }
        else
        {
            // With no view to animate, the callback is invoked at once, null-checked as in the
            // tween path.
            if (callback != null) callback();
        }
    }

    public override void Exit(SUIController type)
    {
        Debug.Log("Exit:" + this.GetType().ToString());
        // Only the view object is destroyed; the page and its dictionaries stay as they are.
        GameObject.Destroy(obj);
    }

    /// <summary>
    /// Button names are expected to be "Button" followed by an integer matching a UIButtonKey
    /// value, for example "Button3" gives id 3. Any other name makes int.Parse throw.
    /// </summary>
    public override void OnBtnClick(object data)
    {
        string btnName = data as string;
        int id = int.Parse(btnName.Substring("Button".Length));

        switch (id)
        {
            case (int)GameItemKeys.UIButtonKey.BTN_Social_Search:

                Debug.Log("it's Search!");
                UIInput input = FdlistView.SearchInput;

                // The first press searches by the typed nickname; the next press reloads the full
                // friend list.
                if (isSearch == false)
                {
                    string nkname_fd = string.Empty;
                    // A null input value is sent as an empty nickname.
                    if (input.value != null)
                        nkname_fd = input.value;
                    else
                        nkname_fd = string.Empty;


                    FdlistView.ClearSearch();
                    GetAddFriendsliestData(nkname_fd);
                    // The flag flips at once, before the response arrives; the search callback
                    // later sets it to the same value.
                    isSearch = true;
                }

                else if (isSearch == true)
                {
                    FdlistView.ClearSearch();
                    GetFriendlistData();
                    isSearch = false;
                }

                break;

            case (int)GameItemKeys.UIButtonKey.BTN_Social_ReturnToSM:
                // Pops the last stored UI command and switches to its page; with no command left,
                // the press only plays the click sound.
                SUICommand suicmd =ControllerManager.GetInstance().PopUICommand();
				if(suicmd != null)
				{
					ControllerManager.GetInstance().ChangeToPageController(suicmd.GetCommandPageID());
				}
                break;
            case (int)GameItemKeys.UIButtonKey.BTN_Social_Delet:
            
                
                break;

            case (int)GameItemKeys.UIButtonKey.BTN_Social_Chat:

              break;
            case (int)GameItemKeys.UIButtonKey.BTN_Social_Cancel:
              

                break;

            case (int)GameItemKeys.UIButtonKey.BTN_Social_AddFriend:

                Debug.Log("It's AddFriend");

                break;

            case (int)GameItemKeys.UIButtonKey.BTN_Social_Agree:

                break;

            case (int)GameItemKeys.UIButtonKey.BTN_Social_Reject:

                break;
        }

        // Runs after the switch for every id that parses, including ids with no matching case.
        SoundManager.Instance.playEffect("Audio/Effect27", 1);
    }

    override public bool DoLoading(SUIController ctrl, CallBack callback)
    {
        // Both requests are only started here; callback runs at once, before either response
        // arrives, and it is called without a null check, so callers must pass one.
        GetFriendlistData();
        GetFriendApplysData();
        callback();
        return true;
    }

    public void GotoChatViewWhisper(Person fd)
    {
        // Leaves this page the same way the return button does, then looks up PC_SocialPage_0 on
        // whichever controller is current after that change and passes the friend to it.
        SUICommand suicmd =ControllerManager.GetInstance().PopUICommand();
		if(suicmd != null)
		{
			ControllerManager.GetInstance().ChangeToPageController(suicmd.GetCommandPageID());
		}

        SUIController suictrl = ControllerManager.GetInstance().GetCurrentUIController();
        if (suictrl != null)
        {
            SPageController page = suictrl.GetPageController((int)GameItemKeys.UIPageKeys.PC_SocialPage_0);
            if (page != null)
            {
                Social_Page0 spg0 = page as Social_Page0;
                spg0.ChatDispose(fd);
            }
        }

    }


    public void GetFriendlistData()
    {
        // The shared loading overlay is shown before the request and hidden in the callback.
        PageLoadingView pldv = ControllerManager.GetInstance().GetCommonPageLoadingView();
        pldv.SetLoading(true);

        HttpClient.GetInstance().Request(ConfigStrings.SOCIAL_GETFRIENDLIST, null, (Response res) =>
        {
            if (res != null)
            {
                JsonData js = res.DetailData;
                SSocialFriendlist fdlstRaw = new SSocialFriendlist();
                fdlstRaw.InitFromJson(js);

                OwnfdsCount = fdlstRaw.friendnum;

                // FriendDic is replaced before the count check, so it holds the parsed list even
                // when the counts disagree and no rows are built.
                FriendDic = fdlstRaw.FriendDic;

                // Rows are built only when friendnum is nonzero and equals the number of parsed
                // entries. For example, friendnum 3 with 3 entries builds rows; 3 with 2 entries,
                // or 0 with 2, logs a mismatch; 0 with 0 reaches the zero branch.
                if (OwnfdsCount != 0 && OwnfdsCount == fdlstRaw.FriendDic.Count)
                {

                    Debug.Log("/**********************The number of my friends is: " + OwnfdsCount + "****************************/");

                    FriendDic = fdlstRaw.FriendDic;

                    FdlistView.CreatFriendIteams(FriendDic, SocialView1.SearchType.unsearch);
                    FdlistView.RepositionAll();


                }

                else if (OwnfdsCount != fdlstRaw.FriendDic.Count)
                {
                    Debug.Log("the friendnum is: " + OwnfdsCount);
                    Debug.Log("the fdDic.Count is: " + fdlstRaw.FriendDic.Count);
                    Debug.Log("当前好友数不匹配！！！");
                }

                else if (OwnfdsCount == 0)
                {

                    Debug.Log("当前好友数为零");

                }

                // The overlay is hidden and search mode reset whichever branch ran, but only once
                // a non-null response arrives.
                pldv.SetActive(false);
                isSearch = false;
            }
        }
        );
    }


    private void GetAddFriendsliestData(string nickname)
    {
        PageLoadingView pldv1 = ControllerManager.GetInstance().GetCommonPageLoadingView();
        pldv1.SetLoading(true);
        WWWForm form = new WWWForm();
        // The nickname goes to the server as a form field, and an empty string is sent as it is.
        form.AddField("nickname", nickname);

        HttpClient.GetInstance().Request(ConfigStrings.SOCIAL_GETADDFRIENDLIST, form, (Response res) =>
        {
            if (res != null)
            {
                JsonData js = res.DetailData;
                SSocialGetAddFriendlist adfdRaw = new SSocialGetAddFriendlist();
                adfdRaw.InitFromJson(js);
                AddFriendDic = adfdRaw.AddFriendDic;
                AddfdCount = adfdRaw.AddFriendDic.Count;


                Debug.Log("获取添加好友列表里的个数: " + AddfdCount);

                // Search results are built in search mode, unlike the friend list, which uses
                // unsearch.
                FdlistView.CreatFriendIteams(adfdRaw.AddFriendDic, SocialView1.SearchType.search);

                FdlistView.RepositionAll();

                isSearch = true;

                pldv1.SetActive(false);
            }
        }
        );


    }


    public void PutApplyFriendData(int fuid, UILabel lb, Transform btn)
    {
        PageLoadingView pldv2 = ControllerManager.GetInstance().GetCommonPageLoadingView();
        pldv2.SetLoading(true);
        WWWForm form = new WWWForm();
        form.AddField("fuid", fuid);

        HttpClient.GetInstance().Request(ConfigStrings.SOCIAL_APPLYFRIEND, form, (Response res) =>
        {

            if (res != null)
            {
                JsonData js = res.DetailData;
                SSocialApplyAddFriend addfd = new SSocialApplyAddFriend();
                addfd.InitFromJson(js);

                int status = res.Status;
                // Success needs both no transport error and status 0; the row's label then changes
                // to the sent text, its add button is hidden and a confirmation box is shown.
                if (string.IsNullOrEmpty(res.wwwError) && status == 0)
                {
                    Debug.Log("the lb is: " + lb);
                    lb.text = ConfigStrings.SOCIAL_DOADD;
                    btn.gameObject.SetActive(false);
                    pldv2.SetActive(false);
                    string tips = "已发送申请成功，等待对方同意";
                    MessageBox.CreateMessageBox(MessageBox.Type.SINGLE_BUTTON, tips, new string[] { "OK" },
                        new MessageBox.ButtonOnclicked[] { (MessageBox box) => { box.Finish(); } }
                        );
                }
                // Both branches hide the overlay, so any non-null response ends the loading state
                // whatever wwwError holds.
                if (string.IsNullOrEmpty(res.wwwError))
                {
                    pldv2.SetActive(false);
                }
                else
                {
                    pldv2.SetActive(false);
                }

            }


        }
       );

    }

    public void PutFriendDeletData(int fuid, GameObject f)
    {
        PageLoadingView pldv3 = ControllerManager.GetInstance().GetCommonPageLoadingView();
        pldv3.SetLoading(true);

        WWWForm form = new WWWForm();
        form.AddField("fuid", fuid);

        HttpClient.GetInstance().Request(ConfigStrings.SOCIAL_DELETEFRIEND, form, (Response res) =>
        {
            if (res != null)
            {
                JsonData js = res.DetailData;
                SSocialFrienddelet delet = new SSocialFrienddelet();
                delet.InitFromJson(js);

                int status = res.Status;

                // On status 0 the row object is destroyed and its uid removed from
                // FdlistView.ownfduid.
                if (status == 0)
                {
                    string tips = "删除成功";
                    MessageBox.CreateMessageBox(MessageBox.Type.SINGLE_BUTTON, tips, new string[] { "OK" },
                         new MessageBox.ButtonOnclicked[] { (MessageBox box) => { box.Finish(); } }
                         );
                    GameObject.Destroy(f);
                    FdlistView.ownfduid.Remove(fuid);
                    pldv3.SetActive(false);
                }

                // Status 1 shows the server's own message; statuses other than 0 and 1 leave the
                // overlay shown.
                if (status == 1)
                {

                    pldv3.SetActive(false);
                    string wran = res.message;
                    MessageBox.CreateMessageBox(MessageBox.Type.SINGLE_BUTTON, wran, new string[] { "OK" },
                     new MessageBox.ButtonOnclicked[] { (MessageBox box) => { box.Finish(); } }
                    );
                }


            }

        }
    );

    }

    private void GetFriendApplysData()
    {

        // Unlike the other requests, this one shows no loading overlay; the response replaces
        // ApplyFriendDic and builds the request rows.
        HttpClient.GetInstance().Request(ConfigStrings.SOCIAL_GETFRIENDAPPLYLIST, null, (Response res) =>
        {
            if (res != null)
            {
                JsonData js = res.DetailData;
                SSocialFriendApplylist fdApplylist = new SSocialFriendApplylist();
                fdApplylist.InitFromJson(js);
                ApplyFriendDic = fdApplylist.ApplyFriendDic;
                ApplyfdCount = fdApplylist.ApplyFriendDic.Count;

                Debug.Log("好友申请列表里的玩家个数: " + ApplyfdCount);
                FdlistView.CreatApplyFdIteams(fdApplylist.ApplyFriendDic);
                FdlistView.RepositionAll();
            }
        }
        );
    }

    /// <summary>
    /// distype is sent to the server unchanged. Only "agree" and "reject" get a local reaction on
    /// status 0: the request row is removed and the view refreshed. Other values leave the overlay
    /// shown; a nonzero status hides it (HttpClient shows the server's message).
    /// </summary>
    public void DisposeFriendApply(string distype, int applyuid, GameObject f)
    {
        PageLoadingView pldv3 = ControllerManager.GetInstance().GetCommonPageLoadingView();
        pldv3.SetLoading(true);
        WWWForm form = new WWWForm();
        form.AddField("type", distype);
        form.AddField("applyuid", applyuid);

        HttpClient.GetInstance().Request(ConfigStrings.SOCIAL_DISPOSEFRIENDAPPLY, form, (Response res) =>
        {
            if (res != null)
            {
                JsonData js = res.DetailData;
                SSocialDisposeFriendApply disposeapply = new SSocialDisposeFriendApply();
                disposeapply.InitFromJson(js);

                int status = res.Status;

                if (status == 0)
                {
                    string tips = "agree";
                    string tips2 = "reject";

                    // The comparison is exact and case-sensitive, so "Agree" would get no local
                    // reaction.
                    if (distype == tips)
                    {
                        GameObject.Destroy(f);
                        FdlistView.DoRefreshView();
                        pldv3.SetActive(false);
                        string tips1 = "已同意添加";
                        MessageBox.CreateMessageBox(MessageBox.Type.SINGLE_BUTTON, tips1, new string[] { "OK" },
                         new MessageBox.ButtonOnclicked[] { (MessageBox box) => { box.Finish(); } }
                         );


                    }
                    else if (distype == tips2)
                    {
                        GameObject.Destroy(f);
                        FdlistView.DoRefreshView();
                        pldv3.SetActive(false);
                        string tips3 = "已拒绝";
                        MessageBox.CreateMessageBox(MessageBox.Type.SINGLE_BUTTON, tips3, new string[] { "OK" },
                          new MessageBox.ButtonOnclicked[] { (MessageBox box) => { box.Finish(); } }
                          );
                    }

                }
                else
                {
                    pldv3.SetActive(false);
                }



            }

        }


    );



    }





}
