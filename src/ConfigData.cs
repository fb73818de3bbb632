/*
 * Keeps level-keyed tables in static dictionaries that are filled from JSON and read through
 * static lookups. CardPackLimit maps a player level to a card count limit, maps a slot back to its
 * unlock level, and keeps a second level-to-pack-count table. LevelConfigData holds experience per
 * level, the cumulative experience before each level, and module unlock levels. The setters must
 * run before the getters; calling a setter again replaces its tables, while Init rebuilds only the
 * sections whose key is present.
 */
using System;
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// 一些配置数据!
/// </summary>
public class SConfigData
{
    public SConfigData()
    {

    }



}


public class CardPackLimit
{    
    private static Dictionary<int, int> dic;
    public static Dictionary<int, int> packCountDic;
    //槽位解锁等级
    private static Dictionary<int, int> unlockLevelDic;
    public static void SetLimit(JsonData data) {
        dic = new Dictionary<int, int>();
        unlockLevelDic = new Dictionary<int, int>();
        foreach (string key in data.Keys)
        {
            dic.Add(int.Parse(key), int.Parse(data[key].ToString()));
            // The reverse table is keyed on the value, so two levels with the same value make Add
            // throw ArgumentException; with {"1":3,"5":4}, GetUnlockLevel(4) returns 5.
            unlockLevelDic.Add(int.Parse(data[key].ToString()), int.Parse(key));
        }
    }

    public static int GetUnlockLevel(int slotid) {
        if (unlockLevelDic != null && unlockLevelDic.ContainsKey(slotid)) {
            return unlockLevelDic[slotid];
        }
        // 0 covers both an unset table and an unknown slot.
        return 0;
    }

    public static void setPackCountLimit(JsonData data)
    {
        packCountDic = new Dictionary<int, int>();
        foreach (string key in data.Keys)
        {
            packCountDic.Add(int.Parse(key), data[key].GetType<int>());
        }
    }

    public static int getPcakCountLimit(int level)
    {
        int lv = 0;
        // Picks the largest key not above level: keys 1, 10 and 20 with level 15 give lv 10. If
        // every key is above level, lv stays 0, so key 0 must exist or the indexer throws
        // KeyNotFoundException.
        foreach (int key in packCountDic.Keys)
        {
            if (key <= level)//当前玩家等级大于key(手牌栏开放等级),则把key赋值给lv,level是玩家当前等级
                lv = Mathf.Max(key, lv);
        }
        return packCountDic[lv];
    }

    //获取手中牌的最大数量
    public static int getCurrentCardCountLimit(int level)
    {
        int lv = 0;
        // Same floor lookup as getPcakCountLimit, but over the table built by SetLimit.
        foreach (int key in dic.Keys) {

            if (key <= level)
                lv = Mathf.Max(key, lv);
        }
        return dic[lv];
    }
}

public class LevelConfigData {
    private static Dictionary<int, int> levelExpDic;
    private static Dictionary<int, int> expSumDic;
    private static Dictionary<string, int> levelunclock;
    public static void Init(JsonData data)
    {

        if (data.Keys.Contains("levelexp"))
        {
            JsonData elem = data["levelexp"];
            levelExpDic = new Dictionary<int, int>();
            foreach (string key in elem.Keys)
            {
                levelExpDic.Add(int.Parse(key), int.Parse(elem[key].ToString()));
            }

            expSumDic = new Dictionary<int, int>();
            // The levelexp keys must run from 1 to Count without gaps, because levelExpDic[i] is
            // indexed directly.
            int maxLevel = elem.Count;
            int expTotal = 0;
            for (int i = 1; i <= maxLevel;i++ )
            { 
                // Stores the total before adding level i, so each entry is the experience spent to
                // reach i from level 1: with 100, 200 and 300 for levels 1 to 3, the sums are 0,
                // 100 and 300.
                expSumDic.Add(i,expTotal);
                expTotal += levelExpDic[i];
            }
        }

        if (data.Keys.Contains("levelunclock"))
        {
            levelunclock = new Dictionary<string, int>();
            JsonData elem = data["levelunclock"];
            foreach (string key in elem.Keys)
            {
                levelunclock.Add(key, elem[key].GetType<int>());
            }
        }
    }

    public static List<string> getContentByLevel(int startLevel,int endLevel)
    {
        List<string> list = new List<string>();
        foreach (string name in levelunclock.Keys)
        {
            // The lower bound is exclusive and the upper bound inclusive: going from level 4 to 6
            // lists modules that unlock at 5 or 6, but not at 4.
            if (levelunclock[name]>startLevel && levelunclock[name]<=endLevel)
            {
                list.Add(name);
            }
        }
        return list;
    }

    public static int getModuleUnlockLevel(LevelUpViewLogic.enumModuleName module)
    {
        // Keys are matched against the enum member's name, so a key must be spelled exactly like
        // that name; no match returns -1.
        string key = module.ToString();
        foreach (string name in levelunclock.Keys)
        {
            if (key==name)
            {
                return levelunclock[name];
            }
        }
        return -1;
    }    

    public static int GetLevelExp(int level) {
        if (levelExpDic != null && levelExpDic.ContainsKey(level))
            return levelExpDic[level];
        else {
            Debug.LogError("No Level Config Data Found!");
            // Returning int.MaxValue for an unknown level means no experience check against this
            // value can be met.
            return int.MaxValue;
        }    
    }

    public static int GetLevelSinceLV1(int level)
    {
        if (expSumDic != null && expSumDic.ContainsKey(level))
        {
            return expSumDic[level];
        }

        return 0;
    }
}


/// <summary>
/// 某一天的任务类型.
/// </summary>
public class SDayTaskDefaultData:VOData
{
    public int taskID;
    public string taskName;
    public string taskDes;
    public int taskIcon;
    public int taskType;
    public SRewardData[] taskRewardArray;
    public string targetUrl;
    public int taskNum;

    public override bool InitFromJson(LitJson.JsonData data)
    {
        // Returns false on null or non-object input. Otherwise taskId, taskName, taskDesc,
        // taskIcon, taskType and taskNum are required, while taskReward and skip are optional.
        if (data != null && data.IsObject)
        {
            this.taskID = int.Parse(data["taskId"].ToString());
            this.taskName = data["taskName"].ToString();
            this.taskDes = data["taskDesc"].ToString();
            this.taskIcon = int.Parse(data["taskIcon"].ToString());
            this.taskType = int.Parse(data["taskType"].ToString());
            if (data.Keys.Contains("taskReward"))
            {
                LitJson.JsonData rewardListData = data["taskReward"];
                // taskRewardArray stays null when taskReward is absent or is not an array.
                if (rewardListData != null && rewardListData.IsArray)
                {
                    this.taskRewardArray = new SRewardData[rewardListData.Count];
                    for (int i = 0; i < rewardListData.Count; i++)
                    {
                        SRewardData vData = new SRewardData();
                        vData.InitFromJson(rewardListData[i]);
                        this.taskRewardArray[i] = vData;
                    }
                }
            }
            if (data.Keys.Contains("skip"))
            {
                this.targetUrl = data["skip"].ToString();
            }
            else
            {
                this.targetUrl = string.Empty;
            }
            this.taskNum = int.Parse(data["taskNum"].ToString());
            return true;
        }
        else
            return false;
    }
	
}
