/*
 * Builds a panel of reward entries, one RewardDetail prefab per reward, sorted into two tables.
 * Both Init overloads give each entry a zero-padded index name, an icon sprite named after the
 * numeric item type, a number or a looked-up name, and a click list. Each entry then goes under
 * fixTable or flexTable, and both tables are repositioned. The SRewardData overload reads counts
 * and IDs from each record and splits entries between the tables by type. The SSectionRewardData
 * overload reads two parallel lists, puts every entry in fixTable and then plays the opening scale
 * tween.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardView : MonoBehaviour 
{
    public int width;
    public int height;
    public UILabel titleLabel;
    public TweenScale beginScale;
    private List<SRewardData> rewardList;
    private List<SRewardData> commonList;
    private List<SRewardData> lootList;
    public UITable fixTable;
    public UITable flexTable;
    /// <summary>
    /// Amount types (coin, exp, ticket, card ticket, action point, cash) show reward.num in Label.
    /// Object types (card, equipment, summon, summon skill, chip) look up their catalogue entry by
    /// reward.typeID, show its name in Name and hide Slot.
    /// </summary>
    public void Init(List<SRewardData> rewards)
    {
        rewardList = rewards;
        int count = 0;
        foreach (SRewardData reward in rewards)
        {
            GameObject rObj = Instantiate(Resources.Load("Instance/Section/RewardDetail")) as GameObject;
            // Names 000, 001, 002 and so on keep alphabetical order equal to list order. Past 999
            // the names grow to four digits and that match no longer holds.
            rObj.name = (count++).ToString().PadLeft(3, '0');
            Transform t = rObj.transform;
            UISprite item_kind = t.FindChild("Icon").GetComponent<UISprite>();
            UILabel label = t.FindChild("Label").GetComponent<UILabel>();
            UILabel name_label = t.FindChild("Name").GetComponent<UILabel>();
            GameObject slot = t.FindChild("Slot").gameObject;
            UIButton b = rObj.GetComponent<UIButton>();
            // The icon sprite is named from the enum's numeric value, so a type with value 3 uses
            // sprite type3 and the atlas needs one sprite per type.
            int kind = (int)reward.rewardType;
            item_kind.spriteName = "type" + kind;
            List <EventDelegate> delegates = new List<EventDelegate>();
            // The switch picks both the text shown and the table; an item type not listed here
            // leaves the entry without a parent.
            switch (reward.rewardType)
            {
                case SItemType.COIN:
                    label.text = reward.num.ToString();
                    // Coin, exp and cash go to fixTable; tickets, card tickets, action points and
                    // every object type go to flexTable.
                    t.parent = fixTable.transform;
                    break;
                case SItemType.CARD:
                    SNewCardDefaultData card = DefaultDataManager.Instance.GetNewDefaultCard(reward.typeID);
                    // A card missing from the catalogue still gets an entry, named <unknown>, with
                    // no click delegate.
                    if (card != null)
                    {
                        name_label.text = card.CardName;
                        delegates.Add(
                            new EventDelegate(
                                () =>
                                    {

                                    }));
                    }
                    else
                    {
                        name_label.text = "<unknown>";
                    }
                    slot.SetActive(false);
                    t.parent = flexTable.transform;
                    break;
                case SItemType.EQUIPMENT:
                    SCardEquipDefaultData equip = DefaultDataManager.Instance.GetDefaultCardEquip(reward.typeID);
                    // Unlike cards, equipment, summons, skills and chips keep the prefab's name
                    // text when the lookup returns null.
                    if (equip != null)
                    {
                        name_label.text = equip.EquipmentName;
                        delegates.Add(
                            new EventDelegate(
                                () =>
                                    {
                                    }));
                    }
                    slot.SetActive(false);
                    t.parent = flexTable.transform;
                    break;
                case SItemType.SUMMON:
                    SSummonDefaultData summon = DefaultDataManager.Instance.GetDefaultSummon(reward.typeID);
                    if (summon != null)
                    {
                        name_label.text = summon.SummonName;
                        delegates.Add(
                            new EventDelegate(
                                () =>
                                    {
                                    }));
                    }
                    slot.SetActive(false);
                    t.parent = flexTable.transform;
                    break;
                case SItemType.SUMMON_SKILL:
                    SSummonSkillDefaultData skill = DefaultDataManager.Instance.GetDefaultSummonSkill(reward.typeID);
                    if (skill != null)
                    {
                        name_label.text = skill.Summonskillname;
                        delegates.Add(
                            new EventDelegate(
                                () =>
                                    {
                                    }));
                    }
                    slot.SetActive(false);
                    t.parent = flexTable.transform;
                    break;
                case SItemType.CHIP:
                    SChipDefaultData chip = DefaultDataManager.Instance.GetDefaultChip(reward.typeID);
                    if (chip != null)
                    {
                        name_label.text = chip.Chipname;
                        delegates.Add(
                            new EventDelegate(
                                () =>
                                    {
                                    }));
                    }
                    slot.SetActive(false);
                    t.parent = flexTable.transform;
                    break;
                case SItemType.EXP:
                    label.text = reward.num.ToString();
                    t.parent = fixTable.transform;
                    break;
                case SItemType.TICKET:
                    label.text = reward.num.ToString();
                    t.parent = flexTable.transform;
                    break;
                case SItemType.CARD_TICKET:
                    label.text = reward.num.ToString();
                    t.parent = flexTable.transform;
                    break;
                case SItemType.ACTION_POINT:
                    label.text = reward.num.ToString();
                    t.parent = flexTable.transform;
                    break;
                case SItemType.CASH:
                    label.text = reward.num.ToString();
                    t.parent = fixTable.transform;
                    break;
            }
            // The click list is replaced wholesale; it stays empty for amount types and for failed
            // lookups.
            b.onClick = delegates;
            t.localScale = Vector3.one;
            // Scale and position are reset after parenting so each entry starts at the table
            // origin; Reposition below then lays out each table's children.
            t.localPosition = Vector3.zero;
        }
        fixTable.Reposition();
        flexTable.Reposition();
    }
    
    
    /// <summary>
    /// typeList and rewardList are parallel: entry i has type typeList[i] and payload
    /// rewardList[i]. The loop runs over typeList, so rewardList must hold at least as many items.
    /// </summary>
    public void Init(SSectionRewardData rewards)
    {
        List<SItemType> typeList = rewards.typeList;
        List<System.Object> itemIdList = rewards.rewardList;

        int count = typeList.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject sectionBox = Instantiate(Resources.Load("Instance/Section/RewardDetail")) as GameObject;
            // Same zero-padded naming as the other overload, taken from the loop index.
            sectionBox.name = i.ToString().PadLeft(3, '0');

            Transform t = sectionBox.transform;
            UISprite item_kind = t.FindChild("Icon").GetComponent<UISprite>();
            UILabel label = t.FindChild("Label").GetComponent<UILabel>();
            UILabel name_label = t.FindChild("Name").GetComponent<UILabel>();
            GameObject slot = t.FindChild("Slot").gameObject;
            UIButton b = sectionBox.GetComponent<UIButton>();
            
            SItemType kind = typeList[i];
            // For amount types the payload must be a boxed int, since the unboxing casts below
            // throw on any other boxed type. For object types it must be the matching user data
            // record, or the as cast yields null.
            System.Object reward = itemIdList[i];
            

            int kind_num = (int)kind;
            item_kind.spriteName = "type" + kind_num;
            List<EventDelegate> delegates = new List<EventDelegate>();
            
            switch (kind)
            {
                case SItemType.COIN:
                    // Coin and the other amount types below show the boxed int itself, not a count
                    // field.
                    label.text = ((int)reward).ToString();
                    t.parent = fixTable.transform;
                    break;
                case SItemType.CARD:
                    // Card payloads are SUserCardData, and the catalogue is queried by their
                    // CardID.
                    SUserCardData cardData = reward as SUserCardData;
                    SNewCardDefaultData card = DefaultDataManager.Instance.GetNewDefaultCard(cardData.CardID);
                    if (card != null)
                    {
                        name_label.text = card.CardName;
                        delegates.Add(
                            new EventDelegate(
                                () =>
                                {

                                }));
                    }
                    else
                    {
                        name_label.text = "<unknown>";
                    }
                    // In this overload every type, amounts and objects alike, goes to fixTable,
                    // and Slot is left as the prefab has it.
                    t.parent = fixTable.transform;
                    break;
                case SItemType.EQUIPMENT:
                    SUserCardEquipData cardEquip = reward as SUserCardEquipData;
                    // As in the card case, a null catalogue result is checked; unlike it, the
                    // name is left as it is.
                    SCardEquipDefaultData equip = DefaultDataManager.Instance.GetDefaultCardEquip(cardEquip.EquipmentID);
                    
                    if (equip != null)
                    {
                        name_label.text = equip.EquipmentName;
                        delegates.Add(
                            new EventDelegate(
                                () =>
                                    {
                                    }));
                    }
                   
                    t.parent = fixTable.transform;
                    break;
                case SItemType.SUMMON:
                    // Summon, summon skill and chip payloads are their user data records, looked
                    // up by SummonID, SummonSkillID and chipID.
                    SUserSummonData summonData = reward as SUserSummonData;
                    SSummonDefaultData summon = DefaultDataManager.Instance.GetDefaultSummon(summonData.SummonID);

                    if (summon != null)
                    {
                        name_label.text = summon.SummonName;
                        delegates.Add(
                            new EventDelegate(
                                () =>
                                    {
                                    }));
                    }
                    
                    t.parent = fixTable.transform;
                    break;
                case SItemType.SUMMON_SKILL:
                    SUserSummonSkillData skillData = reward as SUserSummonSkillData;
                    SSummonSkillDefaultData skill = DefaultDataManager.Instance.GetDefaultSummonSkill(skillData.SummonSkillID);
                    if (skill != null)
                    {
                        name_label.text = skill.Summonskillname;
                        delegates.Add(
                            new EventDelegate(
                                () =>
                                    {
                                    }));
                    }
                    t.parent = fixTable.transform;
                    break;
                case SItemType.CHIP:
                    SUserChipData chipData = reward as SUserChipData;
                    SChipDefaultData chip = DefaultDataManager.Instance.GetDefaultChip(chipData.chipID);
                    
                    if (chip != null)
                    {
                        name_label.text = chip.Chipname;
                        delegates.Add(
                            new EventDelegate(
                                () =>
                                    {
                                    }));
                    }
                    
                    t.parent = fixTable.transform;
                    break;
                case SItemType.EXP:
                    label.text = ((int)reward).ToString();
                    t.parent = fixTable.transform;
                    break;
                case SItemType.TICKET:
                    label.text = ((int)reward).ToString();
                    t.parent = fixTable.transform;
                    break;
                case SItemType.CARD_TICKET:
                    label.text = ((int)reward).ToString();
                    t.parent = fixTable.transform;
                    break;
                case SItemType.ACTION_POINT:
                    label.text = ((int)reward).ToString();
                    t.parent = fixTable.transform;
                    break;
                case SItemType.CASH:
                    label.text = ((int)reward).ToString();
                    t.parent = fixTable.transform;
                    break;
            }
            b.onClick = delegates;
            t.localScale = Vector3.one;
            t.localPosition = Vector3.zero;
        }
        fixTable.Reposition();
        flexTable.Reposition();
        // beginScale is optional; when assigned, its tween plays once all entries are laid out.
        if (beginScale != null)
        {
            beginScale.Play();
        }
    }
    
    
    /// <summary>
    /// Children are collected into a list first because detaching inside an index loop would shift
    /// later children down and skip every second one.
    /// </summary>
    private void Clean()
    {
        int childCount = transform.childCount;
        List<GameObject> childList = new List<GameObject>();
        for (int i = 0; i < childCount; i++)
        {
            childList.Add(transform.GetChild(i).gameObject);
        }
        foreach (GameObject child in childList)
        {
            // Unity objects compare equal to null once destroyed, so children already destroyed
            // are skipped.
            if (child != null)
            {
                // Deactivating and detaching hide the child and remove it from this view before
                // the deferred Destroy takes effect.
                child.SetActive(false);
                child.transform.parent = null;
                Destroy(child);
            }
        }
    }
} 
