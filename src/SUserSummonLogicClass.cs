 
/*
 * Derives a summon's current attack, health, gold cost and needed count from its player record,
 * its level and its configuration.
 */
using UnityEngine;
using LitJson;

public class SUserSummonLogicClass
{
    private int m_baseAtk;
    private int m_growAtk;
    private int m_baseHp;
    private int m_growHp;
    private SUserSummonData m_userSummonData;
    private SSummonDefaultData m_defaultData;
    private SSummonNeedNumDefaultData m_summonNeedByLv;

    public SUserSummonLogicClass()
    { }

    /// <summary>
    /// Looks up the configuration by SummonID and copies its base and growth numbers once, while
    /// the gold cost table is still read from the configuration on each access.
    /// </summary>
    public SUserSummonLogicClass(SUserSummonData userSummonData)
    {
        this.m_userSummonData = userSummonData;
        this.m_defaultData = DefaultDataManager.Instance.GetDefaultSummon(userSummonData.SummonID);
        m_baseAtk = m_defaultData.BaseAtk;
        m_growAtk = m_defaultData.AtkGrow;
        m_baseHp = m_defaultData.BaseHp;
        m_growHp = m_defaultData.HpGrow;
    }

    public int nowAtk
    {
        // Level 1 gives the base value; with base 100 and growth 10, level 5 gives 100 + 4 × 10 =
        // 140.
        get { return m_baseAtk + (m_userSummonData.Level - 1) * GrowAtk; }
    }
    public int GrowAtk
    {
        get { return m_growAtk; }
    }

    public int nowHp
    {
        get { return m_baseHp + (m_userSummonData.Level - 1) * GrowHp; }
    }
    public int GrowHp
    {
        get { return m_growHp; }
    }

    public int CurrentCoins
    {
        get 
        {
            // Level n reads LvUpByGold[n-1], so level 1 uses the first entry and level 0 gives 0.
            return m_userSummonData.Level - 1 >= 0 ? m_defaultData.LvUpByGold[m_userSummonData.Level - 1] : 0;
        }
    }

    public int NeedNum
    {
        get 
        {
            // Returns -1 when the table has no entry for the current level.
            if (m_summonNeedByLv.needNumByLvDic.ContainsKey(m_userSummonData.Level))
            {
                return m_summonNeedByLv.needNumByLvDic[m_userSummonData.Level];
            }
            return -1; 
        }
    }
}
