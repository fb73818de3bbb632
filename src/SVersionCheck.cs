/*
 * Runs the startup update in three stages, each reporting its own 0-to-1 progress through
 * updatePercent and a status text through updateString. StartVersionCheck loads static data
 * locally, asks the server for file versions, compares them with the local ones and starts a
 * download for each outdated collection, which LateUpdate then polls. When the downloads finish,
 * StaticUpdateOver starts the asset bundle download, whose completion starts player data requests
 * that run one at a time from a stack. When the stack empties, InitCommonData builds derived data
 * and sets IsDone.
 */
using System.Collections.Generic;
using UnityEngine;
using com.britenia.m5.utils.queueLoad;


//负责检查版本更新，并下载更新所有数据
public class SVersionCheck:MonoBehaviour
{
    /// <summary>
    /// Set only in InitCommonData, at the end of the last stage.
    /// </summary>
    public  bool IsDone = false;
    private SVersionData netVersion;
    private float updatePercent;
    private int commonDataCount;
    private List<enumSDefaultData> updatelist = new List<enumSDefaultData>();
    private List<SRequestOrder> updateRequestOrderList = new List<SRequestOrder>();
    private List<SRequestOrder> doneRequsetOrderList = new List<SRequestOrder>();
    private string updateString = string.Empty;

    public float GetUpdatePercent()
    {
        return updatePercent;
    }
    public string GetUpdateStr()
    {
        return updateString;
    }
    void LateUpdate()
    {
        // The list is empty before downloads start and after StaticUpdateOver clears it, which
        // keeps the completion below from running again.
        if (updateRequestOrderList.Count == 0)
        {
            return;
        }
        if (updateRequestOrderList.Count > 0)
        {
            // Walks backwards so RemoveAt does not skip entries; orders with no www yet stay
            // pending.
            for (int i = updateRequestOrderList.Count-1; i >=0; i--)
            {
                SRequestOrder order = updateRequestOrderList[i];
                if (order != null && order.www != null && order.www.isDone)
                {
                    doneRequsetOrderList.Add(order);
                    updateRequestOrderList.RemoveAt(i);
                }
            }
        }

        float finishCount = doneRequsetOrderList.Count;
        float allcount = updateRequestOrderList.Count;
        // For example, 3 done and 1 pending give 0.75; the sum is never zero here because the list
        // was not empty on entry.
        updatePercent = finishCount / (finishCount + allcount);
        // All downloads are finished: StaticUpdateOver starts the asset stage before
        // DefaultDataManager receives the server version.
        if (allcount == 0)
        {
            StaticUpdateOver();
            DefaultDataManager.Instance.OnAllStaticDataUpdateOver(netVersion);
        }
        
    }

    /// <summary>
    ///  更新静态文件结束，开始更新资源包
    /// </summary>
    void StaticUpdateOver()
    {
        updatePercent = 1.0f;
        updateRequestOrderList.Clear();
        doneRequsetOrderList.Clear();
        updatelist.Clear();
        AssetResDataLoadStart();
    }

   /// <summary>
   /// 开始版本检查
   /// </summary>
    public void StartVersionCheck()
    {
        //从本地加入静态数据集合
       DefaultDataManager.Instance.InitDefaultCollectionDic();
       DefaultDataManager.Instance.InitStaticDataFromLocal();
       CheckFileVersionFromNet();

        
    }

    #region CallBack
    /// <summary>
    /// 从网络上检查各个文件的版本信息
    /// </summary>
    public void CheckFileVersionFromNet()
    {
        // The reply arrives in OnNetFileVersion.
        HttpClient.GetInstance().UseCookieRequest(ConfigStrings.GET_VERSION, null, OnNetFileVersion, true);
    }

