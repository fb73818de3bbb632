/*
 * Drives the missions screen. DoLoading fetches the task list from the server and splits it into a
 * main list (taskType 1) and a daily list (taskType 2); Enter then loads the view prefab under the
 * missions board and shows the daily list first. Buttons routed through InitBtn switch which list
 * the view shows and record that choice in tagFlag. GetReward and OnEnergyBuyFinish rebuild both
 * lists from a fresh server reply and use tagFlag to redraw the same tab. The two highlight flags
 * decide the red point on the main page's task button; OnNetUpdate sets them from pushed data and
 * OnFreshMainPage sets them from a task-list request, while GetHighlight reports a separate answer
 * through its callback.
 */
using UnityEngine;
using System.Collections.Generic;

//任务列表界面控制器
public class MissionsPage : SPageController {
    /// <summary>
    /// Root of the instantiated missions prefab, created in Enter and parented under the board
    /// transform.
    /// </summary>
    private GameObject currentPage;

    /// <summary>
    /// Board transform looked up under the main camera in Enter; the prefab is attached here.
    /// </summary>
    private Transform parent;

    //任务列表界面view
    private MissionsView missionView;
    //当前界面tag

    private int tagFlag;

    /// <summary>
    /// Daily tasks (taskType 2) in server order. DoLoading and OnEnergyBuyFinish replace it with a
    /// new list, while GetReward clears and refills the existing instance, so it is only non-null
    /// after one of the first two has run.
    /// </summary>
    public List<CurrentMissionData> dailyMissionList;

    /// <summary>
    /// Set by OnNetUpdate and OnFreshMainPage and cleared by Enter. It is OR-ed with
    /// mainMissionHighlight to decide the main page's task red point.
    /// </summary>
    public bool dailyMissionHighlight;

    /// <summary>
    /// Main tasks (taskType 1), built and replaced by the same methods as dailyMissionList.
    /// </summary>
    public List<CurrentMissionData> mainMissionList;

    /// <summary>
    /// Counterpart of dailyMissionHighlight for main tasks; OnFreshMainPage sets it under a
    /// different status rule than the daily flag.
    /// </summary>
    public bool mainMissionHighlight;

    /// <summary>
    /// One task entry as read from the task list reply. The list builders set lighted by the
    /// entry's position within its own list: even positions get true and odd positions get false.
    /// </summary>
    public class CurrentMissionData
    {
        public int taskId;
        public int status;
        public int count;
        public int taskType;
        public bool lighted;

        //任务构造函数
        public CurrentMissionData(int taskId, int status,int count, int taskType)
        {
            this.taskId = taskId;
            this.status = status;
            this.count = count;
            this.taskType = taskType;
            // Defaults to true. The list-building loops overwrite it according to position.
            lighted = true;
        }

        /// <summary>
        /// Used together with InitFromJson, which fills every field; until then the ints are 0 and
        /// lighted is false.
        /// </summary>
        public CurrentMissionData() { }


        public void InitFromJson(LitJson.JsonData data)
        {
            // Each field is converted with ToString and then int.Parse, so a value that is not an
            // integer makes int.Parse throw, and the whole response handler stops there.
            taskId = int.Parse(data["taskId"].ToString());
            status = int.Parse(data["status"].ToString());
            count = int.Parse(data["count"].ToString());
            taskType = int.Parse(data["taskType"].ToString());
            lighted = true;
        }
    }
    /// <summary>
    /// The page id is passed to the base page controller unchanged.
    /// </summary>
    public MissionsPage(int id) : base(id) { }

    public override void Enter(SUIController type)
    {
        // The board is found by a fixed path under the main camera. The loaded prefab is then
        // zeroed in local position so it sits at the board's origin.
        parent = UTTools.DeepChildSearch(Camera.main.transform, "Anchor/MissionsViews/Anchor_Top/Missions_Board");
        currentPage = ResourceSystem.AddLoadLocalToParent("Missions/MissionsAnchor", typeof(GameObject), parent);
        currentPage.transform.localPosition = Vector3.zero;
        missionView = currentPage.GetComponent<MissionsView>();
        // The view is initialised before any data is installed. The daily list goes in first,
        // which matches tagFlag being set to 0 just below.
        missionView.Init();
        missionView.InstallData(dailyMissionList);

        // Resetting the tab to daily keeps later reward or energy refreshes redrawing the list
        // that is actually shown. Both highlight flags are cleared on every entry.
        tagFlag = 0;
        dailyMissionHighlight = false;
        mainMissionHighlight = false;

    }

