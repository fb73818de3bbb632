/*
 * Runs the team page: it loads player data, builds and animates the team view, sends card, pack,
 * skill and upgrade actions to TeamController, and drives the tutorial guide on this page.
 * DoLoading starts five player-data requests, each handed the LoadEnd of one load counter set to
 * five. Enter builds the view from the controller's data. DoEnterAnimation slides the view in, and
 * once the lower half lands it enters the view, picks the guide step and shows it. Each data
 * action passes UpdateData as its completion. UpdateData refreshes the view and, in guide mode,
 * moves the TutorialController singleton's smallStep on by one and shows the next hint.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeamPageController0 : SPageController
{
    /// <summary>
    /// Set only in Enter, so the animation, refresh and guide methods that use it need Enter to
    /// have run first.
    /// </summary>
    private TeamPageView0 view;

	//数据控制属于controller，页面控制属于pagecontroller 稍微有点混乱问题不大
    private TeamController controller;
	
	//信息界面
    public CardInfoView currentCardView;
    /// <summary>
    /// Set by CheckGuideStep. While true, every UpdateData and the page's Exit move the tutorial's
    /// smallStep forward by one.
    /// </summary>
    public bool guideMode = false;
    /// <summary>
    /// Not assigned in this class. Most guide steps look up their named target buttons beneath this
    /// transform, and LateGuide points at it directly.
    /// </summary>
    public Transform guideButtonTransform;

    private bool guideCompleted = false;

    public TeamPageController0(int id) : base(id) { }

    /// <summary>
    /// Keeps the controller for later use; `as` leaves it null if type is not a TeamController, and
    /// FindController can fetch it later. The counter is set to 5 because five requests share its
    /// LoadEnd, so adding or removing a request means changing that count.
    /// </summary>
    public override bool DoLoading(SUIController type, CallBack callback)
    {
        controller = type as TeamController;
        SLoadCounter counter = new GameObject("counter").AddComponent<SLoadCounter>();
        counter.SetCounter(5, callback);
        PlayerController.GetInstance().GetPlayerCardPack(counter.LoadEnd, false);
        PlayerController.GetInstance().GetAllPlayerCards(counter.LoadEnd, false);
        PlayerController.GetInstance().GetAllUserNpcSkill(counter.LoadEnd);
        PlayerController.GetInstance().GetAllPlayerEquips(counter.LoadEnd, false);
        PlayerController.GetInstance().GetAllPlayerGameItems(counter.LoadEnd, false);
        return true;
    }

    /// <summary>
    /// Lazily gets the TeamController registered under state id 10 when none was given by
    /// DoLoading. Most data methods call this first.
    /// </summary>
    void FindController()
    {
        if (controller == null)
            controller = ControllerManager.GetInstance().GetStateUIController(10) as TeamController;
    }
    #region Animation
    public override void DoEnterAnimation(SUIController type, CallBack callback)
    {
        // Places the upper and lower halves off screen below the page (y -1500 and -1000) so the
        // tweens slide them up to the origin.
        view.upView.gameObject.transform.localPosition = new Vector3(0, -1500, 0);
        view.downView.gameObject.transform.localPosition = new Vector3(0, -1000, 0);
        // Runs the coroutine on the view's component, since the tweens and the completion callback
        // all live on the view.
        view.StartCoroutine(DoTwoFrameLater(callback));


    }
    /// <summary>
    /// Yields twice, so the tweens start two frames after entry, with the off-screen positions from
    /// DoEnterAnimation already in place.
    /// </summary>
    IEnumerator DoTwoFrameLater(CallBack callback)
    {
        yield return null;
        yield return null;
        // The upper half starts moving at once over 0.5 s. The lower half waits 0.2 s, so it lands
        // at 0.7 s. Only the lower tween's finish drives the callback.
        TweenPosition tpUP = TweenPosition.Begin(view.upView.gameObject, 0.5f, Vector3.zero);
        TweenPosition tpDown = view.downView.gameObject.AddComponent<TweenPosition>();
        // If no tween component could be added, the caller is released at once, and view.Enter and
        // the guide never run for this entry.
        if (tpDown == null)
        {
            callback();
            yield break;
        }
        tpDown.from = view.downView.gameObject.transform.localPosition;
        tpDown.to = Vector3.zero;
        tpDown.delay = 0.2f;
        tpDown.duration = 0.5f;

        // Order matters: CheckGuideStep may rewrite smallStep (for step 3), and DoGuide then reads
        // it to choose the hint to show.
        List<EventDelegate> onfinish = new List<EventDelegate>();
        onfinish.Add(new EventDelegate(delegate()
        {
            view.Enter();
            callback();

            CheckGuideStep();
            DoGuide();
        }));
        // Assigning the list replaces any earlier finish handlers on this tween, so only this
        // delegate runs.
        tpDown.onFinished = onfinish;
        tpDown.Play();
    }
    /// <summary>
    /// Buttons are disabled first so nothing can be pressed during the 0.5 s slide of the whole
    /// view down to y -1500. The caller is released when that tween finishes.
    /// </summary>
    public override void DoExitAnimation(SUIController type, CallBack callback)
    {
        view.DisableAllButtons();


        TweenPosition tp = TweenPosition.Begin(this.view.gameObject, 0.5f, new Vector3(0, -1500, 0));
        List<EventDelegate> onfinish = new List<EventDelegate>();
        onfinish.Add(new EventDelegate(delegate()
        {
            callback();
        }));
        tp.onFinished = onfinish;
    }
    #endregion

    #region Guide
    /// <summary>
    /// Returns with guideMode unchanged when no card pack is loaded. For step 3 it picks the first
    /// hint from the team size: a pack of exactly 2 cards starts at smallStep 2, and any other
    /// count, say 3, jumps to 4. Steps 5, 7 and 9 turn guide mode on but keep the current
    /// smallStep. Any other step turns guideMode off, but leaves the view's tutorialMode as it was.
    /// </summary>
    public void CheckGuideStep()
    {
        if (controller.cardPack == null)
            return;
        int currentStep = TutorialController.getInstance().currentStep;
        int smallStep = TutorialController.getInstance().smallStep;
        int cardPackCount = controller.cardPack.UserCardDataList.Count;

        switch (currentStep)
        {
            case 3:
                guideMode = true;
                if (cardPackCount == 2)
                {
                    TutorialController.getInstance().smallStep = 2;
                }
                else
                {
                    TutorialController.getInstance().smallStep = 4;
                }
                view.tutorialMode = true;

                break;
            case 5:
            case 7:
            case 9:
                guideMode = true;
                view.tutorialMode = true;
                break;
            default:
                guideMode = false;
                break;
        }
    }
    /// <summary>
    /// Maps the pair (currentStep, smallStep) to one highlighted target and a description from
    /// getStepDescription. Any pair without a case shows nothing. Targets come from a view helper,
    /// a named child under guideButtonTransform or currentCardView, or button 0 of the object named
    /// CoreMenuView. The last hint of tutorials 3, 5 and 9 (small steps 13, 9 and 6) also reports
    /// that tutorial as finished to the server. Tutorial 7 has no such case here.
    /// </summary>
    public void DoGuide()
    {
        GuiderLesson gl = GuiderLesson.GetInstance();
        TutorialController tc = TutorialController.getInstance();
        switch (tc.currentStep)
        {
            case 3:
                switch (tc.smallStep)
                {
                    case 2:
                        Debug.Log("SETP2");
                        Transform targetT1 = view.GetHighStarCardBelow();
                        gl.SetGuiderTargetInfo(targetT1, PosGuiderTip.Up);
                        gl.CreateGuiderDestribe
                            (new Vector3(0, 220, 0), tc.getStepDescription(3, 2), "heihei2");
                        break;
                    case 3:
                        Transform targetTs = UTTools.DeepChildSearch(guideButtonTransform, "SwitchButton");
                        gl.SetGuiderTargetInfo(targetTs, PosGuiderTip.Up);
                        gl.CreateGuiderDestribe
                            (new Vector3(0, 220, 0), tc.getStepDescription(3, 3), "heihei2");
                        break;
                    case 4:
                        Transform targetGoTo1 = view.GetFirstCardUp();
                        gl.SetGuiderTargetInfo(targetGoTo1, PosGuiderTip.Up);
                        gl.CreateGuiderDestribe
                            (new Vector3(0, -220, 0), tc.getStepDescription(3, 4), "heihei2");
                        break;
                    // Reads currentCardView.currentCard, so a card info view must be open. If
                    // equipment slot 1 is already filled (above 0), smallStep jumps straight to 9
                    // and the slot-2 hint (text 3,8) is shown now. Otherwise a hint with no target
                    // is shown, and its delegate moves to smallStep 6 and shows that hint.
                    case 5:
                        if (currentCardView.currentCard.equipment1 > 0)
                        {
                            tc.smallStep = 9;
                            Transform target5e1 = UTTools.DeepChildSearch(guideButtonTransform, "Equip2");
                            gl.SetGuiderTargetInfo(target5e1, PosGuiderTip.Up);
                            gl.CreateGuiderDestribe
                                (new Vector3(0, -220, 0), tc.getStepDescription(3, 8), "heihei2");
                        }
                        else
                        {
                            gl.SetGuiderTargetInfo(
                                delegate()
                                {
                                    EndThisGuide();
                                    DoGuide();
                                });
                            gl.CreateGuiderDestribe
                                (new Vector3(0, -220, 0), tc.getStepDescription(3, 5), "heihei3");
                        }
                        break;
                    case 6:
                        Transform target5e1_1 = UTTools.DeepChildSearch(guideButtonTransform, "Equip1");
                        gl.SetGuiderTargetInfo(target5e1_1, PosGuiderTip.Up);
                        gl.CreateGuiderDestribe
                            (new Vector3(0, -220, 0), tc.getStepDescription(3, 6), "heihei2");
                        break;
                    case 9:
                        Transform target6e1 = UTTools.DeepChildSearch(guideButtonTransform, "Equip2");
                        gl.SetGuiderTargetInfo(target6e1, PosGuiderTip.Up);
                        gl.CreateGuiderDestribe
                            (new Vector3(0, -220, 0), tc.getStepDescription(3, 8), "heihei2");
                        break;
                    // Small steps 7, 8, 10 and 11 of tutorial 3 have no case here, so reaching
                    // them shows no hint until smallStep moves on again.
                    case 12:
                        Transform target7e = UTTools.DeepChildSearch(guideButtonTransform, "BackButton");
                        gl.SetGuiderTargetInfo(target7e, PosGuiderTip.Up);
                        gl.CreateGuiderDestribe
                            (new Vector3(0, -220, 0), tc.getStepDescription(3, 10), "heihei2");

                        break;
                    case 13:
                        // GameObject.Find returns null when no object has this name, and the
                        // GetComponent call would then throw. Tutorial 3 is reported finished as
                        // soon as this last hint is shown, not when it is clicked.
                        Transform target8e = GameObject.Find("CoreMenuView").GetComponent<CoreMenuView>().GetButtonTransform(0);
                        gl.SetGuiderTargetInfo(target8e, PosGuiderTip.Down);
                        gl.CreateGuiderDestribe
                            (new Vector3(0, 0, 0), tc.getStepDescription(3, 11), "heihei6");
                        tc.finishTutorial(3);
                        break;
                    default:
                        break;
                }
                break;
            case 5:
                switch (tc.smallStep)
                {
                    case 2:
                        Transform goTo = view.GetFirstCardUp();
                        gl.SetGuiderTargetInfo(goTo, PosGuiderTip.Up);
                        gl.CreateGuiderDestribe
                            (new Vector3(0, -220, 0), tc.getStepDescription(5, 2), "heihei2");
                        break;
                    case 3:
                        // Same shortcut as tutorial 3, step 5: if equipment slot 3 is already
                        // filled, smallStep jumps to 6 and the upgrade-button hint is shown at
                        // once. Otherwise the hint points at Equip3.
                        if (currentCardView.currentCard.equipment3 > 0)
                        {
                            tc.smallStep = 6;
                            Transform target5u1 = UTTools.DeepChildSearch(guideButtonTransform, "UpgradeButton");
                            gl.SetGuiderTargetInfo(target5u1, PosGuiderTip.Up);
                            gl.CreateGuiderDestribe
                                (new Vector3(0, 220, 0), tc.getStepDescription(5, 6), "heihei2");

                        }
                        else
                        {
                            Transform target6e1 = UTTools.DeepChildSearch(guideButtonTransform, "Equip3");
                            gl.SetGuiderTargetInfo(target6e1, PosGuiderTip.Up);
                            gl.CreateGuiderDestribe
                                (new Vector3(0, -220, 0), tc.getStepDescription(5, 3), "heihei2");

                        }
                        break;
                    case 6:
                        Transform target5u = UTTools.DeepChildSearch(guideButtonTransform, "UpgradeButton");
                        gl.SetGuiderTargetInfo(target5u, PosGuiderTip.Up);
                        gl.CreateGuiderDestribe
                            (new Vector3(0, 220, 0), tc.getStepDescription(5, 6), "heihei2");
                        break;
                    case 7:
                        // A hint with no target transform. Its delegate clears it, moves to
                        // smallStep 8 and shows the back-button hint.
                        gl.SetGuiderTargetInfo(
                            delegate()
                            {
                                EndThisGuide();
                                DoGuide();
                            });
                        gl.CreateGuiderDestribe
                            (new Vector3(0, -220, 0), tc.getStepDescription(5, 7), "heihei3");
                        break;
                    case 8:
                        Transform target6u = UTTools.DeepChildSearch(guideButtonTransform, "BackButton");
                        gl.SetGuiderTargetInfo(target6u, PosGuiderTip.Up);
                        gl.CreateGuiderDestribe
                            (new Vector3(0, -220, 0), tc.getStepDescription(5, 8), "heihei2");
                        break;
                    case 9:
                        Transform target7u = GameObject.Find("CoreMenuView").GetComponent<CoreMenuView>().GetButtonTransform(0);
                        gl.SetGuiderTargetInfo(target7u, PosGuiderTip.Down);
                        gl.CreateGuiderDestribe
                            (new Vector3(0, 0, 0), tc.getStepDescription(5, 9), "heihei6");
                        tc.finishTutorial(5);
                        break;
                    default:
                        break;
                }
                break;
            case 7:
                switch (tc.smallStep)
                {
                    case 2:
                        Transform goTot = view.GetFirstCardUp();
                        gl.SetGuiderTargetInfo(goTot, PosGuiderTip.Up);
                        gl.CreateGuiderDestribe
                            (new Vector3(0, -220, 0), tc.getStepDescription(7, 2), "heihei2");
                        break;
                    case 3:
                        Transform target7t = UTTools.DeepChildSearch(guideButtonTransform, "StrengthButton");
                        gl.SetGuiderTargetInfo(target7t, PosGuiderTip.Up);
                        gl.CreateGuiderDestribe
                            (new Vector3(0, 220, 0), tc.getStepDescription(7, 3), "heihei2");
                        break;
                    default:
                        break;
                }
                break;
            case 9:
                switch (tc.smallStep)
                {
                    case 2:
                        Transform goTos = view.GetFirstCardUp();
                        gl.SetGuiderTargetInfo(goTos, PosGuiderTip.Up);
                        gl.CreateGuiderDestribe
                            (new Vector3(0, -220, 0), tc.getStepDescription(9, 2), "heihei2");
                        break;
                    case 3:
                        Transform target9s = UTTools.DeepChildSearch(guideButtonTransform, "SkillButton");
                        gl.SetGuiderTargetInfo(target9s, PosGuiderTip.Up);
                        gl.CreateGuiderDestribe
                            (new Vector3(0, 220, 0), tc.getStepDescription(9, 3), "heihei2");
                        break;
                    case 4:
                        // The whole string "Skill1/AddButton", slash included, is passed as the
                        // search name under guideButtonTransform. The result is logged before and
                        // after the hint is set up.
                        Transform target10s = UTTools.DeepChildSearch(guideButtonTransform, "Skill1/AddButton");
                        Debug.Log(target10s);
                        gl.SetGuiderTargetInfo(target10s, PosGuiderTip.Up);
                        gl.CreateGuiderDestribe
                            (new Vector3(0, -220, 0), tc.getStepDescription(9, 4), "heihei2");
                        Debug.Log(target10s);
                        break;
                    case 5:
                        // Unlike the other steps, this one searches under the open card info view
                        // rather than guideButtonTransform, so currentCardView must be set here.
                        Transform target12s = UTTools.DeepChildSearch(currentCardView.transform, "BackButton");
                        gl.SetGuiderTargetInfo(target12s, PosGuiderTip.Up);
                        gl.CreateGuiderDestribe
                            (new Vector3(0, -220, 0), tc.getStepDescription(9, 5), "heihei2");
                        break;
                    case 6:
                        Transform target13s = GameObject.Find("CoreMenuView").GetComponent<CoreMenuView>().GetButtonTransform(0);
                        gl.SetGuiderTargetInfo(target13s, PosGuiderTip.Down);
                        gl.CreateGuiderDestribe
                            (new Vector3(0, 0, 0), tc.getStepDescription(9, 6), "heihei6");
                        tc.finishTutorial(9);
                        break;
                    default:
                        break;
                }
                break;

        }
    }
    /// <summary>
    /// Clears the hint on screen and moves to the next small step. Callers then call DoGuide
    /// themselves to show the new step's hint.
    /// </summary>
    public void EndThisGuide()
    {
        GuiderLesson.GetInstance().ClearGuider();
        TutorialController.getInstance().smallStep++;
    }

    /// <summary>
    /// Run as a coroutine, it waits 0.2 s and then points at guideButtonTransform itself with
    /// description (6,5). It sets no tutorial step.
    /// </summary>
    public IEnumerator LateGuide(CallBack callback)
    {
        yield return new WaitForSeconds(0.2f);
        Transform targetT = guideButtonTransform;
        GuiderLesson gl = GuiderLesson.GetInstance();
        TutorialController tc = TutorialController.getInstance();
        gl.SetGuiderTargetInfo(targetT, PosGuiderTip.Up);
        gl.CreateGuiderDestribe
            (new Vector3(0, 220, 0), tc.getStepDescription(6, 5), "heihei5");
    }
    void GuideComplete()
    {
        guideCompleted = true;
    }
    #endregion 

	#region Enter&Exit
    /// <summary>
    /// Uses controller without calling FindController, so DoLoading must have stored a
    /// TeamController first. The view prefab is created under the object named Team_Board and
    /// filled with the controller's pack list, current pack, all cards and all skills.
    /// </summary>
    public override void Enter(SUIController type)
    {
        //生成teampageview
        GameObject canvers = GameObject.Find("Team_Board");
        GameObject go = ResourceSystem.AddLoadLocalToParent("Team/TeamPageViewtp", typeof(GameObject), canvers.transform);
        view = go.GetComponent<TeamPageView0>();

        //相关数据导入view
        view.Init(this, controller.cardPackList, controller.cardPack, controller.allCards, controller.allSkills);


        UIButton goback = UTTools.DeepChildSearch(go.transform, "BackButton").GetComponent<UIButton>();
        List<EventDelegate> goback_d = new List<EventDelegate>();
        // The back button returns to the page of the last popped UI command. When the command
        // stack gives null, it goes to view controller 1.
        goback_d.Add(new EventDelegate(delegate()
        {
            SUICommand last_cmmd = ControllerManager.GetInstance().PopUICommand();
            if (null != last_cmmd)
            {
                ControllerManager.GetInstance().ChangeToPageController(last_cmmd.GetCommandPageID());
            }
            else
            {
                ControllerManager.GetInstance().ChangeToViewController(1);
            }
        }));
        // Replaces any click handlers the prefab's BackButton already had.
        goback.onClick = goback_d;
    }

    //退出的时候需要摧毁界面
    public override void Exit(SUIController type)
    {
        if (view != null)
            view.Exit();
        else
            Debug.Log("teampage is view is NUll");
        // Leaving the page during a guide clears the hint and moves smallStep on by one.
        if (guideMode)
        {
            EndThisGuide();
        }
    }
    #endregion

    #region Data
    /// <summary>
    /// obj must be a boxed int, the index of the pack to make the default; any other type makes the
    /// cast throw. The view refreshes through UpdateData once the controller finishes.
    /// </summary>
    public void CardPackLabelChange(object obj)
    {
        FindController();
        int i = (int)obj;
        Debug.Log("CardPack  " + i);
        controller.SetDefaultCardPack(i, UpdateData);
    }
    /// <summary>
    /// 上下场功能切换
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="callback"></param>
    public void CardSwitch(object obj, CallBack callback = null)
    {
        // obj is expected to be an SUserCardData. When the switch completes, any open card info
        // view is closed before the refresh, so it does not keep showing the old team state.
        FindController();
        SUserCardData sUserCardData = obj as SUserCardData;
        controller.SwitchCard(sUserCardData, delegate()
        {
            if (currentCardView != null)
                currentCardView.Close();
            UpdateData();
        });

        Debug.Log("卡牌上下场 " + sUserCardData.CardID);
    }
    /// <summary>
    /// 卡牌强化功能切换
    /// </summary>
    /// <param name="obj"></param>
    public void CardStrength(object obj)
    {
        // Only opens the strengthen screen for this card's UserCardID. Nothing on this page is
        // refreshed.
        FindController();
        SUserCardData sUserCardData = obj as SUserCardData;
        Debug.Log("卡牌强化 " + sUserCardData.CardID);
        controller.GoToCardStrength(sUserCardData.UserCardID);
    }

    /// <summary>
    /// NPC卡牌上场功能
    /// </summary>
    /// <param name="obj"></param>
    public void NPCSkillSwitch(object obj)
    {
        FindController();
        SUserNPCSkillData sUserNPCSkillData = obj as SUserNPCSkillData;
        controller.SwitchNPCSkill(sUserNPCSkillData, UpdateData);

        Debug.Log("设置召唤术" + sUserNPCSkillData.userNPCSkillid);
    }
    /// <summary>
    /// 卡牌技能升级
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="obj2"></param>
    public void UpgradeSkill(object obj, object obj2, CallBackWithObj cb = null)
    {
        // obj2 must be a boxed int naming the skill. Both UpdateData and the caller's cb are
        // handed to the controller.
        FindController();
        SUserCardData sUserCardData = obj as SUserCardData;
        int skill = (int)obj2;

        Debug.Log("技能升级" + sUserCardData.UserCardID + "  " + skill);

        controller.CardSkillUpgrade(sUserCardData.UserCardID, skill, UpdateData, cb);
    }

    /// <summary>
    /// 卡牌进阶功能
    /// </summary>
    /// <param name="obj"></param>
    public void UpgradeCard(object obj, CallBackWithObj cb = null)
    {
        FindController();
        SUserCardData sUserCardData = obj as SUserCardData;
        controller.CardUpgrade(sUserCardData.UserCardID, UpdateData, cb);

        Debug.Log("卡牌进阶 " + sUserCardData.UserCardID);
    }
    /// <summary>
    /// 得到所有的装备信息
    /// </summary>
    /// <param name="position"></param>
    /// <param name="race"></param>
    /// <returns></returns>
    public static List<SUserCardEquipData> GetUserEquipData(int position, int race)
    {
        List<SUserCardEquipData> sUserCardEquipDataList = PlayerController.GetInstance().GetSplayer().GetPlayerEquips();
        List<SUserCardEquipData> resultList = new List<SUserCardEquipData>();
        foreach (var equip in sUserCardEquipDataList)
        {
            SCardEquipDefaultData sCardEquipDefaultData = DefaultDataManager.Instance.GetDefaultCardEquip(equip.EquipmentID);
            if (sCardEquipDefaultData.Position == position && sCardEquipDefaultData.Race == race)
            {
                resultList.Add(equip);
            }
        }
        return resultList;
    }

    public void UpdateData()
    {
        // Skipped unless this page is the current page, so completions that arrive after another
        // page has taken over don't touch this page's view.
        if (ControllerManager.GetInstance().GetCurrentPageController() != this)
            return;
        // Card info, then the upper half, then the lower half. In guide mode every finished action
        // then moves the guide on by exactly one small step.
        UpdateCurrentCardInfo();
        UpdateUpData();
        UpdateDownData();
        if (guideMode == true)
        {
            EndThisGuide();
            DoGuide();
        }
    }
    private void UpdateUpData()
    {
        view.RefreshUp(controller.cardPack);
    }
    private void UpdateDownData()
    {
        view.RefreshDown(controller.cardPack, controller.allCards);
    }

    private void UpdateCurrentCardInfo()
    {
        FindController();
        // Only runs while a card info view is open and not destroyed.
        if (currentCardView != null && !currentCardView.Equals(null))
        {
            SCardPackData scpd = controller.cardPack;
            List<SUserCardData> teamCardDataList = scpd.UserCardDataList;
            List<SUserCardData> allSUserCardDataList = controller.allCards;
            // Finds the card in all cards with the open view's UserCardID and checks whether that
            // ID is in the current pack. The view then gets that card, all equips and the in-team
            // flag. The outer loop keeps going after a match, so each entry with that ID triggers
            // an update.
            foreach (var card in allSUserCardDataList)
            {
                if (card.UserCardID == currentCardView.currentCard.UserCardID)
                {
                    int id = card.UserCardID;
                    bool flag = false;
                    foreach (var c in teamCardDataList)
                    {
                        if (c.UserCardID == id)
                        {
                            flag = true;
                            break;
                        }
                    }
                    currentCardView.UpdateTeamData(card, controller.allEquips, flag);
                }

            }

        }
    }

    public void UpdateCardView(SUserCardData card)
    {

    }
    #endregion
}
