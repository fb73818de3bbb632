/*
 * Holds chip data: SChipDefaultData is the static config parsed from JSON, SUserChipData is the
 * player's owned count, and SChipItem joins the two. An SChipItem is built from a user record and
 * looks its config up lazily through DefaultDataManager by chip id. Its constructor then resolves
 * the target card, equipment or skill and caches the target's name, star and race for display.
 */
using LitJson;
using UnityEngine;

public class SChipDefaultData : VOData
{
    public int Chipid;
    public string Chipname;
    public int Chipstar;
    public int Chiptype;
    public int Chipkind;
    public int needcount;
    public int targetid;
    public string desc;

    public override bool InitFromJson(LitJson.JsonData data)
    {
        if (data != null)
        {
            this.Chipid = int.Parse(data["chipid"].ToString());
            this.Chipname = data["chipname"].ToString();
            this.Chipstar = int.Parse(data["star"].ToString());
            this.Chiptype = int.Parse(data["chiptype"].ToString());
            this.Chipkind = int.Parse(data["chipkind"].ToString());
            this.needcount = int.Parse(data["needcount"].ToString());
            this.targetid = int.Parse(data["targetid"].ToString());
            this.desc = data["desc"].ToString();
            return true;

        }
        else
            return false;
    }
    public override void InitFromLocal()
    {
        base.InitFromLocal();
    }
}

public class SUserChipData : VOData
{
    public int chipID;
    public int chipNum;
    public override bool InitFromJson(LitJson.JsonData data)
    {
        // A non-object value, such as an array or a bare number, is rejected with a warning and
        // false, and the fields stay unchanged.
        if (data != null && data.IsObject)
        {
            this.chipID = int.Parse(data["chipid"].ToString());
            chipNum = int.Parse(data["num"].ToString());
            return true;
        }
        else
        {
            Debug.LogWarning("UserChipdata is Wrong!!");
            return false;

        }
    }
}

public class SChipItem
{
    private int chipID;
    //碎片类型
    private enumChipItemType chipType;
    /// <summary>
    /// Filled on the first GetDefaultData call; it stays null while the lookup keeps returning
    /// null.
    /// </summary>
    private SChipDefaultData defaultData = null;
    private SUserChipData userData;
    //目标名称和星级
    private string m_targetItemName = string.Empty;
    private int m_targetItemStar = 0;
    private int m_targetItemRace = 0;

    /// <summary>
    /// chipData is kept by reference, so UpdateChipNum changes the same object the caller passed
    /// in. GetTargetInfo must run after chipID is set, because it resolves the config through that
    /// id.
    /// </summary>
    public SChipItem(SUserChipData chipData)
    {
        chipID = chipData.chipID;
        userData = chipData;
        GetTargetInfo();
    }

    public SChipDefaultData GetDefaultData()
    {
        // Only a non-null lookup is cached; a missing config is looked up again on every call.
        if (defaultData == null)
        {
            defaultData = DefaultDataManager.Instance.GetDefaultChip(chipID);
        }
        return defaultData;
    }

    public int GetChipID()
    {
        return chipID;
    }

    public SUserChipData GetUserChipData()
    {
        return userData;
    }

    public enumChipItemType GetChipItemType()
    {
        SChipDefaultData defaultData = GetDefaultData();
        if (defaultData != null)
        {
            return (enumChipItemType)defaultData.Chiptype;
        }
        // Without config the chip reads as CIT_None, which GetTargetInfo handles in its default
        // case.
        return enumChipItemType.CIT_None;
    }

    public void UpdateChipNum(int num)
    {
        this.userData.chipNum = num;
    }

    /// <summary>
    /// 碎片完成度
    /// </summary>
    public float Compelete
    {
        get {
            // Ratio of owned to needed count, not clamped: 30 of 50 gives 0.6 and 60 of 50 gives
            // 1.2. It reads the cached defaultData field instead of calling GetDefaultData, so it
            // depends on the lookup the constructor already made.
            return (float)userData.chipNum / (float)defaultData.needcount;        
        }
    }

    /// <summary>
    /// 初始化目标信息
    /// </summary>
    private void GetTargetInfo()
    {
        enumChipItemType type = GetChipItemType();
        switch (type)
        {
            // TargetID is only read in the typed branches, and those are reached only when
            // GetChipItemType found config data, so GetDefaultData is non-null there.
            case enumChipItemType.CIT_Card:
                SNewCardDefaultData newcardata = DefaultDataManager.Instance.GetNewDefaultCard(TargetID);
                // Each branch tolerates a missing target and keeps the empty name and zero
                // star and race.
                if (newcardata != null)
                {
                    m_targetItemName = newcardata.CardName;
                    m_targetItemStar = newcardata.star;
                    m_targetItemRace = newcardata.race;
                }
                break;
            case enumChipItemType.CIT_Equipment:
                SCardEquipDefaultData equipmentData = DefaultDataManager.Instance.GetDefaultCardEquip(TargetID);
                if (equipmentData != null)
                {
                    m_targetItemName = equipmentData.EquipmentName;
                    m_targetItemStar = equipmentData.Star;
                    m_targetItemRace = equipmentData.Race;
                }
                break;
            case enumChipItemType.CIT_Skill:
                SDefaultNPCSkillData summonskillData = DefaultDataManager.Instance.GetDefaultNPCSkill(TargetID);
                if (summonskillData != null)
                {
                    // Skill targets supply only a name; star and race stay 0.
                    m_targetItemName = summonskillData.summonName;
                }
                break;
            default:
                // Reached for CIT_None (no config found) and for any Chiptype value not handled
                // above; the target fields keep their empty defaults.
                Debug.LogWarning("chip type data is wrong!!");
                break;
        }
    }

    /// <summary>
    /// 目标名称
    /// </summary>
    public string TargetItemName
    {
        get { return m_targetItemName; }
    }

    /// <summary>
    /// 目标星级
    /// </summary>
    public int TargetItemStar
    {
        get { return m_targetItemStar; }
    }

    /// <summary>
    /// 目标种族
    /// </summary>
    public int TargetItemRace
    {
        get { return m_targetItemRace; }
    }

    public int TargetID
    {
        get { return GetDefaultData().targetid; }        
    }

}