    public override void Exit(SUIController type)
    {
    }

    public override void DoEnterAnimation(SUIController type, CallBack callback)
    {
        if (missionView != null)
        {
            // The caller's callback is forwarded through the view's enter animation and runs when
            // the view reports that the animation is done.
            missionView.Enter(() =>
            {
                callback();
            });
        }
    }

    public override void DoExitAnimation(SUIController type, CallBack callback)
    {
        if (missionView != null)
        {
            // Same forwarding as the enter animation, through the view's exit animation.
            missionView.Exit(() =>
            {
                callback();
            });
        }
    }

    public override bool DoLoading(SUIController type, CallBack callback)
    {
        // Fresh empty lists are allocated before the request, so the response handler appends into
        // empty lists and a failed reply leaves both empty rather than null.
        dailyMissionList = new List<CurrentMissionData>();
        mainMissionList = new List<CurrentMissionData>();

        // The loading overlay shown here is closed at the top of the response handler, whatever
        // the outcome of the reply.
        ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().StartUILoading();
        HttpClient.GetInstance().Request(ConfigStrings.DAILYTASK_GETTASKLIST, null, (Response res) =>
        {
            ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().EndUILoding();
            // A reply counts as usable only when Status is 0 and DetailData is non-null. Otherwise
            // nothing is parsed, and the callback below still runs with empty lists.
            if (res.DetailData != null && res.Status == 0)
            {
                for (int i = 0; i < res.DetailData["taskList"].Count; i++)
                {
                    CurrentMissionData newdata = new CurrentMissionData();
                    newdata.InitFromJson(res.DetailData["taskList"][i]);

                    // Tasks whose taskType is neither 1 nor 2 are parsed but dropped. Example: the
                    // types [1, 2, 1, 1] give a main list lighted true, false, true and a daily
                    // list lighted true, because each list counts positions on its own.
                    if (newdata.taskType == 1)
                    {
                        // The count before Add is the new entry's index, so an odd count marks an
                        // odd position and gives false.
                        if (mainMissionList.Count % 2 == 1)
                        {
                            newdata.lighted = false;
                        }
                        else
                        {
                            newdata.lighted = true;
                        }
                        mainMissionList.Add(newdata);
                    }
                    else if (newdata.taskType == 2)
                    {
                        if (dailyMissionList.Count % 2 == 1)
                        {
                            newdata.lighted = false;
                        }
                        else
                        {
                            newdata.lighted = true;
                        }
                        dailyMissionList.Add(newdata);
                    }
                }
            }

            // The page callback runs after the lists are built, on success or failure alike.
            callback();
        }, false);
        return true;
    }
    /// <summary>
    /// Requests the task list again but touches neither the lists nor the flags; the result goes
    /// only to the callback. It returns true if any task is taskType 1 with status 2 or taskType 2
    /// with status 3, and false on a failed reply. Example: the statuses {type 1: 3, type 2: 3}
    /// give true through the daily rule.
    /// </summary>
    public void GetHighlight (CallBackWithObj callback)
    {
        HttpClient.GetInstance().Request(ConfigStrings.DAILYTASK_GETTASKLIST, null, (Response res) =>
        {
            bool highlight = false;

            if (res.DetailData != null && res.Status == 0)
            {
                for (int i = 0; i < res.DetailData["taskList"].Count; i++)
                {
                    CurrentMissionData crrdata = new CurrentMissionData();
                    crrdata.InitFromJson(res.DetailData["taskList"][i]);
                    if (crrdata.taskType == 1 && crrdata.status == 2)
                    {
                        highlight = true;
                    }
                    else if (crrdata.taskType == 2 && crrdata.status == 3)
                    {
                        highlight = true;
                    }
                }
            }
            callback(highlight);
        }, false);
    }
    /*点击按钮所涉及函数与功能*/
    public void InitBtn(string btnName, int taskId = 0, string targetUrl = null)
    {
        // Button names that match no case are ignored. taskId is used only by GetReward, and
        // targetUrl only by the "Turning" case.
        switch (btnName)
        {
            case "return":
                // Pending UI commands are cleared before switching back to the LOGIN tab's
                // controller.
                ControllerManager.GetInstance().ClearUICommand();
                ControllerManager.GetInstance().ChangeToViewController((int)TabName.LOGIN);
                break;
            case "Turning":
                ControllerManager.GetInstance().SkipByOrder(targetUrl);
                break;
            case "GetReward":
                GetReward(taskId);
                break;
            case "dailyMission":
                // tagFlag records the visible tab, 0 for daily and 1 for main, so that refreshes
                // reinstall the same list.
                missionView.InstallData(dailyMissionList);
                tagFlag = 0;
                break;
            case "mainMission":
                missionView.InstallData(mainMissionList);
                tagFlag = 1;
                break;
        }
    }

