/*
 * Shows one reward as a big icon, a small type sprite and an amount label, and destroys its own
 * game object when the back button or the icon button is clicked. Both RefreshWithData overloads
 * end in the SRewardData one, which first runs Init to cache the child references and wire the
 * buttons.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChapterRewardOneIconView : MonoBehaviour
{

    #region Fields

    private Transform bigIconParent;
    private UISprite smallIconSprite;

    private UILabel valueLabel;
    /// <summary>
    /// Set at the end of Init so the child lookups and button wiring happen once, however many
    /// times RefreshWithData runs.
    /// </summary>
    private bool inited = false;

    #endregion

    #region Methods

    private void Init()
    {
        if (inited)
        {
            return;
        }
        bigIconParent = base.transform.DeepChildSearch("IconParent");
        smallIconSprite = base.transform.DeepChildSearch("ItemIcon").GetComponent<UISprite>();

        valueLabel = base.transform.DeepChildSearch("ValueLabel").GetComponent<UILabel>();
        UIButton backButton = base.transform.DeepChildSearch("BackButton").GetComponent<UIButton>();
        UIButton iconButton = base.transform.DeepChildSearch("ButtonTexture").GetComponent<UIButton>();
        // One delegate list is shared by both buttons, so a click on either destroys this view.
        var onclick = new List<EventDelegate>();

        onclick.Add(new EventDelegate(() =>
        {
            if (this.gameObject != null)
            {
                Destroy(this.gameObject);
            }
        }));

        backButton.onClick = onclick;
        iconButton.onClick = onclick;
        inited = true;
    }

    public void RefreshWithData(SRewardData reward)
    {
        Init();
        RewardIconCreateLogic.CreateRewardIcon(reward, ItemIconViewLogic.IconSize.size104, 20, this.bigIconParent);
        smallIconSprite.spriteName = "type" + reward.typeID;
        valueLabel.text = reward.num.ToString();

    }
    #endregion

    /// <summary>
    /// Only the first type and the first value are shown; any further entries are ignored. Init
    /// runs through the overload this forwards to.
    /// </summary>
    public void RefreshWithData(SSectionRewardData rewards)
    {
        var type = rewards.typeList[0];
        var value = rewards.rewardList[0];

        var reward = new SRewardData();

        reward.rewardType = type;
        reward.typeID = (int)type;
        // The value is cast straight to int, so here it must hold a number.
        reward.num = (int)value;

        RefreshWithData(reward);
    }
}
