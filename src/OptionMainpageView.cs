/*
 * Runs the player options page. Init caches its labels, slider, sprites and head-list parts by
 * deep child search and wires the buttons, and the two Update methods then fill the page from the
 * user data and the platform balance. Buttons under "Buttons", plus Button704, pass their own
 * GameObject to the core menu controller's ButtonDispose. Close, add-money and avatar selection
 * call the controller directly. The avatar list is rebuilt each time it opens, from the
 * controller's asynchronous getAvatarList callback. Init must run first, since every other method
 * uses the cached fields.
 */
using UnityEngine;

public class OptionMainpageView : SUIView {

	private UILabel nickname;
	private UILabel levellabel;
    private UILabel coinLabel;
    private UILabel moneyLabel;
    private UISprite vipSprite;
    private UISlider levelSliderBar;

    /// <summary>
    /// These hold the values from the last UpdateOptionMain; currentExp is the experience gained
    /// within the current level, not the total.
    /// </summary>
    private int currentLevel;
    private int currentExp;
    private int maxExp;

    private UISlider levelSlider;
    private UISprite head_back;
    private UISprite Sprite_ChangeName;
    private UIButton btn_close;
    private GameObject headIconList;
    private GameObject HeadIcon_render;
    private GameObject Sprite_scrollBar;
    private UIScrollView ScrollView_headlist;
    private UILabel Label_currentExp;
    /// <summary>
    /// The list entry whose avatar id equals this value shows the selected marker.
    /// </summary>
    private int _currentHeadId;
    private UIButton btn_addMoney;

    /// <summary>
    /// Exposes the "Button5" transform found during InitButton.
    /// </summary>
    public Transform ToggleBM1 { get; set; }

    /// <summary>
    /// hideHeadList needs Sprite_ChangeName, headIconList and Sprite_scrollBar, so it must stay
    /// after the searches that fill them.
    /// </summary>
    public override void Init()
    {
        InitButton();
        InitLabel();
        InitSlider();
        InitHeadSprite();
        // headIconList and ScrollView_headlist are the same object: one is kept as a GameObject
        // for SetActive, the other as a UIScrollView for drag scrolling.
        Sprite_ChangeName = UTTools.DeepChildSearch(transform, "Sprite_ChangeName").GetComponent<UISprite>();
        headIconList = UTTools.DeepChildSearch(transform, "ScrollView_headlist").gameObject;
        HeadIcon_render = UTTools.DeepChildSearch(transform, "HeadIcon_render").gameObject;
        Sprite_scrollBar = UTTools.DeepChildSearch(transform, "Sprite_scrollBar").gameObject;
        ScrollView_headlist = UTTools.DeepChildSearch(transform, "ScrollView_headlist").GetComponent<UIScrollView>();
        Label_currentExp = UTTools.DeepChildSearch(transform, "Label_currentExp").GetComponent<UILabel>();
        hideHeadList();
    }

    public void SetNickName(string newname)
    {
        nickname.text = newname;
    }

    public void SetLevel(string newlevel)
    {
        levellabel.text = newlevel;
    }

