/*
 * Draws a chapter's star progress and its reward boxes. Refresh adds up the stars of every
 * section. For each configured chapter reward, it fills the matching box's tip with one line per
 * reward and shows that tip only while the box is held. It then walks the rewardReceive entries in
 * ascending key order, pairing the n-th entry with the n-th box. Each box becomes opened,
 * claimable (key within the star total) or locked, and clicking a claimable box asks the
 * controller for the reward under that key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChapterRewardView : MonoBehaviour
{
    #region Fields

    public GameObject[] boxes;

    public UIProgressBar prograssBar;

    public int currentStar = 0;

    /// <summary>
    /// Key acts as a star threshold and value tells whether that box's reward was received; the
    /// sorted order decides which box each entry lands on.
    /// </summary>
    private SortedDictionary<int, bool> boxOpenDic;

    private SectionPageController controller;

    private SUserSectionChapterData chapter;

    #endregion

    #region Methods

    /// <summary>
    /// Init the specified chapter.
    /// </summary>
    /// <param name="chapter">Chapter.</param>
    public void Init(SectionPageController ctrl, SUserSectionChapterData chapter)
    {
        this.controller = ctrl;
        this.Refresh(chapter);
    }

    private int CountStar(SUserSectionChapterData chapter)
    {
        int countStar = 0;
        var sections = chapter.sections;
        foreach (var section in sections)
        {
            countStar += section.star;
        }
        return countStar;
    }

    public void Refresh(SUserSectionChapterData chapter)
    {
        this.chapter = chapter;
        boxOpenDic = chapter.rewardReceive;

        var index = 0;
        var countStar = CountStar(chapter);
        var lastRewardNum = 0;

        // Without chapter configuration the method returns before touching any box or the progress
        // bar.
        var chapterInfo = SectionDataFastIndex.GetDefaultChapter(chapter.chapterId);
        if (chapterInfo == null)
        {
            return;
        }
        // boxes must have at least as many entries as chapterRewards, since index i reads it
        // directly.
        for (int i = 0, length = chapterInfo.chapterRewards.Count; i < length; i++)
        {
            var boxRoot = this.boxes[i];
            var box = boxRoot.transform.FindChild("Box").gameObject;

            var tipsList = chapterInfo.chapterRewards[i];
            var tipsCount = tipsList.Count;
            var tips = new string[(int)tipsCount];
            for (int j = 0; j < tipsCount; j++)
            {
                tips[j] = SSectionRewardData.GetRewardDisplayString(tipsList[j]);
            }

            var tipsLabel = boxRoot.transform.FindChild("RewardInfo/Label").GetComponent<UILabel>();
            tipsLabel.text = String.Join("\n", tips);
            var infoT = boxRoot.transform.FindChild("RewardInfo");

            var bouttonB = box.GetComponent<PressEventButton>();

            var onPressDown = new List<EventDelegate>();
            onPressDown.Add(new EventDelegate(() =>
            {
                infoT.gameObject.SetActive(true);
            }));

            bouttonB.onPressDown = onPressDown;

            var onPressUp = new List<EventDelegate>();
            onPressUp.Add(new EventDelegate(() =>
            {
                infoT.gameObject.SetActive(false);

            }));
            bouttonB.onPressUp = onPressUp;
        }

        // Progress is the star total over a fixed 30, e.g. 18 stars gives 0.6.
        prograssBar.value = countStar * 1.0f / 30;
        foreach (var boxIndex in boxOpenDic.Keys)
        {
            var boxRoot = boxes[index];
            var isRewardRecieved = boxOpenDic[boxIndex];
            var box = boxRoot.transform.FindChild("Box").gameObject;
            var infomation = boxRoot.transform.FindChild("Information").gameObject;
            var opened = boxRoot.transform.FindChild("Opened").gameObject;
            // Received: the closed box is hidden with its click handlers cleared, and the
            // information and opened parts are shown.
            if (isRewardRecieved)
            {
                box.SetActive(false);
                var bouttonB = box.GetComponent<PressEventButton>();

                bouttonB.onClick = new List<EventDelegate>();

                infomation.SetActive(true);
                opened.SetActive(true);
            }
            else if (boxIndex <= countStar)
            {
                // Claimable, e.g. key 10 with 12 stars. The box animates and is forced to white in
                // every button state. Clicking it claims the reward under this key.
                box.SetActive(true);
                box.animation.Play();
                var boxSprite = box.GetComponent<UISprite>();
                var boxButton = box.GetComponent<PressEventButton>();
                boxSprite.color = Color.white;
                boxButton.defaultColor = Color.white;
                boxButton.hover = Color.white;
                boxButton.pressed = Color.white;
                boxButton.UpdateColor(true, true);
                var keyStr = boxIndex.ToString();
                var onClick = new List<EventDelegate>();
                onClick.Add(new EventDelegate(() =>
                {
                    this.controller.GetChapterReward(chapter.chapterId, Int32.Parse(keyStr));
                }));
                boxButton.onClick = onClick;
                // Drops the press-down handler set in the first loop, so holding a claimable box
                // no longer shows its tip.
                boxButton.onPressDown = null;
                infomation.SetActive(false);
                opened.SetActive(false);
            }
            else
            {
                // Locked: the box and its information stay visible and the opened part is hidden.
                box.SetActive(true);
                infomation.SetActive(true);
                opened.SetActive(false);
            }
            lastRewardNum = boxIndex;
            index++;
        }
    }

    private void ShowReward(System.Collections.Generic.List<SRewardData> rewardList)
    {
        UTTools.CreatTips("1234567");
    }

    #endregion
}
