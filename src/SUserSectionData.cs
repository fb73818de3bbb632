/*
 * Parses one player's section progress and registers it in SectionDataFastIndex.
 */
using LitJson;

public class SUserSectionData : VOData
{
    public int userSectionId;
    public int sectionId;
    public int star;
    public int story;

    public SUserSectionData()
    {
    }

    public override bool InitFromJson(JsonData data)
    {
        bool ret = false;

        if (data != null && data.IsObject)
        {
            this.userSectionId = int.Parse(data["usersectionid"].ToString());
            this.sectionId = int.Parse(data["sectionid"].ToString());
            this.star = int.Parse(data["star"].ToString());
            this.story = int.Parse(data["story"].ToString());

            ret = true;
        }

        // Registration happens even when parsing fails, and it is keyed by sectionId, so a later
        // record with the same sectionId replaces this one.
        SectionDataFastIndex.SetUserSection(this);

        return ret;
    }
}