	private void InitButton()
	{
		Transform btnParent = UTTools.DeepChildSearch (this.transform, "Buttons");
        // btnObj is a new local on each pass, so each handler captures its own button and passes
        // it to ButtonDispose.
        foreach (Transform child in btnParent)
		{
            GameObject btnObj = child.gameObject;
            UIButton button = btnObj.GetComponent<UIButton>();
            if( button!=null ){
                EventDelegate.Add( button.onClick , ()=>{ControllerManager.GetInstance().GetCoreMenuController().ButtonDispose(btnObj); });
                // Button705 and Button706 start with their toggle matching the music and effect
                // settings. TweenPosition.Play(false) runs the knob tween in reverse, so the knob
                // sits at the tween's start when the sound is on and at its end when it is off.
                if (button.name == "Button705") {
                    UIToggle toggle = button.GetComponent<UIToggle>();
                    toggle.value = SoundManager.Instance.isMusicOn();
                    TweenPosition toggleTween = button.transform.Find("Sprite").GetComponent<TweenPosition>();
                    toggleTween.Play(!SoundManager.Instance.isMusicOn());

                }
                else if (button.name == "Button706") {
                    UIToggle toggle = button.GetComponent<UIToggle>();
                    toggle.value = SoundManager.Instance.isEffectOn();
                    TweenPosition toggleTween = button.transform.Find("Sprite").GetComponent<TweenPosition>();
                    toggleTween.Play(!SoundManager.Instance.isEffectOn());
                }
            }
		}
        ToggleBM1 = UTTools.DeepChildSearch( this.transform , "Button5" );
        // Button704 is found anywhere below the view, so it gets a handler even when it is not a
        // direct child of "Buttons".
        Transform btnReLogin = UTTools.DeepChildSearch(this.transform, "Button704");

        if (btnReLogin != null) {
            Debug.Log(btnReLogin.name);
            GameObject btnfReObj = btnReLogin.gameObject;
            UIButton button = btnfReObj.GetComponent<UIButton>();
            if( button!=null ){

                EventDelegate.Add(button.onClick, () => { ControllerManager.GetInstance().GetCoreMenuController().ButtonDispose(btnfReObj); });
            }
        }
        btn_close = UTTools.DeepChildSearch(this.transform, "btn_close").GetComponent<UIButton>();
        // Clearing before adding means a second Init replaces the close handler instead of
        // stacking another one.
        btn_close.onClick.Clear();
        btn_close.onClick.Add(new EventDelegate(() => {
            ControllerManager.GetInstance().GetCoreMenuController().closeOptions();
        }));
        btn_addMoney = UTTools.DeepChildSearch(this.transform, "btn_addMoney").GetComponent<UIButton>();
        btn_addMoney.onClick.Clear();
        btn_addMoney.onClick.Add(new EventDelegate(() => {
            // Calls Pay with the zone stored in the interface's info.selectZoneId and the fixed
            // amount 100.
            TencentPlatformInterface.Instance.Pay(TencentPlatformInterface.Instance.info.selectZoneId,100);
        }));
    }

