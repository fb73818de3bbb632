/*
 * Parses one player chapter, covering its sections, its reward flags by index and its elite
 * values, then registers the chapter in SectionDataFastIndex under chapterId.
 */
using System.Collections.Generic;
using LitJson;

public class SUserSectionChapterData : VOData
{
    public int chapterId;
    public List<SUserSectionData> sections;
    public SortedDictionary<int, bool> rewardReceive;
    public int eliteOpen;
    public int eliteCount;

    public SUserSectionChapterData()
    {
    }

    /// <summary>
    /// Returns false for null or non-object data, or when a section fails to parse. In the failure
    /// case it returns before registering, keeps the sections read so far and leaves rewardReceive
    /// unset.
    /// </summary>
    public override bool InitFromJson(JsonData data)
    {
        bool ret = false;

        if (data != null && data.IsObject)
        {
            this.chapterId = int.Parse(data["chapterid"].ToString());

            this.sections = new List<SUserSectionData>();
            if (data["sections"].IsArray)
            {
                JsonData sections = data["sections"];

                for (int i = 0; i < sections.Count; i++)
                {
                    JsonData section = sections[i];
                    SUserSectionData sectionData = new SUserSectionData();

                    // Each section registers itself in the index as it parses, even if this
                    // chapter stops afterwards.
                    if (sectionData.InitFromJson(section))
                    {
                        this.sections.Add(sectionData);
                    }
                    else
                    {
                        return ret;
                    }
                }
            }
            this.rewardReceive = new SortedDictionary<int, bool>();
            if (data.Keys.Contains("rewardreceive") && data["rewardreceive"] != null)
            {
                JsonData rewards = data["rewardreceive"];
                foreach (string s in rewards.Keys)
                {
                    int i = int.Parse(s);
                    bool b;
                    // Flags arrive either as integers, where only 1 counts as received, or as JSON
                    // booleans; {"2":1,"3":0} gives 2 true and 3 false.
                    if (rewards[s].IsInt)
                    {
                        b = int.Parse(rewards[s].ToString()) == 1;
                    }
                    else
                    {
                        b = (bool)rewards[s];
                    }
                    this.rewardReceive.Add(i, b);
                }
            }
            this.eliteOpen = int.Parse(data["eliteopen"].ToString());
            this.eliteCount = int.Parse(data["elitecount"].ToString());

            ret = true;
        }

        // Also runs for null input; it registers under the current chapterId and replaces any
        // entry with that id.
        SectionDataFastIndex.SetUserChapter(this);

        return ret;
    }
}
