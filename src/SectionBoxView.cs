/*
 * Builds a pop-up detail window for one section. It finds its child widgets by name, then fills in
 * the title, the energy cost, a grid of currency-like rewards and a scrollable grid of item loot.
 * It also wires the back, battle and sweep buttons. RefreshWithData does the filling and takes the
 * battle and sweep actions as callbacks. FastOpenSectionWindow is a static entry that loads the
 * window prefab, supplies those callbacks itself and sets panel depths from a caller-given base.
 * Those callbacks set the changed flag, and the back button reads it to decide whether to run
 * onChangedCallback before destroying the window.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;

public class SectionBoxView : MonoBehaviour
{

    /// <summary>
    /// Widget references are filled by Init from child names under this window, so the prefab must
    /// contain children with exactly these names.
    /// </summary>
    UILabel titleLabel;
    UILabel costLabel;

    UIButton backButton;

    Transform rewardGridAnchor;
    GameObject rewardCopyOrigin;

    Transform lootGridAnchor;
    GameObject lootCopyOrigin;

    UIButton battleButton;

    UIButton sweepButton;
    UIButton sweep5Button;

    /// <summary>
    /// The battle and sweep actions are kept in fields rather than captured directly, so the button
    /// handlers read whatever is stored at click time. FastOpenSectionWindow's post-battle handlers
    /// also read searchButtonClicked through the view instance.
    /// </summary>
    CallBack battleButtonClicked;
    CallBackWithObj searchButtonClicked;

    /// <summary>
    /// The battle and sweep callbacks built in FastOpenSectionWindow set this to true. The back
    /// button reads it to decide whether onChangedCallback runs.
    /// </summary>
    bool changed = false;
    CallBack onChangedCallback;

    /// <summary>
    /// RefreshWithData calls this first, so every refresh repeats the lookups and replaces the back
    /// button's handler list instead of appending to it.
    /// </summary>
    void Init()
    {
        titleLabel = UTTools.DeepChildSearch(transform, "TitleLabel").GetComponent<UILabel>();
        costLabel = UTTools.DeepChildSearch(transform, "CostLabel").GetComponent<UILabel>();

        backButton = UTTools.DeepChildSearch(transform, "BackButton").GetComponent<UIButton>();
        rewardGridAnchor = UTTools.DeepChildSearch(transform, "RewardGrid");
        rewardCopyOrigin = UTTools.DeepChildSearch(transform, "RewardCopyOrigin").gameObject;
        lootGridAnchor = UTTools.DeepChildSearch(transform, "LootGrid");
        lootCopyOrigin = UTTools.DeepChildSearch(transform, "LootCopyOrigin").gameObject;

        battleButton = UTTools.DeepChildSearch(transform, "BattleButton").GetComponent<UIButton>();
        sweepButton = UTTools.DeepChildSearch(transform, "Sweep1").GetComponent<UIButton>();
        sweep5Button = UTTools.DeepChildSearch(transform, "Sweep5").GetComponent<UIButton>();

        List<EventDelegate> returncallbacklist = new List<EventDelegate>();
        returncallbacklist.Add(new EventDelegate(() =>
        {
            // Unity's overloaded null check is true for a destroyed object, so the handler does
            // nothing if the window has already been torn down.
            if (gameObject != null)
            {
                // The change callback runs before Destroy, and only when a battle or sweep was
                // started from this window and a callback was supplied.
                if (changed && (onChangedCallback != null))
                {
                    onChangedCallback.Invoke();
                }
                Destroy(gameObject);
            }
        }));
        backButton.onClick = returncallbacklist;
    }
    /// <summary>
    /// Call this once on a freshly loaded window; it runs Init itself. The battle and sweep
    /// callbacks are stored, not invoked, and only the button handlers call them.
    /// </summary>
    public void RefreshWithData(
        SUserSectionData section,
        SSectionDefaultData defaultData,
        CallBack onBattleClick,
        CallBackWithObj onSearchClick
        )
    {
        Init();
        this.battleButtonClicked = onBattleClick;
        searchButtonClicked = onSearchClick;

        titleLabel.text = defaultData.sectionName;
        costLabel.text = defaultData.energy.ToString();
        int sectionID = section.sectionId;

        //最前做一个奖励显示框
        List<SRewardData> rewards = defaultData.rewards;

        // EXP, ACTION_POINT, CASH and COIN rewards go to the top grid as a type sprite plus a
        // count. Every other reward type becomes an item icon in the loot grid.
        List<SRewardData> specialRewards = new List<SRewardData>();
        List<SRewardData> tupleRewards = new List<SRewardData>();

        foreach (SRewardData data in rewards)
        {
            SItemType type = data.rewardType;
            switch (type)
            {
                case SItemType.EXP:
                case SItemType.ACTION_POINT:
                case SItemType.CASH:
                case SItemType.COIN:
                    specialRewards.Add(data);
                    break;
                default:
                    tupleRewards.Add(data);
                    break;
            }
        }

        foreach (SRewardData data in specialRewards)
        {
            GameObject specialRewardGO = ResourceSystem.CopyGameObjToParent(rewardCopyOrigin, rewardGridAnchor);
            specialRewardGO.SetActive(true);
            UISprite sprite = specialRewardGO.transform.FindChild("TypeSprite").GetComponent<UISprite>();
            // The sprite name comes from the enum's integer value; for example, a type whose value
            // is 3 gives "type3".
            string spriteName = "type" + (int)(data.rewardType);
            sprite.spriteName = spriteName;
            UISpriteData data1 = sprite.GetAtlasSprite();
            // The sprite is resized to the atlas sprite's own size plus its padding, for example
            // 40 wide with 2 padding on each side gives 44.
            sprite.width = data1.width + data1.paddingLeft + data1.paddingRight;
            sprite.height = data1.height + data1.paddingTop + data1.paddingBottom;

            UILabel rewardNumLAbel = specialRewardGO.transform.FindChild("CountLabel").GetComponent<UILabel>();
            rewardNumLAbel.text = data.num.ToString();
        }

        // Reposition runs once, after all copies are added, so the grid lays out every entry
        // together.
        UIGrid rewardGrid = rewardGridAnchor.GetComponent<UIGrid>();
        rewardGrid.Reposition();

        //处理奖励展示
        foreach (SRewardData data in tupleRewards)
        {
            GameObject lootBG = ResourceSystem.CopyGameObjToParent(lootCopyOrigin, lootGridAnchor);
            // The icon's collider is disabled so the icon takes no touch input inside this window.
            GameObject icon = RewardIconCreateLogic.CreateRewardIcon(data, ItemIconViewLogic.IconSize.size76, 0, lootBG.transform);
            icon.collider.enabled = false;
        }
        UIGrid lootGrid = lootGridAnchor.GetComponent<UIGrid>();
        lootGrid.Reposition();
        // The loot grid's parent must carry a UIScrollView. ResetPosition after the reposition
        // returns the view to its start for the new content.
        lootGridAnchor.parent.GetComponent<UIScrollView>().ResetPosition();

        List<EventDelegate> battlecallbacklist = new List<EventDelegate>();
        battlecallbacklist.Add(new EventDelegate(() =>
        {
            if (battleButtonClicked != null)
            {
                battleButtonClicked.Invoke();
            }
        }));
        battleButton.onClick = battlecallbacklist;
        //扫荡
        if (section.star> 0)
        {
            List<EventDelegate> sweepcallbacklist = new List<EventDelegate>();
            sweepcallbacklist.Add(new EventDelegate(() =>
            {
                if (searchButtonClicked != null)
                {
                    // The sweep payload is "sectionId_times"; for section 1203 this sends
                    // "1203_1", which the receiver splits back apart.
                    searchButtonClicked.Invoke(sectionID + "_" + 1);
                }
            }));
            sweepButton.onClick = sweepcallbacklist;

            List<EventDelegate> sweep5callbacklist = new List<EventDelegate>();
            sweep5callbacklist.Add(new EventDelegate(() =>
            {
                // The VIP level is read at click time, so a level gained while the window is open
                // is honoured. A VIP entry whose search value is zero or less shows a tip instead.
                int vipl = PlayerController.GetInstance().GetSplayer().GetUserData().viplevel;
                SVIPInfo vipinfo = DefaultDataManager.Instance.GetVIPInfo(vipl);

                if (vipinfo.search > 0)
                {

                    if (searchButtonClicked != null)
                    {
                        searchButtonClicked.Invoke(sectionID + "_" + 5);
                    }
                }
                else
                {
                    UTTools.CreatTips(ConfigStrings.VIP_LEVEL_NOT_REACHED);
                }
            }));
            sweep5Button.onClick = sweep5callbacklist;
        }
        else
        {
            sweepButton.gameObject.SetActive(false);
            sweep5Button.gameObject.SetActive(false);
        }

        // This applies only when the current UI controller is a SectionController in guide mode.
        // After a 0.25 s delay, the battle button becomes the guide target and the guide advances.
        SectionController ctrl = ControllerManager.GetInstance().GetCurrentUIController() as SectionController;
        if (ctrl != null)
        {
            Debug.Log(section.sectionId);
            if (ctrl.guideMode)
            { 
                StartCoroutine(DoSomethingLater(()=>{
                    ctrl.guideButtonTransform = battleButton.transform;
                    ctrl.EndThisGuide();
                    ctrl.DoGuide();
                }));
            }
        }
    }
    /// <summary>
    /// Waits 0.25 s of scaled game time, then runs the callback if there is one. The coroutine
    /// belongs to this component, so it stops if the window is destroyed first.
    /// </summary>
    IEnumerator DoSomethingLater(CallBack callback)
    {
        yield return new WaitForSeconds(0.25f);
        if (callback != null)
        {
            callback.Invoke();
        }
    }

    /// <summary>
    /// Opens the window for a section id, using the PASS_LEVEL tab's controller rather than the
    /// current one for battles and sweeps. Panel depths start from startDepth: with 10, the
    /// background, box and loot panels get 11, 12 and 13.
    /// </summary>
    public static void FastOpenSectionWindow(int sectionID, Transform parent, int startDepth, CallBack onChanged = null)
    {
        SUserSectionData section = SectionDataFastIndex.GetUserSection(sectionID);
        SSectionDefaultData defaultData = SectionDataFastIndex.GetDefaultSection(sectionID);

        SectionController controller = ControllerManager.GetInstance().GetStateUIController((int)TabName.PASS_LEVEL) as SectionController;


        GameObject boxObj = ResourceSystem.AddLoadLocalToParent(
            "Instance/Section/SectionWindow",
            typeof(GameObject),
            parent
            );
        SectionBoxView boxView = boxObj.GetComponent<SectionBoxView>();

        boxView.RefreshWithData(
            section,
            defaultData,
            () =>
            {
                // A section with story 1 plays its pre-story first. The battle request is made
                // from the story's last frame, and the story ends only when the controller calls
                // cb.
                if (section.story == 1)
                {
                    StoryController sctrl = new StoryController();
                    sctrl.LoadStory(
                        defaultData.prestoryid,
                        null,
                        (CallBack cb) =>
                        {
                            // canAuto is computed when the last frame fires, so it reflects
                            // section.star at that moment.
                            controller.StartSectionBattle(
                                 sectionID,
                                 ret =>
                                 {
                                     SBattleData Ds = (ret as SBattleData);
                                     if (Ds.BattleResult == 1)
                                     {
                                         // A result of 1 marks the section cleared with one star
                                         // locally, so later star > 0 checks pass without
                                         // reloading data.
                                         section.star = 1;

                                         // The sweep handlers are rebuilt here because
                                         // RefreshWithData wired them only for sections that
                                         // already had stars.
                                         List<EventDelegate> sweepcallbacklist = new List<EventDelegate>();
                                         sweepcallbacklist.Add(new EventDelegate(() =>
                                         {
                                             if (boxView.searchButtonClicked != null)
                                             {
                                                 boxView.searchButtonClicked.Invoke(sectionID + "_" + 1);
                                             }
                                         }));
                                         boxView.sweepButton.onClick = sweepcallbacklist;

                                         List<EventDelegate> sweep5callbacklist = new List<EventDelegate>();
                                         // Like the handler in RefreshWithData, this five-time
                                         // sweep checks VIP level.
                                         sweep5callbacklist.Add(new EventDelegate(() =>
                                         {
                                             int vipl = PlayerController.GetInstance().GetSplayer().GetUserData().viplevel;
                                             SVIPInfo vipinfo = DefaultDataManager.Instance.GetVIPInfo(vipl);
                                             if (vipinfo.search > 0)
                                             {
                                                 if (boxView.searchButtonClicked != null)
                                                 {
                                                     boxView.searchButtonClicked.Invoke(sectionID + "_" + 5);
                                                 }
                                             }
                                             else
                                             {
                                                 UTTools.CreatTips(ConfigStrings.VIP_LEVEL_NOT_REACHED);
                                             }
                                         }));
                                         boxView.sweep5Button.onClick = sweep5callbacklist;



                                         boxView.sweepButton.gameObject.SetActive(true);
                                         boxView.sweep5Button.gameObject.SetActive(true);
                                     }
                                 },
                                 cb,
                                 (section.star>0)
                             );
                        }
                        );
                    sctrl.StartStory();
                    // Setting story to 0 after StartStory makes later clicks on this window take
                    // the plain battle path without the pre-story.
                    section.story = 0;
                }
                else
                {
                    // This path passes no result handler, so a win here neither updates the star
                    // nor enables the sweep buttons.
                    controller.StartSectionBattle(
                        sectionID,
                        null,
                        null,
                        (section.star>0)
                        );
                }
                // The flag is set as soon as a battle is requested, whatever its outcome.
                boxView.changed = true;
            },
        new CallBackWithObj(obj =>
        {
            string sectionIDandTimes = (obj as string);
            Debug.Log(sectionIDandTimes);
            // For example, "1203_5" splits into 1203 and 5. A payload without two numeric parts
            // makes the indexing or int.Parse throw.
            string[] sectionIDstr = sectionIDandTimes.Split(new string[] { "_" }, System.StringSplitOptions.RemoveEmptyEntries);
            int sectionid = int.Parse(sectionIDstr[0]);
            int times = int.Parse(sectionIDstr[1]);

            controller.StartSearchSection(
                sectionid,
                times,
                new ReturnGet(
                    objT =>
                    {
                        SectionSearchData tdata = objT as SectionSearchData;
                        SSectionRewardData td = tdata.rewardData;
                        // The reward box is parented under the section window, so destroying the
                        // window also removes it.
                        GameObject tgameo = ResourceSystem.AddLoadLocalToParent(
                            "Instance/Section/SearchRewardBox",
                            typeof(GameObject),
                            boxView.transform
                            );
                        ChapterRewardWindowView windowTest = tgameo.GetComponent<ChapterRewardWindowView>();
                        windowTest.RefreshWithData(td);
                        // A positive userDemonID shows a warning in the reward box and, if the
                        // LOGIN tab's controller is a MainPageController, calls showMoShen(true)
                        // on it.
                        if (tdata.userDemonID > 0)
                        {
                            windowTest.ShowDemonWarning();
                            MainPageController mainPageController = ControllerManager.GetInstance().GetStateUIController((int)TabName.LOGIN) as MainPageController;
                            if (mainPageController != null)
                                mainPageController.showMoShen(true);
                        }
                    }
                )
            );
            // The flag is set right after the request, before any reply arrives.
            boxView.changed = true;
        }
        ));

        // This is assigned after RefreshWithData, which still works because the back handler reads
        // the field only when it is clicked.
        boxView.onChangedCallback = onChanged;
        UIPanel bgPanel = UTTools.DeepChildSearch(boxObj.transform, "BGPanel").GetComponent<UIPanel>();
        bgPanel.depth = startDepth + 1;

        UIPanel boxPanel = UTTools.DeepChildSearch(boxObj.transform, "Panel0").GetComponent<UIPanel>();
        boxPanel.depth = startDepth + 2;

        UIPanel lootPanel = UTTools.DeepChildSearch(boxObj.transform, "LootPanel").GetComponent<UIPanel>();
        lootPanel.depth = startDepth + 3;
    }
}
