/*
 * Runs battles through a Singleton<SNormalBattleController>. StartBattle tears down any running
 * SBattleController, creates a fresh one on a new GameObject and hands it the battle JSON, end
 * callback, module name, map string and auto flag. Tutorial battles are split into JSON chunks per
 * step, loaded lazily from Resources: StartTutorialBattle plays chunk 0 and ContinueBattleTutorial
 * feeds the next chunk into the same controller. Manual turns and escape go through HttpClient,
 * and the manual-turn responses are routed back into the current battle controller. A lazily
 * filled dictionary maps keys to special sound names.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class SNormalBattleController :Singleton<SNormalBattleController> {

    SBattleData currentBattleData;
    string currentBattleModule;
    GameObject roleContainer = null;

    /// <summary>
    /// Current tutorial step, -1 until StartTutorialBattle or UpdateTuturialStep sets it; it
    /// selects which chunk cache GetTutorialBattleData reads.
    /// </summary>
    int tsetp = -1;
    /// <summary>
    /// Chunk index within the current tutorial step; reset to 0 by StartTutorialBattle and advanced
    /// by ContinueBattleTutorial.
    /// </summary>
    int tsmallIndex = 0;
    /// <summary>
    /// The single live battle controller created by StartBattle, or null when no battle is running.
    /// </summary>
    SBattleController battleCtrl=null;

	public SNormalBattleController() 
	{
	}

    /// <summary>
    /// Filled on the first GetSpecialSoundName call from the Txt/SpecialSound resource.
    /// </summary>
    Dictionary<string, string> specialSoundDic = new Dictionary<string, string>();

    /// <summary>
    /// Created once on first use and then reused; ClearCurrentController destroys its children but
    /// keeps the container itself.
    /// </summary>
    public GameObject GetRoleContainer()
    {
        if (roleContainer != null)
            return roleContainer;

        roleContainer = new GameObject("RoleContaienr");
        roleContainer.transform.localPosition = Vector3.zero;
        roleContainer.transform.localScale = Vector3.one;
        return roleContainer;
    }
    #region net

    public void NetTest()
    {
        string url = "http://game.example/summoner/SummonerServer/client/";
        string method = "section.php?do=Test";
        HttpClient.GetInstance().Request(url, method, null, new OnResponse(OnGetRes));
    }

    /// <summary>
    /// Starts a "section" battle with no end callback, using the response DetailData.
    /// </summary>
    void OnGetRes(Response res)
    {
        JsonData data = res.DetailData;
        StartBattle(data, null, "section", "1", true);
    }


    public void LocalTest()
    {
        TextAsset txtData = Resources.Load("Txt/battledata") as TextAsset;
        JsonData data = LitJson.JsonMapper.ToObject(txtData.text);
        StartBattle(data, null, "section", "1", true);

    }

    #endregion net

    /// <summary>
    /// Reads only the BattleSpecialSound object; keys already present are skipped, so the first
    /// value wins, and a non-object entry adds nothing.
    /// </summary>
    void InitSpecialSoundDic()
    {
        TextAsset txtData = Resources.Load("Txt/SpecialSound") as TextAsset;
        if (txtData != null)
        {
            JsonData allSound = UTTools.JsonCovert(txtData.text);
            if (allSound != null)
            {
                if (allSound.Keys.Contains("BattleSpecialSound"))
                {
                    JsonData t = allSound["BattleSpecialSound"];
                    if (t.IsObject)
                    {
                        foreach (string k in t.Keys)
                        {
                            if (!specialSoundDic.ContainsKey(k))
                            {
                                specialSoundDic.Add(k, t[k].ToString());
                            }
                        }
                    }
                }
            }
        }
        else
        {
            Debug.LogError("can not find SecialSoundName Txt!");
        }
    }

    /// <summary>
    /// If nothing was loaded, the dictionary stays empty and each call tries to load again; a
    /// missing key returns string.Empty.
    /// </summary>
    public string GetSpecialSoundName(string key)
    {
        if (specialSoundDic.Count == 0)
        {
            InitSpecialSoundDic();
        }
        if (specialSoundDic.Count > 0 && specialSoundDic.ContainsKey(key))
        {
            return specialSoundDic[key];
        }
        return string.Empty;
    }



    #region battle base
    /// <summary>
    /// Unloads unused assets first. If a battle is running, its controller is cleared and destroyed
    /// along with its role objects before the new one is made, so this class holds at most one
    /// SBattleController at a time.
    /// </summary>
    public void StartBattle(JsonData data, SBattleReturn callback, string module, string mapstr = "1", bool canAuto = true)
    {
        Resources.UnloadUnusedAssets();
        if (battleCtrl != null)
        {
            battleCtrl.Clear(); 
            ClearCurrentController();
            Debug.LogWarning("duplicate battle!!!!!!");
        }
        GameObject battleCtrlObj = new GameObject("BattleContoller");
        battleCtrl = battleCtrlObj.AddComponent<SBattleController>();
        battleCtrl.StartBattle(module, data, callback, mapstr, canAuto);

    }

    #endregion battel base

    #region manual
    /// <summary>
    /// Serves as the SBattleReturn callback of tutorial battles, so data is expected to be
    /// SBattleData. It switches the music, then asks TutorialController to finish the step, then
    /// refetches all player cards, and only step 0 plays story 55 before leaving the battle.
    /// </summary>
    public void OnEndTutorialIndex(object data)
    {
        SBattleData bdata = data as SBattleData;
        Debug.Log("end tutorial:" + bdata.BattleID);

        SoundManager.Instance.playMusic("Audio/new Music/Main 05-06", 0.6f);
        // Read once before the asynchronous callbacks, which branch on this captured value.
        int curstep = GetCurrentTutorialStep();
        TutorialController.getInstance().finishTutorial(curstep, new CallBack(() =>
        {
            PlayerController.GetInstance().GetAllPlayerCards(new ReturnGet((object res) =>
            {
                if (curstep == 0)
                {
                    StoryController stctrl = new StoryController();
                    stctrl.LoadStory(55, new CallBack(() =>
                    {
                        OnEndToOut();
                    }));
                    stctrl.StartStory();
                }
                else
                {
                    OnEndToOut();
                }
            }),true);
        }));
    }

    /// <summary>
    /// Only when the main camera has an "Anchor" child does it reactivate it, clear queued UI
    /// commands, switch to view controller 1 and show the tutorial on the core menu; otherwise
    /// nothing happens.
    /// </summary>
    void OnEndToOut()
    {
        var anchor = Camera.main.transform.FindChild("Anchor");
        if (anchor != null)
        {
            anchor.gameObject.SetActive(true);
            ControllerManager.GetInstance().ClearUICommand();
            ControllerManager.GetInstance().ChangeToViewController(1);
            ControllerManager.GetInstance().GetCoreMenuController().showTutorial();
        }
    }

    public int GetCurrentTutorialStep()
    {
        return tsetp;
    }

    public void UpdateTuturialStep(int step)
    {
        tsetp = step;
    }

    /// <summary>
    /// Tutorial battles start with canAuto false and report their end to OnEndTutorialIndex. A step
    /// with no tutorial data only logs a warning.
    /// </summary>
    public void StartTutorialBattle(int step)
    {
        tsmallIndex = 0;
        tsetp = step;
        JsonData data = GetTutorialBattleData(tsetp, tsmallIndex);
        if (data != null)
        {
            StartBattle(data, new SBattleReturn(OnEndTutorialIndex), "tutorial", "1", false);
        }
        else
        {
            Debug.LogWarning("can not find TutorialBattleData");
        }
    }

    /// <summary>
    /// Per-step chunk caches: step 1 uses TutorialData0, step 4 TutorialData1, step 6
    /// TutorialData2, step 0 TutorialDataFirst.
    /// </summary>
    List<JsonData> TutorialData0 = new List<JsonData>();
    List<JsonData> TutorialData1 = new List<JsonData>();
    List<JsonData> TutorialData2 = new List<JsonData>();
    List<JsonData> TutorialDataFirst = new List<JsonData>();

    /// <summary>
    /// Loads fixed chunk counts: four files for step 0, two for step 1, three each for steps 4 and
    /// 6. The file prefix number differs from the step (step 4 reads TutorialBattle2_0..2). It
    /// appends, so GetTutorialBattleData calls it only while the matching list is empty.
    /// </summary>
    void LoadTutorialBattleData(int step)
    {
        if (step == 0)
        {
            for (int i = 0; i < 4; i++)
            {
                TextAsset txtData = Resources.Load("Txt/TutorialBattle0_" + i) as TextAsset;
                JsonData data = LitJson.JsonMapper.ToObject(txtData.text);
                TutorialDataFirst.Add(data);
            }


        }
        if (step == 1)
        {
            for (int i = 0; i < 2; i++)
            {
                TextAsset txtData = Resources.Load("Txt/TutorialBattle1_" + i.ToString()) as TextAsset;
                JsonData data = LitJson.JsonMapper.ToObject(txtData.text);
                TutorialData0.Add(data);
            }

            
        }
        if (step == 4)
        {
            for (int i = 0; i < 3; i++)
            {
                TextAsset txtData = Resources.Load("Txt/TutorialBattle2_" + i.ToString()) as TextAsset;
                JsonData data = LitJson.JsonMapper.ToObject(txtData.text);
                TutorialData1.Add(data);
            }

        }
        if (step == 6)
        {
            for (int i = 0; i < 3; i++)
            {
                TextAsset txtData = Resources.Load("Txt/TutorialBattle3_" + i.ToString()) as TextAsset;
                JsonData data = LitJson.JsonMapper.ToObject(txtData.text);
                TutorialData2.Add(data);
            }

        }
    }

    /// <summary>
    /// Index must be below the chunk count for the step, for example 0 to 2 for step 4. Steps other
    /// than 0, 1, 4 and 6 return null.
    /// </summary>
    public JsonData GetTutorialBattleData(int step,int index)
    {
        if (step == 1)
        {
            if (TutorialData0.Count == 0) {
                LoadTutorialBattleData(step);
            }
            return TutorialData0[index];
        }
        else if (step == 4)
        {
            if (TutorialData1.Count == 0) {
                LoadTutorialBattleData(step);
            }
            return TutorialData1[index];
        }
        else if (step == 6)
        {
            if (TutorialData2.Count == 0) {
                LoadTutorialBattleData(step);
            }
            return TutorialData2[index];
        }
        else if (step == 0)
        {
            if (TutorialDataFirst.Count == 0) {
                LoadTutorialBattleData(step);
            }
            return TutorialDataFirst[index];
        }
        return null;
    }

    /// <summary>
    /// For example, after StartTutorialBattle(4) the first call moves to index 1 and passes
    /// TutorialData1[1] to the running controller, so a battle must be active.
    /// </summary>
    public void ContinueBattleTutorial()
    {
        tsmallIndex++;
        JsonData data = GetTutorialBattleData(tsetp, tsmallIndex);
        GetBattleController().ContinueBattle(data);
    }

    /// <summary>
    /// Lets the battle controller clear its own state before its GameObject is destroyed.
    /// </summary>
    public void Clear()
    {
        if (battleCtrl != null)
        {
            battleCtrl.Clear();
            ClearCurrentController();
        }
    }

    /// <summary>
    /// Destroys the controller object and every child of the role container, then nulls the field
    /// so a later StartBattle does not clear it again.
    /// </summary>
    public void ClearCurrentController()
    {
        if (battleCtrl == null)
            return;

        GameObject battleCtrlObj = battleCtrl.gameObject;
        GameObject.Destroy(battleCtrlObj);

        GameObject rc = GetRoleContainer();
        foreach (Transform t in rc.transform)
        {
            GameObject.Destroy(t.gameObject);
        }
        battleCtrl = null;
    }

    #endregion tutorial

    #region base on manual
    /// <summary>
    /// Posts battleid, isskill, stage (taken from cardstrid) and manual to the continue-battle
    /// endpoint.
    /// </summary>
    public void ManualBattle(string battleid, string cardstrid, int isskill, int bmanual)
    {
        WWWForm form = new WWWForm();
        form.AddField("battleid", battleid);
        form.AddField("isskill", isskill);
        form.AddField("stage", cardstrid);
        form.AddField("manual", bmanual);
        HttpClient.GetInstance().Request(ConfigStrings.CONTINUE_BATTLE, form, new OnResponse(On_ManualBattleReturn), false);

    }

    /// <summary>
    /// Status 0 continues the battle with DetailData, a positive status shows an info tip, and a
    /// network error or negative status goes to WrongContinueBattle.
    /// </summary>
    void On_ManualBattleReturn(Response res)
    {
        if (res.wwwError == null && res.Status >= 0)
        {
            JsonData result = res.DetailData;
            if (res.Status == 0)
            {
                GetBattleController().ContinueBattle(result);
            }
            else
            {
                GetBattleController().InfoTipForBattle(result);
            }
        }
        else
        {
            GetBattleController().WrongContinueBattle();
        }
    }

    public void EscapeManual()
    {
        HttpClient.GetInstance().Request(ConfigStrings.ESCAPE_BATTLE, null, new OnResponse(OnEscapeResult), false);
    }

    /// <summary>
    /// A successful escape needs no further action here; a failure is only logged.
    /// </summary>
    void OnEscapeResult(Response res)
    {
        if (res.wwwError == null && res.Status == 0)
        {
        }
        else
        {
            Debug.LogError("can not escape!!!");
        }
    }

    public SBattleController GetBattleController()
    {
        return battleCtrl;
    }
    #endregion manual
}
