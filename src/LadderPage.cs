/*
 * Ladder ranking page: loads LadderData before entering, builds the LadderPanel under the
 * Athletics top anchor, and turns button clicks into a small state machine over main, top, mine,
 * rewards and exit. Each click first updates state, then the matching LadderData request runs, and
 * the view switches to that state in its completion callback. Challenging an opponent posts to the
 * ladder battle endpoint, shows a matchup panel and starts the battle when its tween finishes.
 * Returning from battle refreshes the competitor list and shows the hidden anchor again. Enter and
 * exit animations reuse the view's single EnterAndExitAnim tween.
 */
using UnityEngine;
using System.Collections.Generic;

public class LadderPage : SPageController {
    private GameObject currentPage;
    private Transform parent;
    private Transform anchor;

    public enum State
    {
        main,
        top,
        mine,
        rewards,
        exit
    }
    /// <summary>
    /// Current ladder view; reset to main on each Enter and advanced by SetBtnsFunc.
    /// </summary>
    public State state;

    public LadderView ladderView;

    public LadderData ladderData;

    public CallBack OnWinBuyClick;
    public CallBack OnClearCD;
    public CallBack OnBuyTime;

    private static Dictionary<string, int> tr = new Dictionary<string, int>();

    public LadderPage(int id) : base(id) {

    }
    /// <summary>
    /// Relies on ladderData created in DoLoading. The panel is attached under
    /// Athletics_Views/Anchor_Top, found by a deep search below the camera's Anchor, and shifted 16
    /// units up. If that parent is missing, only an error is logged and ladderView stays unset.
    /// </summary>
    public override void Enter(SUIController type) {
        base.Enter(type);
        state = State.main;
        anchor = UTTools.DeepChildSearch(Camera.main.transform, "Anchor");
        parent = UTTools.DeepChildSearch(anchor, "Athletics_Views/Anchor_Top");
        if (parent != null) {
            currentPage = ResourceSystem.AddLoadLocalToParent("Ladder/LadderPanel", typeof(GameObject), parent);
            currentPage.transform.localPosition = new Vector3(0, 16, 0);
            ladderView = currentPage.GetComponent<LadderView>();

            ladderView.Init();
            
            ladderView.Init(ladderData);
        }
        else {
            Debug.LogError("Can't find Anchor!");
        }
    }

    /// <summary>
    /// Does not call base.Exit; it only tells the view to exit.
    /// </summary>
    public override void Exit(SUIController type) {
        ladderView.Exit(); 
    }

    /// <summary>
    /// The button's GameObject name is the key that SetBtnsFunc switches on, so renaming a button
    /// in the prefab detaches it from its behaviour without any error.
    /// </summary>
    public void AddFunc(Transform trans) {
        UIButton btn = trans.GetComponent<UIButton>();
        if (btn == null)
        {
            Debug.LogError("trans did't have UIButton component..");
            return;
        }
        
        btn.onClick.Add(new EventDelegate(delegate()
        {
            SetBtnsFunc(trans.name);
        }));
    }

