/*
 * Fills one reused row of a UIListGrid with a daily task. installData looks up the task's static
 * definition by taskId, then writes the name, description, progress, action button, icon, reward
 * slots and background highlight from that definition together with the per-player
 * CurrentMissionData. init must run before any installData, because it creates the icon objects
 * under the first two reward slots, and installData later finds and fills them with
 * GetComponentInChildren. The button callbacks reach the MissionsView two levels above the grid's
 * parent and route clicks through its missionPage.InitBtn.
 */
using UnityEngine;

public class MissionItemRender : UIListRender
{
    public MissionItemRender()
    {
    }

    /// <summary>
    /// After the base call, data that is not a CurrentMissionData is ignored and the row keeps its
    /// previous contents. Rows are reused, so the code below overwrites what the last task left
    /// behind: the button is reactivated, click handlers are cleared before new ones are added, and
    /// unused reward slots are hidden.
    /// </summary>
    public override void installData(object data, UIListGrid masterG, bool onlyRefreshData = false)
    {
        base.installData(data, masterG, onlyRefreshData);

        if (data is MissionsPage.CurrentMissionData)
        {
            // The static definition is fetched once here; the per-player fields are read from the
            // same data object through repeated casts.
            SDayTaskDefaultData dailyData = DefaultDataManager.Instance.GetDayTaskDefaultData((data as MissionsPage.CurrentMissionData).taskId);

            transform.Find("Name").GetComponent<UILabel>().text = dailyData.taskName;

            transform.Find("ContentBack/Content").GetComponent<UILabel>().text = dailyData.taskDes;

            // Progress is shown as count over target, e.g. count 3 and taskNum 5 give "3/5".
            transform.Find("ContentBack/Progress").GetComponent<UILabel>().text = (data as MissionsPage.CurrentMissionData).count + "/" + dailyData.taskNum;

            Transform btn = transform.Find("TurningBtn");
            // The button is reactivated on every install, because status 2 with targetUrl "0"
            // hides it and a later task shown in this row would otherwise keep it hidden.
            btn.gameObject.SetActive(true);

            // A status outside 1 to 4 leaves the button's label, sprite and handlers as the
            // previous install left them; only the reactivation above applies.
            switch ((data as MissionsPage.CurrentMissionData).status)
            {
                // Status 1 shows the grey sprite, disables the UIButton and clears its handlers.
                case 1:
                    btn.Find("Label").GetComponent<UILabel>().text = "未开启";
                    btn.GetComponent<UIButton>().enabled = false;
                    btn.GetComponent<UISprite>().spriteName = "graybtn";
                    btn.GetComponent<UIButton>().onClick.Clear();
                    break;
                case 2:
                    // With targetUrl "0" the button is hidden for this row, although its label,
                    // sprite and handler are still set up below.
                    if (dailyData.targetUrl == "0")
                    {
                        btn.gameObject.SetActive(false);
                    }
                    btn.Find("Label").GetComponent<UILabel>().text = "前往";
                    btn.GetComponent<UIButton>().enabled = true;
                    btn.GetComponent<UISprite>().spriteName = "greenbtn";
                    btn.GetComponent<UIButton>().onClick.Clear();
                    // MissionsView is looked up when the click happens, so it must still be an
                    // ancestor at that point; the lambda captures this install's dailyData.
                    btn.GetComponent<UIButton>().onClick.Add(new EventDelegate(()=>{
                        masterG.transform.parent.parent.GetComponent<MissionsView>().missionPage.InitBtn("Turning", 0, dailyData.targetUrl);
                    }));
                    break;
                case 3:
                    btn.Find("Label").GetComponent<UILabel>().text = "可领奖";
                    btn.GetComponent<UIButton>().enabled = true;
                    btn.GetComponent<UISprite>().spriteName = "yellowbtn";
                    btn.GetComponent<UIButton>().onClick.Clear();
                    // The claim click passes the task's own taskID and a null target to InitBtn.
                    btn.GetComponent<UIButton>().onClick.Add(new EventDelegate(()=>{
                        masterG.transform.parent.parent.GetComponent<MissionsView>().missionPage.InitBtn("GetReward", dailyData.taskID, null);
                    }));
                    break;
                case 4:
                    btn.GetComponent<UIButton>().enabled = false;
                    btn.GetComponent<UISprite>().spriteName = "graybtn";
                    btn.Find("Label").GetComponent<UILabel>().text = "已领奖";
                    break;
            }

            // The icon sprite name is the taskIcon number as text for 1 to 10; any other value
            // keeps whatever sprite the row showed before.
            switch (dailyData.taskIcon)
            {
                case 1:
                    transform.Find("Icon").GetComponent<UISprite>().spriteName = "1";
                    break;
                case 2:
                    transform.Find("Icon").GetComponent<UISprite>().spriteName = "2";
                    break;
                case 3:
                    transform.Find("Icon").GetComponent<UISprite>().spriteName = "3";
                    break;
                case 4:
                    transform.Find("Icon").GetComponent<UISprite>().spriteName = "4";
                    break;
                case 5:
                    transform.Find("Icon").GetComponent<UISprite>().spriteName = "5";
                    break;
                case 6:
                    transform.Find("Icon").GetComponent<UISprite>().spriteName = "6";
                    break;
                case 7:
                    transform.Find("Icon").GetComponent<UISprite>().spriteName = "7";
                    break;
                case 8:
                    transform.Find("Icon").GetComponent<UISprite>().spriteName = "8";
                    break;
                case 9:
                    transform.Find("Icon").GetComponent<UISprite>().spriteName = "9";
                    break;
                case 10:
                    transform.Find("Icon").GetComponent<UISprite>().spriteName = "10";
                    break;
            }
            Transform gridArray = transform.Find("RewardsGrid");
            // The loop runs over the grid's existing children, so at most childCount rewards are
            // shown, and slots past the reward array's length are hidden. For example, 2 children
            // and 3 rewards show the first two rewards.
            for (int i = 0; i < gridArray.childCount; i++)
            {
                if (i < dailyData.taskRewardArray.Length)
                {
                    Transform oneReward = gridArray.GetChild(i);
                    oneReward.gameObject.SetActive(true);
                    ItemIconViewLogic logic = oneReward.GetComponentInChildren<ItemIconViewLogic>();
                    // Removing the icon's Collider means the reward icon no longer receives
                    // touches in the list.
                    Destroy(logic.gameObject.GetComponent<Collider>());
                    RewardIconCreateLogic.SetRewardIcon(dailyData.taskRewardArray[i], logic);
                    // The count is shown with a "×" prefix, e.g. num 20 gives "×20".
                    oneReward.Find("Label").GetComponent<UILabel>().text = "×" + dailyData.taskRewardArray[i].num;
                }
                else
                {
                    gridArray.GetChild(i).gameObject.SetActive(false);
                }
                // Reposition closes the gaps left by hidden slots; it runs once per child inside
                // the loop.
                gridArray.GetComponent<UIGrid>().Reposition();
            }
            // lighted switches the background alpha between 1 and 0.01.
            if ((data as MissionsPage.CurrentMissionData).lighted)
            {
                transform.Find("Background").GetComponent<UISprite>().alpha = 1f;
            }
            else
            {
                transform.Find("Background").GetComponent<UISprite>().alpha = 0.01f;
            }
        }
        
    }

    /// <summary>
    /// Creates a size76 icon under RewardIcon in each of the first two reward slots and resets it
    /// to local origin and unit scale, so the grid needs at least two children. These are the icons
    /// installData fills with reward data.
    /// </summary>
    public override void init()
    {
        Transform reward1 = transform.Find("RewardsGrid").GetChild(0).Find("RewardIcon");
        Transform reward2 = transform.Find("RewardsGrid").GetChild(1).Find("RewardIcon");
        GameObject icon1 = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size76, 2, reward1);
        icon1.transform.localPosition = Vector3.zero;
        icon1.transform.localScale = Vector3.one;
        GameObject icon2 = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size76, 2, reward2);
        icon2.transform.localPosition = Vector3.zero;
        icon2.transform.localScale = Vector3.one;
    }
    /// <summary>
    /// unInstallData and destory do nothing for this row type.
    /// </summary>
    public override void unInstallData()
    {
    }

    public override void destory()
    {
    }
}
