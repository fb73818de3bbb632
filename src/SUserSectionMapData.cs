/*
 * Parses a player's map and its chapters in order, and registers the map in SectionDataFastIndex
 * once every chapter has parsed.
 */
using System.Collections.Generic;
using LitJson;

public class SUserSectionMapData : VOData
{
    public int mapId;
    public List<SUserSectionChapterData> chapters;

    public SUserSectionMapData()
    {
    }

    public override bool InitFromJson(JsonData data)
    {
        bool ret = false;

        if (data != null && data.IsObject)
        {
            this.mapId = int.Parse(data["mapid"].ToString());

            this.chapters = new List<SUserSectionChapterData>();

            // If chapters is not an array, the list stays empty and the map still counts as
            // parsed.
            if (data["chapters"].IsArray)
            {
                JsonData chapters = data["chapters"];

                for (int i = 0; i < chapters.Count; i++)
                {
                    JsonData chapter = chapters[i];
                    SUserSectionChapterData sectionChapter = new SUserSectionChapterData();

                    if (sectionChapter.InitFromJson(chapter))
                    {
                        this.chapters.Add(sectionChapter);
                    }
                    else
                    {
                        // A failed chapter returns false before SetUserMap, so this map is not
                        // registered, although earlier chapters already were.
                        return ret;
                    }
                }
            }

            ret = true;
        }

        SectionDataFastIndex.SetUserMap(this);

        return ret;
    }
}
