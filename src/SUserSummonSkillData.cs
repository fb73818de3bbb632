/*
 * Parses one player-owned summon skill, covering its ids, level, experience and the summon that
 * holds it.
 */
using LitJson;

public class SUserSummonSkillData : VOData
{

    public int UserSummonSkillID;
    /// <summary>
    /// Stays -1 until parsed; elsewhere, a UserSummonID of 0 is read as not equipped.
    /// </summary>
    public int SummonSkillID = -1;
    public int Level;
    public int Exp;
    public int UserSummonID;

    public SUserSummonSkillData()
    {
    }

    public override bool InitFromJson(JsonData data)
    {
        bool ret = false;

        // For null data, returns false and leaves the fields unset.
        if (data != null)
        {
            this.UserSummonSkillID = int.Parse(data["usersummonskillid"].ToString());
            this.SummonSkillID = int.Parse(data["summonskillid"].ToString());
            this.Exp = int.Parse(data["exp"].ToString());
            this.UserSummonID = int.Parse(data["usersummonid"].ToString());
            this.Level = int.Parse(data["level"].ToString());
            ret = true;
        }
        return ret;
    }
}