    /// <summary>
    /// Works as a toggle: if the list is open it closes and returns. Otherwise old entries are
    /// unparented before Destroy, because Destroy takes effect at the end of the frame and
    /// childCount would never drop, so the while loop would not end.
    /// </summary>
    private void showHeadList() {
        if (headIconList.activeSelf)
        {
            hideHeadList();
            return;
        }
        Sprite_ChangeName.gameObject.SetActive(true);
        headIconList.SetActive(true);
        Sprite_scrollBar.SetActive(true);
        UIGrid grid = UTTools.DeepChildSearch(headIconList.transform, "Grid_HeadIconList").GetComponent<UIGrid>();
        while (grid.transform.childCount > 0)
        {
            GameObject oneChild = grid.transform.GetChild(0).gameObject;
            oneChild.transform.parent = null;
            Destroy(oneChild);
        }
        // Entries are built only inside the callback, so the grid stays empty until the controller
        // answers.
        ControllerManager.GetInstance().GetCoreMenuController().getAvatarList(delegate(System.Collections.Generic.List<int> avtars) {
            foreach (int id in avtars) {
                GameObject headRender = Instantiate(HeadIcon_render) as GameObject;
                headRender.SetActive(true);
                headRender.transform.parent = grid.transform;
                headRender.transform.localPosition = Vector3.zero;
                headRender.transform.localScale = Vector3.one;
                UISprite sp = headRender.GetComponent<UISprite>();
                int outDepth = 0;
                // The selected marker's depth is raised by the outDepth that createIcon returns,
                // so it stays placed relative to the icon's depths.
                GameObject headIcon = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, sp.depth, out outDepth, sp.transform);
                headIcon.GetComponent<ItemIconViewLogic>().installHeadIcon(id, -1);
                // UIDragScrollView lets a drag that starts on the icon scroll the head list, and
                // the added UIButton turns a tap into a selection.
                UIDragScrollView uidsw = headIcon.AddComponent<UIDragScrollView>();
                uidsw.scrollView = ScrollView_headlist;
                UIButton uibutton = headIcon.AddComponent<UIButton>();
                uibutton.onClick.Clear();
                int headIconId = id;
                GameObject selectObj = headRender.transform.Find("Sprite_selected").gameObject;
                selectObj.SetActive(id == _currentHeadId);
                selectObj.GetComponent<UISprite>().depth += outDepth;
                uibutton.onClick.Add(new EventDelegate(delegate() { changeHeadIcon(headIconId); }));
            }
            grid.Reposition();
            return ;
        });
        
    }

    /// <summary>
    /// The head image is refreshed and the list hidden only when the controller calls back after
    /// ChangeAvatar; until then the list stays open.
    /// </summary>
    private void changeHeadIcon( int id ){
        ControllerManager.GetInstance().GetCoreMenuController().ChangeAvatar(id, new CallBack(() => {
            SetHeadSprite(id);
            hideHeadList();
        }));
        return;
    }

    private void hideHeadList() {
        Sprite_ChangeName.gameObject.SetActive(false);
        headIconList.SetActive(false);
        Sprite_scrollBar.SetActive(false);
    }

    private void InitLabel()
	{
		nickname=UTTools.DeepChildSearch(this.transform,"nameLabel").gameObject.GetComponent <UILabel>() ;
        Debug.Log(nickname.text);
		levellabel=UTTools.DeepChildSearch(this.transform,"LabelLV").gameObject.GetComponent <UILabel>() ;
        coinLabel = UTTools.DeepChildSearch(this.transform, "Label_coin").GetComponent<UILabel>();
        moneyLabel = UTTools.DeepChildSearch(this.transform, "Label_money").GetComponent<UILabel>();
		
	}

    private void InitSlider()
    {
        levelSlider = UTTools.DeepChildSearch(this.transform, "LevelBackground").gameObject.GetComponent<UISlider>();
    }

    private void InitHeadSprite()
    {
        vipSprite = UTTools.DeepChildSearch(this.transform, "Vip").GetComponent<UISprite>();
        head_back = UTTools.DeepChildSearch(this.transform, "HeadIcon").GetComponent<UISprite>();
    }

    public void UpdateOptionMain(SUserData data)
    {
        // A null argument returns with nothing changed.
        if (data == null) { return; }
        currentLevel = data.Level;
        // maxExp is the experience this level needs, and currentExp is the total minus the
        // cumulative amount reached at this level. For example, Exp 1500, a cumulative 1200 and a
        // level need of 500 give "300/500" and a slider value of 0.6.
        maxExp = LevelConfigData.GetLevelExp(data.Level);

        nickname.text = PlayerController.GetInstance().GetSplayer().GetUserNickName();
        levellabel.text = PlayerController.GetInstance().GetSplayer().GetUserLevel().ToString();

        currentExp = (data.Exp - LevelConfigData.GetLevelSinceLV1(data.Level));
        // With maxExp at 0 or below the slider keeps its previous value, which also avoids
        // dividing by zero.
        if (maxExp > 0)
        {
            levelSlider.value = (currentExp * 1f / maxExp);
        }
        // The VIP sprite name is built from the level, e.g. viplevel 3 gives "vip-3".
        vipSprite.spriteName = "vip-" + data.viplevel;
        Label_currentExp.text = currentExp.ToString() + "/" + maxExp.ToString();
        coinLabel.text = UTTools.NumberToKString(data.Coins);
        // The nickname label ends up showing the name followed by the user id in parentheses, e.g.
        // "Ann(10234)", in place of the text set above.
        nickname.text = data.NickName + "(" + data.UserID.ToString() + ")";

        SetHeadSprite(data.AvatarID);
        hideHeadList();
    }

    public void UpdateOptionMainByTencent(TecentPlayerInfo data)
    {
        if (data == null) { return; }

        // Only the money label comes from this data, with the balance shortened by
        // NumberToKString.
        moneyLabel.text = UTTools.NumberToKString(data.balance);
    }

    /// <summary>
    /// The head image is taken from the current player's Picture100 and Picture40 fields through
    /// DefaultDataManager, not from avatarID.
    /// </summary>
    public void SetHeadSprite(int avatarID)
    {
        setTencentHead(PlayerController.GetInstance().GetSplayer().GetUserData());
    }

    private void setTencentHead(SUserData user) {
        UITexture tempTexture = UTTools.DeepChildSearch(this.transform, "HeadIcon").GetComponent<UITexture>();
        DefaultDataManager.Instance.UpdateTencentHeadTex(user.Picture100,tempTexture,user.Picture40);
    }

    /// <summary>
    /// Sets the first "redPoint" found anywhere under the view, and only when a "Button703" exists;
    /// the search is not limited to that button.
    /// </summary>
    public void changeMailRedPointStatue(bool isShow) {
        Transform btn = UTTools.DeepChildSearch(transform, "Button" + 703);
        if (btn != null) {
            Transform tmailGroup = UTTools.DeepChildSearch(transform, "redPoint");
            if (tmailGroup != null)
            {
                tmailGroup.gameObject.SetActive(isShow);
                
            }
        }
    }
}
