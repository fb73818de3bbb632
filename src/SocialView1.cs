/*
 * Friends panel view. Init finds the friend table, the news grid, the scroll views and the search
 * widgets, and wires Button609 and Button602 to controller 6, page 48. Rows are made by cloning
 * the Iteam template under FriendTable or NewsGride and set up through Friendtemplate. The uids
 * recorded in ownfduid by a plain listing let a later search mark each result as a friend or a
 * stranger. ClearSearch destroys the tracked rows, and DoRefreshView clears and asks Social_Page1
 * to reload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SocialView1 : SUIView
{



    /// <summary>
    /// Filled only while classifying search results; ClearSearch empties Stranger but leaves
    /// Friends as it is.
    /// </summary>
    List<Person> Friends = new List<Person>();
    List<Person> Stranger = new List<Person>();

    /// <summary>
    /// Uids added by each unsearch listing. ClearSearch does not empty it, so repeated listings
    /// append the same uids again; Contains checks are unaffected.
    /// </summary>
    public List<int> ownfduid = new List<int>();
    /// <summary>
    /// Each object here is destroyed, and the list emptied, by ClearSearch together with People.
    /// </summary>
    public List<GameObject> searchfd = new List<GameObject>();

    /// <summary>
    /// Every row created by CreatFriendIteams, in both modes, so ClearSearch can destroy them;
    /// applicant rows in NewsGride are not tracked here.
    /// </summary>
    List<GameObject> People = new List<GameObject>();
    private Dictionary<int, Person> fdDic = new Dictionary<int, Person>();

    //FriendTable
    public Transform FriendTable { get; set; }
    //ArmyTable
    public Transform ArmydTable { get; set; }
    //NewsGride
    public Transform NewsGride { get; set; }
    //Iteam
    public Transform Iteam { get; set; }
    //SubPanelF
    public UIScrollView SubPanelF { get; set; }
    //SubPanelN
    public UIScrollView SubPanelN { get; set; }
    //SearchInput
    public UIInput SearchInput { get; set; }
    //SpriteSearch
    public UISprite SpriteSearch { get; set; }
    //Scroll_Bar
    public GameObject Scroll_Bar { get; set; }

    #region  -------->>UI界面初始化

    /// <summary>
    /// Iteam and SubPanelF are assigned here after the Init* calls. The row-creating methods clone
    /// Iteam and hook rows to SubPanelF, so they need Init to have run.
    /// </summary>
    public override void Init()
    {
        InitButtons();
        InitInput();
        InitTable();
        InitSprite();
        Iteam = UTTools.DeepChildSearch(transform, "FriendScrollViewtp");
        SubPanelF = ((Transform)UTTools.DeepChildSearch(transform, "SubPanelF")).GetComponent<UIScrollView>();
        SubPanelN = ((Transform)UTTools.DeepChildSearch(transform, "SubPanelN")).GetComponent<UIScrollView>();
    }
    //初始化表格
    void InitTable()
    {
        FriendTable = UTTools.DeepChildSearch(transform, "FriendTable");
        ArmydTable = UTTools.DeepChildSearch(transform, "ArmyTable");
        NewsGride = UTTools.DeepChildSearch(transform, "NewsGride");
    }
    //初始化Sprite
    void InitSprite()
    {
        SpriteSearch = UTTools.DeepChildSearch(transform, "SpriteSearch").gameObject.GetComponent<UISprite>();
        Scroll_Bar = UTTools.DeepChildSearch(transform, "Scroll Bar").gameObject;
    }
    void InitInput()
    {
        Transform SO = UTTools.DeepChildSearch(transform, "SearchInput");
        Debug.Log("the input is: " + SO.name);
        SearchInput = SO.gameObject.GetComponent<UIInput>();
    }
    void InitButtons()
    {
        Transform btn = UTTools.DeepChildSearch(transform, "Button609");
        if (btn != null)
        {
            GameObject btnObj = btn.gameObject;
            UIButton uibtn = btnObj.GetComponent<UIButton>();
            if (uibtn != null)
            {
                EventDelegate.Add(uibtn.onClick, () =>
                {
                    SUIController sc = ControllerManager.GetInstance().GetStateUIController(6);
                    if (sc != null)
                    {
                        SPageController pc = sc.GetPageController(48);
                        if (pc != null)
                        {
                            pc.OnBtnClick(btnObj.name);
                        }
                    }
                });
            }
        }
        Transform btnSearch = UTTools.DeepChildSearch(transform, "Button602");
        if (btnSearch != null)
        {
            GameObject btnObj = btnSearch.gameObject;
            UIButton uibtn = btnObj.GetComponent<UIButton>();
            if (uibtn != null)
            {
                EventDelegate.Add(uibtn.onClick, () =>
                {
                    SUIController sc = ControllerManager.GetInstance().GetStateUIController(6);
                    if (sc != null)
                    {
                        SPageController pc = sc.GetPageController(48);
                        if (pc != null)
                        {
                            pc.OnBtnClick(btnObj.name);
                        }
                    }
                });
            }
        }
    }
    #endregion
    /// <summary>
    /// Friendtemplate.Init runs before FriendTypeInit, so the row is set up before it receives its
    /// type and person.
    /// </summary>
    void CreatPerson(GameObject tp, FriendlistType type, Person fd)
    {
        Friendtemplate ft = tp.GetComponent<Friendtemplate>();
        ft.Init();
        ft.FriendTypeInit(type, fd);
    }
    /// <summary>
    /// The clone is activated explicitly, since it copies the template's active state. Its
    /// "background" child gets SubPanelF as its drag target, the same scroll view that friend rows
    /// use.
    /// </summary>
    GameObject IteamInNewsGride(GameObject tt)
    {
        GameObject co = ResourceSystem.CopyGameObjToParent(tt, NewsGride);
        co.SetActive(true);
        UIDragScrollView dsv = UTTools.DeepChildSearch(co.transform, "background").gameObject.GetComponent<UIDragScrollView>();
        dsv.scrollView = SubPanelF;
        return co;
    }
    //创建藏身于新闻网格的好友邀请（多）
    public void CreatApplyFdIteams(Dictionary<int, Person> ApFd)
    {
        GameObject tp = Iteam.gameObject;
        foreach (int apuid in ApFd.Keys)
        {
            GameObject co = IteamInNewsGride(tp);
            CreatPerson(co, FriendlistType.ApplyFd, ApFd[apuid]);
        }
    }
    GameObject IteamInFriendTable(GameObject tt)
    {
        GameObject co = ResourceSystem.CopyGameObjToParent(tt, FriendTable);
        co.SetActive(true);
        UIDragScrollView dsv = UTTools.DeepChildSearch(co.transform, "background").gameObject.GetComponent<UIDragScrollView>();
        dsv.scrollView = SubPanelF;
        return co;
    }

    //创建藏身于好友表中的好友和陌生人（多）
    public void CreatFriendIteams(Dictionary<int, Person> Fd, SearchType shtype)
    {
        GameObject tp = Iteam.gameObject;
        switch (shtype)
        {
            case SearchType.unsearch:
                foreach (int uid in Fd.Keys)
                {
                    GameObject co = IteamInFriendTable(tp);
                    CreatPerson(co, FriendlistType.Friend, Fd[uid]);
                    People.Add(co);
                    ownfduid.Add(Fd[uid].Uid);
                }
                SpriteSearch.spriteName = ConfigStrings.SPRITENAME_SOCIAL_SEARCH;
                break;
            case SearchType.search:
                Debug.Log("好友uid的个数：" + ownfduid.Count);
                Debug.Log("搜索到昵称的个数" + Fd.Count);
                foreach (int uid in Fd.Keys)
                {
                    GameObject co = IteamInFriendTable(tp);
                    if (ownfduid.Contains(Fd[uid].Uid))
                    {
                        Friends.Add(Fd[uid]);
                        CreatPerson(co, FriendlistType.Friend, Fd[uid]);
                    }
                    else
                    {
                        Stranger.Add(Fd[uid]);
                        CreatPerson(co, FriendlistType.Stranger, Fd[uid]);
                    }
                    People.Add(co);
                }
                SpriteSearch.spriteName = ConfigStrings.SPRITENAME_SOCIAL_CANCEL;
                Scroll_Bar.SetActive(true);
                break;
        }
    }

    //重新排列表格和网格
    public void RepositionAll()
    {
        UITable uit = FriendTable.gameObject.GetComponent<UITable>();
        UIGrid uig = NewsGride.gameObject.GetComponent<UIGrid>();
        if (uit != null)
        {
            uit.Reposition();
        }
        if (uig != null)
        {
            uig.Reposition();
        }
    }
    public void DeletFriend()
    {

    }
    public enum Fdtype
    {
        friend,
        stranger,
        applyfd
    }
    public enum SearchType
    {
        search,
        unsearch
    }
    /// <summary>
    /// Destroys every tracked friend, stranger and searchfd row, plain-listed friends included, and
    /// hides the scroll bar. Unity's Destroy takes effect only at the end of the frame, so the
    /// objects still exist until then.
    /// </summary>
    public void ClearSearch()
    {
        Debug.Log("the peopleCount is :" + People.Count);
        if (People.Count != 0)
        {
            for (int i = 0; i < People.Count; i++)
            {
                GameObject t = People[i];
                Destroy(t);
            }
            People.Clear();
        }
        if (Stranger.Count != 0)
        {
            Stranger.Clear();
        }
        Debug.Log("the searchfdCount is: " + searchfd.Count);
        if (searchfd.Count != 0)
        {
            for (int i = 0; i < searchfd.Count; i++)
            {
                GameObject t = searchfd[i];
                Destroy(t);
            }
            searchfd.Clear();
        }
        Scroll_Bar.SetActive(false);
    }
    /// <summary>
    /// Removes the current rows, then asks Social_Page1 on page 48 to fetch the friend list again.
    /// Each call adds one more RepositionAll handler to FrienddTab's onChange, so handlers
    /// accumulate over repeated refreshes.
    /// </summary>
    public void DoRefreshView()
    {
        ClearSearch();
        SUIController sc = ControllerManager.GetInstance().GetStateUIController(6);
        Social_Page1 sp1 = sc.GetPageController(48) as Social_Page1;
        sp1.GetFriendlistData();
        UIToggle t = UTTools.DeepChildSearch(transform, "FrienddTab").gameObject.GetComponent<UIToggle>();
        UIToggledObjects tg = UTTools.DeepChildSearch(transform, "FrienddTab").gameObject.GetComponent<UIToggledObjects>();
        EventDelegate.Add(t.onChange, () =>
        {
            RepositionAll();
        });
    }
}
