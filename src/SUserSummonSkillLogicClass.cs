/*
 * Works out what feeding experience to a summon skill yields: levels gained, gold cost, progress
 * fraction and the descriptions up to the top level. A calculation that crosses a level builds a
 * transient record for the next level and a new instance around it. It then recurses with the
 * leftover experience. Each level's configuration comes from DefaultDataManager by following the
 * skill's Nextskillid chain.
 */
using System.Collections.Generic;
 
using UnityEngine;
using LitJson;

public class SUserSummonSkillLogicClass
{
    private SUserSummonSkillData m_uSummonSkillData;
    private SSummonSkillDefaultData m_defaultSummonSkill;
    private bool m_isEquiped;
    /// <summary>
    /// Every recursive method below stops when a record's Level equals this value.
    /// </summary>
    public const int MAXLEVEL = 10;

    public SUserSummonSkillLogicClass()
    {

    }

    /// <summary>
    /// Loads the skill's configuration at construction, and the calculations below read it
    /// directly.
    /// </summary>
    public SUserSummonSkillLogicClass(SUserSummonSkillData summonSkillData)
    {
        this.m_uSummonSkillData = summonSkillData;
        GetDefaultSummonSkillData();
    }

    public SSummonSkillDefaultData GetSummonSkillDefaultData
    {
        get { return this.m_defaultSummonSkill; }
    }

    public SUserSummonSkillData GetUSommonSkillData
    {
        get { return this.m_uSummonSkillData; }
    }

    private SSummonSkillDefaultData GetDefaultSummonSkillData()
    {
        if(m_defaultSummonSkill == null)
        {
            m_defaultSummonSkill = DefaultDataManager.Instance.GetDefaultSummonSkill(m_uSummonSkillData.SummonSkillID);
        }
        return m_defaultSummonSkill;
    }

    /// <summary>
    /// A transient record for the next level; its Level is one above this one, and its Exp and UserSummonID stay at 0.
    /// </summary>
    private SUserSummonSkillData GetNextUserSummonSkillData()
    {
        return new SUserSummonSkillData()
        {
            UserSummonSkillID = m_uSummonSkillData.UserSummonSkillID,
            Level = m_uSummonSkillData.Level + 1,
            SummonSkillID = GetSummonSkillDefaultData.Nextskillid,
        };
    }

    public bool IsEquiped
    {
        get
        {
            // A non-zero UserSummonID means a summon holds the skill; the result is also stored in
            // m_isEquiped.
            return (m_isEquiped = m_uSummonSkillData.UserSummonID == 0 ? false : true);
        }
    }

    public string NextLevelDesc
    {
        get
        {
            string descstr = string.Empty;
            SSummonSkillDefaultData nextdefaultSunmmonskilldata = DefaultDataManager.Instance.GetDefaultSummonSkill(GetSummonSkillDefaultData.Nextskillid);
            if (nextdefaultSunmmonskilldata != null)
            {
                descstr = nextdefaultSunmmonskilldata.Desc;
            }
            else
            {
                // Shown when the next skill id has no configuration.
                descstr = "等级已满!!!";
            }

            return descstr;
        }
    }

    public int CoinsByExp
    {
        get
        { 
            // Uses integer division; Levelgold 500 over Levelexp 100 gives 5 gold per point, and a
            // Levelexp of 0 gives 0 instead of dividing by zero.
            return m_defaultSummonSkill.Levelexp == 0 ? 0 : m_defaultSummonSkill.Levelgold / m_defaultSummonSkill.Levelexp; 
        }
    }

    /// <summary>
    /// Counts the levels gained, and only exceeding Levelexp levels up, so Exp 30 plus 70 against
    /// 100 gains nothing. With Exp 30 plus 100, the total of 130 carries 30 into the next level,
    /// which adds more only if 30 exceeds that level's Levelexp, giving 1.
    /// </summary>
    public int GetEnhanceLevel(int addexp)
    { 
        int expsum = m_uSummonSkillData.Exp + addexp;

        if (m_uSummonSkillData.Level == MAXLEVEL)
        {
            return 0;
        }

        if (expsum > m_defaultSummonSkill.Levelexp)
        {
            SUserSummonSkillData userSummonSkill = GetNextUserSummonSkillData();
            // The next level's Level field is one higher, so reaching MAXLEVEL stops the recursion.
            SUserSummonSkillLogicClass logicClass = new SUserSummonSkillLogicClass(userSummonSkill);
            int addLevel = logicClass.GetEnhanceLevel(expsum - m_defaultSummonSkill.Levelexp);
            return addLevel + 1;
        }
        return 0;
    }

    /// <summary>
    /// Each level crossed costs its full Levelgold, and the last level charges its leftover at its
    /// own rate. With Levelgold 500, Levelexp 100, Exp 30 and 100 added, the result is 500 plus 30
    /// times the next level's CoinsByExp.
    /// </summary>
    public int GetEnhanceCoins(int addexp)
    {
        int expsum = m_uSummonSkillData.Exp + addexp;

        if (m_uSummonSkillData.Level == MAXLEVEL)
        {
            return 0;
        }

        if (expsum > m_defaultSummonSkill.Levelexp)
        {
            SUserSummonSkillData userSummonSkill = GetNextUserSummonSkillData();
            SUserSummonSkillLogicClass logicClass = new SUserSummonSkillLogicClass(userSummonSkill);
            int addCoins = logicClass.GetEnhanceCoins(expsum - m_defaultSummonSkill.Levelexp);
            return m_defaultSummonSkill.Levelgold + addCoins;
        }
        return addexp * CoinsByExp;
    }

    public float GetExpPct(int addexp)
    {
        int expsum = addexp + m_uSummonSkillData.Exp;
        if (m_uSummonSkillData.Level == MAXLEVEL)
        {
            return m_defaultSummonSkill.Levelexp;
        }

        // Up to and including Levelexp, the fraction is taken within this level, so Exp 30 plus 20
        // over 100 gives 0.5; any overflow is measured in the next level.
        if (expsum <= m_defaultSummonSkill.Levelexp)
        {
            return expsum / (float)m_defaultSummonSkill.Levelexp;
        }

        expsum -= m_defaultSummonSkill.Levelexp;

        SUserSummonSkillData userSummonSkill = GetNextUserSummonSkillData();
        SUserSummonSkillLogicClass logicClass = new SUserSummonSkillLogicClass(userSummonSkill);

        return logicClass.GetExpPct(expsum);
    }

    /// <summary>
    /// Descriptions per level; recursion happens below MAXLEVEL and goes on through next levels
    /// until MAXLEVEL is reached.
    /// </summary>
    public Dictionary<int, string> GetBackSkillDec()
    {
        if (m_uSummonSkillData.Level != MAXLEVEL)
        {
            SUserSummonSkillData userSummonSkill = GetNextUserSummonSkillData();
            SUserSummonSkillLogicClass logicClass = new SUserSummonSkillLogicClass(userSummonSkill);
            Dictionary<int, string> temp = logicClass.GetBackSkillDec();
            // The current level is added after the deeper levels, so starting at level 8 fills
            // keys 10, 9 and 8.
            temp.Add(m_uSummonSkillData.Level, m_defaultSummonSkill.Desc);
            return temp;
        }
        else
        {
            Dictionary<int, string> temp = new Dictionary<int, string>();
            temp.Add(m_uSummonSkillData.Level, m_defaultSummonSkill.Desc);
            return temp;
        }
    } 
}
