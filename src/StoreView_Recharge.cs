/*
 * Builds the recharge store screen. Init resolves the StorePage_Recharge controller and looks up
 * transforms by path, then InitView fills the VIP progress, the level digits, the purchase list,
 * the VIP benefit table and the gift bag, and finally the buttons are wired to forward command
 * names to the page. The purchase list and the benefit table are both built by cloning a template
 * child once per data entry and hiding the template afterwards. VIPTabelRefresh later resizes the
 * table rows to fit their text and resets the scroll position twice, the second time 0.1 s later.
 * Init must run before anything else, because every other method uses the fields it sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class StoreView_Recharge : SUIView
{
    StorePage_Recharge storePage_Recharge;

    Transform checkBtn;
    Transform checkRtnBtn;
    Transform returnBtn;

    Transform buyScrollView;
    Transform buyGrid;
    Transform buyItem;
    UIProgressBar progressBar;

    Transform vipGrid;
    Transform vipNum1;
    Transform vipNum2;

    Transform checkScrollView;
    Transform checkTabel;

    Transform charactorGrid;

    public Transform VIPCheckPage;

    public TweenPosition rechargeAnim;

    public void Init()
    {
        // Taken from the current page controller, whose saveinfo, rewardData and VIP queries feed
        // InitView.
        storePage_Recharge = ControllerManager.GetInstance().GetCurrentPageController() as StorePage_Recharge;
        checkBtn = UTTools.DeepChildSearch(transform, "VIPBack/VIPCheck");
        VIPCheckPage = UTTools.DeepChildSearch(transform, "VIPCheckPage");
        checkRtnBtn = UTTools.DeepChildSearch(VIPCheckPage, "Back/ReturnBtn");
        checkScrollView = UTTools.DeepChildSearch(VIPCheckPage, "Back/CheckScrollView");
        checkTabel = UTTools.DeepChildSearch(checkScrollView,"Tabel");
        returnBtn = UTTools.DeepChildSearch(transform, "ReturnBtn");
        buyScrollView = UTTools.DeepChildSearch(transform, "BuyBack/BuyScrollView");
        buyGrid = UTTools.DeepChildSearch(buyScrollView, "BuyGrid");
        buyItem = UTTools.DeepChildSearch(buyGrid, "BuyItem");
        rechargeAnim = transform.GetComponent<TweenPosition>();

        progressBar = UTTools.DeepChildSearch(transform, "VIPBack/VIPProgress").GetComponent<UIProgressBar>();

        vipGrid = UTTools.DeepChildSearch(transform, "VIPBack/VIPGrid");
        vipNum1 = UTTools.DeepChildSearch(vipGrid, "VIPNum1");
        vipNum2 = UTTools.DeepChildSearch(vipGrid, "VIPNum2");

        charactorGrid = UTTools.DeepChildSearch(transform,"RechargeBottom/CharactorGrid");
        // The view is filled before the buttons are wired, and both depend on every lookup above
        // having found its child.
        InitView();
        InitBtns();
    }
    /// <summary>
    /// Each click passes a fixed name to the page's OnBtnClick, so the names must match what the
    /// page handles.
    /// </summary>
    void InitBtns()
    {
        checkBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate
        {
            storePage_Recharge.OnBtnClick("checkBtn");
        }));
        checkRtnBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate
        {
            storePage_Recharge.OnBtnClick("checkRtnBtn");
        }));
        returnBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate
        {
            storePage_Recharge.OnBtnClick("returnBtn");
        }));
    }
    void InitView()
    {
        SetVIPProgress();
        SetVIPLevel();
        SetBuyGrid();
        SetBeni();
        InitGiftBag();
    }
    public void SetVIPProgress()
    {
        progressBar.value = storePage_Recharge.GetVIPLevelupProgress();
    }
    /// <summary>
    /// Writes one digit sprite per decimal digit of the level, using the digit characters as sprite
    /// names. Level 12 sets child 0 to "1" and child 1 to "2". Below 10 the second digit object is
    /// hidden before the grid is repositioned.
    /// </summary>
    public void SetVIPLevel()
    {
        int vipLevel = storePage_Recharge.GetVIPLevel();
        int numOfDigits = vipLevel.ToString().Length;
        if (storePage_Recharge.GetVIPLevel() < 10)
        {
            vipNum2.gameObject.SetActive(false);
        }
            
        vipGrid.GetComponent<UIGrid>().Reposition();

        for (int i = 0; i < numOfDigits; i++)
        {
            vipGrid.GetChild(i).GetComponent<UISprite>().spriteName = vipLevel.ToString().Substring(i, 1);
        }
    }
    /// <summary>
    /// Clones the template row once per saveinfo entry, named buyItem0, buyItem1 and so on.
    /// </summary>
    public void SetBuyGrid()
    {
        for (int i = 0; i < storePage_Recharge.saveinfo.Length; i++)
        {
            GameObject item = UnityEngine.Object.Instantiate(buyItem.gameObject) as GameObject;
            item.name = "buyItem" + i.ToString();
            item.transform.parent = buyGrid;
            // Setting transform.parent keeps the world transform, so the local scale is reset to
            // keep the clone the template's size inside the grid.
            item.transform.localScale = Vector3.one;

            UISprite icon = UTTools.DeepChildSearch(item.transform,"IconBack/Icon").GetComponent<UISprite>();
            UILabel num = UTTools.DeepChildSearch(item.transform, "IconBack/Label").GetComponent<UILabel>();
            UILabel title = UTTools.DeepChildSearch(item.transform,"Title").GetComponent<UILabel>();
            UILabel desc = UTTools.DeepChildSearch(item.transform,"Desc").GetComponent<UILabel>();
            UILabel cash = UTTools.DeepChildSearch(item.transform,"Btn/Label").GetComponent<UILabel>();
            UIButton buyBtn = UTTools.DeepChildSearch(item.transform,"Btn").GetComponent<UIButton>();

            // Declared inside the loop so each buy handler captures its own entry and sends that
            // entry's cash amount.
            SSaveInfo tsaveinfo = storePage_Recharge.saveinfo[i];

            // Icon names are "cash" plus img, so an img of 3 uses the sprite "cash3".
            icon.spriteName = "cash" + tsaveinfo.img.ToString();
            num.text = "钻石×" + tsaveinfo.save_amt.ToString();
            title.text = tsaveinfo.title;
            desc.text = tsaveinfo.desc;
            cash.text = "￥" + tsaveinfo.cash.ToString();

            buyBtn.onClick.Add(new EventDelegate(delegate
            {
                storePage_Recharge.OnBuyClick(tsaveinfo.cash);
            }));
        }
        // The template is hidden only after cloning, so the clones copy its active state and stay
        // visible.
        buyItem.gameObject.SetActive(false);
    }

    /// <summary>
    /// Lays out the grid first, then moves the scroll view back to its start so it matches the new
    /// layout.
    /// </summary>
    public void RePositionGridAndScrollView()
    {
        buyGrid.GetComponent<UIGrid>().Reposition();
        buyScrollView.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Destroys the whole view GameObject, not just this component.
    /// </summary>
    public void OnExit()
    {
        UnityEngine.Object.Destroy(this.gameObject);
    }

    /// <summary>
    /// Adds one row per VIP level, named CommentItem plus the level so VIPTabelRefresh can find it
    /// by name. Digit children beyond the level's digit count are hidden, so level 5 shows only the
    /// first digit.
    /// </summary>
    public void SetBeni()
    {
        Transform commentItem = UTTools.DeepChildSearch(checkTabel,"CommentItem");

        List<SVIPInfo> vips = DefaultDataManager.Instance.GetAllVIPLevelInfos();

        for (int i = 0; i < vips.Count; i++)
        {
            int vipLV = vips[i].vipLevel;

            GameObject item = UnityEngine.Object.Instantiate(commentItem.gameObject) as GameObject;
            item.name = "CommentItem" + vipLV.ToString();
            item.transform.parent = checkTabel;
            item.transform.localScale = Vector3.one;

            UILabel commentContent = item.transform.Find("CommentContent").GetComponent<UILabel>();
      
            commentContent.text = storePage_Recharge.InitVIPOnShowDic(vipLV);     

            Transform vipNum = UTTools.DeepChildSearch(item.transform,"VIPGrid");
            int numOfDigits = vipLV.ToString().Length;
            for (int j = 0; j < vipNum.childCount; j++) 
            {
                Transform num = vipNum.GetChild(j);
                if (j < numOfDigits)
                {
                    num.gameObject.SetActive(true);
                    num.GetComponent<UISprite>().spriteName = vipLV.ToString().Substring(j, 1);
                }
                else
                {
                    num.gameObject.SetActive(false);
                }
            }
        }
        commentItem.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets each row's height to its printed text height plus 80, so text that prints 120 high
    /// gives a 200-high row. The table is then re-laid out and the scroll reset, and the reset is
    /// repeated after 0.1 s through Invoke with the method name "DealyRes".
    /// </summary>
    public void VIPTabelRefresh()
    {
        List<SVIPInfo> vips = DefaultDataManager.Instance.GetAllVIPLevelInfos();
        Transform commentItem = UTTools.DeepChildSearch(checkTabel, "CommentItem");
        for (int i = 0; i < vips.Count; i++)
        {
            int vipLV = vips[i].vipLevel;

            Transform item = checkTabel.Find("CommentItem" + vipLV.ToString());

            UILabel commentContent = item.transform.Find("CommentContent").GetComponent<UILabel>();
            item.GetComponent<UISprite>().height = (int)commentContent.printedSize.y + 80;
        }

        checkTabel.GetComponent<UITable>().Reposition();

        checkScrollView.GetComponent<UIScrollView>().ResetPosition();
        Invoke("DealyRes",0.1f);
    }

    private void DealyRes()
    {
        checkScrollView.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Pairs child i of charactorGrid with rewardData[i], so rewardData needs at least as many
    /// entries as the grid has children. Skill book icons have their Level child hidden.
    /// </summary>
    private void InitGiftBag()
    {
        int childCount = charactorGrid.childCount;
        for(int i=0;i < childCount;i++)
        {
            Transform childItem = charactorGrid.GetChild(i);
            UILabel iconNum = UTTools.DeepChildSearch(childItem, "Label").GetComponent<UILabel>();
            GameObject iconObj = RewardIconCreateLogic.CreateRewardIcon(storePage_Recharge.rewardData[i], ItemIconViewLogic.IconSize.size104, 11, childItem);
            iconNum.text = "×" + storePage_Recharge.rewardData[i].num;
            if(storePage_Recharge.rewardData[i].rewardType == SItemType.SKILL_BOOK)
            {
                iconObj.transform.Find("Level").gameObject.SetActive(false);
            }
        }  
    }
}
