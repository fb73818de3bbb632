/*
 * Builds a map, chapter and section tree from nested LitJson objects, with each level's
 * InitFromJson creating and parsing the level below it. Every level also registers itself with
 * SectionDataFastIndex. After one map parse the sections are registered first, then their chapter,
 * and the map last. Rewards at chapter, elite and section level become SRewardData objects built
 * from JSON objects whose key names are dropped. A child that fails to parse stops its parent,
 * which returns false with its child list only partly filled.
 */
using System.Collections.Generic;

public class SSectionMapDefaultData : VOData
{
    public int mapId;
    public List<SSectionChapterDefaultData> chapters;
    public SSectionMapDefaultData()
    {

    }

    public override bool InitFromJson(LitJson.JsonData data)
    {
        bool result = false;

        if (data != null && data.IsObject)
        {
            this.mapId = int.Parse(data["mapid"].ToString());
            chapters = new List<SSectionChapterDefaultData>();
            if (data["chapters"].IsArray)
            {
                LitJson.JsonData chapterData = data["chapters"];

                for (int i = 0; i < chapterData.Count; i++)
                {
                    LitJson.JsonData tempData = chapterData[i];
                    SSectionChapterDefaultData temp = new SSectionChapterDefaultData();
                    // Stops at the first chapter that fails and returns false before
                    // SetDefaultMap, so the map is not registered. Chapters parsed before the
                    // failure stay registered through their own InitFromJson.
                    if (temp.InitFromJson(tempData))
                    {
                        chapters.Add(temp);
                    }
                    else
                    {

                        return result;
                    }
                }
            }

            SectionDataFastIndex.SetDefaultMap(this);

            result = true;
        }
        return result;
    }
}

public class SSectionChapterDefaultData : VOData
{
    public int chapterId;
    public string chapterName;
    public int count;
    public int stars;

    public List<SSectionDefaultData> sections;
    public int x;
    public int y;

    public int eliteCount;
    public int eliteOpenStar;
    public int mapID;
    /// <summary>
    /// One inner list for each key of the chapterrewards object, in the order Keys yields them. The
    /// key names are not kept, so position is the only link back to them.
    /// </summary>
    public List<List<SRewardData>> chapterRewards;
    public List<SRewardData> eliteRewards;

    public SSectionChapterDefaultData()
    {

    }

    public override bool InitFromJson(LitJson.JsonData data)
    {


        bool result = false;

        if (data != null && data.IsObject)
        {
            this.chapterId = int.Parse(data["chapterid"].ToString());
            this.chapterName = data["chaptername"].ToString();
            this.count = int.Parse(data["count"].ToString());
            // The JSON key maxstar feeds the stars field here, while SSectionDefaultData stores
            // the same key in maxStar.
            this.stars = int.Parse(data["maxstar"].ToString());

            this.x = int.Parse(data["x"].ToString());
            this.y = int.Parse(data["y"].ToString());

            this.mapID = int.Parse(data["mapid"].ToString());

            sections = new List<SSectionDefaultData>();
            if (data["sections"].IsArray)
            {
                LitJson.JsonData sectionData = data["sections"];

                for (int i = 0; i < sectionData.Count; i++)
                {
                    LitJson.JsonData tempData = sectionData[i];
                    SSectionDefaultData temp = new SSectionDefaultData();
                    if (temp.InitFromJson(tempData))
                    {
                        sections.Add(temp);
                    }
                    else
                    {
                        return result;
                    }
                }
            }

            chapterRewards = new List<List<SRewardData>>();
            LitJson.JsonData chapterrewardata = data["chapterrewards"];

            // A missing or non-object chapterrewards value leaves chapterRewards empty. A
            // non-object entry still adds an empty inner list, which keeps positions aligned with
            // the keys.
            if (chapterrewardata != null && chapterrewardata.IsObject)
            {
                foreach (string keyId in chapterrewardata.Keys)
                {
                    List<SRewardData> oneRewardList = new List<SRewardData>();
                    LitJson.JsonData chapterrewarddata = chapterrewardata[keyId];
                    if (chapterrewarddata.IsObject)
                    {
                        foreach (string key2 in chapterrewarddata.Keys)
                        {
                            LitJson.JsonData rewardObj = chapterrewarddata[key2];
                            SRewardData reward = new SRewardData();
                            reward.InitFromJson(rewardObj);
                            oneRewardList.Add(reward);
                        }
                    }
                    chapterRewards.Add(oneRewardList);
                }
            }

            this.eliteCount = int.Parse(data["elitecount"].ToString());
            this.eliteOpenStar = int.Parse(data["eliteopenstar"].ToString());

            eliteRewards = new List<SRewardData>();
            // eliterewards is indexed without a Contains check, unlike the section rewards; each
            // value inside it becomes one SRewardData.
            if (data["eliterewards"].IsObject)
            {
                LitJson.JsonData eliterewarddata = data["eliterewards"];
                foreach (string key1 in eliterewarddata.Keys)
                {
                    LitJson.JsonData rewardobj = eliterewarddata[key1];
                    SRewardData eliterewarddetail = new SRewardData();
                    eliterewarddetail.InitFromJson(rewardobj);
                    eliteRewards.Add(eliterewarddetail);
                }
            }
            result = true;
        }


        // Reached after a full parse, and also when data is null or not an object, with result
        // false. The early return on a failed section skips this call.
        SectionDataFastIndex.SetDefaultChapter(this);
        return result;
    }
}

public class SSectionDefaultData : VOData
{
    public string sectionName;
    public int sectionId;
    public int maxStar;
    public int energy;
    public int prestoryid;
    public int poststoryid;
    public int listBG;
    public int battleBG;
    public int chapterID;
    public List<SRewardData> rewards;

    public SSectionDefaultData()
    {

    }

    public override bool InitFromJson(LitJson.JsonData data)
    {
        bool result = false;

        if (data != null && data.IsObject)
        {
            this.sectionName = data["sectionname"].ToString();
            this.sectionId = int.Parse(data["sectionid"].ToString());
            this.maxStar = int.Parse(data["maxstar"].ToString());
            this.energy = int.Parse(data["energy"].ToString());
            // prestoryids and poststoryids must each hold a single integer, since both go through
            // int.Parse.
            this.prestoryid = int.Parse(data["prestoryids"].ToString());
            this.poststoryid = int.Parse(data["poststoryids"].ToString());
            this.chapterID= int.Parse(data["chapterid"].ToString());


            // listbg and fightbg are optional; when absent, the two background ids stay 0 on a
            // fresh instance.
            if (data.Keys.Contains("listbg"))
            {
                this.listBG = int.Parse(data["listbg"].ToString());
            }
            if (data.Keys.Contains("fightbg"))
            {
                this.battleBG = int.Parse(data["fightbg"].ToString());
            }
            
            rewards = new List<SRewardData>();

            // The rewards list is recreated on each call, so an absent or non-object rewards value
            // gives an empty list rather than null.
            if (data.Keys.Contains("rewards") && data["rewards"].IsObject)
            {
                LitJson.JsonData rewardsdata = data["rewards"];
                foreach (string key in rewardsdata.Keys)
                {
                    LitJson.JsonData rewardobj = rewardsdata[key];
                    SRewardData reward = new SRewardData();
                    reward.InitFromJson(rewardobj);
                    rewards.Add(reward);
                }
            }

            result = true;
        }
        SectionDataFastIndex.SetDefaultSection(this);
        return result;
    }
}
