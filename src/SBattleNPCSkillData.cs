/*
 * Reads an NPC skill's id, level, maxEnergy and energy as integers. Null input returns false. Note
 * that the maxEnergy key is camel-case, unlike the lower-case keys beside it.
 */
using UnityEngine;
using LitJson;

// 用于保存战斗中的NPC技能数据
public class SBattleNPCSkillData : VOData 
{
    public int npcskillID;
    public int level;

    public int maxEnergy;
    public int energy;

    public override bool InitFromJson(JsonData data)
    {
        if (data == null)
        {
            return false;
        }

        this.npcskillID = int.Parse(data["npcskillid"].ToString());
        this.level = int.Parse(data["level"].ToString());
        this.maxEnergy = int.Parse(data["maxEnergy"].ToString());
        this.energy = int.Parse(data["energy"].ToString());
        return true;
    }
}
