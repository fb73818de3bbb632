/*
 * Drives the chapter map page. On entry it takes the map list from the current SectionController,
 * registers itself there, and builds a ChapterPageView under Instance_Board with itself and the
 * maps. The view calls back into EnterChapterDetail, OnBtnClick and StartElitebattle. The
 * controller decides through showExitAnimation whether leaving plays the view's zoom, and it
 * rebuilds the view after a won elite battle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChapterPageController : SPageController
{

    ChapterPageView view;

    List<SUserSectionMapData> mapList;
    /// <summary>
    /// Set when a chapter is opened and cleared by the back button or once the zoom starts;
    /// DoExitAnimation reads it.
    /// </summary>
    public bool showExitAnimation;

    /// <summary>
    /// Chapter of the elite battle in progress, kept so OnEliteBattleEnd knows which chapter to
    /// update.
    /// </summary>
    SUserSectionChapterData currentChapter;
    public ChapterPageController(int id)
        : base(id)
    {
    }

    public override void Enter(SUIController type)
    {
        base.Enter(type);
        
        SectionController sCtrl = ControllerManager.GetInstance().GetCurrentUIController() as SectionController;

        if (null != sCtrl)
        {
            mapList = sCtrl.sectionMapList;
        }

        sCtrl.chapterPageController = this;

        GameObject mainBoard = GameObject.Find("Instance_Board");

        // The page prefab is loaded under the Instance_Board object, which must exist when the
        // page is entered.
        GameObject chapterPageGo = ResourceSystem.AddLoadLocalToParent("Instance/Section/ChapterViewtpPage", typeof(GameObject), mainBoard.transform);
        view = chapterPageGo.GetComponent<ChapterPageView>();
        
        view.Init(this, mapList);

        // Entering in elite mode clears the red point on the main page's elite button.
        if (SectionController.bEliteMode)
        {
            MainPageController mainCtrl = ControllerManager.GetInstance().GetStateUIController(1) as MainPageController;
            mainCtrl.changeRedPointForButton(GameItemKeys.UIButtonKey.BTN_MainPage_Elite, false);
        }
    }
    /// <summary>
    /// Stores the chosen chapter on the SectionController, then queues and switches to page
    /// controller 19. showExitAnimation is set first so the switch plays the zoom into the clicked
    /// node.
    /// </summary>
    public void EnterChapterDetail(int chapterID)
    {
        showExitAnimation = true;

        SectionController sctrl = ControllerManager.GetInstance().GetCurrentUIController() as SectionController;
        if (sctrl != null)
        {
            sctrl.currentChapterID = chapterID;
        }

        ControllerManager.GetInstance().AddUICommand(19, null);
        ControllerManager.GetInstance().ChangeToPageController(19);
    }

    public void LoadMap(int mapID)
    {
        SectionController scontroller = ControllerManager.GetInstance().GetCurrentUIController() as SectionController;
        if (scontroller != null)
        {
            scontroller.currentMapID = mapID;
        }
    }

    /// <summary>
    /// The page continues only after the SectionController has refreshed user section data, because
    /// callback is passed through; without one, callback runs at once.
    /// </summary>
    public override bool DoLoading(SUIController type, CallBack callback)
    {
        SectionController scontroller = ControllerManager.GetInstance().GetCurrentUIController() as SectionController;

        if (scontroller != null)
        {
            scontroller.UpdateUserSectionData(callback);
        }
        else
        {
            callback();
        }
        return true;
    }

    public override void OnBtnClick(System.Object obj)
    {
        GameObject btnObject = obj as GameObject;
        string btnName = btnObject.name;
        // Button names are Button followed by a number, so Button200 gives 200. Any other name
        // makes int.Parse throw before the click sound plays.
        int btnIdInt = int.Parse(btnName.Substring("Button".Length));

        switch (btnIdInt)
        {
            // 200 is the back button: it leaves without the zoom and returns to the page of the
            // popped UI command. With no command left, the page stays.
            case 200:
                {
                    showExitAnimation = false;
                    SUICommand nextCommand = ControllerManager.GetInstance().PopUICommand();
                    if (nextCommand != null)
                    {
                        ControllerManager.GetInstance().ChangeToPageController(nextCommand.GetCommandPageID());
                    }
                    break;
                }
        }

        SoundManager.Instance.playEffect("Audio/Effect27", 1.0f);
    }

    /// <summary>
    /// The zoom runs only when a chapter was opened and the view still exists; every other path
    /// calls callback directly so the page change never waits.
    /// </summary>
    public override void DoExitAnimation(SUIController type, CallBack callback)
    {
        if (showExitAnimation)
        {
            if (view == null)
            {
                callback();
                return;
            }

            view.DoScaleAnimation(callback);
        }
        else
        {
            callback();
        }
    }

    public void StartElitebattle(SUserSectionChapterData chapter)
    {
        SectionController sctrl = ControllerManager.GetInstance().GetCurrentUIController() as SectionController;

        if (sctrl != null)
        {
            currentChapter = chapter;
            sctrl.StartEliteBattle(chapter.chapterId, OnEliteBattleEnd);
        }
    }

    /// <summary>
    /// In guide mode the result only advances the guide. Otherwise a win updates the chapter
    /// locally and rebuilds the view from the new map list, and a loss changes nothing.
    /// </summary>
    private void OnEliteBattleEnd(System.Object obj)
    {
        SectionController sCtrl = ControllerManager.GetInstance().GetCurrentUIController() as SectionController;
        if (sCtrl != null)
        {
            SBattleData data = obj as SBattleData;
            if (sCtrl.guideMode)
            {
                sCtrl.EndThisGuide();
                sCtrl.DoGuide();
            }
            else
            {
                if (data.BattleResult == SBattleResult.WIN)
                {
                    sCtrl.UpdateUserChapterDataByLocal(currentChapter);
                    OnUpdateCurrentSection();
                }
            }

        }
    }


    private void OnUpdateCurrentSection()
    {
        SectionController sCtrl = ControllerManager.GetInstance().GetCurrentUIController() as SectionController;
        if (sCtrl != null)
        {
            mapList = sCtrl.sectionMapList;
            view.Refresh(mapList);
        }
    }

    /// <summary>
    /// The view's Exit restores the core top menu and destroys the page object.
    /// </summary>
    public override void Exit(SUIController type)
    {
        view.Exit();
    }
}
