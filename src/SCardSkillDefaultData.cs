/*
 * Reads a skill's id, name, icon name, description and level from JSON. skillid and level must be
 * integer strings, and only null input returns false.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// 技能面板
/// </summary>
public class SCardSkillDefaultData : VOData
{
    // 技能ID
    public int SkillID;

    // 技能名称
    public string SkillName;

    // 技能图标
    public string IconName;

    // 技能描述
    public string Description;

    // 技能等级
    public int skillLevel;

    public override bool InitFromJson(JsonData data)
    {
        bool retValue = false;
        if (data != null)
        {
            this.SkillID = int.Parse(data["skillid"].ToString());
            this.SkillName = data["skillname"].ToString();
            this.IconName = data["iconname"].ToString();
            this.Description = data["desc"].ToString();
            // The level key fills skillLevel.
            this.skillLevel = int.Parse(data["level"].ToString());

            retValue = true;
        }

        return retValue;
    }
}