    /// <summary>
    /// Runs in two passes. The first switch maps the button to a state: RankBtn and MyPosBtn both
    /// lead to mine, and ReturnBtn steps from any sub view back to main, or from main to exit. The
    /// purchase buttons run their LadderData call and close the buy panel. The second switch then
    /// acts on the resulting state, so even the Win buttons, which leave state unchanged, trigger a
    /// refresh of the current view.
    /// </summary>
    void SetBtnsFunc(string btnName)
    { 
        switch (btnName)
        {
            case "RankBtn":
                state = State.mine;
                break;
            case "RewardsBtn":
                state = State.rewards;
                break;
            case "MyPosBtn":
                state = State.mine;
                break;
            case "TopBtn":
                state = State.top;
                break;
            

            case "ReturnBtn":
                switch (state)
                {
                    case State.mine:
                        state = State.main;
                        break;
                    case State.top:
                        state = State.main;
                        break;
                    case State.rewards:
                        state = State.main;
                        break;
                    case State.main:
                        state = State.exit;
                        break;
                    default:
                        break;
                }
                break;

            case "WinBuyBtn":
                ladderData.BuyCount(new EventDelegate(delegate(){
                    ladderView.buyPanel.gameObject.SetActive(false);
                    ladderView.TurnViewIntoStateNew(State.main);
                }));
                break;
            case "WinClearBtn":
                ladderData.ClearCD(new EventDelegate(delegate(){
                    ladderView.buyPanel.gameObject.SetActive(false);
                    ladderView.TurnViewIntoStateNew(State.main);
                }));
                break;

            case "WinCloseBtn":
                ladderView.buyPanel.gameObject.SetActive(false);
                break;
        }

        switch (state)
        {
            case State.main:
                // The view changes only after the request's callback, so the screen keeps showing
                // the old state until the data arrives.
                ladderData.GetCompetitorList(new EventDelegate(delegate()
                {
                    ladderView.TurnViewIntoStateNew(state);
                }));
                break;
            case State.mine:
                // Both rank lists are requested with a size of 50.
                ladderData.GetMyRankList(50, new EventDelegate(delegate()
                {
                    ladderView.TurnViewIntoStateNew(state);
                }));
                break;
            case State.top:
                ladderData.GetTopRankList(50, new EventDelegate(delegate()
                {
                    ladderView.TurnViewIntoStateNew(state);
                }));
                break;
            // Rewards needs no request, so the view switches at once.
            case State.rewards:
                ladderView.TurnViewIntoStateNew(state);
                break;
            case State.exit:
                ladderView.TurnViewIntoStateNew(state);
                
                // Pops the pending UI command that opened the ladder and returns to the page given
                // by its command page ID; without one it falls back to view controller 1.
                SUICommand tempCommand = ControllerManager.GetInstance().PopUICommand();
                if (tempCommand != null)
                {
                    ControllerManager.GetInstance().ChangeToPageController(tempCommand.GetCommandPageID());
                }
                else
                {
                    ControllerManager.GetInstance().ChangeToViewController(1);
                }
                break;
        }
    }

    //重载退出时的动画函数
    public override void DoExitAnimation(SUIController type, CallBack callback)
    {
        // onFinished is cleared first so callbacks left over from earlier plays do not fire again
        // on this one.
        ladderView.EnterAndExitAnim.onFinished.Clear();
        ladderView.EnterAndExitAnim.onFinished.Add(new EventDelegate(delegate()
        {
            callback();
        }));
        ladderView.EnterAndExitAnim.PlayReverse(true);
    }

    /// <summary>
    /// 重载入场动画函数
    /// </summary>
    /// <param name="type"></param>
    /// <param name="callback"></param>
    public override void DoEnterAnimation(SUIController type, CallBack callback)
    {
        ladderView.EnterAndExitAnim.onFinished.Clear();
        // Rewinds the tween before PlayForward, so a tween left at its end by an earlier play
        // still runs from the start.
        ladderView.EnterAndExitAnim.ResetToBeginning();
        ladderView.EnterAndExitAnim.onFinished.Add(new EventDelegate(delegate()
        {
            callback();
        }));
        ladderView.EnterAndExitAnim.PlayForward();
    } 


    /// <summary>
    /// 从外界进入时获取数据
    /// </summary>
    /// <param name="type"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    public override bool DoLoading(SUIController type, CallBack callback)
    {
        // A fresh LadderData is created on every load, so nothing cached from a previous visit is
        // reused; callback runs once the competitor list arrives.
        ladderData = new LadderData();
        ladderData.Init();
        ladderData.GetCompetitorList(new EventDelegate(delegate()
        {
            callback();
        }));
        return true;
    }

    // 玩家向天梯挑战的后端接口
    public void GetLadderAthelete(PeerView peerview, CallBackWithObj callback = null)
    {
        WWWForm postArgsDic = new WWWForm();
        postArgsDic.AddField("module", "tournament");
        // The opponent is identified by their rank, not by a user ID.
        postArgsDic.AddField("competitorRank", peerview.rank);

        // 发送请求
        ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().StartUILoading();
        HttpClient.GetInstance().Request(ConfigStrings.LADDER_BATTLE, postArgsDic,
            delegate(Response res)
            {
                // The loading view is closed as soon as any response arrives, before the status is
                // checked.
                ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().EndUILoding();
                int status = res.Status;

                // Success needs both detail data and Status 0; any other result reloads the
                // competitor list with no completion callback. The optional callback gets the raw
                // integer status in both cases.
                if (res.DetailData != null && status == 0)
                {
                    GetmachAnimation(res.DetailData, peerview);
                }
                else
                {
                    ladderData.GetCompetitorList(null);
                }

                if (callback != null)
                {
                    callback(status);
                }
            }, false);
    }

