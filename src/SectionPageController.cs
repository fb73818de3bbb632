/*
 * Drives the page listing a chapter's sections. Enter loads the page prefab under
 * "Instance_Board", registers this controller with the current SectionController and builds the
 * view for its chapter. Battles start here, optionally after a pre-story. The section and any
 * post-story id are kept for OnSectionBattleEnd, which either switches to the chapter page or
 * rebuilds the view. Sweep and chapter-reward requests go through the current SectionController,
 * whose replies open reward boxes. Every step looks up the current UI controller afresh.
 */
using System.Collections.Generic;
using UnityEngine;

public class SectionPageController : SPageController
{
    /// <summary>
    /// Set in Enter, so Clean, CreateView and Exit on it need Enter to have run.
    /// </summary>
    SectionPageView view;
    public SectionPageController(int id) : base(id)
    {
    }
    /// <summary>
    /// Written by StartSectionBattle and read by OnSectionBattleEnd; starting another battle before
    /// the first ends overwrites both.
    /// </summary>
    int postStoryID;
    SUserSectionData currentSection;
    /// <summary>
    /// If the current controller is not a SectionController, the page prefab is still loaded but no
    /// list is built.
    /// </summary>
    public override void Enter(SUIController type)
    {
        base.Enter(type);
        GameObject InstanceBoard = GameObject.Find("Instance_Board");
        GameObject viewObj = ResourceSystem.AddLoadLocalToParent(
            "Instance/Section/SectionPage",
            typeof(GameObject),
            InstanceBoard.transform
        );
        view = viewObj.GetComponent<SectionPageView>();
        SectionController sectionController = ControllerManager.GetInstance().GetCurrentUIController() as SectionController;
        if (sectionController != null)
        {
            sectionController.sectionPageController = this;
            int chapterID = sectionController.currentChapterID;
            SUserSectionChapterData chapter = SectionDataFastIndex.GetUserChapter(chapterID);
            view.CreateView(this, chapter);
        }
    }

    /// <summary>
    /// paramDic must contain "sectionid". If it also has "prestoryid", the story plays first and
    /// the battle request is made from its last frame with canAuto false; onStartBattle runs right
    /// after that request.
    /// </summary>
    public void StartSectionBattle(SUserSectionData section, Dictionary<string, string> paramDic, CallBack onStartBattle)
    {
        int sectionID = int.Parse(paramDic["sectionid"]);
        currentSection = section;
        if (paramDic.ContainsKey("prestoryid"))
        {
            int storyID = int.Parse(paramDic["prestoryid"]);
            StoryController controller = new StoryController();
            controller.LoadStory(
                storyID,
                null,
                (CallBack cb) =>
                {
                    StartSectionBattleRequest(
                        sectionID,
                        () => {
                            onStartBattle.Invoke();
                        },
                        cb,
                        false
                    );
                });
            controller.StartStory();
        }
        else
        {
            StartSectionBattleRequest(sectionID, onStartBattle);
        }
        // A missing key resets the id to 0, so a post-story kept from an earlier section is not
        // played.
        if (paramDic.ContainsKey("poststoryid"))
        {
            postStoryID = int.Parse(paramDic["poststoryid"]);
        }
        else postStoryID = 0;

        // The guide step ends once the battle has been requested.
        SectionController ctrl = ControllerManager.GetInstance().GetCurrentUIController() as SectionController;
        if (ctrl.guideMode)
        {
            ctrl.EndThisGuide();
        }
      
    }
    /// <summary>
    /// OnSectionBattleEnd is always passed as the result handler. onBattleStart runs right after
    /// the request is issued, not when a reply arrives.
    /// </summary>
    void StartSectionBattleRequest(int sectionID, CallBack onBattleStart, CallBack onDataReturn = null,bool canAuto = true)
    {
        SectionController controller = ControllerManager.GetInstance().GetCurrentUIController() as SectionController;
        controller.StartSectionBattle(
            sectionID,
            OnSectionBattleEnd,
            onDataReturn,
            canAuto
        );
        if (onBattleStart != null)
        {
            onBattleStart.Invoke();
        }
    }
    void OnSectionBattleEnd(object obj)
    {
        //播结尾动画什么的就在这里
        SectionController controller = ControllerManager.GetInstance().GetCurrentUIController() as SectionController;
        // In guide mode, only the guide advances: no post-story plays and no section data is
        // updated.
        if (controller.guideMode)
        {
            controller.DoGuide();

        }
        else
        {
            if (postStoryID > 0)
            {
                StoryController sctrl = new StoryController();
                // The post-story is played with no callbacks, so nothing waits for it to finish.
                sctrl.LoadStory(
                    postStoryID,
                    null,
                    null
                );
                sctrl.StartStory();
            }

            SBattleData data = obj as SBattleData;
            if (data.BattleResult == 1)
            {
                // A win updates the stored user data locally from the remembered section. If the
                // stage changed, the page switches to the chapter list and the instance command is
                // popped; otherwise the list is rebuilt from local data without a server fetch.
                bool stageChanged = controller.UpdateUserSectionDataByLocal(currentSection);
                //先不做重新拉取数据，通过修改storage里面的userdata，做一次刷新
                if (stageChanged)
                {
                    controller.ChangeToPage((int)GameItemKeys.UIPageKeys.PC_Instance_Chapter);//change to main
                    ControllerManager.GetInstance().PopUICommand();//clear instance command
                }
                else
                    OnUpdateCurrentSection();
            }
        }
    }
    /// <summary>
    /// Asks the controller to reload user section data, then rebuilds the list through
    /// OnUpdateCurrentSection.
    /// </summary>
    void UpdateCurrentSection()
    {
        SectionController controller = ControllerManager.GetInstance().GetCurrentUIController() as SectionController;
        if (controller != null)
        {
            controller.UpdateUserSectionData(OnUpdateCurrentSection);
        }
    }
    /// <summary>
    /// Clean removes every child of the view before CreateView rebuilds the current chapter, so the
    /// old scroll view does not stay alongside the new one.
    /// </summary>
    void OnUpdateCurrentSection()
    {
        Debug.Log("刷新章节");
        view.Clean();
        SectionController controller = ControllerManager.GetInstance().GetCurrentUIController() as SectionController;
        if (controller != null)
        {
            int chapterID = controller.currentChapterID;
            SUserSectionChapterData chapter = SectionDataFastIndex.GetUserChapter(chapterID);
            view.CreateView(this, chapter);
        }
    }