    /// <summary>
    /// 网络文件版本回调
    /// </summary>
    /// <param name="res"></param>
    private void OnNetFileVersion(Response res)
    {
        LitJson.JsonData jdata = res.DetailData;
        // Without version data the update stops here: no later stage starts and IsDone stays
        // false.
        if (jdata == null)
        {
            Debug.LogWarning("can not find FileVersion From Net!!");
            return;
        }
        //记录下网络上的版本信息
        netVersion = new SVersionData();
        netVersion.InitFromJson(jdata);
        netVersion.jsonStr = jdata.ToJson();

        SVersionData localVersion = DefaultDataManager.Instance.GetFileVersionFromLocal();
        List<enumSDefaultData> needupdate =  CheckForUpdateList(netVersion, localVersion);
        foreach (enumSDefaultData data in needupdate)
        {
            // An outdated DT_chapter queues DT_section instead; any other key is queued only if
            // DefaultDataManager holds a collection for it.
            if (data == enumSDefaultData.DT_chapter)
            {
                updatelist.Add(enumSDefaultData.DT_section);
            }
            else if (DefaultDataManager.Instance.ContainsDataCollection(data))
            {
                updatelist.Add(data);
            }
        }
        //开始更新文件
        updateString = "静态数据下载中……";
        UpdateNewDataFromNet(updatelist);
    }

    /// <summary>
    /// 更新从网络的数据
    /// </summary>
    /// <param name="updatelist"></param>
    public void UpdateNewDataFromNet(List<enumSDefaultData> updatelist)
    {
        // With nothing to download, the asset stage starts at once. This path bypasses LateUpdate,
        // so OnAllStaticDataUpdateOver is not called.
        if (updatelist.Count == 0)
        {
            StaticUpdateOver();
            return;
        }
        foreach (enumSDefaultData tk in updatelist)
        {
            SDataCollection data = DefaultDataManager.Instance.GetDefaultDataCollection(tk);
            if (data != null)
            {
                // Each collection's request is tracked until LateUpdate sees its www finish.
                SRequestOrder order = data.UpdateDefaultDataFromNet();
                updateRequestOrderList.Add(order);
            }
        }

    }
    #endregion
    /// <summary>
    /// 对比两个数据集合，找出版本更新的数据
    /// </summary>
    /// <param name="net">网络版本数据</param>
    /// <param name="local">本地版本数据</param>
    /// <returns></returns>
    public List<enumSDefaultData> CheckForUpdateList(SVersionData net,SVersionData local)
    {
        List<enumSDefaultData> restList = new List<enumSDefaultData>();
        // With no local version, every server key plus the two config entries is queued.
        if (local == null)
        {
            foreach (enumSDefaultData tk in net.GetStaticDataDic().Keys)
            {
                restList.Add(tk);
            }
            restList.Add(enumSDefaultData.DT_playerlvUp);
            restList.Add(enumSDefaultData.DT_packlimit);
            return restList;
        }
        Dictionary<enumSDefaultData, string> dic = net.GetStaticDataDic();

        foreach (enumSDefaultData k in dic.Keys)
        {
            string server = dic[k];
            string loc = local.GetDataVersionByEnum(k);

            // Any difference in the version string, not only a newer one, queues the collection.
            if (loc != server)
            {
                restList.Add(k);
            }
        }
        // These two entries follow the separate config version rather than the per-file list.
        if (net.phpcfgVesion != local.phpcfgVesion)
        {
            restList.Add(enumSDefaultData.DT_packlimit);
            restList.Add(enumSDefaultData.DT_playerlvUp);
        }
        return restList;
    }

