/*
 * Serves as the single lookup point for the game's static data tables and its dynamically loaded
 * UI art, reached through a lazily created singleton. Table lookups go from a typed getter through
 * GetDefalutDataByType to the SDataCollection registered for that enumSDefaultData value, so
 * InitDefaultCollectionDic must run before InitStaticDataFromLocal and before any getter can
 * return data. Icons, mask materials and atlases are handled in two stages: InitDynamicIconAbout
 * and InitDynamicAtlasKey index bundle resource names by the prefix before their first underscore,
 * and the first Get call for a prefix loads and clones every resource listed under it, then
 * searches the loaded atlases for a sprite. It also holds buff and tutorial text, card attack data
 * from local resources, a cache of downloaded head textures and the cached local version data.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class DefaultDataManager
{
    /// <summary>
    /// Marked volatile so that a thread seeing a non-null reference also sees a fully constructed
    /// object, which the unlocked first check in Instance relies on.
    /// </summary>
    private static volatile DefaultDataManager _Instance = null;
    private static readonly object lockHelper = new object();
    public static DefaultDataManager Instance
    {
        get
        {
            // Double-checked locking: the outer test avoids taking the lock once the instance
            // exists, and the inner test under lockHelper stops two threads that both saw null
            // from each creating an instance.
            if (_Instance == null)
            {
                lock (lockHelper)
                {
                    if (_Instance == null)
                    {
                        _Instance = new DefaultDataManager();
                    }
                }
            }
            return _Instance;
        }
    }

    /// <summary>
    /// Private, so Instance is the only way to obtain an object. Only three dictionaries are built
    /// here; the other maps come from their field initializers.
    /// </summary>
    private DefaultDataManager()
    {
        cardCommonAttackInfoDic = new Dictionary<int, SCardCommonAttackData>();
        buffDesDic = new Dictionary<int, string>();
        tutorialDescDic = new Dictionary<int, string>();
    }
    private Dictionary<int, string> tutorialDescDic;
    private Dictionary<int, SCardCommonAttackData> cardCommonAttackInfoDic;
    private Dictionary<int, string> buffDesDic;
    private AnimationCurve dieoutAlphaCurve;

    /// <summary>
    /// Empties every table and cache, including the three static atlas and material maps, but
    /// leaves the cached local version data alone. Because defaultDataCollectionDic is emptied too,
    /// InitDefaultCollectionDic must run again before any table getter returns data, and the
    /// dynamic key maps need InitDynamicIconAbout and InitDynamicAtlasKey again. Cloned atlas
    /// objects and materials are only dropped from the maps; nothing here destroys them.
    /// </summary>
    public void Clear()
    {
        cardCommonAttackInfoDic.Clear();
        buffDesDic.Clear();
        tutorialDescDic.Clear();
        defaultDataCollectionDic.Clear();
        dynamicIconKeyDic.Clear();
        dynamicMaterialKeyDic.Clear();
        dynamicAtlasKeyDic.Clear();
        dynamicAtlas.Clear();
        dynamicIconAtlasDic.Clear();
        dynamicSpecMatDic.Clear();
        TencentPicTexdic.Clear();
    }
    //堆空间存储的全部动态加载的图标类型集合,外部文件将按照类型加载存储在该数据堆中，读取资源时，只需要按照类型读取就好
    private static Dictionary<string, List<UIAtlas>> dynamicIconAtlasDic = new Dictionary<string, List<UIAtlas>>();
    /// <summary>
    /// Cloned mask materials, grouped under the same icon prefix that dynamicIconAtlasDic uses;
    /// being static, the map is shared by every instance.
    /// </summary>
    private static Dictionary<string, List<Material>> dynamicSpecMatDic = new Dictionary<string, List<Material>>();

    /// <summary>
    /// Atlases cloned from the bundles keyed "atlas", kept apart from the icon atlases and filled
    /// lazily by GetDynamicAtlas.
    /// </summary>
    private static Dictionary<string, List<UIAtlas>> dynamicAtlas = new Dictionary<string, List<UIAtlas>>();

    //tencent图片
    private Dictionary<string, Texture2D> TencentPicTexdic = new Dictionary<string, Texture2D>();

    //盛放动态加载的资源匹配关键字的集合
    private Dictionary<string, List<string>> dynamicIconKeyDic = new Dictionary<string, List<string>>();
    /// <summary>
    /// Icon resource names that contain "mask", grouped by prefix; GetSpecialMaterialByKeyName
    /// loads from these lists on demand.
    /// </summary>
    private Dictionary<string, List<string>> dynamicMaterialKeyDic = new Dictionary<string, List<string>>();
    /// <summary>
    /// Resource names from the "atlas" bundles, grouped by prefix by InitDynamicAtlasKey.
    /// </summary>
    private Dictionary<string, List<string>> dynamicAtlasKeyDic = new Dictionary<string, List<string>>();

    
    /// <summary>
    /// One collection per table type, registered by InitDefaultCollectionDic; a type with no entry
    /// makes every getter for it return null.
    /// </summary>
    private Dictionary<enumSDefaultData, SDataCollection> defaultDataCollectionDic = new Dictionary<enumSDefaultData, SDataCollection>();

    public SNewCardDefaultData GetNewDefaultCard(int cardid)
    {
        // Like every typed getter below, this converts with as, so a record of another type yields
        // null, just as a missing record or an unregistered collection does.
        VOData v = GetDefalutDataByType(enumSDefaultData.DT_card, cardid);
        if (v != null)
        {
            return v as SNewCardDefaultData;
        }
        return null;
    }

    public SMonsterDefaultData GetDefaultMonster(int monsterid)
    {
        VOData v = GetDefalutDataByType(enumSDefaultData.DT_monster, monsterid);
        if (v != null)
        {
            return v as SMonsterDefaultData;
        }
        return null;
    }

    public SCardEquipDefaultData GetDefaultCardEquip(int EquipmentID)
    {
        VOData v = GetDefalutDataByType(enumSDefaultData.DT_equipment, EquipmentID);
        if (v != null)
        {
            return v as SCardEquipDefaultData;
        }
        return null;
    }

    public SSummonDefaultData GetDefaultSummon(int id)
    {
        VOData v = GetDefalutDataByType(enumSDefaultData.DT_summon, id);
        if (v != null)
        {
            return v as SSummonDefaultData;
        }
        return null;
    }

    public SSummonSkillDefaultData GetDefaultSummonSkill(int id)
    {
        VOData v = GetDefalutDataByType(enumSDefaultData.DT_summonskill, id);
        if (v != null)
        {
            return v as SSummonSkillDefaultData;
        }
        return null;
    }

    public SDefaultNPCSkillData GetDefaultNPCSkill(int id)
    {
        VOData v = GetDefalutDataByType(enumSDefaultData.DT_npcskill, id);
        if (v != null)
        {
            return v as SDefaultNPCSkillData;
        }

        //没有找到，如果是教程阶段，则赋予一个默认数值
        if (Singleton<SNormalBattleController>.GetInstance().GetCurrentTutorialStep() == 0)
        {
            // Fallback used only while the tutorial step is 0. It builds a fresh record that is
            // never stored in the collection, so each call creates a new one. Id 13 and id 18 each
            // get their own summon id and name; any other id logs an error and gets summon id 252.
            SDefaultNPCSkillData skill =new SDefaultNPCSkillData();
            if (id == 13)
            {
                skill.summonID = 373;
                skill.npcSkillName = "火海";
            }
            else if (id == 18)
            {
                skill.summonID = 1714;
                skill.npcSkillName = "冰河世纪";
            }
            else
            {
                Debug.LogError("NI GAN!!!!!!!!!!!!!!!!");
                skill.summonID = 252;
                skill.npcSkillName = "默认的，你懂的";
            }

            return skill;
        }
        // Outside that tutorial step, a missing skill yields null.
        return null;
    }

    /// <summary>
    /// 得到全部的怪物技能，返回一个副本
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, SDefaultNPCSkillData> GetAllDefaultNPCSkill()
    {
        // Expects the DT_npcskill collection to be registered. The result is a new dictionary
        // holding the same record objects: adding or removing entries leaves the collection's own
        // map unchanged, but edits to a record are shared. A record of another type makes the cast
        // throw InvalidCastException.
        SDataCollection s = GetDefaultDataCollection(enumSDefaultData.DT_npcskill);

        Dictionary<int, VOData> rawDic = s.GetAllDefaultData();
        if (rawDic == null)
        {
            return null;
        }

        Dictionary<int, SDefaultNPCSkillData> _r = new Dictionary<int, SDefaultNPCSkillData>();
        foreach (int id in rawDic.Keys)
        {
            SDefaultNPCSkillData v = (SDefaultNPCSkillData)(rawDic[id]);
            _r.Add(id, v);
        }

        return _r;
    }

    public SChipDefaultData GetDefaultChip(int id)
    {
        VOData v = GetDefalutDataByType(enumSDefaultData.DT_chip, id);
        if (v != null)
        {
            return v as SChipDefaultData;
        }
        return null;
    }

    public SSectionMapDefaultData GetDefaultSectionMapData(int id)
    {
        VOData v = GetDefalutDataByType(enumSDefaultData.DT_section, id);
        if (v != null)
        {
            return v as SSectionMapDefaultData;
        }
        return null;
    }

    public SCardSkillDefaultData GetDefaultCardSkillData(int id)
    {
        VOData v = GetDefalutDataByType(enumSDefaultData.DT_skill, id);
        if (v != null)
        {
            return v as SCardSkillDefaultData;
        }
        return null;
    }

    public SNPCDefaultData GetDefaultNPCData(int id)
    {
        VOData v = GetDefalutDataByType(enumSDefaultData.DT_npc, id);
        if (v != null)
        {
            return v as SNPCDefaultData;
        }
        return null;
    }

    public SDungeonDefaultData GetDefaultDungeonData()
    {
        // The dungeon table is read as a single record stored under key 0.
        VOData data = GetDefalutDataByType(enumSDefaultData.DT_dungeon, 0);
        if (data != null)
        {
            return (data as SDungeonDefaultData);
        }
        return null;
    }

    public SChallengeDefaultData GetDefaultChallengeData()
    {
        // The challenge table is likewise a single record stored under key 0.
        VOData data = GetDefalutDataByType(enumSDefaultData.DT_special, 0);
        if (data != null)
        {
            return (data as SChallengeDefaultData);
        }
        return null;
    }

    //远征道具
    public SDungeonItemDefaultData getDungeonItemDefault(int itemId)
    {
        VOData v = GetDefalutDataByType(enumSDefaultData.DT_item, itemId);
        if (v != null)
        {
            return v as SDungeonItemDefaultData;
        }
        return null;
    }

    



    public SDayTaskDefaultData GetDayTaskDefaultData(int taskid)
    {
        VOData v = GetDefalutDataByType(enumSDefaultData.DT_task, taskid);
        if (v != null)
        {
            return v as SDayTaskDefaultData;
        }
        return null;
    }

    public SGameItemDefaultData GetGameItemDefaultData(int itemid)
    {
        VOData v = GetDefalutDataByType(enumSDefaultData.DT_prop, itemid);
        if (v != null)
        {
            return v as SGameItemDefaultData;
        }
        return null;
    }

    #region dynamic iconAtlas&specialMat

    /// <summary>
    /// Returns the text before the first underscore, or the whole name when it has no underscore:
    /// "Abc_12" gives "Abc".
    /// </summary>
    private string GetKeyFromStringName(string name)
    {
        string[] s = name.Split('_');
        if(s == null || s.Length == 0)
        {
            return string.Empty;
        }
        return s[0];
    }

    /// <summary>
    /// Builds the prefix-to-names indexes for icon bundles without loading any asset. Each resource
    /// name in every bundle keyed "icon" is filed under its GetKeyFromStringName prefix: into
    /// dynamicMaterialKeyDic if it contains "mask", otherwise into dynamicIconKeyDic. For example,
    /// "Abc_mask1" is listed under "Abc" as a material. Names are appended without a duplicate
    /// check. The method returns without change while bundle info is not yet available.
    /// </summary>
    public void InitDynamicIconAbout()
    {
        BundleInfoReference bundleinfo = AssetBundleManager.GetInstance().GetBundleInfo();

        if (bundleinfo == null)
        {
            return;
        }

        List<SAssetBundleData> iconlst = bundleinfo.GetAssetBundleByKeyName("icon");

        Dictionary<string, ResourceData> tdic = null ; //key assetbundleName value  资源的List;

        foreach(SAssetBundleData asd in iconlst)
        {
            // tdic maps each resource name in the bundle to its data; only the names are used.
            tdic = asd.GetResourceDic();

            foreach(string s in tdic.Keys)
            {
                string keyname = GetKeyFromStringName(s);
                if(s.Contains("mask"))
                {
                    if(!dynamicMaterialKeyDic.ContainsKey(keyname))
                    {
                        dynamicMaterialKeyDic[keyname] = new List<string>();
                    }
                    dynamicMaterialKeyDic[keyname].Add(s);
                }
                else
                {
                    if(!dynamicIconKeyDic.ContainsKey(keyname))
                    {
                        dynamicIconKeyDic[keyname] = new List<string>();
                    }
                    dynamicIconKeyDic[keyname].Add(s);
                }
            }
        }
    }


    /// <summary>
    /// 初始化动态Icon图片资源
    /// </summary>
    /// <param name="keyname"></param>
    /// <param name="iconname"></param>
    public bool InitDynamicIcon(string keyname, string iconname)
    {
        // Loads the prefab named iconname from its bundle, clones it and registers the clone's
        // UIAtlas under keyname. Returns false when the bundle is missing, lacks the asset, the
        // load fails or the clone has no UIAtlas.
        AssetBundle ab = AssetBundleManager.GetInstance().getResourceAssetBundle(iconname);
        if (ab != null)
        {
            if (ab.Contains(iconname))
            {
                // Loaded as a GameObject because the atlas is a prefab that carries a UIAtlas
                // component.
                Object tex = ab.Load(iconname, typeof(GameObject));
                if (tex == null)
                {
                    Debug.LogWarning("can not load" + iconname + "from assetbundle");
                    return false;
                }

                GameObject po = Object.Instantiate(tex) as GameObject;
                // Renaming replaces the suffix Unity adds to clones, so the object carries the
                // plain resource name.
                po.name = iconname;
                UIAtlas at = po.GetComponent<UIAtlas>();
                if (at == null)
                {
                    return false;
                }
                if (!dynamicIconAtlasDic.ContainsKey(keyname))
                {
                    dynamicIconAtlasDic[keyname] = new List<UIAtlas>();
                }
                dynamicIconAtlasDic[keyname].Add(at);
                return true;
            }
        }
        return false;
    }

    public bool InitDynamicSpecialMat(string keyname, string matName)
    {
        // Same steps as InitDynamicIcon, but for a Material, stored in dynamicSpecMatDic under
        // keyname.
        AssetBundle ab = AssetBundleManager.GetInstance().getResourceAssetBundle(matName);
        if(ab != null)
        {
            if(ab.Contains(matName))
            {
                Object tex = ab.Load(matName, typeof(Material));

                if (tex == null)
                {
                    Debug.LogWarning("can not load" + matName + "from assetbundle");
                    return false;
                }

                // The material is cloned, so renaming it leaves the asset in the bundle untouched.
                Material mat = Object.Instantiate(tex) as Material;
                // The exact name matters, because GetSpecialMaterialByKeyName matches materials by
                // their name.
                mat.name = matName;
                if(!dynamicSpecMatDic.ContainsKey(keyname))
                {
                    dynamicSpecMatDic[keyname] = new List<Material>();
                }
                dynamicSpecMatDic[keyname].Add(mat);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first loaded atlas under iconkey whose sprites include idkey. The first request
    /// for a key loads every resource listed for it. Once at least one load succeeds, the key
    /// exists in dynamicIconAtlasDic and later calls skip loading; if every load failed, each later
    /// call tries again. Returns null when the prefix was never indexed or no atlas has the sprite.
    /// </summary>
    public  UIAtlas  GetDynamicIcons(string iconkey,string idkey)
    {
        //先确定是否说这个图标是通过动态加载扫描出来的，而且是不是已经被加载到内存中
        if(!dynamicIconAtlasDic.ContainsKey(iconkey))  //动态资源并没有被加载到内存中
        {
            //说明现在还没有被初始化，返回null是完全错误的！
            //处理方式:识别该资源包内是否有该图标，如果有该资源包，就立刻动态加载该图标包进入，然后返回
            if(!dynamicIconKeyDic.ContainsKey(iconkey))  //说明资源根本没有这个类型的图标
            {
                return null;
            }
            List<string> ts = dynamicIconKeyDic[iconkey];


            foreach(string s in ts)
            {
                InitDynamicIcon(iconkey,s);
            }
        }

        // Checked again because the loading step may have added nothing.
        if(dynamicIconAtlasDic.ContainsKey(iconkey))
        {
            List<UIAtlas> daloglst = dynamicIconAtlasDic[iconkey];
            foreach(UIAtlas tatlas in daloglst)
            {
              if(tatlas.GetSprite(idkey) != null)
              {
                  return tatlas ;
              }
            }
        }
        return null;
    }


    /// <summary>
    /// Mirrors GetDynamicIcons for mask materials stored under atlasKey. A material matches when
    /// its name contains keyName and its last character equals masktype as text, so masktype 2
    /// matches a name ending in "2". Only one character is compared, which means masktype above 9
    /// or below 0 never matches.
    /// </summary>
    private Material GetSpecialMaterialByKeyName(string keyName,string atlasKey,int masktype)
    {
        if(! dynamicSpecMatDic.ContainsKey(atlasKey))  //注意：这里的atlaskey指的是iconatlas的keyname
        {
            if(!dynamicMaterialKeyDic.ContainsKey(atlasKey))
            {
                return null;
            }
            List<string> tstrlst = dynamicMaterialKeyDic[atlasKey];   
            foreach(string s in tstrlst)
            {
                InitDynamicSpecialMat(atlasKey,s);
            }
        }

        if(dynamicSpecMatDic.ContainsKey(atlasKey))
        {
            List<Material> dlst = dynamicSpecMatDic[atlasKey];
            foreach(Material daMat in dlst)
            {

                if(daMat.name.Contains(keyName) && daMat.name.Substring(daMat.name.Length - 1,1) == masktype.ToString())
                {
                    return daMat;
                }
            }
        }
        return null;
    }


    /// <summary>
    /// 取得特殊遮罩材质
    /// </summary>
    /// <param name="keyID">卡片，Monstercard等的ID</param>
    /// <param name="atlasIconkey">材质atlas对应的key，例如“CardIconAtlas”，</param>
    /// <param name="masktype">运用按下、结束的flag对应UI界面流程的不同阶段对应的合法性值：finished  notStart activated moving</param>
    /// <returns></returns>
    public Material GetSpecialMaterial(string keyID, string atlasIconkey, int masktype)
    {
        // Finds the atlas that holds sprite keyID, then uses the name of that atlas's sprite
        // material as the search text among the mask materials stored under the same atlas key.
        // Returns null when no atlas has the sprite or no material matches.
        UIAtlas at =  GetDynamicIcons(atlasIconkey,keyID);
        if(at!= null)
        {
            string matkey = at.spriteMaterial.name;   //一定先取得前缀
            return GetSpecialMaterialByKeyName(matkey,atlasIconkey, masktype);
        }
        return null;
    }
    #endregion


    #region dynamic icon atlas

    /// <summary>
    /// Indexes the "atlas" bundles the same way InitDynamicIconAbout indexes icons, but without the
    /// mask split: every name goes into dynamicAtlasKeyDic under its prefix.
    /// </summary>
    public void InitDynamicAtlasKey()
    {
        BundleInfoReference bundleinfo = AssetBundleManager.GetInstance().GetBundleInfo();

        if (bundleinfo == null)
        {
            return;
        }

        List<SAssetBundleData> iconlst = bundleinfo.GetAssetBundleByKeyName("atlas");

        Dictionary<string, ResourceData> tdic = null; //key assetbundleName value  资源的List;

        foreach (SAssetBundleData asd in iconlst)
        {
            tdic = asd.GetResourceDic();

            foreach (string s in tdic.Keys)
            {
                string keyname = GetKeyFromStringName(s);
                if(!dynamicAtlasKeyDic.ContainsKey(keyname))
                {
                    dynamicAtlasKeyDic[keyname] = new List<string>();
                }
                dynamicAtlasKeyDic[keyname].Add(s);
            }
        }
    }

    /// <summary>
    /// Same loading and cloning steps as InitDynamicIcon, storing the UIAtlas in dynamicAtlas
    /// instead.
    /// </summary>
    public bool InitDynamicAtlas(string keyname, string atlasname)
    {
        AssetBundle ab = AssetBundleManager.GetInstance().getResourceAssetBundle(atlasname);
        if (ab != null)
        {
            if (ab.Contains(atlasname))
            {
                Object dalog = ab.Load(atlasname, typeof(GameObject));
                if (dalog == null)
                {
                    Debug.LogWarning("can not load" + atlasname + "from assetbundle");
                    return false;
                }

                GameObject po = Object.Instantiate(dalog) as GameObject;
                po.name = atlasname;
                UIAtlas ga = po.GetComponent<UIAtlas>();
                if (ga == null)
                {
                    return false;
                }
                if (!dynamicAtlas.ContainsKey(keyname))
                {
                    dynamicAtlas[keyname] = new List<UIAtlas>();
                }
                dynamicAtlas[keyname].Add(ga);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 取得动态加载进来的图集
    /// </summary>
    /// <param name="atlaskey"></param>
    /// <param name="idkey"></param>
    /// <returns></returns>
    public UIAtlas GetDynamicAtlas(string atlaskey, string idkey)
    {
        //首先判断该图集是否已经被加载进去
        if(!dynamicAtlas.ContainsKey(atlaskey))
        {
            // First request for this key: load every indexed atlas for it. As with icons, a key
            // with at least one successful load is not loaded again.
            if (!dynamicAtlasKeyDic.ContainsKey(atlaskey))
            {
                return null;
            }
            List<string> lsa = dynamicAtlasKeyDic[atlaskey];
            foreach(string s in lsa)
            {
                InitDynamicAtlas(atlaskey, s);
            }
        }

        if(dynamicAtlas.ContainsKey(atlaskey))
        {
            List<UIAtlas> daloglst = dynamicAtlas[atlaskey];
            foreach (UIAtlas tatlas in daloglst)
            {
                if (tatlas.GetSprite(idkey) != null)
                {
                    return tatlas;
                }
            }
        }
        return null;
    }
    #endregion

    #region special materials and icon atlases
    //卡牌
    public Material GetSpecailCardMaterial(int cardid, int type)
    {
        // These wrappers only fix the atlas key string; the id, as text, is the sprite name looked
        // up in that atlas.
        return GetSpecialMaterial(cardid.ToString(), "CardIconAtlas", type);
    }
    //装备
    public Material GetSpecailEquipMaterial(string equipIdName, int type)
    {
        return GetSpecialMaterial(equipIdName, "EquipIcon", type);
    }
    //召唤兽
    public Material GetSpecailSummonMaterial(int summonid, int type)
    {
        return GetSpecialMaterial(summonid.ToString(), "SummonIconAtlas", type);
    }
    public Material GetSpecailRewardMaterial(string keyId, int type)
    {
        return GetSpecialMaterial(keyId, "RewardAtlas", type);
    }
    public Material GetSpecailSkillMaterial(int iconName, int type)
    {
        return GetSpecialMaterial(iconName.ToString(), "CardSkillIcon", type);
    }

    public UIAtlas GetHeadIconAtlas(int type, int id)
    {
        // Type 0 selects card icons; every other value selects summon icons.
        if (type == 0)
        {
            return GetDynamicIcons("CardIconAtlas", id.ToString());
        }

        return GetDynamicIcons("SummonIconAtlas", id.ToString());
    }

    public UIAtlas GetChipsIconAtlas(int type, int id)
    {
        // Chip types 1 to 4 map to card, equipment, summon and skill icons; any other value is
        // logged and gives null.
        switch (type)
        {
            case 1:
                return GetDynamicIcons("CardIconAtlas", id.ToString());  //TEAM版本若有卡牌碎片，统一用这个
            case 2:
                return GetDynamicIcons("EquipIcon", id.ToString());
            case 3:
                return GetDynamicIcons("SummonIconAtlas", id.ToString());
            case 4:
                return GetDynamicIcons("CardSkillIcon", id.ToString());
            default:
                Debug.Log("can not explain Btn Index:" + type);
                break;
        }
        return null;
    }


    public UIAtlas GetSkillIconAtlas(string iconname)
    {
        return GetDynamicIcons("CardSkillIcon", iconname);
    }

    public UIAtlas GetSkillIconAtlas(int id)
    {
        return GetDynamicIcons("CardSkillIcon", id.ToString());
    }

    public UIAtlas GetSummonLongIconAtlas(int id)
    {
        return GetDynamicIcons("SummonLongIconAtlas", id.ToString());
    }


    //装备
    public UIAtlas GetEquipIconAtlas(int id)
    {
        // Converts the id to text and uses the string overload, so both overloads look up the same
        // sprite name.
        return GetEquipIconAtlas(id.ToString());
    }

    public UIAtlas GetEquipIconAtlas(string id)
    {
        return GetDynamicIcons("EquipIcon", id);
    }

    #endregion

    /// <summary>
    /// 获取卡牌大招攻击频率；
    /// </summary>
    public void LoadCardCommonAttackInfoDataFromLoacal()
    {
        // Reads the bundled text resource and expects an array at json.CardAttackInfos. If that is
        // missing or not an array, an error is logged and nothing is added. When cardID values
        // repeat, the first entry is kept, because later ones are skipped rather than overwriting
        // it.
        TextAsset asset = Resources.Load("Txt/CardAttackInfo") as TextAsset;
        JsonData jres = JsonMapper.ToObject(asset.text);
          {
             JsonData CardAttackInfos = jres["json"]["CardAttackInfos"];
              if (CardAttackInfos != null && CardAttackInfos.IsArray)
              {
                  for (int i = 0; i < CardAttackInfos.Count; ++i)
                  {
                      SCardCommonAttackData sci = new SCardCommonAttackData();
                      sci.InitFromJson(CardAttackInfos[i]);
                      if (!cardCommonAttackInfoDic.ContainsKey(sci.cardID))
                      {
                          cardCommonAttackInfoDic.Add(sci.cardID, sci);
                      }
                  }
              }
              else
              {
                  Debug.LogError("can not init CommonAttackInfoDataFromLoacal");
              }
          }
      }

    public SSkillBuffData GetCardSkillBuffDataByID(int skillid)
    {
        // Effect tables are keyed by skill id minus 10000: skill 10005 reads key 5, and ids below
        // 10000 give negative keys.
        int key = skillid - 10000;

        VOData v = GetDefalutDataByType(enumSDefaultData.DT_cardskilleffect, key);
        if (v != null)
        {
            return v as SSkillBuffData;
        }
        return null;
    }

    /// <summary>
    /// 通过技能ID获取召唤兽相关技能特效
    /// </summary>
    /// <param name="skillid">技能ID</param>
    /// <returns></returns>
    public SSkillBuffData GetSummonSkillBuffDataByID(int skillid) 
    {
        // Reads DT_npcskilleffect with the same offset as GetNPCSkillBuffDataByID, so both return
        // the same record for a given id.
        int key = skillid - 10000;

        VOData v = GetDefalutDataByType(enumSDefaultData.DT_npcskilleffect, key);
        if (v != null)
        {
            return v as SSkillBuffData;
        }
        return null;
    }

    /// <summary>
    /// 通过技能ID获取什么什么技能相关特效
    /// </summary>
    /// <param name="skillid">技能ID</param>
    /// <returns></returns>
    public SSkillBuffData GetNPCSkillBuffDataByID(int skillid)
    {
        int key = skillid - 10000;

        VOData v = GetDefalutDataByType(enumSDefaultData.DT_npcskilleffect, key);
        if (v != null)
        {
            return v as SSkillBuffData;
        }
        return null;
    }

    /// <summary>
    /// Data comes only from LoadCardCommonAttackInfoDataFromLoacal; before that runs, every id
    /// gives null.
    /// </summary>
    public SCardCommonAttackData GetCardCommonAttackData(int cardid)
    {
        if (cardCommonAttackInfoDic.ContainsKey(cardid))
        {
            return cardCommonAttackInfoDic[cardid];
        }
        return null;
    }

    /// <summary>
    /// 拿到钉子戏（TOUMENT BASIC 专用）的说明
    /// </summary>
    /// <returns>SToumentInfo类型数据</returns>
    public SToumentInfo GetToumentInfo()
    {
        // The tournament text is a single record stored under key 0.
        VOData v = GetDefalutDataByType(enumSDefaultData.DT_tourment_content, 0);
        if (v != null)
        {
            return v as SToumentInfo;
        }
        return null;
    }

    /// <summary>
    /// 通过level得到VIP数据
    /// </summary>
    /// <param name="viplevel"></param>
    /// <returns></returns>
    public SVIPInfo GetVIPInfo(int viplevel)
    {
        // The VIP table is keyed directly by VIP level.
        VOData v = GetDefalutDataByType(enumSDefaultData.DT_viptable, viplevel);
        if (v != null)
        {
            return v as SVIPInfo;
        }
        return null;
    } 

    /// <summary>
    /// 取得所有的VIP数据
    /// </summary>
    /// <returns></returns>
    public List<SVIPInfo> GetAllVIPLevelInfos()
    {
        // Expects the VIP collection to be registered and loaded. Only levels above 0 are kept, so
        // a level 0 row is left out, and the list follows the collection's dictionary enumeration
        // order rather than level order.
        SDataCollection defaultvipcol = GetDefaultDataCollection(enumSDefaultData.DT_viptable);
        Dictionary<int, VOData> rawVIPDic = defaultvipcol.GetAllDefaultData();
        List<SVIPInfo> viplist = new List<SVIPInfo>();

        foreach (VOData v in rawVIPDic.Values)
        {
            SVIPInfo _v = v as SVIPInfo;
            if (_v.vipLevel > 0)
            {
                viplist.Add(v as SVIPInfo);
            }
        }

        return viplist;
    }

    public void InitDefaultCollectionDic()
    {
        // Uses Add, so a second call without Clear throws ArgumentException on the first duplicate
        // key. The card-skill and NPC-skill effect tables each get their own
        // SSkillEffectDataCollection instance.
        defaultDataCollectionDic.Add(enumSDefaultData.DT_card, new SDefaultCardCollection());
        defaultDataCollectionDic.Add(enumSDefaultData.DT_monster, new SDefaultMonsterCollection());
        defaultDataCollectionDic.Add(enumSDefaultData.DT_equipment, new SDefaultEquipmentCollection());
        defaultDataCollectionDic.Add(enumSDefaultData.DT_section, new SDefaultSectionCollection());
        defaultDataCollectionDic.Add(enumSDefaultData.DT_skill, new SDefaultCardSkillCollection());
        defaultDataCollectionDic.Add(enumSDefaultData.DT_npc, new SDefaultNPCCollection());
        defaultDataCollectionDic.Add(enumSDefaultData.DT_chip, new SDefaultChipDataCollection());
        defaultDataCollectionDic.Add(enumSDefaultData.DT_dungeon,new SDefaultDungeonCollection());
        defaultDataCollectionDic.Add(enumSDefaultData.DT_special, new SDefaultChallengeCollection());
        defaultDataCollectionDic.Add(enumSDefaultData.DT_packlimit, new SDefaultCardPackLimitCollection());
        defaultDataCollectionDic.Add(enumSDefaultData.DT_playerlvUp, new SDefaultPlayerLevelCollection());
        defaultDataCollectionDic.Add(enumSDefaultData.DT_item, new SDefaultDugeonItemCollection());
        defaultDataCollectionDic.Add(enumSDefaultData.DT_npcskill, new SDefaultNpcSkillCollection());
        defaultDataCollectionDic.Add(enumSDefaultData.DT_task, new SDefaultDayTaskCollection());
        defaultDataCollectionDic.Add(enumSDefaultData.DT_prop,new SGameItemDefaultDataCollection());
        defaultDataCollectionDic.Add(enumSDefaultData.DT_cardskilleffect,new SSkillEffectDataCollection());
        defaultDataCollectionDic.Add(enumSDefaultData.DT_npcskilleffect, new SSkillEffectDataCollection());
        defaultDataCollectionDic.Add(enumSDefaultData.DT_viptable, new SVIPTableCollection());
        defaultDataCollectionDic.Add(enumSDefaultData.DT_tourment_content, new STourmentContentCollection());
    }

    public SDataCollection GetDefaultDataCollection(enumSDefaultData dataType)
    {
        if (defaultDataCollectionDic.ContainsKey(dataType))
        {
            return defaultDataCollectionDic[dataType];
        }
        return null;
    }

    public bool ContainsDataCollection(enumSDefaultData dataType)
    {
        return defaultDataCollectionDic.ContainsKey(dataType);
    }

    /// <summary>
    /// 将本地文件更新至游戏内存堆内
    /// </summary>
    public void InitStaticDataFromLocal()
    {
        // Walks every enumSDefaultData value, but loads only types with a registered collection
        // and silently skips the rest. Each collection first receives its request path and type
        // through Init, then is filled from local storage by UpdateDefaultDataFromLocal.
        foreach (enumSDefaultData enumvalue in System.Enum.GetValues(typeof(enumSDefaultData)))
        {
            SDataCollection sd = GetDefaultDataCollection(enumvalue);
            if (sd != null)
            {
                sd.Init(GetDefaultDataURLbyType(enumvalue), enumvalue,null);
                sd.UpdateDefaultDataFromLocal();
            }
        }
    }

    /// <summary>
    /// The lookup every typed getter goes through; returns null when the type has no registered
    /// collection.
    /// </summary>
    public VOData GetDefalutDataByType(enumSDefaultData dataType, int key)
    {
        SDataCollection sd = GetDefaultDataCollection(dataType);
        if (sd != null)
        {
            return sd.GetDefaultData(key);
        }
        return null;
    }

    public void OnAllStaticDataUpdateOver(SVersionData data)
    {
        // Writes the version JSON text as UTF-8 to the version file. localversionData is not
        // refreshed, so GetFileVersionFromLocal keeps returning any copy it cached earlier.
        Debug.LogWarning("OnAllStaticDataUpdateOver");
        //保存为本地文件
        NGUITools.Save(ConfigStrings.versionFilePath, SaveLoadTool.StringToUTF8ByteArray(data.jsonStr));
    }

    private SVersionData localversionData;
    /// <summary>
    /// Reads the version file once and caches the parsed result; later calls return the cache
    /// without touching the file. Returns null when the file is absent or parsing fails.
    /// </summary>
    public SVersionData GetFileVersionFromLocal()
    {
        if (localversionData != null)
        {
            return localversionData;
        }

        byte[] bytes = NGUITools.Load(ConfigStrings.versionFilePath);
        if (bytes == null)
        {
            Debug.Log("FileDataVersion do not exist!");
            return null;
        }

        string jsonstr = SaveLoadTool.UTF8ByteArrayToString(bytes);

        localversionData = new SVersionData();
        if (localversionData.InitFromNet(jsonstr))
        {
            return localversionData;
        }
        return null;
    }

    /// <summary>
    /// Maps a table type to the request path its collection is initialized with. Types listed
    /// without a path, such as DT_bidshop, return the empty string; values not listed at all log an
    /// error and also return empty.
    /// </summary>
    private string GetDefaultDataURLbyType(enumSDefaultData sdd)
    {
        string url = string.Empty;

        switch (sdd)
        {
            case enumSDefaultData.DT_bidshop:
                break;
            case enumSDefaultData.DT_card:
                url = ConfigStrings.GET_ALLCARD;
                break;
            case enumSDefaultData.DT_chapter:
                break;
            case enumSDefaultData.DT_chip:
                url = ConfigStrings.GET_ALLCHIP;
                break;
            case enumSDefaultData.DT_demon:
                break;
            case enumSDefaultData.DT_dungeon:
                url = ConfigStrings.GET_ALL_DUNGEON_LIST;
                break;
            case enumSDefaultData.DT_dungeonshop:
                break;
            case enumSDefaultData.DT_dungeontarget:
                break;
            case enumSDefaultData.DT_equipment:
                url = ConfigStrings.GET_ALLEQUIPMENT;
                break;
            case enumSDefaultData.DT_honorshop:
                break;
            case enumSDefaultData.DT_item:
                url = "dungeon.php?do=GetAllItems";
                break;
            case enumSDefaultData.DT_loginaward:
                break;
            case enumSDefaultData.DT_monster:
                url = ConfigStrings.GET_ALLMONSTERCARD;
                break;
            case enumSDefaultData.DT_npc:
                url = "section.php?do=GetAllNpcInfo";
                break;
            case enumSDefaultData.DT_npcskill:
                url = ConfigStrings.GET_AllNPCSKILLS;
                break;
            case enumSDefaultData.DT_rewards:
                break;
            case enumSDefaultData.DT_section:
                url = ConfigStrings.GET_ALLSECTION;
                break;
            case enumSDefaultData.DT_shop:
                break;
            case enumSDefaultData.DT_skill:
                url = ConfigStrings.GET_ALLSKILL;
                break;
            case enumSDefaultData.DT_special:
                url = ConfigStrings.GET_ALL_CHALLENGE_LIST;
                break;
            case enumSDefaultData.DT_specialtype:
                break;
            case enumSDefaultData.DT_story:
                break;
            case enumSDefaultData.DT_summon:
                url = ConfigStrings.GET_ALLSUMMON;
                break;
            case enumSDefaultData.DT_summonskill:
                url = ConfigStrings.GET_ALLSUMMONSKILL;
                break;
            case enumSDefaultData.DT_tower:
                break;
            case enumSDefaultData.DT_playerlvUp:
                url = ConfigStrings.GET_USER_LEVEL_STATIC;
                break;
            case enumSDefaultData.DT_packlimit:
                url = ConfigStrings.GET_CARDPACK_LIMIT;
                break;
            case enumSDefaultData.DT_task:
                url = ConfigStrings.DAILYTASK_GETALLTASK;
                break;
            case enumSDefaultData.DT_prop:
                url = "prop.php?do=GetPropList";
                break;
            case enumSDefaultData.DT_cardskilleffect:
                url = "card.php?do=GetAllCardSkillEffect";
                break;
            case enumSDefaultData.DT_npcskilleffect:
                url = "card.php?do=GetAllNpcSkillEffect";
                break;
            case enumSDefaultData.DT_viptable:
                url = "viptable.php?do=GetAllViptables";
                break;
            case enumSDefaultData.DT_tourment_content:
                url = "tournament.php?do=TourmentContent";
                break;
            default:
                Debug.LogError("some thing get Wrong!");
                break;
        }

        return url;
    }

    public void InitDefalutBuffDesDic()
    {
        // Fixed names for buff op codes 1101 to 1107; Add throws if this runs twice without Clear.
        buffDesDic.Add(1101, "陷阱");
        buffDesDic.Add(1102, "落雷");
        buffDesDic.Add(1103, "冰冻");
        buffDesDic.Add(1104, "中毒");
        buffDesDic.Add(1105, "破血");
        buffDesDic.Add(1106, "燃烧");
        buffDesDic.Add(1107, "迷魂");
    }

    /// <summary>
    /// Unknown op codes return a fixed fallback label rather than null.
    /// </summary>
    public string GetBuffDesByOP(int opcode)
    {
        if (buffDesDic.ContainsKey(opcode))
        {
            return buffDesDic[opcode];
        }
        return "未知";
    }

    //tencent头像存储
    public Texture2D GetTencentHeadTex(string urlkey)
    {
        // Cached textures keyed by the URL they were stored under; returns null when nothing is
        // cached for that URL.
        if (TencentPicTexdic.ContainsKey(urlkey))
        {
            return TencentPicTexdic[urlkey];
        }
        return null;
    }

    public void SetTencentHeadTex(string urlKey, Texture2D tex)
    {
        // Mip level 0 pixels are read first because Resize discards the texture contents; they are
        // then written back into the resized ARGB32 texture, which has no mipmaps. Apply(true)
        // uploads the pixels and makes the texture non-readable, so GetPixels fails on it
        // afterwards. The texture is cached under urlKey, replacing any earlier one.
        Color[] colors = tex.GetPixels(0);
        tex.Resize(tex.width, tex.height, TextureFormat.ARGB32, false);
        tex.SetPixels(colors);
        tex.Apply(true);
        TencentPicTexdic[urlKey] = tex;
    }

    /// <summary>
    /// 更新Tencent头像
    /// </summary>
    /// <param name="url100">100像素头像</param>
    /// <param name="gameTex">游戏界面贴图容器</param>
    /// <param name="url40">40像素容器</param>
    public void UpdateTencentHeadTex(string url100, UITexture gameTex, string url40 = null)
    {
        // Nothing to show into, or no URL to fetch, so return without a request.
        if (gameTex == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(url100))
        {
            return;
        }

        Texture2D headtex = GetTencentHeadTex(url100);

        // Without an explicit small-size URL, one is derived by replacing the last three
        // characters of url100 with "40", so ".../100" becomes ".../40".
        if (url40 == null)
        {
            url40 = url100.Substring(0, url100.Length - 3) + "40";
        }

        // The cache is checked only under url100. On a miss the 100-pixel picture is requested; if
        // that fails, the 40-pixel one is requested, cached under url40 and shown. Because that
        // fallback is stored under url40, a later call with the same url100 still misses the cache
        // and requests again. Textures are assigned inside the callbacks, after this method has
        // returned.
        if (headtex == null)
        {
            HttpClient.GetInstance().RequestTextureFromNet(url100,
             delegate(object res)
             {
                 // A null result means the 100-pixel download failed.
                 if (res == null) //获取100pix的图片失败，获取40pix的图片
                 {
                     HttpClient.GetInstance().RequestTextureFromNet(url40,
                      delegate(object res1)
                      {
                          if (res1 != null)
                          {
                              headtex = res1 as Texture2D;
                              SetTencentHeadTex(url40, headtex);
                              gameTex.mainTexture = headtex;
                          }
                      }
                     );
                 }
                 else
                 {
                     headtex = res as Texture2D;
                     SetTencentHeadTex(url100, headtex);
                     gameTex.mainTexture = headtex;
                 }
             }
           );
        }
        else
        {
            gameTex.mainTexture = headtex;
        }
    }

    public void updataTutorialDescFromData()
    {
        // Fills tutorialDescDic from a JSON array of objects with id and desc, where a repeated id
        // overwrites the earlier text. A missing resource or a non-array root leaves the
        // dictionary unchanged.
        TextAsset asset = Resources.Load("Txt/TutorialDesc") as TextAsset;
        if (asset != null)
        {
            JsonData jres = JsonMapper.ToObject(asset.text);
            if (jres.IsArray)
            {
                for (int i = 0; i < jres.Count; ++i)
                {
                    JsonData jdata = jres[i];
                    tutorialDescDic[jdata["id"].GetType<int>()] = jdata["desc"].GetType<string>();
                }
            }
        }
    }

    /// <summary>
    /// Returns null for unknown keys, and for every key before updataTutorialDescFromData has run.
    /// </summary>
    public string getTutorialDesc(int key)
    {
        if (tutorialDescDic.ContainsKey(key))
        {
            return tutorialDescDic[key];
        }
        return null;

    }




        public int getCostByLevel(int level)
        {
            // Linear cost of 20 at level 1 plus 2 per further level: level 5 gives 28 and level 0
            // gives 18.
            return 20 + (level - 1) * 2;
        }



        public int getHpByLevel(int level)
        {
            // Linear HP of 1000 at level 1 plus 200 per further level: level 3 gives 1400 and
            // level 0 gives 800.
            return 1000 + (level - 1) * 200;
        }

    
}