    /// <summary>
    /// Does nothing when the current UI controller is not a SectionController.
    /// </summary>
    public void SearchSection(int sectionID, int times)
    {
        SectionController controller = ControllerManager.GetInstance().GetCurrentUIController() as SectionController;

        if (controller != null)
        {
            controller.StartSearchSection(
                sectionID,
                times,
                new ReturnGet(OnSearchReturn)
                );
        }
    }

    void OnSearchReturn(object obj)
    {
        SectionSearchData dataT = obj as SectionSearchData;
        SSectionRewardData rewardData = dataT.rewardData;
        //弹出面板显示扫荡结果【扫荡结果数据结构与奖励的数据结构一致】
        GameObject rewardBox = ResourceSystem.AddLoadLocalToParent(
            "Instance/Section/SearchRewardBox",
            typeof(GameObject),
            view.transform
        );
        ChapterRewardWindowView window = rewardBox.GetComponent<ChapterRewardWindowView>();
        window.RefreshWithData(rewardData);
        if (dataT.userDemonID > 0)
        {
            window.ShowDemonWarning();
            MainPageController mainPageController = ControllerManager.GetInstance().GetStateUIController((int)TabName.LOGIN) as MainPageController;
            if (mainPageController != null)
                mainPageController.showMoShen(true);
        }
    }

    void OnChapterRewardReturn(object obj)
    {
        SSectionRewardData rewardData = obj as SSectionRewardData;

        // This box goes under the view's parent, so it survives view.Clean, which only destroys
        // the view's own children.
        GameObject rewardBox = ResourceSystem.AddLoadLocalToParent(
            "Instance/Section/ChapterRewardBox",
            typeof(GameObject),
            view.transform.parent
        );
        ChapterRewardOneIconView window = rewardBox.GetComponent<ChapterRewardOneIconView>();
        window.RefreshWithData(rewardData);
    }
    public void GetChapterReward(int chapterID, int stars)
    {
        SectionController controller = ControllerManager.GetInstance().GetCurrentUIController() as SectionController;

        if (controller != null)
        {
            controller.StartGetChapterReward(
                chapterID,
                stars,
                new ReturnGet(OnGetChapterRewardReturn)
                );
        }
    }
    /// <summary>
    /// The reward is shown first, then section data is fetched again and the list rebuilt.
    /// </summary>
    void OnGetChapterRewardReturn(object obj)
    {
        OnChapterRewardReturn(obj);
        //更新任务章节数据
        UpdateCurrentSection();
    }

    public override void OnBtnClick(object obj)
    {
        GameObject btnO = obj as GameObject;
        string btnName = btnO.name;
        // The button id is the number after the "Button" prefix, for example "Button12" gives 12.
        // SectionPageView names its return button this way. A name without a numeric suffix makes
        // int.Parse throw.
        int btnID = int.Parse(btnName.Substring("Button".Length));
        switch (btnID)
        {
            case (int)GameItemKeys.UIButtonKey.BTN_Instance_Return:
                // Return pops the last UI command and goes to its page; with no command left, the
                // page stays.
                SUICommand command = ControllerManager.GetInstance().PopUICommand();
                if (command != null)
                    ControllerManager.GetInstance().ChangeToPageController(command.GetCommandPageID());
                break;
            default:
                break;
        }
        // The click sound plays after the switch for every button id, including unhandled ones.
        SoundManager.Instance.playEffect("Audio/Effect27", 1f);
    }

    public override void Exit(SUIController type)
    {
        // The view is destroyed before the base class exit runs.
        view.Exit();
        base.Exit(type);
    }
}
