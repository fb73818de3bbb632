/*
 * Fills an elite-challenge dialog for a chapter: its name, the remaining elite attempts, coin and
 * exp amounts, and an icon per non-resource reward laid out in a grid. Cancel closes the message
 * box created here and confirm runs the given callback. When the current section controller is in
 * guide mode, the confirm button becomes the guide target.
 */
using System.Collections.Generic;
using UnityEngine;

public class EliteSectionView : MonoBehaviour
{

    #region Fields

    public UILabel chapterLabel;
    public UILabel remainLabel;

    public UIButton cancelButton;
    public UIButton confirmButton;

    public MessageBox box;
    #endregion

    #region Methods

    public void Init(SUserSectionChapterData chapter, CallBack onConfirmClickCallback)
    {
        var defaultChapterData = SectionDataFastIndex.GetDefaultChapter(chapter.chapterId);
        chapterLabel.text = defaultChapterData.chapterName;

        // Remaining attempts are the configured count minus those used, e.g. 3 − 1 = 2. The result
        // is not clamped, so it can go below zero.
        var remainCount = defaultChapterData.eliteCount - chapter.eliteCount;
        remainLabel.text = remainCount.ToString();

        var allRewards = defaultChapterData.eliteRewards;
        box = MessageBox.CreateMessageBox(this.gameObject, false);

        var rewards = new List<SRewardData>();
        foreach (var reward in allRewards)
        {
            // Only types outside the six counted resources get icons. Coin and exp go to their own
            // labels, and the other resources are not shown.
            if ((reward.rewardType != SItemType.ACTION_POINT) && (reward.rewardType != SItemType.CARD_TICKET) && (reward.rewardType != SItemType.CASH) && (reward.rewardType != SItemType.COIN) && (reward.rewardType != SItemType.EXP) && (reward.rewardType != SItemType.TICKET))
            {
                rewards.Add(reward);
            }
            switch (reward.rewardType)
            {
                case SItemType.COIN:
                    UTTools.DeepChildSearch(transform, "CoinLabel").GetComponent<UILabel>().text = reward.num.ToString();
                    break;
                case SItemType.EXP:
                    UTTools.DeepChildSearch(transform, "ExpLabel").GetComponent<UILabel>().text = reward.num.ToString();
                    break;
                default:
                    break;
            }
        }

        Transform grid = UTTools.DeepChildSearch(transform, "Grid");

        for (int i = 0, ei = rewards.Count; i < ei; ++i)
        {
            SRewardData reward = rewards[i];
            GameObject icon = RewardIconCreateLogic.CreateRewardIcon(reward, ItemIconViewLogic.IconSize.size76, 20, grid);
            icon.name = "loot_" + i;
        }

        grid.GetComponent<UIGrid>().Reposition();


        var confirmOnClicks = new List<EventDelegate>();
        confirmOnClicks.Add(new EventDelegate(box.Finish));
        // Cancel closes the message box created above through its Finish.
        cancelButton.onClick = confirmOnClicks;

        SectionController sectionController = ControllerManager.GetInstance().GetCurrentUIController() as SectionController;
        if (sectionController != null && sectionController.guideMode)
        {
            // The confirm button is handed over as the guide target before the current guide step
            // ends and the next one starts.
            sectionController.guideButtonTransform = confirmButton.transform;
            sectionController.EndThisGuide();
            sectionController.DoGuide();
        }

        var onClicks = new List<EventDelegate>();

        onClicks.Add(new EventDelegate(() =>
        {
            if (onConfirmClickCallback != null)
            {
                onConfirmClickCallback.Invoke();
            }
        }));

        confirmButton.onClick = onClicks;
    }

    #endregion
}
