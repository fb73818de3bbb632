/*
 * Sign-in reward types: an empty VOData record, one reward entry, and one day's list of reward
 * entries.
 */
using System.Collections.Generic;
using LitJson;

//配置Json
public class SSigninReward : VOData
{

    public SSigninReward()
    {

    }
    
}
public class Rewardxx
{
    public Rewardxx() { }

    public int rewardid { get; set; }
    public string type { get; set; }
    public string typeid { get; set; }
    public int num { get; set; }
}

public class Rewardxxs
{
    public Rewardxxs() { }
    /// <summary>
    /// The list starts empty, so a new day holds zero rewards until entries are added.
    /// </summary>
    public List<Rewardxx> rewardinfos = new List<Rewardxx>();
    public int day { get; set; }
}
