/*
 * Builds and fills a small NGUI icon: a background sprite on the root object plus child widgets
 * for a picture, race, profession, a star row and a level label. createIcon instantiates a prefab
 * per size, loaded from Resources once and kept in a static dictionary. It then runs init to bind
 * the children, shifts every widget's depth by the caller's start depth and optionally parents the
 * icon. After that, one install method picks which children stay visible and sets sprite names,
 * atlases and materials from DefaultDataManager. RewardIconCreateLogic routes a reward to the
 * matching install method.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the bound child widgets and the icon size. It must be created through createIcon, or have
/// init called, before any install or gray call, because those dereference the widget fields.
/// </summary>
public class ItemIconViewLogic : MonoBehaviour {

    /// <summary>
    /// Each value is a pixel size that is written into both the prefab path and the background
    /// sprite name. For example, size104 loads "Templates/itemIcons/ItemIcon104x104" and produces
    /// background names starting "icon_104_".
    /// </summary>
    public enum IconSize
    {
        size76 = 76, 
        size104 = 104 
    }

    /// <summary>
    /// Start depths that callers of createIcon pass by name; both icons start at depth 0.
    /// </summary>
    public static class CREATE_TYPE
    {
        public const int ItemIcon = 0;
    }

    public static class IconFlags
    {
        public const int SkillIcon = 0;
    }


    /// <summary>
    /// The widget fields stay null until init binds them. backGround is the UISprite on the icon's
    /// own GameObject, and the rest are found by child name.
    /// </summary>
    private UISprite backGround;
    private UISprite race;
    private UISprite profession;
    private UISprite star;
    private CustomAlphaSprite iconPic;
    private UILabel level;

    /// <summary>
    /// createIcon overwrites this with the size it built. The card installs use it to choose row
    /// index 0 for size76 and 1 for size104.
    /// </summary>
    public IconSize iconSize = IconSize.size104;

    /// <summary>
    /// Static, so one loaded prefab per size is shared by every icon for the life of the app
    /// domain. Later icons are instantiated from the stored prefab without calling Resources.Load
    /// again.
    /// </summary>
    private static Dictionary<IconSize, GameObject> cache = new Dictionary<IconSize, GameObject>();
    /// <summary>
    /// Creates an icon and reports through endDepth the first depth a following widget can use
    /// without overlapping. For example, widgets at depths 0, 1 and 2 with startDepth 10 become 10,
    /// 11 and 12, so endDepth is 13.
    /// </summary>
    public static GameObject createIcon(IconSize size, int startDepth, out int endDepth,Transform parent = null)
    {
        GameObject ins;
        if (cache.ContainsKey(size))
        {
            GameObject cachePrefab = cache[size];
            ins = GameObject.Instantiate(cachePrefab) as GameObject;
        }
        else
        {
            // For size76 the path becomes "Templates/itemIcons/ItemIcon76x76". The loaded prefab
            // is stored before instantiation, so the next call for that size takes the cached
            // branch.
            GameObject prefab = Resources.Load("Templates/itemIcons/ItemIcon" + ((int)size).ToString() + "x" + ((int)size).ToString(), typeof(GameObject)) as GameObject;
            cache[size] = prefab;
            ins = GameObject.Instantiate(prefab) as GameObject;
        }
        
        var comp = ins.GetComponent<ItemIconViewLogic>();
        comp.iconSize = size;
        // Binds the child widgets and records the size before the caller gets the icon, so an
        // install method can be called straight away.
        comp.init();


        // GetComponentsInChildren also returns the root's own background sprite, but by default it
        // skips inactive objects. Widgets on children that are inactive in the prefab keep their
        // original depth.
        UIWidget[] allChild = ins.GetComponentsInChildren<UIWidget>();
        // The maximum starts at 0, so an icon with no active widgets yields endDepth 1.
        int maxDepth = 0;
        foreach (UIWidget some in allChild)
        {
            some.depth += startDepth;
            maxDepth = Mathf.Max(maxDepth, some.depth);
        }
        endDepth = maxDepth + 1; 
        
        // Resetting local position and scale places the icon at the parent's origin at its prefab
        // size. The layer is copied only onto the root object, not onto its children.
        if( parent != null )
        {    ins.transform.parent = parent;
            ins.transform.localPosition = Vector3.zero;
            ins.transform.localScale = Vector3.one;
            ins.layer = parent.gameObject.layer;
        }

        return ins;
    }

    /// <summary>
    /// Same steps as the overload above, except that it does not track the highest depth. Use it
    /// when nothing else is stacked after the icon.
    /// </summary>
    public static GameObject createIcon(IconSize size, int startDepth, Transform parent = null)
    {
        GameObject ins;
        if (cache.ContainsKey(size))
        {
            GameObject cachePrefab = cache[size];
            ins = GameObject.Instantiate(cachePrefab) as GameObject;
        }
        else
        {
            GameObject prefab = Resources.Load("Templates/itemIcons/ItemIcon" + ((int)size).ToString() + "x" + ((int)size).ToString(), typeof(GameObject)) as GameObject;
            cache[size] = prefab;
            ins = GameObject.Instantiate(prefab) as GameObject;
        }
        
        var comp = ins.GetComponent<ItemIconViewLogic>();
        comp.iconSize = size;
        comp.init();


        UIWidget[] allChild = ins.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget some in allChild)
        {
            some.depth += startDepth;
        }
        
        if (parent != null)
        {
            ins.transform.parent = parent;
            ins.transform.localPosition = Vector3.zero;
            ins.transform.localScale = Vector3.one;
            ins.layer = parent.gameObject.layer;
        }
        return ins;
    }

    /// <summary>
    /// The background is switched with enabled rather than SetActive. Its sprite sits on the icon's
    /// own GameObject, and deactivating that object would deactivate every child too.
    /// </summary>
    public void hideOrShow(bool show)
    {
        backGround.enabled = show ;
        race.gameObject.SetActive( show) ;
        profession.gameObject.SetActive( show);
        iconPic.gameObject.SetActive(show);
        level.gameObject.SetActive(show);
        star.gameObject.SetActive(show);
    }



    /// <summary>
    /// The backGround null check makes repeated calls return at once, so calling init again after
    /// createIcon does nothing. Transform.Find returns null for a missing child name, so the
    /// chained GetComponent then throws. The prefab must contain IconPic, Race, Profession, Level
    /// and Star.
    /// </summary>
    public void init()
    {
        if( backGround != null )
        {
            return;
        }
        backGround = gameObject.GetComponent<UISprite>();
        iconPic = transform.Find("IconPic").GetComponent<CustomAlphaSprite>();
        race = transform.Find("Race").GetComponent<UISprite>();
        profession = transform.Find("Profession").GetComponent<UISprite>();
        level = transform.Find("Level").GetComponent<UILabel>();
        star = transform.Find("Star").GetComponent<UISprite>();
    }


    /// <summary>
    /// Holds the last character of the background sprite name as it was before the most recent gray
    /// call. Its starting value is "1".
    /// </summary>
    private string strOldColor = "1";

    /// <summary>
    /// Swaps only the final character of the background sprite name. Graying "icon_104_1_4" gives
    /// "icon_104_1_1" and saves "4"; ungraying puts "4" back. Each gray call overwrites the saved
    /// character, so restoring uses whatever the latest gray call saw.
    /// </summary>
    public void setPicGray(bool gray)
    {
        iconPic.isGray = gray;
        if( gray )
        {
            string strBackground = backGround.spriteName;
            string strNewBackground = strBackground.Substring(0, strBackground.Length - 1) + "1";
            backGround.spriteName = strNewBackground;

            strOldColor = strBackground.Substring(strBackground.Length - 1, 1);
        }
        else
        {
            string strBackground = backGround.spriteName;
            string strNewBackground = strBackground.Substring(0, strBackground.Length - 1) + strOldColor;
            backGround.spriteName = strNewBackground;
        }
    }


    /// <summary>
    /// Each install method calls this first to undo what an earlier install changed on the same
    /// icon, such as hidden children or the right-anchored count label. It resets the level label
    /// to bottom-left pivot, 10 px inside the left edge, and the star 10 px inside the right edge.
    /// With a background width of 104, level x is -42 and star x is 42.
    /// </summary>
    void showOrHideAll( bool show )
    {
        level.gameObject.SetActive(show);
        profession.gameObject.SetActive(show);
        race.gameObject.SetActive(show);
        star.gameObject.SetActive(show);
        iconPic.gameObject.SetActive(show);

        level.pivot = UIWidget.Pivot.BottomLeft;
        level.transform.localPosition = new Vector3(-backGround.width / 2 + 10, level.transform.localPosition.y, level.transform.localPosition.z);
        star.transform.localPosition = new Vector3(backGround.width / 2 - 10, star.transform.localPosition.y, level.transform.localPosition.z);
    }

    /// <summary>
    /// The background name combines size, row and a color number derived from the card's quality,
    /// for example "icon_104_1_&lt;color&gt;". The race and profession sprites come from the card's
    /// default data, and the picture uses head icon atlas group 0 keyed by card ID.
    /// </summary>
    public void installUserCard(SUserCardData data)
    {
        showOrHideAll(true);
        int iconSizeArrayIndex = iconSize == IconSize.size76 ? 0 : 1;

        SNewCardDefaultData defaultCardData = DefaultDataManager.Instance.GetNewDefaultCard(data.CardID);
        // On an unknown card ID the method returns after showOrHideAll has already activated every
        // child, so the widgets keep their previous sprites.
        if( defaultCardData == null )
        {
            Debug.Log(data.CardID + " is wrong card id;");
            return;
        }
        
        backGround.spriteName = "icon_" + ((int)iconSize).ToString() + "_" + iconSizeArrayIndex.ToString() + "_" + UTTools.GetColorIntByQulity(data.quality);
        level.text = "Lv." + data.Level.ToString();
        race.spriteName = "race_" + defaultCardData.race.ToString();
        profession.spriteName = "profession_" + defaultCardData.scope.ToString();
        iconPic.atlas = DefaultDataManager.Instance.GetHeadIconAtlas(0, data.CardID);
        if (iconPic.atlas == null)
        {
            Debug.LogError( "____________________________________________________________" );
        }
        iconPic.spriteName = data.CardID.ToString();
        iconPic.mMat = DefaultDataManager.Instance.GetSpecailCardMaterial(data.CardID, iconSizeArrayIndex);
        // The star widget's width is one atlas sprite's width times star / 2, using integer
        // division. A star value of 5 gives 2 sprite widths and 6 gives 3.
        star.width = star.GetAtlasSprite().width * (defaultCardData.star / 2);

        // The small 76 px icon keeps only the picture and star row visible.
        if (iconSize == IconSize.size76)
        {
            race.gameObject.SetActive(false);
            level.gameObject.SetActive(false);
            profession.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same layout as installUserCard, but with no player data. The level label is hidden and the
    /// background color number is fixed at 1.
    /// </summary>
    public void installCardDefaultData(int cardId)
    {
        showOrHideAll(true);
        int iconSizeArrayIndex = iconSize == IconSize.size76 ? 0 : 1;

        SNewCardDefaultData defaultCardData = DefaultDataManager.Instance.GetNewDefaultCard(cardId);
        if (defaultCardData == null)
        {
            Debug.Log(cardId + " is wrong card id;");
            return;
        }


        backGround.spriteName = "icon_" + ((int)iconSize).ToString() + "_" + iconSizeArrayIndex.ToString() + "_1";
        level.gameObject.SetActive(false);
        race.spriteName = "race_" + defaultCardData.race.ToString();
        profession.spriteName = "profession_" + defaultCardData.scope.ToString();
        iconPic.atlas = DefaultDataManager.Instance.GetHeadIconAtlas(0, defaultCardData.CardID);
        iconPic.spriteName = defaultCardData.CardID.ToString();
        iconPic.mMat = DefaultDataManager.Instance.GetSpecailCardMaterial(defaultCardData.CardID ,iconSizeArrayIndex);
        star.width = star.GetAtlasSprite().width * (defaultCardData.star / 2);

        if (iconSize == IconSize.size76)
        {
            race.gameObject.SetActive(false);
            level.gameObject.SetActive(false);
            profession.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Equipment uses row 0 when EquipType is 0 and row 3 otherwise, with ColorLevel as the color
    /// number. The level label becomes a count such as "x3", anchored bottom-right 10 px inside the
    /// right edge.
    /// </summary>
    public void installUserEquipment(SUserCardEquipData data)
    {
        showOrHideAll(true);
        star.gameObject.SetActive(false);
        profession.gameObject.SetActive(false);
        race.gameObject.SetActive(false);

        int iconSizeArrayIndex = 0;

        SCardEquipDefaultData defaultEquipData = DefaultDataManager.Instance.GetDefaultCardEquip(data.EquipmentID);
        if (defaultEquipData == null)
        {
            Debug.Log(data.EquipmentID+ " is wrong equipment id;");
            return;
        }
        iconSizeArrayIndex = defaultEquipData.EquipType == 0 ? 0 : 3;
        backGround.spriteName = "icon_" + ((int)iconSize).ToString() + "_" + iconSizeArrayIndex + "_" + defaultEquipData.ColorLevel.ToString();
        level.text = "x" + data.Num.ToString();

        level.pivot = UIWidget.Pivot.BottomRight;
        float posX = backGround.width / 2 - 10;
        level.transform.localPosition = new Vector3(posX, level.transform.localPosition.y, level.transform.localPosition.z);
        iconPic.atlas = DefaultDataManager.Instance.GetEquipIconAtlas(defaultEquipData.IconName);
        iconPic.spriteName = defaultEquipData.IconName.ToString();
        iconPic.mMat = DefaultDataManager.Instance.GetSpecailEquipMaterial(defaultEquipData.IconName, iconSizeArrayIndex);
    }

    /// <summary>
    /// Same as installUserEquipment without a count, so the level label stays hidden.
    /// </summary>
    public void installEquipmentDefaultData(int equipmentId)
    {
        showOrHideAll(true);
        star.gameObject.SetActive(false);
        profession.gameObject.SetActive(false);
        level.gameObject.SetActive(false);
        race.gameObject.SetActive(false);

        int iconSizeArrayIndex = 0;

        SCardEquipDefaultData defaultEquipData = DefaultDataManager.Instance.GetDefaultCardEquip(equipmentId);
        if (defaultEquipData == null)
        {
            Debug.Log(equipmentId + " is wrong equipment id;");
            return;
        }
        iconSizeArrayIndex = defaultEquipData.EquipType == 0 ? 0 : 3;
        backGround.spriteName = "icon_" + ((int)iconSize).ToString() + "_" + iconSizeArrayIndex + "_" + defaultEquipData.ColorLevel.ToString();

        iconPic.atlas = DefaultDataManager.Instance.GetEquipIconAtlas(defaultEquipData.IconName);
        iconPic.spriteName = defaultEquipData.IconName.ToString();
        iconPic.mMat = DefaultDataManager.Instance.GetSpecailEquipMaterial(defaultEquipData.IconName, iconSizeArrayIndex);
    }

    /// <summary>
    /// Chips choose their picture from the chip's target, which is a card, an equipment or an NPC
    /// skill. The background name is built only after the switch, from the row and targetItemStar
    /// that the chosen case leaves behind.
    /// </summary>
    public void installChip(SChipItem data)
    {
        showOrHideAll(true);

        int iconSizeArrayIndex = 2;

        SChipDefaultData defaultChipData = DefaultDataManager.Instance.GetDefaultChip(data.GetChipID());
        if (defaultChipData == null)
        {
            Debug.Log(data.GetChipID() + " is wrong chipid;");
            return;
        }
        level.gameObject.SetActive(false);
        profession.gameObject.SetActive(false);
        race.gameObject.SetActive(false);
        star.gameObject.SetActive(false);


        // Card and skill targets force this to 1, while equipment targets keep the chip's own
        // TargetItemStar. An equipment chip with target star 4 at size 104 gives "icon_104_3_4".
        int targetItemStar = data.TargetItemStar;

        switch (data.GetChipItemType())
        {
            case enumChipItemType.CIT_Card:
                iconSizeArrayIndex = 2;

                SNewCardDefaultData defaultCardData = DefaultDataManager.Instance.GetNewDefaultCard(data.TargetID);
                if ( defaultCardData == null )
                {
                    Debug.LogError("SNewCardDefaultData Target is wrong: " + data.TargetID);
                    // These returns inside the cases skip the background assignment at the end,
                    // leaving the previous background sprite in place.
                    return;
                }
                targetItemStar = 1;

                iconPic.atlas = DefaultDataManager.Instance.GetHeadIconAtlas(0, data.TargetID);
                iconPic.spriteName = data.TargetID.ToString();
                iconPic.mMat = DefaultDataManager.Instance.GetSpecailCardMaterial(data.TargetID, iconSizeArrayIndex);
                
                profession.gameObject.SetActive(true);
                profession.spriteName = "profession_" + defaultCardData.scope.ToString();

                star.gameObject.SetActive(true);
                star.width = star.GetAtlasSprite().width * (defaultCardData.star / 2);
                // Unlike the default layout, the star row is moved toward the left side. With
                // background width 104 and star width 40, x is -52 + 40 + 10 = -2.
                float posX = -backGround.width / 2 + star.width + 10;
                star.transform.localPosition = new Vector3(posX , star.transform.localPosition.y, star.transform.localPosition.z);
                break;
            case enumChipItemType.CIT_Equipment:
                iconSizeArrayIndex = 3;      

                SCardEquipDefaultData defaultEquipData = DefaultDataManager.Instance.GetDefaultCardEquip(data.TargetID);
                if ( defaultEquipData == null )
                {
                    Debug.LogError("SCardEquipDefaultData Target is wrong: " + data.TargetID);
                    return;
                }
                iconPic.atlas = DefaultDataManager.Instance.GetEquipIconAtlas(data.TargetID);
                iconPic.spriteName = data.TargetID.ToString();
                iconPic.mMat = DefaultDataManager.Instance.GetSpecailEquipMaterial(defaultEquipData.IconName, iconSizeArrayIndex);
                break;
            case enumChipItemType.CIT_Skill:
                iconSizeArrayIndex = 3;
                targetItemStar = 1;

                SDefaultNPCSkillData skillData = DefaultDataManager.Instance.GetDefaultNPCSkill(data.TargetID);
                if ( skillData == null )
                {
                    Debug.LogError("SDefaultNPCSkillData Target is wrong: " + data.TargetID);
                    return;
                }

                iconPic.atlas = DefaultDataManager.Instance.GetHeadIconAtlas(1, skillData.summonID);
                iconPic.spriteName = skillData.summonID.ToString();
                iconPic.mMat = DefaultDataManager.Instance.GetSpecailSummonMaterial(skillData.summonID, iconSizeArrayIndex);
                break;
            // An unrecognised chip type leaves the picture unchanged, and the background becomes
            // "icon_<size>_2_<TargetItemStar>".
            default:
                break;
        }
        backGround.spriteName = "icon_" + ((int)iconSize).ToString() + "_" + iconSizeArrayIndex + "_" + targetItemStar.ToString();
    }
    /// <summary>
    /// Reward-style items use row 0 and the sprite "type&lt;typeid&gt;" from the "RewardAtlas"
    /// dynamic group. The star parameter is used only as the background's color number, even though
    /// the star child is hidden. For typeid 3 at size 104, the result is picture "type3" on
    /// background "icon_104_0_1".
    /// </summary>
    public void installItem(int typeid, int star = 1)
    {
        showOrHideAll(true);
        this.star.gameObject.SetActive(false);
        int iconSizeArrayIndex = 0;

        level.gameObject.SetActive(false);
        profession.gameObject.SetActive(false);
        race.gameObject.SetActive(false);

        backGround.spriteName = "icon_" + ((int)iconSize).ToString() + "_" + iconSizeArrayIndex + "_" + star.ToString();

        iconPic.atlas = DefaultDataManager.Instance.GetDynamicIcons("RewardAtlas", "type" + typeid.ToString());
        iconPic.spriteName = "type" + typeid;
        iconPic.mMat = DefaultDataManager.Instance.GetSpecailRewardMaterial("type" + typeid.ToString(), iconSizeArrayIndex);
    }

    /// <summary>
    /// Shows the skill's level as "Lv.N" while hiding the star, race and profession. The picture is
    /// the summon's head icon from atlas group 1.
    /// </summary>
    public void installNpcSkill(SUserNPCSkillData npcSkill)
    {
        showOrHideAll(true);
        star.gameObject.SetActive(false);
        int iconSizeArrayIndex = 0;

        level.text = "Lv." + npcSkill.level.ToString();
        profession.gameObject.SetActive(false);
        race.gameObject.SetActive(false);


        // The level text is set before this lookup, so it is already updated when an unknown skill
        // ID returns early.
        SDefaultNPCSkillData skillData = DefaultDataManager.Instance.GetDefaultNPCSkill(npcSkill.npcSkillid);

        if (skillData == null)
        {
            Debug.Log(npcSkill.npcSkillid + " is wrong npcskillid");
            return;
        }

        backGround.spriteName = "icon_" + ((int)iconSize).ToString() + "_" + iconSizeArrayIndex + "_1";

        iconPic.atlas = DefaultDataManager.Instance.GetHeadIconAtlas(1, skillData.summonID);
        iconPic.spriteName = skillData.summonID.ToString();
        iconPic.mMat = DefaultDataManager.Instance.GetSpecailSummonMaterial(skillData.summonID, iconSizeArrayIndex); 
    }

    /// <summary>
    /// Same as installNpcSkill with no level label, driven by a skill ID alone.
    /// </summary>
    public void installNpcSkillDefaultData(int npcSkillId)
    {
        showOrHideAll(true);
        star.gameObject.SetActive(false);
        int iconSizeArrayIndex = 0;

        level.gameObject.SetActive(false);
        profession.gameObject.SetActive(false);
        race.gameObject.SetActive(false);

        SDefaultNPCSkillData skillData = DefaultDataManager.Instance.GetDefaultNPCSkill(npcSkillId);
        if (skillData == null)
        {
            Debug.Log(npcSkillId + " is wrong npcskillid");
            return;
        }

        backGround.spriteName = "icon_" + ((int)iconSize).ToString() + "_" + iconSizeArrayIndex + "_1";

        iconPic.atlas = DefaultDataManager.Instance.GetHeadIconAtlas(1, skillData.summonID);
        iconPic.spriteName = skillData.summonID.ToString();
        iconPic.mMat = DefaultDataManager.Instance.GetSpecailSummonMaterial(skillData.summonID, iconSizeArrayIndex);
    }

    /// <summary>
    /// Shows a card's head picture as an avatar. The background color number is the card's star / 2
    /// with integer division, so star 7 gives color 3.
    /// </summary>
    public void installHeadIcon(int avatarId, int vipLevel = -1)
    {
        showOrHideAll(true);
        star.gameObject.SetActive(false);
        int iconSizeArrayIndex = 0;

        level.gameObject.SetActive(false);
        profession.gameObject.SetActive(false);
        race.gameObject.SetActive(false);

        SNewCardDefaultData newCard = DefaultDataManager.Instance.GetNewDefaultCard(avatarId);
        backGround.spriteName = "icon_" + ((int)iconSize).ToString() + "_" + iconSizeArrayIndex + "_" + (newCard.star / 2).ToString();


        iconPic.atlas = DefaultDataManager.Instance.GetHeadIconAtlas(0, avatarId);
        iconPic.spriteName = avatarId.ToString();
        iconPic.mMat = DefaultDataManager.Instance.GetSpecailCardMaterial(avatarId, iconSizeArrayIndex);

    }

    /// <summary>
    /// The level label shows the skill's default level, and the picture comes from the skill icon
    /// atlas. int.Parse on IconName throws FormatException unless the name is a plain integer.
    /// </summary>
    public void installSkillDefaultData(int skillId)
    {
        showOrHideAll(true);
        star.gameObject.SetActive(false);
        int iconSizeArrayIndex = 0;

        SCardSkillDefaultData skillData = DefaultDataManager.Instance.GetDefaultCardSkillData(skillId);
        if (skillData == null)
        {
            Debug.Log(skillId + " is wrong skill id");
            return;
        }
        profession.gameObject.SetActive(false);
        race.gameObject.SetActive(false);
        level.text = "Lv." + skillData.skillLevel.ToString();
        backGround.spriteName = "icon_" + ((int)iconSize).ToString() + "_" + iconSizeArrayIndex + "_1";

        iconPic.atlas = DefaultDataManager.Instance.GetSkillIconAtlas(skillData.IconName);
        iconPic.spriteName = skillData.IconName.ToString();
        iconPic.mMat = DefaultDataManager.Instance.GetSpecailSkillMaterial(int.Parse( skillData.IconName), iconSizeArrayIndex);
    }

    /// <summary>
    /// The count label is right-anchored like the equipment count, and the picture comes from the
    /// "GameItemIcon" dynamic group keyed by the item's icon name.
    /// </summary>
    public void installGameItem(SUserGameItemData itemdata)
    {
        showOrHideAll(true);
        star.gameObject.SetActive(false);
        race.gameObject.SetActive(false);
        profession.gameObject.SetActive(false);

        int iconSizeArrayIndex = 0;

        SGameItemDefaultData itemDefaultData = DefaultDataManager.Instance.GetGameItemDefaultData(itemdata.itemID);

        level.text = "x" + itemdata.itemNum.ToString();

        backGround.spriteName = "icon_" + ((int)iconSize).ToString() + "_" + iconSizeArrayIndex + "_1";

        iconPic.atlas = DefaultDataManager.Instance.GetDynamicIcons("GameItemIcon", itemDefaultData.itemIcon);
        iconPic.spriteName = itemDefaultData.itemIcon;
        iconPic.mMat = DefaultDataManager.Instance.GetSpecialMaterial(itemDefaultData.itemIcon, "GameItemIcon", iconSizeArrayIndex);


        // These lines run after showOrHideAll has set bottom-left, so this bottom-right placement
        // replaces it for this icon only.
        level.pivot = UIWidget.Pivot.BottomRight;
        float posX = backGround.width / 2 - 10;
        level.transform.localPosition = new Vector3(posX, level.transform.localPosition.y, level.transform.localPosition.z);
    }

    /// <summary>
    /// Same as installGameItem without a count, so every child except the picture is hidden.
    /// </summary>
    public void installGameItemDefaultData(int itemId)
    {
        showOrHideAll(true);

        star.gameObject.SetActive(false);
        race.gameObject.SetActive(false);
        profession.gameObject.SetActive(false);
        level.gameObject.SetActive(false);

        int iconSizeArrayIndex = 0;

        SGameItemDefaultData itemDefaultData = DefaultDataManager.Instance.GetGameItemDefaultData(itemId);

        backGround.spriteName = "icon_" + ((int)iconSize).ToString() + "_" + iconSizeArrayIndex + "_1";

        iconPic.atlas = DefaultDataManager.Instance.GetDynamicIcons("GameItemIcon", itemDefaultData.itemIcon);
        iconPic.spriteName = itemDefaultData.itemIcon;
        iconPic.mMat = DefaultDataManager.Instance.GetSpecialMaterial(itemDefaultData.itemIcon, "GameItemIcon", iconSizeArrayIndex);
    }

    /// <summary>
    /// Destroy runs at the end of the current frame, so the icon still exists for the rest of this
    /// frame.
    /// </summary>
    public void destory()
    {
        Destroy(gameObject);
    }
}
/// <summary>
/// Static helpers that create an icon and fill it from a reward record in one call.
/// </summary>
public class RewardIconCreateLogic
{
    /// <summary>
    /// Convenience overload that discards the end depth.
    /// </summary>
    public static GameObject CreateRewardIcon(SRewardData reward, ItemIconViewLogic.IconSize size, int startDepth, Transform parent = null)
    {
        int endDepth;
        return RewardIconCreateLogic.CreateRewardIcon(reward, size, startDepth, out endDepth, parent);
    }

    /// <summary>
    /// Creation and filling are kept separate, so SetRewardIcon can also refill an icon that
    /// already exists.
    /// </summary>
    public static GameObject CreateRewardIcon(SRewardData reward, ItemIconViewLogic.IconSize size, int startDepth, out int endDepth,Transform parent = null)
    {
        GameObject go = ItemIconViewLogic.createIcon(size, startDepth, out endDepth, parent);
        ItemIconViewLogic iivl = go.GetComponent<ItemIconViewLogic>();
        RewardIconCreateLogic.SetRewardIcon(reward, iivl);
        return go;
    }

    /// <summary>
    /// Currency-style reward types go to installItem with their enum value as typeid, which yields
    /// sprite "type&lt;value&gt;". Chips are wrapped in a fresh SUserChipData and SChipItem so
    /// installChip can read them. Skill books take the game item path so their count shows, and
    /// unlisted types fall back to installItem.
    /// </summary>
    public static void SetRewardIcon(SRewardData reward, ItemIconViewLogic iivl)
    {
        switch (reward.rewardType)
        {
            case SItemType.COIN:
            case SItemType.EXP:
            case SItemType.TICKET:
            case SItemType.CARD_TICKET:
            case SItemType.ACTION_POINT:
            case SItemType.CASH:
                iivl.installItem((int)reward.rewardType);
                break;
            case SItemType.CHIP:
                SUserChipData chipData = new SUserChipData();
                chipData.chipID = reward.typeID;
                SChipItem chipItem = new SChipItem(chipData);
                iivl.installChip(chipItem);
                break;
            case SItemType.CARD:
                iivl.installCardDefaultData(reward.typeID);
                break;
            case SItemType.EQUIPMENT:
                iivl.installEquipmentDefaultData(reward.typeID);
                break;
            case SItemType.NPC_SKILL:
                iivl.installNpcSkillDefaultData(reward.typeID);
                break;
            case SItemType.SKILL_BOOK:
                SUserGameItemData skillBook = new SUserGameItemData();
                skillBook.itemID = reward.typeID;
                skillBook.itemNum = reward.num;
                iivl.installGameItem(skillBook);
                break;

            default:
                iivl.installItem((int)reward.rewardType);
                break;
        }
    }

}