    #region 动态静态数据更新
    /// <summary>
    /// 开始动态数据更新
    /// </summary>
    public void DynamicDataLoadStart()
    {
        
        updateString = "动态数据准备中……";
       // 逆序进
        FirstDynamicRequestStack.Push(delegate() { PlayerController.GetInstance().UpdateUserSectionProgress(DynamicDataCallBack); });
        FirstDynamicRequestStack.Push(delegate() { PlayerController.GetInstance().GetAllPlayerChips(enumChipItemType.CIT_Card, DynamicDataCallBack, true); });
        FirstDynamicRequestStack.Push(delegate() { PlayerController.GetInstance().GetAllPlayerEquips(DynamicDataCallBack, true); });
        FirstDynamicRequestStack.Push(delegate() { PlayerController.GetInstance().GetAllPlayerGameItems(DynamicDataCallBack, true); });
        FirstDynamicRequestStack.Push(delegate() { PlayerController.GetInstance().GetAllUserNpcSkill(DynamicDataCallBack); });
        FirstDynamicRequestStack.Push(delegate() { PlayerController.GetInstance().GetPlayerCardPack(DynamicDataCallBack, true); });
        FirstDynamicRequestStack.Push(delegate() { PlayerController.GetInstance().GetAllPlayerCards(DynamicDataCallBack, true); });
        FirstDynamicRequestStack.Push(delegate() { PlayerController.GetInstance().UpdatePlayerInfo(DynamicDataCallBack); });
        // Pushed last, so it runs first; UpdateUserSectionProgress, pushed first, runs last.
        FirstDynamicRequestStack.Push(delegate() { PlayerController.GetInstance().UpdateTecentPlayerInfo(DynamicDataCallBack, true); });
        updatePercent = 0.0f;
        // The total is kept for the progress ratio; there are nine requests here.
        DynamicDataRequestCount = FirstDynamicRequestStack.Count;
        DoDynamicRequest();
    }
    /// <summary>
    /// 执行数据获取
    /// </summary>
    private void DoDynamicRequest()
    {
        // Only one request is in flight at a time; the next one is popped only when
        // DynamicDataCallBack runs.
        if (FirstDynamicRequestStack.Count > 0)
        {
            CallBack call = FirstDynamicRequestStack.Pop();
            call();
        }
        else 
        {
            updatePercent = 1.0f;
            InitCommonData();
        }
    }
    /// <summary>
    /// 执行数据的回调
    /// </summary>
    /// <param name="data"></param>
    private void DynamicDataCallBack(object data)
    {
        if (data != null)
        {
            Debug.Log("complete:"+data.GetType().ToString());
        }
        // After the first callback 8 of 9 remain, giving 1/9; after the last one it is 9/9.
        updatePercent = (DynamicDataRequestCount - FirstDynamicRequestStack.Count)* 1.0f / DynamicDataRequestCount;
        DoDynamicRequest();
    }
    private int DynamicDataRequestCount = 0;
    /// <summary>
    /// Holds the pending player-data requests; DoDynamicRequest pops from it and
    /// DynamicDataCallBack reads its count.
    /// </summary>
    private Stack<CallBack> FirstDynamicRequestStack = new Stack<CallBack>();

    /// <summary>
    /// 资源下载
    /// </summary>
#region Asset
    public void AssetResDataLoadStart()
    {
        updateString = "资源下载中，亲～请耐心等待……";
        // The first delegate runs when the download queue completes and starts the player data
        // stage; the second receives progress.
        AssetBundleManager.GetInstance().updateResFromNet(
            (QueueLoader ql )=> 
            {
                DynamicDataLoadStart();
            }, 
            (float p ) =>
            {
                updatePercent = p;
            },
            5);
   

    } 
#endregion
    /// <summary> 
    /// 从资源服取图标
    /// </summary>
    public void InitCommonData()
    {
        // Runs once all player requests have called back.
        updateString = "游戏数据构建中……";
        DefaultDataManager.Instance.InitDynamicIconAbout();
        RoleDubController.GetInstance().InitDubInfos();
        DefaultDataManager.Instance.InitDynamicAtlasKey();
        // Flags the player as ready just before IsDone is raised.
        PlayerController.GetInstance().GetSplayer().UpdateReadyFlag(true);
        IsDone = true;
    }
    #endregion
}
