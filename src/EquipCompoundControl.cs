/*
 * Drives the equipment compound popup: it fetches the player's equipment through a shared loading
 * view, instantiates the compound prefab under a given parent, and feeds it an EquipCompoundClass
 * built from the equipment's default data and owned count. The view reports back through
 * AfterEquipSucess or CloseEquipCompound. These refresh the player's stored cards and equipment,
 * invoke the public callbacks and play the exit animation on the instance held in m_equipCompound,
 * so SetCompoundView must have run before either. During tutorial big step 3 or 5, guider tips are
 * also placed on the popup's buttons according to the small step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class EquipCompoundControl : MonoBehaviour
{

    #region 成员变量

    /// <summary>
    /// Instance created by SetCompoundView; both exit paths call ExitViewAni on it, so they need it
    /// set first.
    /// </summary>
    GameObject m_equipCompound;
    /// <summary>
    /// Tutorial singletons are fetched once when the component is created and shared by all guider
    /// methods below.
    /// </summary>
    GuiderLesson m_guiderLesson = GuiderLesson.GetInstance();
    TutorialController m_tutorialC = TutorialController.getInstance();
    int m_serverCount;
    int m_maxDungeon;
    int m_maxSection;
    /// <summary>
    /// Filled only by GetUEquipDic, keyed by EquipmentID; it is never cleared here, so entries
    /// accumulate across calls.
    /// </summary>
    public Dictionary<int, SUserCardEquipData> uEquipDataDic = new Dictionary<int, SUserCardEquipData>();       //玩家所有装备(除去默认装备)
    /// <summary>
    /// Invoked by AfterEquipSucess with the server's JSON; only when it is set does the popup also
    /// play its exit animation.
    /// </summary>
    public CallBackWithObj EquipSucessCallBack;             //合成装备，调用该回调
    /// <summary>
    /// Invoked by CloseEquipCompound with the same object it receives, which may be null.
    /// </summary>
    public CallBackWithObj CloseCallBack;                     //关闭合成界面，调用该回调

    #endregion
    
    #region 属性

    public int MaxDungeon
    {
        get
        {
            // Returns 1000 once the player's level reaches the dungeon module's unlock level and 0
            // before that. For example, with unlock level 20, level 19 gives 0 and level 20 gives
            // 1000.
            if (PlayerController.GetInstance().GetSplayer().GetUserLevel() >= LevelConfigData.getModuleUnlockLevel(LevelUpViewLogic.enumModuleName.dungeon)) {
                m_maxDungeon = 1000;
            }
            else {
                m_maxDungeon = 0;
            }
            return m_maxDungeon;
        }
    }

    public int MaxSection
    {
        get
        {
            // The "as" cast yields null if that controller is not a SectionController, and the
            // next line would then throw.
            SectionController sc = ControllerManager.GetInstance().
                                    GetStateUIController(14) as SectionController;
            m_maxSection = sc.farestOpenedSectionID;
            return m_maxSection;
        }
    }

    #endregion

    #region 服务端信息

    /// <summary>
    /// 获取玩家装备字典
    /// </summary>
    /// <param name="callBack"></param>
    public void GetUEquipDic(CallBack callBack)
    {
        GetUEquipList((obj) =>
        {
            List<SUserCardEquipData> uEquipsInRes = obj as List<SUserCardEquipData>;
            for (int i = 0; i < uEquipsInRes.Count; i++)
            {
                // Dictionary.Add throws ArgumentException on a repeated EquipmentID, including one
                // left over from an earlier call.
                uEquipDataDic.Add(uEquipsInRes[i].EquipmentID, uEquipsInRes[i]);
            }
            // Runs only after every entry is added; the callback gets no data and reads the public
            // dictionary instead.
            callBack();
        });
    }
    /// <summary>
    /// 获取玩家装备List
    /// </summary>
    /// <param name="callBackObj"></param>
    public void GetUEquipList(CallBackWithObj callBackObj)
    {
        PageLoadingView pldv = ControllerManager.GetInstance().GetCommonPageLoadingView();
        pldv.SetLoading(true);
        PlayerController.GetInstance().GetAllPlayerEquips((res) =>
        {
            // The loading view is hidden before the callback runs, so the callback may open its
            // own loading view again.
            pldv.SetActive(false);
            if (callBackObj != null)
                callBackObj(res);
        }, true);
    }

    /// <summary>
    /// 获取最新可进入的章节
    /// </summary>
    /// <param name="callBackObj"></param>
    private void GetMaxSection(CallBackWithObj callBackObj)
    {
        PageLoadingView pldv = ControllerManager.GetInstance().GetCommonPageLoadingView();
        pldv.SetLoading(true);
        HttpClient.GetInstance().Request(ConfigStrings.GET_MAX_SECTION, null, (response) =>
        {
            pldv.SetActive(false);
            // With no detail data the loading view is hidden but the callback is never invoked and
            // no tip is shown.
            if (response.DetailData == null)
                return;
            if (response.Status == 0)
            {
                if (callBackObj != null)
                    callBackObj(System.Int32.Parse(response.DetailData["maxsectionid"].ToString()));
            }
            else
            {
                // On a non-zero status the error text comes from the raw response, not DetailData,
                // and is shown as a tip only if a "message" key exists.
                JsonData j = response.resData;
                if (j.Keys.Contains("message"))
                {
                    UTTools.CreatTips(j["message"].ToString());
                }
            }
        });
    }

    /// <summary>
    /// 获取可进入的最大副本
    /// </summary>
    /// <param name="callBackObj"></param>
    private void GetMaxDungeon(CallBackWithObj callBackObj)
    {
        PageLoadingView pldv = ControllerManager.GetInstance().GetCommonPageLoadingView();
        pldv.SetLoading(true);
        HttpClient.GetInstance().Request(ConfigStrings.GET_DUNGEON_INFO, null, (response) =>
        {
            pldv.SetActive(false);
            if (response.DetailData == null)
                return;
            if (response.Status == 0)
            {
                JsonData j = response.DetailData;
                SDungeonData dungeon = new SDungeonData();
                dungeon.InitFromJson(j);
                if (callBackObj != null)
                    callBackObj(dungeon.floor);
            }
            else
            {
                JsonData j = response.resData;
                if (j.Keys.Contains("message"))
                {
                    UTTools.CreatTips(j["message"].ToString());
                }
            }

        });
    }

    #endregion
    #region 接口

    /// <summary>
    /// 进入合成界面
    /// </summary>
    /// <param name="equipID">需要装备的ID</param>
    /// <param name="userCardID">装备给谁</param>
    /// <param name="equipPosition">装备部位</param>
    public void EquipCompoundEnter(int equipID, CompoundEnum cEnum, Dictionary<int,SUserCardEquipData> uEquipDataDic, int userCardID, int equipPosition, Transform parent, int depth = 50)
    {
        // The dictionary argument is the one used for the view, not this component's uEquipDataDic
        // field.
        SetCompoundView(equipID, cEnum, uEquipDataDic, userCardID, equipPosition, parent, depth);
    }
    /// <summary>
    /// 显示合成界面
    /// </summary>
    /// <param name="equipID"></param>
    /// <param name="uEquipDataDic"></param>
    /// <param name="userCardID">装备给谁</param>
    /// <param name="equipPosition">装备部位</param>
    private void SetCompoundView(int equipID, CompoundEnum cEnum, Dictionary<int, SUserCardEquipData> uEquipDataDic, int userCardID, int equipPosition, Transform parent, int depth)
    {
        m_equipCompound = Instantiate(Resources.Load("Team/EquipCompound/EquipCompound"), Vector3.zero, Quaternion.identity) as GameObject;
        m_equipCompound.transform.parent = parent;
        m_equipCompound.transform.localPosition = Vector3.zero;
        m_equipCompound.transform.localScale = Vector3.one;
        EquipCompoundView ECView = m_equipCompound.GetComponent<EquipCompoundView>();
        // Operator precedence makes this NoEquip, or CanCompound, or (Level without an owned
        // entry) give 0. Every other case reads Num from the dictionary, so those states expect
        // equipID to be present; a missing key throws KeyNotFoundException.
        int haveCnt = (cEnum == CompoundEnum.NoEquip || cEnum == CompoundEnum.CanCompound || cEnum == CompoundEnum.Level && !uEquipDataDic.ContainsKey(equipID)) ? 0 : uEquipDataDic[equipID].Num;
        EquipCompoundClass compoundClass = new EquipCompoundClass(equipID, haveCnt, cEnum);
        ECView.UpdateCompoundInfo(compoundClass, uEquipDataDic, userCardID, equipID, equipPosition, this);
        // This callback runs from the view's InitView. The existing guider is cleared first, then
        // a tip is placed on the equip button for CanEquip or on the return button for Level;
        // other states get no tip.
        ECView.InitView(() =>
            {
                if (IsCompoundGuider())
                {
                    m_guiderLesson.ClearGuider();
                    if (cEnum == CompoundEnum.CanEquip)
                        EquipCompoundGuiderLesson(ECView.GetGuierC0EquipBtnTf());
                    else if (cEnum == CompoundEnum.Level)
                        EquipCompoundGuiderLesson(ECView.GetGuierC0ReturnBtnTf());
                }
            });
    }

    public void AfterEquipSucess(JsonData j)
    {
        // Requires "cardinfo" in the response; the card is rebuilt and replaces the player's
        // stored copy before any callback sees the data.
        JsonData cardinfo = j["cardinfo"];
        SUserCardData userCard = new SUserCardData();
        userCard.InitFromJson(cardinfo);
        PlayerController.GetInstance().GetSplayer().UpdateUserCard(userCard);
        JsonData userequipments = j["userequipments"];
        // Stored equipment is replaced wholesale only when "userequipments" is a JSON array;
        // otherwise the old list stays.
        if(userequipments != null && userequipments.IsArray)
        {
            List<SUserCardEquipData> uEquipSum = new List<SUserCardEquipData>();
            for (int i = 0; i < userequipments.Count; i++)
			{
                SUserCardEquipData uEquip = new SUserCardEquipData();
                uEquip.InitFromJson(userequipments[i]);
                uEquipSum.Add(uEquip);
			}
            PlayerController.GetInstance().GetSplayer().ResetUserEquips(uEquipSum);
        }
        if(EquipSucessCallBack != null)
        {
            EquipSucessCallBack(j);
            m_equipCompound.GetComponent<EquipCompoundView>().ExitViewAni();
        }
    }

    /// <summary>
    /// 关闭该界面
    /// </summary>
    public void CloseEquipCompound(object obj)
    {
        // A non-null argument is cast to a list with "as", so an object of another type reaches
        // ResetUserEquips as null.
        if(obj != null)
            PlayerController.GetInstance().GetSplayer().ResetUserEquips(obj as List<SUserCardEquipData>);
        if(CloseCallBack != null)
        {
            CloseCallBack(obj);
        }
        m_equipCompound.GetComponent<EquipCompoundView>().ExitViewAni();
    }
    #endregion
    #region 新手引导

    /// <summary>
    /// 合成装备新手引导
    /// </summary>
    private void EquipCompoundGuiderLesson(Transform target)
    {
        // Does nothing outside big steps 3 and 5. Small steps other than 4, 7 and 10 fall through
        // the switch and show no tip.
        if (!IsCompoundGuider())
            return;
        switch (m_tutorialC.smallStep)
        {
            case 7:
                Debug.Log("CompoundGuider_SmallStep is 7.");
                m_guiderLesson.SetGuiderTargetInfo(target, PosGuiderTip.Up);
                m_guiderLesson.CreateGuiderDestribe(new Vector3(0, 0, 0),
                    m_tutorialC.getStepDescription(3, 7), "Compound3_7:");
                break;
            // At small step 10 the description shown is the one for step 3, sub-step 9.
            case 10:
                Debug.Log("CompoundGuider_SmallStep is 9.");
                m_guiderLesson.SetGuiderTargetInfo(target, PosGuiderTip.Up);
                m_guiderLesson.CreateGuiderDestribe(new Vector3(0, 0, 0),
                    m_tutorialC.getStepDescription(3, 9), "Compound3_9:");
                break;
            case 4:
                Debug.Log("CompoundGuider_SmallStep is 4.");
                m_guiderLesson.SetGuiderTargetInfo(target, PosGuiderTip.Up);
                m_guiderLesson.CreateGuiderDestribe(new Vector3(0, 0, 0),
                    m_tutorialC.getStepDescription(5, 4), "Compound5_4:");
                break;
        }
    }
    /// <summary>
    /// 是装备合成的新手引导
    /// </summary>
    /// <returns></returns>
    public bool IsCompoundGuider()
    {
        return m_tutorialC.currentStep == 3 || m_tutorialC.currentStep == 5;
    }
    /// <summary>
    /// 判断大步骤下的小步骤
    /// </summary>
    /// <param name="smallStep"></param>
    /// <returns></returns>
    public bool IsCGSmallStep(int smallStep)
    {
        // Example: with currentStep 5 and smallStep 4, IsCGSmallStep(4) is true, but with
        // currentStep 4 it is false whatever the small step.
        return IsCompoundGuider() && m_tutorialC.smallStep == smallStep;
    }
    public void SetCGSmallStepNext()
    {
        // The current tip is removed before the counter advances, so no tip from the previous
        // small step remains on screen.
        m_guiderLesson.ClearGuider();
        m_tutorialC.smallStep++;
    }                                                                          
    #endregion           
}
/// <summary>
/// Snapshot of one equipment's compound requirements, built from its default data and the player's
/// current level when constructed.
/// </summary>
public class EquipCompoundClass
{
    public int m_equipID;
    public int m_haveCnt;
    public int m_needLv;
    public bool m_bReachLv;
    public SCardEquipDefaultData m_mainDefltEquip;
    public int m_needCoin;
    public CompoundEnum CEnum = CompoundEnum.CanCompound;
    public EquipCompoundClass()
    {

    }
    public EquipCompoundClass(int equipID, int haveCnt = 0, CompoundEnum cEnum = CompoundEnum.CanCompound)
    {
        m_equipID = equipID;
        // The lookup result is dereferenced on the next lines, so an equipID without default data
        // throws NullReferenceException here.
        m_mainDefltEquip = DefaultDataManager.Instance.GetDefaultCardEquip(equipID);
        m_haveCnt = haveCnt;
        m_needLv = m_mainDefltEquip.NeedLevel;
        int pLv = PlayerController.GetInstance().GetSplayer().GetUserLevel();
        // Example: player level 12 against NeedLevel 15 gives false, and level 15 gives true.
        m_bReachLv = pLv >= m_needLv ? true : false;
        CEnum = cEnum;
        m_needCoin = m_mainDefltEquip.gold;
    }
}
