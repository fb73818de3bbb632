/*
 * Loads static game tables into int-keyed dictionaries of VOData records. Init configures a
 * collection with a request path, a table enum and a type. It is then filled from the network,
 * where OnNetDefaultData parses the response and on success caches it to a file named after the
 * enum, or from that cached file by UpdateDefaultDataFromLocal. Parsing is done by the virtual
 * OnReadJsonDataToDictionary, which each subclass overrides to match its table's JSON layout and
 * record id. A few subclasses store one record under key 0, or pass the data to static
 * configuration classes instead of the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
/// <summary>
/// 默认数据中心,单例模式
/// 拉取不同的默认数据,以字典形式存储
/// </summary>
public class SDataCollection
{
    /// <summary>
    /// 默认卡牌数据合集
    /// </summary>
    protected Dictionary<int, VOData> defaultDataDic = new Dictionary<int, VOData>();

    /// <summary>
    /// 默认数据的service
    /// </summary>
    private string urlStr;

    /// <summary>
    /// 默认数据的枚举
    /// </summary>
    private enumSDefaultData enumData;

    /// <summary>
    /// 当前数据类型
    /// </summary>
    private Type defaultDataType;

    public SDataCollection()
    {

    }

    /// <summary>
    /// Must be called before either update method. The enum name is both the local file name and
    /// the fallback request path, and the subclass chosen decides how the JSON is read.
    /// </summary>
    public void Init(string url, enumSDefaultData enumstr, Type datatype)
    {
        urlStr = url;
        enumData = enumstr;
        defaultDataType = datatype;
    }

    /// <summary>
    ///  更新默认数据
    /// </summary>
    public SRequestOrder UpdateDefaultDataFromNet()
    {
        Debug.LogWarning("update defaultData:" + enumData.ToString() + "From Net!");
        // An empty url falls back to the enum name as the request path.
        if (urlStr == string.Empty)
        {
            urlStr = enumData.ToString();
        }
        Debug.LogWarning("update defaultData:" + enumData.ToString() + "From Net!" + urlStr);
        // Returns the request order. The dictionary fills later, when OnNetDefaultData runs with
        // the response.
        return HttpClient.GetInstance().UseCookieRequest(urlStr, null, OnNetDefaultData,true);

    }

    public void UpdateDefaultDataFromLocal()
    {
        // Reads the file that OnNetDefaultData saved under the same enum name.
        byte[] buff = NGUITools.Load(enumData.ToString());
        if (null == buff)
        {
            Debug.LogWarning("data :" + enumData.ToString() + "is None!");
            // With no cached file, this deletes the version file if one exists, and the log notes
            // that the data will update after the next restart. Nothing is loaded here.
            if(UTTools.IsExists(ConfigStrings.versionFilePath))
            {
                UTTools.Delete(ConfigStrings.versionFilePath);
                Debug.LogWarning("Static Data Wrong! after next Restart,Update new!");
            }
            // Returning early leaves the dictionary holding whatever it held before.
            return;
        }
        string resulta = SaveLoadTool.UTF8ByteArrayToString(buff);
        JsonData jsonrt = UTTools.JsonCovert(resulta);
        // A false result can still leave behind entries that an override added before failing, as
        // the equipment parser does.
        if (!OnReadJsonDataToDictionary(jsonrt))
        {
            Debug.LogWarning("LocalData Wrong!:" + enumData.ToString() + "if can not update auto,You Need To Clear Cache!!");
        }
    }

    /// <summary>
    /// Returns null for an unknown key, so callers must check the result before using it.
    /// </summary>
    public VOData GetDefaultData(int key)
    {
        if (defaultDataDic.ContainsKey(key))
        {
            return defaultDataDic[key];
        }

        return null;
        
    }

    /// <summary>
    /// Duplicate keys are not an error: the later record replaces the earlier one. With two cards
    /// of CardID 5 in one list, the second is kept.
    /// </summary>
    public void AddDefaultData(int key, VOData data)
    {
        if (defaultDataDic.ContainsKey(key))
        {
            defaultDataDic[key] = data;
        }
        else
        {
            defaultDataDic.Add(key, data);
        }
       
    }

    /// <summary>
    /// Callback for the request sent by UpdateDefaultDataFromNet.
    /// </summary>
    private void OnNetDefaultData(Response res)
    {
        //请求数据
        JsonData jdatares = res.DetailData;
        // A response without DetailData is logged and dropped, and neither the dictionary nor the
        // local file changes.
        if (jdatares == null)
        {
            Debug.LogWarning("can not find Data" + enumData.ToString());
            return;
        }
        // Saving only after a successful parse keeps a malformed response from replacing the last
        // good file that UpdateDefaultDataFromLocal reads.
        if (OnReadJsonDataToDictionary(jdatares))
        {
            //写入本地静态数据
            string str = jdatares.ToJson();
            //防止拉取错误保存错误文件
            bool res1 = NGUITools.Save(enumData.ToString(), SaveLoadTool.StringToUTF8ByteArray(str));
            Debug.LogWarning("save" + enumData.ToString() + "to Local!");
            // A failed save leaves the dictionary filled from the network but no local copy for
            // the next local load.
            if (res1 == false)
            {
                Debug.LogError("write data:" + enumData.ToString() + "Failed!!!");
                return;
            }
        }
    }

    /// <summary>
    /// 接收到了数据的反馈,解析数据
    /// 写到静态数据里面
    /// </summary>
    /// <param name="data"></param>
    public virtual bool OnReadJsonDataToDictionary(JsonData data)
    {
        // The base version accepts any input and adds nothing, so a collection only gets records
        // through a subclass override.
        return true;
    }

    public Dictionary<int, VOData> GetAllDefaultData()
    {
        // Returns the live dictionary, not a copy, so changes made by a caller affect later
        // lookups.
        return defaultDataDic;
    }
}

/// <summary>
/// 卡牌静态数据
/// </summary>
public class SDefaultCardCollection : SDataCollection
{
    /// <summary>
    /// 数据结构json反馈,异常Data,发放弃更新
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public override bool OnReadJsonDataToDictionary(JsonData data)
    {
        // Expects an object whose cards key holds an array, and each element becomes one record
        // keyed by CardID. Any other shape returns false, so nothing is saved locally.
        if (data.Keys.Contains("cards"))
        {
            //遍历json文件,写入字典
            JsonData jsondata = data["cards"];
            if (jsondata != null && jsondata.IsArray)
            {
                for (int i = 0; i < jsondata.Count; i++)
                {
                    SNewCardDefaultData cardData = new SNewCardDefaultData();
                    cardData.InitFromJson(jsondata[i]);
                    AddDefaultData(cardData.CardID, cardData);
                }
                return true;
            }
        } 
        return false;
    }
}

public class SDefaultMonsterCollection : SDataCollection
{
    public override bool OnReadJsonDataToDictionary(JsonData data)
    {
        // Unlike most tables, monster data is a top-level JSON array rather than an object holding
        // one, and it is keyed by monsterID.
        if (data != null && data.IsArray)
        {
            //遍历json文件,写入字典
            for (int i = 0; i < data.Count; i++)
            {
                SMonsterDefaultData monsterdata = new SMonsterDefaultData();
                monsterdata.InitFromJson(data[i]);
                AddDefaultData(monsterdata.monsterID, monsterdata);
            }
            return true;
        }
        return false;
    }
}
/// <summary>
/// 装备静态数据
/// </summary>
public class SDefaultEquipmentCollection : SDataCollection
{
    public override bool OnReadJsonDataToDictionary(JsonData data)
    {
        if (null != data && data.Keys.Contains("equipments"))
        {
            JsonData jsondata = data["equipments"];
            if (jsondata != null && jsondata.IsArray)
            {
                for (int i = 0; i < jsondata.Count; i++)
                {
                    SCardEquipDefaultData equipdata = new SCardEquipDefaultData();

                    // The first element that fails to parse stops the loop and returns false.
                    // Elements before it stay in the dictionary, and OnNetDefaultData then skips
                    // saving.
                    if (!equipdata.InitFromJson(jsondata[i]))
                    {
                        return false;
                    }

                    AddDefaultData(equipdata.EquipmentID, equipdata);
                }
                return true;
            }
        }
        
        return false;
    }
}
/// <summary>
/// 地图MapId静态数据
/// </summary>
public class SDefaultSectionCollection : SDataCollection
{
    public override bool OnReadJsonDataToDictionary(JsonData data) 
    {
        // Maps come from the maps array and are keyed by mapId.
        if (null != data && data.Keys.Contains("maps"))
        {
            JsonData jsondata = data["maps"];
            if (jsondata != null && jsondata.IsArray)
            {
                for (int i = 0; i < jsondata.Count; i++)
                {
                    SSectionMapDefaultData mapdata = new SSectionMapDefaultData();
                    mapdata.InitFromJson(jsondata[i]);
                    AddDefaultData(mapdata.mapId, mapdata);
                }
                return true;
            }
        }     
        return false;
    }
}

/// <summary>
/// 卡牌技能
/// </summary>
public class SDefaultCardSkillCollection : SDataCollection
{
    public override bool OnReadJsonDataToDictionary(JsonData data)
    {
        // Skills come from the skills array and are keyed by SkillID.
        if (data != null && data.Keys.Contains("skills"))
        {
            JsonData jdata = data["skills"];
            if (jdata != null && jdata.IsArray)
            {
                for (int i = 0; i < jdata.Count; i++)
                {
                    SCardSkillDefaultData sdata = new SCardSkillDefaultData();
                    sdata.InitFromJson(jdata[i]);
                    AddDefaultData(sdata.SkillID, sdata);
                }
                return true;
            }

            
        }
        return false;
    }
}

/// <summary>
/// NPC数据
/// </summary>
public class SDefaultNPCCollection : SDataCollection
{
    public override bool OnReadJsonDataToDictionary(JsonData npcdata)
    {
        // NPC data, like monster data, arrives as a top-level array, and each element is keyed by
        // npcid.
        if (npcdata != null && npcdata.IsArray)
        {
            for (int i = 0; i < npcdata.Count; i++)
            {
                SNPCDefaultData data = new SNPCDefaultData();
                data.InitFromJson(npcdata[i]);
                AddDefaultData(data.npcid, data);              
            }
            return true;
        }

        return false;
    }
}

/// <summary>
/// 召唤兽
/// </summary>
public class SDefaultSummonCollection : SDataCollection
{
    public override bool OnReadJsonDataToDictionary(JsonData data)
    {
        if (data != null && data.Keys.Contains("summons"))
        {
            JsonData jdata=data["summons"];
            if (jdata != null && jdata.IsArray)
            {
                for (int i = 0; i < jdata.Count; i++)
                {
                    SSummonDefaultData sdata = new SSummonDefaultData();
                    sdata.InitFromJson(jdata[i]);
                    AddDefaultData(sdata.SummonID, sdata);
                }
                return true;
            }
        }
        return false;
    }
}
/// <summary>
/// 召唤兽技能
/// </summary>
public class SDefaultSummonSkillCollection : SDataCollection
{
    public override bool OnReadJsonDataToDictionary(JsonData data)
    {
        // Summon skills come from the summonskills array and are keyed by Summonskillid.
        if (data != null && data.Keys.Contains("summonskills"))
        {
            JsonData jdata=data["summonskills"];
            if (jdata != null && jdata.IsArray)
            {
                for (int i = 0; i < jdata.Count; i++)
                {
                    SSummonSkillDefaultData sdata = new SSummonSkillDefaultData();
                    sdata.InitFromJson(jdata[i]);
                    AddDefaultData(sdata.Summonskillid, sdata);
                }
                return true;
            }
        }
        return false;
    }
}
/// <summary>
/// 道具静态数据
/// </summary>
public class SGameItemDefaultDataCollection: SDataCollection
{
    public override bool OnReadJsonDataToDictionary(JsonData data)
    {
        if (null != data && data.Keys.Contains("props"))
        {
            JsonData jsondata = data["props"];
            if (jsondata != null  && jsondata.IsArray)
            {
                for (int i = 0; i < jsondata.Count; i++)
                {
                    SGameItemDefaultData itemdata = new SGameItemDefaultData();
                    itemdata.InitFromJson(jsondata[i]);
                    AddDefaultData(itemdata.itemID, itemdata);
                }
                return true;
            }
        }     
        return false;
    }
}
/// <summary>
/// 芯片
/// </summary>
public class SDefaultChipDataCollection: SDataCollection
{
    public override bool OnReadJsonDataToDictionary(JsonData data)
    {
        if (null != data && data.Keys.Contains("chiplist"))
        {
            JsonData jsondata = data["chiplist"];
            if (jsondata != null  && jsondata.IsArray)
            {
                for (int i = 0; i < jsondata.Count; i++)
                {
                    SChipDefaultData itemdata = new SChipDefaultData();
                    itemdata.InitFromJson(jsondata[i]);
                    AddDefaultData(itemdata.Chipid, itemdata);
                }
                return true;
            }
        }     
        return false;
    }
}

/// <summary>
/// 卡包数据
/// </summary>
public class SDefaultCardPackLimitCollection : SDataCollection
{
    public override bool OnReadJsonDataToDictionary(JsonData data)
    {
        // Both keys are required. The values go to static setters on CardPackLimit instead of the
        // dictionary, which stays empty for this table.
        if (data == null || !data.Keys.Contains("packlimit") || !data.Keys.Contains("packcount"))
        {
            return false;
        }

        CardPackLimit.SetLimit(data["packlimit"]);

        CardPackLimit.setPackCountLimit(data["packcount"]);

        return true;
    }
}

/// <summary>
/// 等级配置数据
/// </summary>
public class SDefaultPlayerLevelCollection : SDataCollection
{
    public override bool OnReadJsonDataToDictionary(JsonData data)
    {
        if (null != data)
        {
            // Any non-null JSON is accepted and handed whole to LevelConfigData, and nothing is
            // added to the dictionary.
            LevelConfigData.Init(data);
            return true;
        }
        return false;
    }
}

/// <summary>
/// 地下城数据配置
/// </summary>
public class SDefaultDungeonCollection : SDataCollection
{
    public override bool OnReadJsonDataToDictionary(JsonData data)
    {
        if (null != data)
        {
            // The whole document becomes one record stored under key 0, so it is read back with
            // GetDefaultData(0).
            SDungeonDefaultData dungeonData = new SDungeonDefaultData();
            dungeonData.InitFromJson(data);
            AddDefaultData(0, dungeonData);
            return true;
        }
        return false;
    }
}

/// <summary>
/// 副本挑战数据配置
/// </summary>
public class SDefaultChallengeCollection : SDataCollection
{
    public override bool OnReadJsonDataToDictionary(JsonData data)
    {
        if (null != data)
        {
            // Same single-record pattern as the dungeon table: the whole document is one object
            // under key 0.
            SChallengeDefaultData challengeData = new SChallengeDefaultData();
            challengeData.InitFromJson(data);
            AddDefaultData(0, challengeData);
            return true;
        }
        return false;
    }
}

/// <summary>
/// 召唤兽召唤需求配置
/// </summary>
public class SDefaultSummonNeedNumCollection : SDataCollection
{
    public override bool OnReadJsonDataToDictionary(JsonData data)
    {
        if (null != data)
        {
            // Also stored as a single record under key 0.
            SSummonNeedNumDefaultData summonNeedNumData = new SSummonNeedNumDefaultData();
            summonNeedNumData.InitFromJson(data);
            AddDefaultData(0, summonNeedNumData);
            return true;
        }
        return false;
    }
}
/// <summary>
/// NPCSKILL
/// </summary>
public class SDefaultNpcSkillCollection : SDataCollection
{
    public override bool OnReadJsonDataToDictionary(JsonData data)
    {
        // NPC skills use the same object-with-array layout as cards and are keyed by npcSkillID.
        if (null != data && data.Keys.Contains("npcskills"))
        {
            JsonData npcskilldata = data["npcskills"];
            if (npcskilldata != null && npcskilldata.IsArray)
            {
                for (int i = 0; i < npcskilldata.Count; i++)
                {
                    SDefaultNPCSkillData npcskill = new SDefaultNPCSkillData();
                    npcskill.InitFromJson(npcskilldata[i]);
                    AddDefaultData(npcskill.npcSkillID, npcskill);
                }
                return true;
            }
        }
        return false;
    }
}

/// <summary>
/// 订单任务配置
/// </summary>
public class SDefaultDayTaskCollection : SDataCollection
{
    public override bool OnReadJsonDataToDictionary(JsonData data)
    {
        if (null != data && data.Keys.Contains("tasks"))
        {
            JsonData npcskilldata = data["tasks"];
            if (npcskilldata != null && npcskilldata.IsArray)
            {
                for (int i = 0; i < npcskilldata.Count; i++)
                {
                    SDayTaskDefaultData task = new SDayTaskDefaultData();
                    task.InitFromJson(npcskilldata[i]);
                    AddDefaultData(task.taskID, task);
                }
                return true;
            }
        }
        return false;
    }
}

/// <summary>
/// 地下城商城数据
/// </summary>
public class SDefaultDugeonItemCollection : SDataCollection
{
    public override bool OnReadJsonDataToDictionary(JsonData data)
    {
        if (null != data)
        {            
            // Each entry of item_list becomes a record keyed by itemId.
            for (int i = 0; i < data["item_list"].Count; i++)
            {
                SDungeonItemDefaultData itemData = new SDungeonItemDefaultData();
                itemData.InitFromJson(data["item_list"][i]);
                AddDefaultData(itemData.itemId, itemData);
            }
            return true;
        }
        return false;
    }
}

/// <summary>
/// 技能效果配置表
/// </summary>
public class SSkillEffectDataCollection : SDataCollection
{
    public override bool OnReadJsonDataToDictionary(JsonData data)
    {
        if (null != data && data.Keys.Contains("effect_list"))
        {
            JsonData jsondata = data["effect_list"];
            // A non-array effect_list returns false before anything is added.
            if (!jsondata.IsArray) return false;
            for (int i = 0; i < jsondata.Count; i++)
            {
                SSkillBuffData child = new SSkillBuffData();
                child.InitFromJson(jsondata[i]);
                // Keyed by skillID, so two effects with the same skillID keep only the later one.
                AddDefaultData(child.skillID, child);
            }
            return true;
        }
        return false;
    }
}


/// <summary>
/// Vip特权表
/// </summary>
public class SVIPTableCollection : SDataCollection
{

    public override bool OnReadJsonDataToDictionary(JsonData data)
    {
        if (null != data && data.Contains("viptables"))
        {
            JsonData jsondata = data["viptables"];
            for (int i = 0; i < jsondata.Count; i++)
            {
                SVIPInfo vipinfo = new SVIPInfo();
                vipinfo.InitFromJson(jsondata[i]);
                // Rows are keyed by vipLevel, which SVIPInfo leaves at 0 when a row lacks
                // viplevel, so such rows overwrite one another at key 0.
                AddDefaultData(vipinfo.vipLevel, vipinfo);
            }
            return true;
        }
        return false;
    }
}

public class STourmentContentCollection:SDataCollection
{
    public override bool OnReadJsonDataToDictionary(JsonData data)
    {
        if(data!=null)
        {
            SToumentInfo toumentinfo = new SToumentInfo();
            toumentinfo.InitFromJson(data);
            // The tournament text is stored as a single record under key 0.
            AddDefaultData(0, toumentinfo);
            return true;
        }
        return false;
    }
}