    /// <summary>
    /// Builds the matchup panel 180 units below the page, filled with both players' names and
    /// levels, then waits for its scale tween before starting the battle.
    /// </summary>
    private void GetmachAnimation(LitJson.JsonData playerFight, PeerView peerView)
    {        
        // 加成战斗信息显示框
        GameObject panelav4 = ResourceSystem.AddLoadLocalToParent("Ladder/AVP04", typeof(GameObject), currentPage.transform);
        panelav4.transform.localPosition = new Vector3(0, -180, 0);
        panelav4.transform.Find("Button306/Texture1/athleth1/Label01").GetComponent<UILabel>().text = PlayerController.GetInstance().GetSplayer().GetUserNickName();
        panelav4.transform.Find("Button306/Texture1/athleth1/Label02").GetComponent<UILabel>().text = PlayerController.GetInstance().GetSplayer().GetUserLevel().ToString();
        panelav4.transform.Find("Button306/Texture2/athleth2/Label01").GetComponent<UILabel>().text = peerView.name;
        panelav4.transform.Find("Button306/Texture2/athleth2/Label02").GetComponent<UILabel>().text = peerView.level.ToString();

        //艰难地设置头像
        string pic40 = PlayerController.GetInstance().GetSplayer().GetUserData().Picture40;
        string bigpic = PlayerController.GetInstance().GetSplayer().GetUserData().Picture100;
        // The player's avatar falls back to a size104 icon built from the avatar ID when the
        // 40-pixel picture URL is empty; otherwise the head texture is loaded from the 100- and
        // 40-pixel URLs.
        if (pic40 == string.Empty)
        {
            GameObject cardHeadObj = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 10, null);
            cardHeadObj.GetComponent<ItemIconViewLogic>().installHeadIcon(PlayerController.GetInstance().GetSplayer().GetUserData().AvatarID, -1);
            cardHeadObj.transform.parent = panelav4.transform.Find("Button306/Texture1/athleth1/Sprite");
            cardHeadObj.transform.localPosition = Vector3.zero;
            cardHeadObj.transform.localScale = Vector3.one;
        }
        else {
            UITexture headTexture1 = panelav4.transform.Find("Button306/Texture1/athleth1/Sprite/Texture").GetComponent<UITexture>();
            DefaultDataManager.Instance.UpdateTencentHeadTex(bigpic, headTexture1, pic40);
        }

        // The opponent's fallback is decided by the 100-pixel URL instead.
        if (peerView.picture100 == string.Empty)
        {
            GameObject cardHeadObj = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 10, null);
            cardHeadObj.GetComponent<ItemIconViewLogic>().installHeadIcon(peerView.avatarID, -1);
            cardHeadObj.transform.parent = panelav4.transform.Find("Button306/Texture2/athleth2/Sprite");
            cardHeadObj.transform.localPosition = Vector3.zero;
            cardHeadObj.transform.localScale = Vector3.one;
        }
        else
        {
            UITexture headTexture2 = panelav4.transform.Find("Button306/Texture2/athleth2/Sprite/Texture").GetComponent<UITexture>();
            DefaultDataManager.Instance.UpdateTencentHeadTex(peerView.picture100, headTexture2, peerView.picture40);
        }

        // When the scale tween finishes, the whole camera anchor is hidden, the panel is destroyed
        // and the battle starts with OnExitBattle as its exit handler.
        panelav4.transform.Find("Button306/Sprite").GetComponent<TweenScale>().onFinished.Add(new EventDelegate(() =>
        {
            anchor.gameObject.SetActive(false);
            UnityEngine.Object.Destroy(panelav4);
            Singleton<SNormalBattleController>.GetInstance().StartBattle(playerFight, OnExitBattle, "arena", "1", true);
        }));

        // Battle music starts right away, before the tween ends and the battle begins.
        SoundManager.Instance.playMusic("Audio/new Music/Battle 05-06", 0.6f);
    }

    private void OnExitBattle(object obj)
    {
        SoundManager.Instance.playMusic("Audio/new Music/Main 05-06", 0.6f);
        // The anchor is shown again only after the refreshed competitor list arrives, and the view
        // then returns to main.
        ladderData.GetCompetitorList(new EventDelegate(() =>
        {
            anchor.gameObject.SetActive(true);
            ladderView.TurnViewIntoStateNew(State.main);
        }));
    }
}
