/*
 * Parses a section search result, taking reward data from extdata and the autodemonid value.
 */
using LitJson;

public class SectionSearchData : VOData
{
    public SSectionRewardData rewardData;
    public int userDemonID;
    public SectionSearchData()
    {
    }

    /// <summary>
    /// Has no null check and returns true whenever parsing does not throw.
    /// </summary>
    public override bool InitFromJson(JsonData data)
    {
        rewardData = new SSectionRewardData();
        rewardData.InitFromJson(data["extdata"]);
        userDemonID = int.Parse(data["autodemonid"].ToString());

        return true;
    }

}
