/*
 * Runs the first loading screen. Enter builds the loading view, loads local data and starts an
 * SVersionCheck. Each Execute call then copies the check's progress and message to the view until
 * IsDone turns true. Completion is handled once: after a one-second delay it switches to the LOGIN
 * view, resets the flags and starts the heartbeat.
 */
using UnityEngine;
using System.Collections.Generic;

public class FirstLoading_page : SPageController {
    public FirstLoading_page(int id)
        : base(id)
    {
    }

    FirstLoadingView loadingview;
    /// <summary>
    /// Stays null until Enter; Execute does nothing while it is null.
    /// </summary>
    SVersionCheck versionCheck = null;
    int maxLoadingCount = 0;
    bool bStartLoading = false;
    bool bEndLoading = false;
    bool bRequestData = false;
    float downloadprogress = 0f;
    float downloadspeed = 0f;
    List<CallBack> updateCalllist = new List<CallBack>();

    public void InitLoadingView()
    {
        GameObject board = GameObject.Find("FirstLoading_Board");
        if (board != null)
        {
            GameObject go = ResourceSystem.AddLoadLocalToParent("FirstLoading/FirstLoading", typeof(GameObject), board.transform);
            if (go == null)
            {
                return;
            }
            go.name = "FirstLoading";
            // A view found by GetComponent that is not a FirstLoadingView becomes null here, and
            // the later calls guarded by the null check are then skipped.
            loadingview = go.GetComponent<SUIView>() as FirstLoadingView;

            if (loadingview != null)
            {
                loadingview.Init();
                loadingview.SetActive(true);
            }
            AddPageViewObj(go);
        }
    }
    public void UpdateLoadingPercent(float value, float speed)
    {
        if (loadingview != null)
        {
            loadingview.UpdateSliderValue(value, speed);
        }
    }

    public void UpdateLoadingStr(string str)
    {
        if (loadingview != null)
        {
            loadingview.UpdateStrLabel(str);
        }
    }

    void OnLoadingComplete()
    {
        UpdateLoadingPercent(1.0f,downloadspeed);
        // The login switch is scheduled one second ahead on a new "delay" GameObject, and DoAll
        // sets the scheduled action running.
        SDelayList del = new GameObject("delay").AddComponent<SDelayList>();
        del.AddDelayAction(1f, () => {
            Debug.Log("change to" + TabName.LOGIN.ToString());
            ControllerManager.GetInstance().ChangeToViewController((int)TabName.LOGIN);
            ClearLoadingInfo();
            // Only after the tutorial is finished does it send the refresh tip that
            // DungeonController.OnNetUpdate turns into a red point, and show the login reward.
            if (TutorialController.getInstance().tutorialFinished()) {
                PlayerController.GetInstance().NotifyUIController (new ItemTipMsg(MsgTipType.ITT_Refresh, MsgOpCode.IOC_ADD));
                ControllerManager.GetInstance().GetCoreMenuController().ShowLoginReward();
            }
            HttpClient.GetInstance().StartHeartBeat(true);
        });
        del.DoAll();
    }
    void ClearLoadingInfo()
    {
        bStartLoading = false;
        bEndLoading = false;
        bRequestData = false;
        downloadprogress = 0f;
        downloadspeed = 0f;
    }

    public override void Enter(SUIController viewctrl)
    {
        Debug.Log("Enter" + this.GetType().ToString());
        if (loadingview == null)
        {
            InitLoadingView();
        }
        Debug.Log("start loading!!");
        loadingview.SetActive(true);  
        // 加载 本地defaultData 以及判定版本、下载资源
        StartLoadingDefaultData();
            

        bStartLoading = true;
    }

    /// <summary>
    /// 加载 本地defaultData 以及判定版本、下载资源
    /// </summary>
    public void StartLoadingDefaultData()
    {
        ControllerManager.GetInstance().InitLocalData();
        versionCheck = new GameObject("check").AddComponent<SVersionCheck>();
        versionCheck.StartVersionCheck();
    }
    public override void Execute(SUIController ctrl)
    {   
        // bEndLoading makes completion run only once, because the flag is set before
        // OnLoadingComplete is called.
        if (versionCheck == null || bEndLoading)
        {
            return;
        }
          
        if (versionCheck.IsDone == false)
        {
            UpdateLoadingPercent(versionCheck.GetUpdatePercent(), downloadspeed);
            UpdateLoadingStr(versionCheck.GetUpdateStr());
        }
        else
        {
            bEndLoading = true;
            OnLoadingComplete();       
        }
    }

    public override void Exit(SUIController ctrl)
    {
        if (loadingview != null)
        {
            loadingview.SetActive(false);
        }        
        Debug.Log("Exit:" + this.GetType().ToString());
    }

}