    void GetReward(int taskid)
    {
        // The task id is sent as a form field named taskId with the reward request.
        WWWForm rewardform = new WWWForm();
        rewardform.AddField("taskId", taskid);
        ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().StartUILoading();
        HttpClient.GetInstance().Request(ConfigStrings.DAILYTASK_GETREWARD, rewardform, (Response res) =>
        {
            ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().EndUILoding();

            // Both lists are emptied before the reply is checked, so a failed reply leaves the
            // current tab empty when it is redrawn at the end.
            mainMissionList.Clear();
            dailyMissionList.Clear();

            // A successful reward reply carries the updated task list, which is rebuilt with the
            // same position-based lighted rule used in DoLoading.
            if (res.DetailData != null && res.Status == 0)
            {
                for (int t = 0; t < res.DetailData["taskList"].Count; t++)
                {
                    CurrentMissionData newdata = new CurrentMissionData();
                    newdata.InitFromJson(res.DetailData["taskList"][t]);

                    if (newdata.taskType == 1)
                    {
                        if (mainMissionList.Count % 2 == 1)
                        {
                            newdata.lighted = false;
                        }
                        else
                        {
                            newdata.lighted = true;
                        }
                        mainMissionList.Add(newdata);
                    }
                    else if (newdata.taskType == 2)
                    {
                        if (dailyMissionList.Count % 2 == 1)
                        {
                            newdata.lighted = false;
                        }
                        else
                        {
                            newdata.lighted = true;
                        }
                        dailyMissionList.Add(newdata);
                    }
                }

                // The tip text is built from local default data for this task id, not from the
                // reply. Currency-type rewards add a new line with a label and "×" followed by the
                // amount. Chip, card, equipment, NPC skill and skill-book rewards add a line with
                // a name looked up from default data; chips are wrapped in SChipItem to get
                // TargetItemName.
                SDayTaskDefaultData defaultTaskReward = DefaultDataManager.Instance.GetDayTaskDefaultData(taskid);
                string reward = "获得";
                for (int i = 0; i < defaultTaskReward.taskRewardArray.Length; i++)
                {
                    if (defaultTaskReward.taskRewardArray[i].rewardType == SItemType.COIN)
                    {
                        reward += "\n金币×" + defaultTaskReward.taskRewardArray[i].num.ToString();
                    }
                    else if (defaultTaskReward.taskRewardArray[i].rewardType == SItemType.EXP)
                    {
                        reward += "\n经验×" + defaultTaskReward.taskRewardArray[i].num.ToString();
                    }
                    else if (defaultTaskReward.taskRewardArray[i].rewardType == SItemType.TICKET)
                    {
                        reward += "\n魔幻券×" + defaultTaskReward.taskRewardArray[i].num.ToString();
                    }
                    else if (defaultTaskReward.taskRewardArray[i].rewardType == SItemType.CARD_TICKET)
                    {
                        reward += "\n卡券×" + defaultTaskReward.taskRewardArray[i].num.ToString();
                    }
                    else if (defaultTaskReward.taskRewardArray[i].rewardType == SItemType.ACTION_POINT)
                    {
                        reward += "\n行动力×" + defaultTaskReward.taskRewardArray[i].num.ToString();
                    }
                    else if (defaultTaskReward.taskRewardArray[i].rewardType == SItemType.CASH)
                    {
                        reward += "\n晶钻×" + defaultTaskReward.taskRewardArray[i].num.ToString();
                    }
                    else if (defaultTaskReward.taskRewardArray[i].rewardType == SItemType.CHIP)
                    {
                        SUserChipData chipdata = new SUserChipData();
                        chipdata.chipID = defaultTaskReward.taskRewardArray[i].typeID;
                        chipdata.chipNum = defaultTaskReward.taskRewardArray[i].num;
                        SChipItem chipItem = new SChipItem(chipdata);
                        reward += "\n" + chipItem.TargetItemName + "碎片";
                    }
                    else if (defaultTaskReward.taskRewardArray[i].rewardType == SItemType.CARD)
                    {
                        SNewCardDefaultData cardItem = DefaultDataManager.Instance.GetNewDefaultCard(defaultTaskReward.taskRewardArray[i].typeID);
                        reward += "\n" + cardItem.CardName;
                    }
                    else if (defaultTaskReward.taskRewardArray[i].rewardType == SItemType.EQUIPMENT)
                    {
                        reward += "\n" + DefaultDataManager.Instance.GetDefaultCardEquip(defaultTaskReward.taskRewardArray[i].typeID).EquipmentName;
                    }
                    else if (defaultTaskReward.taskRewardArray[i].rewardType == SItemType.NPC_SKILL)
                    {
                        reward += "\n" + DefaultDataManager.Instance.GetDefaultNPCSkill(defaultTaskReward.taskRewardArray[i].typeID).npcSkillName;
                    }
                    else if (defaultTaskReward.taskRewardArray[i].rewardType == SItemType.SKILL_BOOK)
                    {
                        reward += "\n" + DefaultDataManager.Instance.GetGameItemDefaultData(defaultTaskReward.taskRewardArray[i].typeID).itemName;
                    }
                    UTTools.CreatTips(reward);
                }

                //更新Player
                SPlayer player = PlayerController.GetInstance().GetSplayer();
                // Only the reply's "rewards" object changes the local player. typeList[i] pairs
                // with rewardList[i], and only equipment, card, chip and skill-book entries are
                // applied; every other type falls through the default case untouched here.
                LitJson.JsonData rewardData = res.DetailData["rewards"];
                if (rewardData != null)
                {
                    SSectionRewardData userwardata = new SSectionRewardData();
                    userwardata.InitFromJson(rewardData);
                    for (int i = 0; i < userwardata.typeList.Count; i++)
                    {
                        switch (userwardata.typeList[i])
                        {
                            case SItemType.EQUIPMENT:
                                player.ModifyUserEquip(userwardata.rewardList[i] as SUserCardEquipData);
                                break;
                            case SItemType.CARD:
                                player.AddUserCard(userwardata.rewardList[i] as SUserCardData);
                                break;
                            case SItemType.CHIP:
                                player.ModifyUserChip(userwardata.rewardList[i] as SUserChipData);
                                break;
                            case SItemType.SKILL_BOOK:
                                player.ModifyGameItem(userwardata.rewardList[i] as SUserGameItemData);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            // The tab recorded in tagFlag is redrawn even after a failed reply. Any other tagFlag
            // value would skip the redraw.
            switch (tagFlag)
            {
                case 0:
                    missionView.InstallData(dailyMissionList);
                    break;
                case 1:
                    missionView.InstallData(mainMissionList);
                    break;
            }
        }, false);
    }

    //通过网络主界面信息更新修改“任务”按键红点信息
    public void OnNetUpdate(LitJson.JsonData data)
    {

        // data is expected to be an array of objects that each have taskType and status. Values
        // are compared as strings. Status "0" clears the matching flag, "1" sets it, and any other
        // status leaves it as it was. A later entry for the same type overrides an earlier one, so
        // [{2,"1"},{2,"0"}] ends with dailyMissionHighlight false.
        for (int i = 0; i < data.Count; i++)
        {
            LitJson.JsonData crrData = data[i];
            switch (crrData["taskType"].ToString())
            {
                //每日任务
                case "2":
                    if (crrData["status"].ToString() == "0")
                    {
                        dailyMissionHighlight = false;
                    }
                    else if (crrData["status"].ToString() == "1")
                    {
                        dailyMissionHighlight = true;
                    }
                    break;

                case "1":
                    if (crrData["status"].ToString() == "0")
                    {
                        mainMissionHighlight = false;
                    }
                    else if (crrData["status"].ToString() == "1")
                    {
                        mainMissionHighlight = true;
                    }
                    break;
            }
        }
        // missionView exists only after Enter, so the view's red spot is refreshed only once the
        // page has been opened.
        if (missionView != null)
        {
            missionView.RefreshRedSpot();
        }
        //修改对应red_point
        MainPageController updateState = ControllerManager.GetInstance().GetStateUIController((int)TabName.LOGIN) as MainPageController;
        // The main page's task button shows a red point when either the daily flag or the main
        // flag is true.
        if(dailyMissionHighlight || mainMissionHighlight)
        {
            updateState.changeRedPointForButton(GameItemKeys.UIButtonKey.BTN_MainPage_Task, true);
        }
        else
        {
            updateState.changeRedPointForButton(GameItemKeys.UIButtonKey.BTN_MainPage_Task, false);
        }
    }

    /// <summary>
    /// A type's flag is set when any of its tasks in the list qualifies.
    /// </summary>
    public void OnFreshMainPage()
    {
        // Both flags are reset only when the reply succeeds. On failure they keep their previous
        // values, and the red point is reapplied from them. A main task qualifies only with status
        // 3; a daily task qualifies with status 2 or 3.
        HttpClient.GetInstance().Request(ConfigStrings.DAILYTASK_GETTASKLIST, null, (Response res) =>
        {
            if (res.DetailData != null && res.Status == 0)
            {
                mainMissionHighlight = false;
                dailyMissionHighlight = false;
                for (int i = 0; i < res.DetailData["taskList"].Count; i++)
                {
                    CurrentMissionData crrdata = new CurrentMissionData();
                    crrdata.InitFromJson(res.DetailData["taskList"][i]);
                    if (crrdata.taskType == 1)
                    {
                        if (crrdata.status == 3)
                        {
                            mainMissionHighlight = true;
                        }
                    }
                    else if (crrdata.taskType == 2)
                    {
                        if (crrdata.status == 2 || crrdata.status == 3)
                        {
                            dailyMissionHighlight = true;
                        }
                    }
                }
            }

            //修改对应red_point
            MainPageController updateState = ControllerManager.GetInstance().GetStateUIController((int)TabName.LOGIN) as MainPageController;
            if (dailyMissionHighlight || mainMissionHighlight)
            {
                updateState.changeRedPointForButton(GameItemKeys.UIButtonKey.BTN_MainPage_Task, true);
            }
            else
            {
                updateState.changeRedPointForButton(GameItemKeys.UIButtonKey.BTN_MainPage_Task, false);
            }
        }, false);
    }


    /// <summary>
    /// Rebuilds both lists the same way DoLoading does, but instead of calling a page callback it
    /// redraws the tab recorded in tagFlag.
    /// </summary>
    public void OnEnergyBuyFinish()
    {
        //复用doload
        dailyMissionList = new List<CurrentMissionData>();
        mainMissionList = new List<CurrentMissionData>();

        // The overlay is shown through the current UI controller, which may be a different screen
        // from this page; it is closed when the reply arrives.
        ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().StartUILoading();
        HttpClient.GetInstance().Request(ConfigStrings.DAILYTASK_GETTASKLIST, null, (Response res) =>
        {
            ControllerManager.GetInstance().GetCurrentUIController().GetPageLoading().EndUILoding();
            if (res.DetailData != null && res.Status == 0)
            {
                for (int i = 0; i < res.DetailData["taskList"].Count; i++)
                {
                    CurrentMissionData newdata = new CurrentMissionData();
                    newdata.InitFromJson(res.DetailData["taskList"][i]);

                    if (newdata.taskType == 1)
                    {
                        if (mainMissionList.Count % 2 == 1)
                        {
                            newdata.lighted = false;
                        }
                        else
                        {
                            newdata.lighted = true;
                        }
                        mainMissionList.Add(newdata);
                    }
                    else if (newdata.taskType == 2)
                    {
                        if (dailyMissionList.Count % 2 == 1)
                        {
                            newdata.lighted = false;
                        }
                        else
                        {
                            newdata.lighted = true;
                        }
                        dailyMissionList.Add(newdata);
                    }
                }
            }

            // The missions page may not have been opened when energy is bought from the main screen.
            if (missionView != null)
            {
                // tagFlag still holds the tab picked before the energy purchase, so the same list
                // is reinstalled.
                switch (tagFlag)
                {
                    case 0:
                        missionView.InstallData(dailyMissionList);
                        break;
                    case 1:
                        missionView.InstallData(mainMissionList);
                        break;
                }
            }
        }, false);

    }
}
