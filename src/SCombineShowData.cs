/*
 * Holds the preview numbers shown before enhancing a card, a summon, a summon skill or a card
 * equipment, in one shared instance that is created on first use. Each nested info object copies
 * values from the user record and its logic or default-data helper in an InitData or Update
 * method, and a reset method clears it. The after-enhance resets clear only the cost and added
 * level (and, for summons, the owned count), so the selected item's identity and stats remain. All
 * four info objects are created in the constructor, so Instance never exposes a null one.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 强化关键数据
/// </summary>
public class SCombineShowData
{
    private static SCombineShowData _Instance;
    public CardEnhanceInfo ceinfo;
    public SummonEnhanceInfo seInfo;
    public SSkillEnhanceInfo sseinfo;
    public EquipEnhanceInfo eeinfo;

    public SCombineShowData()
    {
        seInfo = new SummonEnhanceInfo();
        ceinfo = new CardEnhanceInfo();
        sseinfo = new SSkillEnhanceInfo();
        eeinfo = new EquipEnhanceInfo();
    }

    public static SCombineShowData Instance
    {
        get
        {
            // Created on first access and reused afterwards; there is no locking around this
            // check.
            if (_Instance == null)
            {
                _Instance = new SCombineShowData();
            }
            return _Instance;
        }
    }

    //卡牌强化关键数据
    public class CardEnhanceInfo
    {
        public int mainUserCardID;
        public int MainCardID = 0;                  //卡牌ID
        public int MainCardLv = 0;                  //目前卡牌等级
        public int needCoins = 0;                   //所需要消耗的金钱
        public int addlv = 0;                       //假定是增加多少等级 注意一下强化时候的计算模式！
        public float exppct = 0;                    //经验比例
        public int currenthp = 0;                   //当前血量
        public int currentatk = 0;                  //当前
        public int m_enhanceToLV = 0;
        //当前强化的目标卡牌数据
        public SUserCard m_mainCardData;

        /// <summary>
        /// Clears the preview but keeps MainCardID, m_enhanceToLV and m_mainCardData, so those
        /// still describe the last card after a reset.
        /// </summary>
        public void DataReset()
        {
            mainUserCardID = 0;
            needCoins = 0;
            MainCardLv = 0;
            addlv = 0;
            exppct = 0;
            currenthp = 0;
            currentatk = 0;
        }

        public void Reset_AfterEnhance()
        {
            needCoins = 0;
            addlv = 0;
        }

        /// <summary>
        /// addTotalExp is the experience to be added; addlv, exppct and needCoins are the card's
        /// own previews for that amount. m_enhanceToLV starts at the current level, not at Level
        /// plus addlv.
        /// </summary>
        public void InitData(SUserCard mainCardData,int addTotalExp)
        {
            m_mainCardData = mainCardData;
            mainUserCardID = mainCardData.UserCardID;
            MainCardID = mainCardData.CardID;
            addlv = mainCardData.preAddlv(addTotalExp);
            MainCardLv = mainCardData.Level;
            currentatk = mainCardData.AttackValue;
            currenthp = mainCardData.HpValue;
            exppct = mainCardData.GetExpPct(addTotalExp);
            needCoins = mainCardData.GetPreCoins(addTotalExp);
            m_enhanceToLV = mainCardData.Level;
        }
    }

    //召唤兽强化关键数据
    public class SummonEnhanceInfo
    {
        public int usersummonID;            //对应的usersummonid
        public int summonID;
        public int needCoins;

        public int mainSummonLv;            //主卡等级
        public int addlv;                   //增加的等级
        public int nowlv;                   //当前等级
        public int nowAtk;                  //当前攻击力
        public int nowHp;                   //当前血量
        public int addAtk;                  //增加的攻击力
        public int addHp;                   //增加的血量
        public int needSNum;                //所需要的碎片数量
        public int nowSNum;                 //拥有的碎片数量

        public float sucPct
        {
            // Owned over needed count, or 0 when nothing is needed: 3 of 10 gives 0.3. It is not
            // clamped, so 12 of 10 gives 1.2.
            get { return (needSNum == 0) ? 0 : nowSNum / (float)needSNum; }
        }

        /// <summary>
        /// nownum is the owned count supplied by the caller; the rest comes from the summon record
        /// and a new SUserSummonLogicClass that wraps it.
        /// </summary>
        public void InitData(SUserSummonData usersummon,int nownum)
        {
            nowSNum = nownum;
            SUserSummonLogicClass uslogic = new SUserSummonLogicClass(usersummon);
            usersummonID = usersummon.UserSummonID;
            summonID = usersummon.SummonID;
            needSNum = uslogic.NeedNum;
            nowlv = usersummon.Level;
            nowAtk = uslogic.nowAtk;
            nowHp = uslogic.nowHp;
            // addAtk and addHp hold the stat after one growth step, not the increase itself:
            // nowAtk 100 with GrowAtk 15 gives 115.
            addAtk = uslogic.nowAtk + uslogic.GrowAtk;
            addHp = uslogic.nowHp + uslogic.GrowHp;
            needCoins = uslogic.CurrentCoins;
        }

        public void DataReset()
        {
            needCoins = 0;
            mainSummonLv = 0;                  
            addlv = 0;                        
            nowAtk = 0;
            nowAtk = 0;
            nowHp = 0;
            addAtk = 0;
            addHp = 0;
        }

        /// <summary>
        /// Also zeroes nowSNum, so sucPct reads 0 until InitData supplies a new owned count.
        /// </summary>
        public void ResetAfterEnhance()
        {
            needCoins = 0;
            addlv = 0;
            nowSNum = 0;
        }
    }

    //召唤兽技能强化关键数据
    public class SSkillEnhanceInfo
    {
        public int usersummonskillID;
        public int summonskillID;
        public string skillname;
        public int needCoins;               //消耗灵石数量
        public int nowlv;                   //当前等级
        public int addlv;                   //强化增加等级
        public float expPct;                //当前经验百分比
        public string nowdec;
        public string nextdec;
        public string iconname;
        public Dictionary<int, string> lstdec;

        public void UpdateSSeInfo(SUserSummonSkillData userskilldata, int addexp)
        {
            // All derived previews come from one logic wrapper over the skill record, which uses
            // addexp for the level gain, the cost and the experience ratio; the other fields are
            // copied from the record or from the skill's default data.
            SUserSummonSkillLogicClass sslogic = new SUserSummonSkillLogicClass(userskilldata);
            addlv = sslogic.GetEnhanceLevel(addexp);
            needCoins = sslogic.GetEnhanceCoins(addexp);
            expPct = sslogic.GetExpPct(addexp);
            lstdec = sslogic.GetBackSkillDec();
            usersummonskillID = userskilldata.UserSummonSkillID;
            summonskillID = userskilldata.SummonSkillID;
            nowlv = userskilldata.Level;
            skillname = sslogic.GetSummonSkillDefaultData.Summonskillname;
            nowdec = sslogic.GetSummonSkillDefaultData.Desc;
            nextdec = sslogic.NextLevelDesc;
            iconname = sslogic.GetSummonSkillDefaultData.IconName;
        }

        /// <summary>
        /// expPct, iconname and lstdec are left as they were.
        /// </summary>
        public void SkillDataReset()
        {
            usersummonskillID = 0;
            summonskillID = 0;
            skillname = string.Empty;
            nowlv = 0;
            addlv = 0;
            needCoins = 0;
            nowdec = string.Empty;
            nextdec = string.Empty;
        }
    }

    //卡牌装备强化关键数据
    public class EquipEnhanceInfo 
    {
        public int userEquipmentID;
        public int equipmentID;
        public string equipmentName;
        public int addlv;
        public int nowlv;
        public int atkgrow;
        public int nowatk;
        public int hpgrow;
        public int nowhp;
        public int costCoins;
        public float expPct;
        //装备数据
        public string iconname;
        public int[] m_atkArray;
        public int[] m_hpArray;

        public void UpdateEEinfo(SUserCardEquipData userequip,int addExp) 
        {
            // The name, hp growth, icon, and per-level attack and hp arrays come from the
            // equipment's default data, looked up by EquipmentID.
            SCardEquipDefaultData def = DefaultDataManager.Instance.GetDefaultCardEquip(userequip.EquipmentID);
            userEquipmentID = userequip.UserEquipmentID;
            equipmentID = userequip.EquipmentID;
            equipmentName = def.EquipmentName;
            hpgrow = def.Hpgrowup;
            iconname = def.IconName;
            m_atkArray = def.AtkByLvList;
            m_hpArray = def.HpByLvList;
        }

        public void DataReset()
        {
            userEquipmentID = 0;
            equipmentID = 0;
            equipmentName = string.Empty;
            nowlv = 0;
            addlv = 0;
            nowatk = 0;
            atkgrow = 0;
            nowhp = 0;
            hpgrow = 0;
            costCoins = 0;
            // iconname resets to the text "0", not to an empty string; m_atkArray and m_hpArray
            // are not cleared.
            iconname = "0";
        }
    }
}
