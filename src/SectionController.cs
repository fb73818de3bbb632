/*
 * Drives the campaign map: it registers a chapter page and a section page, asks the server for the
 * player's section maps, and starts normal battles, elite battles and searches through HttpClient.
 * It then applies the results to local data, so the UI updates without another download. Markers
 * for the farthest played and farthest unlocked section and chapter are kept per user in
 * PlayerPrefs, and comparing them decides whether the main page shows red points on its section
 * and elite buttons. Entering caches the camera's Anchor child, which battles hide and
 * OnExitBattle shows again, and checks whether a tutorial step should be guided.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static GameItemKeys;
using LitJson;
using UnityEngine;

public class SectionController : SUIController
{
    public int currentMapID;
    public int currentChapterID;

    private static CallBack ub;
	
    /// <summary>
    /// Cached in Enter; the battle methods hide it while a battle runs, and OnExitBattle enables it
    /// again.
    /// </summary>
    private Transform anchorTransform;
    /// <summary>
    /// Handler from the last StartSectionBattle or StartEliteBattle call, invoked by OnExitBattle
    /// for ordinary battle results.
    /// </summary>
    private SBattleReturn battleCallback;
    /// <summary>
    /// Set by CheckGuideStep; when it is true, StartEliteBattle clears the guider before the battle
    /// starts.
    /// </summary>
    public bool guideMode = false;

    /// <summary>
    /// Replaced as a whole by UpdateUserSectionData and appended to by
    /// UpdateUserSectionDataByLocal, so it must be set before a local update opens a new map.
    /// </summary>
    public List<SUserSectionMapData> sectionMapList;
    public ChapterPageController chapterPageController;
    public SectionPageController sectionPageController;
    /// <summary>
    /// Target for tutorial highlights; it is not assigned in this class, so it must be set before
    /// DoGuide reaches the sub-steps that point at it.
    /// </summary>
    public Transform guideButtonTransform;

    /// <summary>
    /// Static, so the flag is shared by every instance and survives leaving the controller; it is
    /// written only through SetEliteMode.
    /// </summary>
    private static bool _bEliteMode = false;

    public static bool bEliteMode
    {
        get
        {
            return _bEliteMode;
        }
        private set
        {
            _bEliteMode = value;
        }
    }

    public static void SetEliteMode(bool val)
    {
        bEliteMode = val;
    }

    /// <summary>
    /// Whichever getter runs first loads all four progress values together from PlayerPrefs.
    /// Setters write through to PlayerPrefs at once without setting this flag, so a later first
    /// read reloads values that already include the write.
    /// </summary>
    private bool recordInited = false;
    private int _farestSectionID;
    private int _farestOpenedSectionID;
    private int _farestChapterID;
    private int _farestOpenedChapterID;

    /// <summary>
    /// Farthest section the player has started a battle in or holds stars on. Keys carry the user
    /// id, e.g. user 42 reads farest_section_id_42, and a missing key reads as 0.
    /// </summary>
    public int farestSectionID
    {
        get
        {
            if (!recordInited)
            {
                int uid = PlayerController.GetInstance().GetSplayer().GetUserID();
                _farestOpenedSectionID = PlayerPrefs.GetInt("farest_opened_section_id_" + uid ,0);
                _farestSectionID =  PlayerPrefs.GetInt("farest_section_id_" + uid , 0);
                _farestChapterID =  PlayerPrefs.GetInt("farest_chapter_id_" + uid , 0);
                _farestOpenedChapterID =  PlayerPrefs.GetInt("farest_opened_chapter_id_" + uid , 0);
                recordInited = true;
            }
            
            return _farestSectionID; 
        }
        set
        {
            int uid = PlayerController.GetInstance().GetSplayer().GetUserID();
            _farestSectionID = value;
            PlayerPrefs.SetInt("farest_section_id_" + uid , value);
        }
    }
    /// <summary>
    /// Farthest section unlocked but not yet cleared; when it exceeds farestSectionID, a new
    /// section is waiting and the section red point is turned on.
    /// </summary>
    public int farestOpenedSectionID
    {
        get
        {
            if (!recordInited)
            {
                int uid = PlayerController.GetInstance().GetSplayer().GetUserID();
                _farestOpenedSectionID = PlayerPrefs.GetInt("farest_opened_section_id_" + uid ,0);
                _farestSectionID =  PlayerPrefs.GetInt("farest_section_id_" + uid , 0);
                _farestChapterID =  PlayerPrefs.GetInt("farest_chapter_id_" + uid , 0);
                _farestOpenedChapterID =  PlayerPrefs.GetInt("farest_opened_chapter_id_" + uid , 0);
                recordInited = true;
            }

            return _farestOpenedSectionID; 
        }
        set
        {
            int uid = PlayerController.GetInstance().GetSplayer().GetUserID();
            _farestOpenedSectionID = value;
            PlayerPrefs.SetInt("farest_opened_section_id_" + uid, value);
        }
    }
    /// <summary>
    /// Elite counterpart of farestSectionID, raised by StartEliteBattle.
    /// </summary>
    public int farestChapterID
    {
        get
        {
            if (!recordInited)
            {
                int uid = PlayerController.GetInstance().GetSplayer().GetUserID();
                _farestOpenedSectionID = PlayerPrefs.GetInt("farest_opened_section_id_" + uid ,0);
                _farestSectionID =  PlayerPrefs.GetInt("farest_section_id_" + uid , 0);
                _farestChapterID =  PlayerPrefs.GetInt("farest_chapter_id_" + uid , 0);
                 _farestOpenedChapterID =  PlayerPrefs.GetInt("farest_opened_chapter_id_" + uid , 0);
                recordInited = true;
            }

            return _farestChapterID; 
        }
        set
        {
            int uid = PlayerController.GetInstance().GetSplayer().GetUserID();
            _farestChapterID = value;
            PlayerPrefs.SetInt("farest_chapter_id_" + uid , value);
        }
    }

    /// <summary>
    /// Raised when a local update opens a new chapter; when it exceeds farestChapterID, the elite
    /// red point is turned on.
    /// </summary>
    public int farestOpenedChapterID
    {
        get
        {
            if (!recordInited)
            {
                int uid = PlayerController.GetInstance().GetSplayer().GetUserID();
                _farestOpenedSectionID = PlayerPrefs.GetInt("farest_opened_section_id_" + uid ,0);
                _farestSectionID =  PlayerPrefs.GetInt("farest_section_id_" + uid , 0);
                 _farestChapterID = PlayerPrefs.GetInt("farest_chapter_id_" + uid ,0);
                _farestOpenedChapterID =  PlayerPrefs.GetInt("farest_opened_chapter_id_" + uid , 0);
                recordInited = true;
            }

            return _farestOpenedChapterID;
        }
        set
        {
            int uid = PlayerController.GetInstance().GetSplayer().GetUserID();
            _farestOpenedChapterID = value;
            PlayerPrefs.SetInt("farest_opened_chapter_id_" + uid , value);
        }
    }

    public SectionController(int id, int pageid) : base(id, pageid)
	{
		
	}

    /// <summary>
    /// On a refresh tip, recomputes both main-page red points from the stored markers. The main
    /// page controller is looked up under TabName.LOGIN and must already be registered there.
    /// </summary>
    public override void OnNetUpdate(object data)
    {
        if (data.GetType() == typeof(ItemTipMsg))
        {
            ItemTipMsg tipMsg = (ItemTipMsg)data;

            if (tipMsg.tipType == MsgTipType.ITT_Refresh)
            {
                MainPageController mainController = ControllerManager.GetInstance().GetStateUIController((int)TabName.LOGIN) as MainPageController;

                mainController.changeRedPointForButton(UIButtonKey.BTN_MainPage_Section, this.farestOpenedSectionID > this.farestSectionID);
                mainController.changeRedPointForButton(UIButtonKey.BTN_MainPage_Elite, this.farestOpenedChapterID > this.farestChapterID);
            }
        }
    }

    public override void InitPageControllers()
    {
        ChapterPageController chapter = new ChapterPageController((int)UIPageKeys.PC_Instance_Chapter);
        RegistPageController(chapter);
        SectionPageController section = new SectionPageController((int)UIPageKeys.PC_Instance_Section);
        RegistPageController(section);
    }
	
	public override void Enter(ControllerManager cm)
	{
        Debug.Log("Enter:" + this.GetType().ToString());

        // Cached here for the battle callbacks; StartEliteBattle and OnExitBattle rely on Enter
        // having run first.
        anchorTransform = Camera.main.transform.FindChild("Anchor");
		
		int targetPageID = GetDefaultPageID();
		SUICommand comm = cm.PeekUICommand();
		if (comm != null)
		{
			targetPageID = comm.GetTargetPageID();
		}
       
		ChangeToPage(targetPageID);

        CheckGuideStep();
	}

    /// <summary>
    /// Only tutorial steps 6 and 8 are guided here; any other step turns guide mode off without
    /// touching the guider.
    /// </summary>
    public void CheckGuideStep()
    {
        int currentStep = TutorialController.getInstance().currentStep;

        if (currentStep == 6 || currentStep == 8)
        {
            guideMode = true;
            DoGuide();
        }
        else
        {
            guideMode = false;
        }
    }

    /// <summary>
    /// Acts on the tutorial step and sub-step as they stand at call time, so each call performs a
    /// single sub-step. This method reads the step numbers but does not advance them; within this
    /// class, only EndThisGuide increments smallStep. Sub-steps that are not listed do nothing.
    /// </summary>
    public void DoGuide()
    {
        int currentStep = TutorialController.getInstance().currentStep;
        int smallStep = TutorialController.getInstance().smallStep;
        GuiderLesson gl = GuiderLesson.GetInstance();
        TutorialController tc = TutorialController.getInstance();

        if (currentStep == 6)
        {
            switch (smallStep)
            {
                case 2:
                    Debug.Log("Step1");
                    gl.ClearGuider();
                    gl.SetEmpty();
                    break;
                case 3:
                    Debug.Log("Step2");
                    Debug.Log(guideButtonTransform);

                    gl.SetGuiderTargetInfo(guideButtonTransform, false, PosGuiderTip.Up);
                    break;

                case 4:
                    Debug.Log("Step3");
                    gl.SetEmpty();
                    break;
                case 5:
                    Debug.Log("Step4");
                    gl.SetGuiderTargetInfo(guideButtonTransform, false, PosGuiderTip.Up);
                    break;
                case 6:
                    Debug.Log("Step5");
                    // Tapping the guided target clears the guider, hides the Anchor and starts
                    // tutorial battle 6; if Anchor cannot be found, no battle is started.
                    gl.SetGuiderTargetInfo(new CallBack(() =>
                    {
                        gl.ClearGuider();
                        Transform traslateTransform = Camera.main.transform.FindChild("Anchor");
                        if (traslateTransform != null)
                        {
                            traslateTransform.gameObject.SetActive(false);
                            SNormalBattleController.GetInstance().StartTutorialBattle(6);
                            SoundManager.Instance.playMusic("Audio/new Music/Battle 05-06", 0.6f);
                        }

                    }));

                    // The description is offset downward by 40% of the screen height, e.g. -432 on
                    // a screen 1080 pixels high.
                    gl.CreateGuiderDestribe(new Vector3(0, -Screen.height * 0.4f, 0), tc.getStepDescription(6, 2), "name");
                    // The circle is parented to the guider's attach transform and then moved onto
                    // guideButtonTransform's world position.
                    GameObject orangeCircle = ResourceSystem.AddLoadLocalToParent("Tutorial/T_0_2Circle", typeof(GameObject), gl.GetAttachTranform());
                    orangeCircle.transform.position = guideButtonTransform.position;
                    break;
                case 7:
                    Debug.LogError("Finish");
                    gl.SetGuiderTargetInfo(null, false, PosGuiderTip.Up);
                    // Once the tutorial is marked finished, EndThisGuide advances smallStep. The
                    // pending UI command is then cleared, so the LOGIN tab controller opens at its
                    // default page.
                    tc.finishTutorial(6, new CallBack(() =>
                        {
                            EndThisGuide();

                            ControllerManager.GetInstance().ClearUICommand();
                            ControllerManager.GetInstance().ChangeToViewController((int)TabName.LOGIN);
                        }));
                    break;
            }
        }
        else if (currentStep == 8)
        {
            switch (smallStep)
            {
                case 2:
                    Debug.Log("Step1");
                    gl.ClearGuider();
                    gl.SetEmpty();
                    break;
                case 3:
                    Debug.Log("Step2");
                    Debug.Log(guideButtonTransform);

                    gl.SetGuiderTargetInfo(guideButtonTransform, false, PosGuiderTip.Up);
                    break;

                case 4:
                    Debug.Log(guideButtonTransform);
                    gl.SetGuiderTargetInfo(guideButtonTransform, false, PosGuiderTip.Up);
                    break;
                case 5:
                    Debug.Log("Finish");
                    gl.SetGuiderTargetInfo(null, false, PosGuiderTip.Up);
                    // Step 8 finishes without calling EndThisGuide, so smallStep is not advanced
                    // here.
                    tc.finishTutorial(8, new CallBack(() =>
                        {
                            ControllerManager.GetInstance().ClearUICommand();
                            ControllerManager.GetInstance().ChangeToViewController((int)TabName.LOGIN);
                        }));
                    break;
            }
        }
        else if (currentStep == 9 && smallStep == 5)
        {
            Debug.Log("Finish");
            gl.SetGuiderTargetInfo(null, false, PosGuiderTip.Up);
            tc.finishTutorial(8, new CallBack(() =>
                {
                    gl.ClearGuider();
                    ControllerManager.GetInstance().ClearUICommand();
                    ControllerManager.GetInstance().ChangeToViewController((int)TabName.LOGIN);
                }));
        }
    }

    /// <summary>
    /// Clears the on-screen guide and moves the tutorial to its next sub-step.
    /// </summary>
    public void EndThisGuide()
    {
        GuiderLesson.GetInstance().ClearGuider();
        TutorialController.getInstance().smallStep++;
    }
    /// <summary>
    /// A coroutine, so a MonoBehaviour must run it with StartCoroutine; it waits 0.1 seconds of
    /// scaled time, then calls callback if it is not null.
    /// </summary>
    public IEnumerator LateGuide(CallBack callback)
    {
        yield return new WaitForSeconds(0.1f);
        if(callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Downloads all section maps and rebuilds the local index. On a successful response, old user
    /// data in SectionDataFastIndex is cleared, every map is parsed, sectionMapList is replaced,
    /// and the farthest markers are raised from section stars. The callback runs only on success
    /// and is called without a null check, so callers must pass one.
    /// </summary>
    public void UpdateUserSectionData(CallBack callback)
    {
        this.GetPageLoading().StartUILoading();
		HttpClient.GetInstance().Request(ConfigStrings.GET_SECTION, null, 
		                    new OnResponse(delegate(Response response)
		{
		    if (response.Status == 0 && response.DetailData != null)
		    {
                JsonData nowUser = response.resData["data"];
                
                List<SUserSectionMapData> mapList = new List<SUserSectionMapData>();
                // When data is missing or maps is not an array, the user index is not cleared and
                // sectionMapList becomes an empty list.
                if (nowUser != null && nowUser["maps"].IsArray)
                {
                    JsonData arr = nowUser["maps"];
                    SectionDataFastIndex.ClearUserData();
                    int size = arr.Count;
		            for (int i = 0; i < size; i++)
		            {
		                JsonData data = arr[i];

                        SUserSectionMapData mapData = new SUserSectionMapData();
		                bool get = mapData.InitFromJson(data);
		                if (get)
		                {
                            mapList.Add(mapData);
		                }
		                else
		                {
		                    // A map that fails to parse returns from the whole handler:
		                    // sectionMapList stays unchanged, the callback is skipped and the
		                    // loading screen is ended.
		                    this.GetPageLoading().EndUILoding();
		                    return;
		                }
		            }
		        }
                this.sectionMapList = mapList;
                List<SUserSectionData> sectionList = SectionDataFastIndex.GetAllSections();
                // Markers only move up. Example: sections 101 (3 stars), 102 (1 star) and 103 (0
                // stars) give farestSectionID 102 and farestOpenedSectionID 103, so the section
                // red point is shown.
                foreach(SUserSectionData section in sectionList)
                {
                    if (section.star == 0 && section.sectionId > this.farestOpenedSectionID)
                    {
                        this.farestOpenedSectionID = section.sectionId;
                    }

                    if (section.star > 0 && section.sectionId > this.farestSectionID)
                    {
                        this.farestSectionID = section.sectionId;
                    }
                }
                MainPageController mainController = ControllerManager.GetInstance().GetStateUIController((int)TabName.LOGIN) as MainPageController;
                mainController.changeRedPointForButton(UIButtonKey.BTN_Instance_Section, this.farestOpenedSectionID > this.farestSectionID);
                callback();
		    }
            // Reached on success and on a failed status alike, ending the loading screen started
            // above.
            this.GetPageLoading().EndUILoding();
		}), false);
    }

    /// <summary>
    /// Applies a won battle locally instead of reloading from the server. A first clear (star 0)
    /// unlocks section id + 1 if that section is defined; then the star count rises by one, capped
    /// at the section's maxStar. Returns true only when the unlocked section begins a new chapter.
    /// Example: clearing section 105 at 0 stars, where 106 belongs to the next chapter, creates
    /// that chapter holding 106, sets farestOpenedSectionID to 106 and returns true.
    /// </summary>
    public bool UpdateUserSectionDataByLocal(SUserSectionData section)
    {
        bool new_chapter = false;

        int sectionID = section.sectionId;
        section.story = 0;
        
        SSectionDefaultData defaultSection = SectionDataFastIndex.GetDefaultSection(sectionID);

        if (section.star == 0)
        {
            // The next section is looked up as id + 1; when no such section is defined, nothing is
            // unlocked.
            int nextID = sectionID + 1;
            SSectionDefaultData nextSection = SectionDataFastIndex.GetDefaultSection(nextID);
            if (nextSection != null)
            {
                SUserSectionData firstSection = new SUserSectionData();
                firstSection.sectionId = nextID;
                firstSection.story = 1;
                firstSection.star = 0;
				farestOpenedSectionID = nextID;

                // A higher chapter id on the next section means the player has crossed into a new
                // chapter, which is created locally with that section as its only entry.
                if (defaultSection.chapterID < nextSection.chapterID)
                {
                    new_chapter = true;

                    SSectionChapterDefaultData nextChapter = SectionDataFastIndex.GetDefaultChapter(nextSection.chapterID);
                    SUserSectionChapterData uChapter = new SUserSectionChapterData();
                    SectionDataFastIndex.SetUserChapter(uChapter);
                    uChapter.chapterId = nextSection.chapterID;
                    uChapter.eliteCount = 0;
                    uChapter.eliteOpen = 0;
                    uChapter.sections = new List<SUserSectionData>();
                    uChapter.sections.Add(firstSection);
                    // Star thresholds for chapter rewards, each starting unclaimed;
                    // UpdateChapterRewardDataByLocal flips these entries.
                    uChapter.rewardReceive = new SortedDictionary<int, bool>()
                    {
                        {10,false},
                        {20,false},
                        {30,false}
                    };

                    SUserSectionMapData uMap = SectionDataFastIndex.GetUserMap(nextChapter.mapID);
                    // The chapter's map may not exist locally yet; a new map is registered in the
                    // index and also appended to sectionMapList, so the list shows it.
                    if (uMap == null)
                    {
                        uMap = new SUserSectionMapData();
                        SectionDataFastIndex.SetUserMap(uMap);
                        uMap.chapters = new List<SUserSectionChapterData>();
                        uMap.mapId = nextChapter.mapID;

                        sectionMapList.Add(uMap);
                    }
                    uMap.chapters.Add(uChapter);
					MainPageController mainController = ControllerManager.GetInstance().GetStateUIController((int)TabName.LOGIN) as MainPageController;
	                farestOpenedChapterID = uChapter.chapterId;
					mainController.changeRedPointForButton(UIButtonKey.BTN_MainPage_Elite, true);
                }
				else
                {
					// Same chapter: that chapter must already be in the user index, since the
					// lookup result is used directly.
					SectionDataFastIndex.GetUserChapter(nextSection.chapterID).sections.Add(firstSection);
                }
            }
        }


        // Runs for first clears and repeat clears alike; at maxStar, the count stays unchanged.
        if (section.star < defaultSection.maxStar)
        {
            section.star += 1;

            SUserSectionChapterData uChapter = SectionDataFastIndex.GetUserChapter(defaultSection.chapterID);
        }
        return new_chapter;
    }

    /// <summary>
    /// Counts one more elite clear, never beyond the chapter's defined eliteCount; a chapter
    /// without default data is left as it is.
    /// </summary>
    public void UpdateUserChapterDataByLocal(SUserSectionChapterData chapter)
    {
        SSectionChapterDefaultData default_chapter = SectionDataFastIndex.GetDefaultChapter(chapter.chapterId);
        if (default_chapter != null)
        {
            if (chapter.eliteCount < default_chapter.eliteCount)
                chapter.eliteCount += 1;
        }
    }

    /// <summary>
    /// stars must equal one of the reward thresholds (10, 20 or 30 for chapters created locally);
    /// any other value changes nothing.
    /// </summary>
    public void UpdateChapterRewardDataByLocal(SUserSectionChapterData chapter , int stars)
    {
        if (chapter.rewardReceive.ContainsKey(stars))
        {
            chapter.rewardReceive[stars] = true;
        }
    }

    /// <summary>
    /// Requests a manual section battle. When the server returns battle data, it starts the battle
    /// with OnExitBattle as the return handler, so the Anchor is restored before callback runs.
    /// onDataReturn is called after every response, successful or not.
    /// </summary>
    public void StartSectionBattle(int sectionID , SBattleReturn callback , CallBack onDataReturn = null , bool canAuto = true)
    {
        this.battleCallback = callback;
        WWWForm req = new WWWForm();
        req.AddField("sectionid", sectionID);
        req.AddField("manual", 1);
		req.AddField ("module", "section");
		
        GetPageLoading().StartUILoading();
		HttpClient.GetInstance().Request(ConfigStrings.BATTLE_REQUEST, req, 
		                    new OnResponse(delegate(Response response)
		{
		    if (response.wwwError == null)
		    {
                // Starting a battle already counts as reaching the section, so the section red
                // point is recomputed here.
                if (sectionID > this.farestSectionID)
                {
                    this.farestSectionID = sectionID;
					MainPageController mainController = ControllerManager.GetInstance().GetStateUIController((int)TabName.LOGIN) as MainPageController;
					mainController.changeRedPointForButton(UIButtonKey.BTN_MainPage_Section, this.farestOpenedSectionID > this.farestSectionID);
                }
		        JsonData data = response.DetailData;
		        if (data != null)
		        {
                    SoundManager.Instance.playMusic("Audio/new Music/Battle 05-06", 0.6f);
                    // Only Enter caches anchorTransform, so when another controller is current it
                    // may be stale or unset; it is therefore looked up again.
                    if (this != ControllerManager.GetInstance().GetCurrentUIController())
                    {
                        anchorTransform = Camera.main.transform.FindChild("Anchor");
                    }
                    GameObject anchor = anchorTransform.gameObject;
                    anchor.SetActive(false);
                    SSectionDefaultData defaultSection = SectionDataFastIndex.GetDefaultSection(sectionID);
                    // The section's battleBG is passed as text to choose the battle background.
                    SNormalBattleController.GetInstance().StartBattle(data, new SBattleReturn(OnExitBattle), "section", defaultSection.battleBG.ToString() , canAuto);
		        }
		        else
		        {
                    Debug.Log("error!");
		        }
		    }
            if (onDataReturn != null)
            {
                onDataReturn();
            }
            GetPageLoading().EndUILoding();
		}), false);
    }

    /// <summary>
    /// Elite version of StartSectionBattle: the request is keyed by chapter and uses the cached
    /// anchorTransform, so Enter must have run first. It has no onDataReturn hook.
    /// </summary>
    public void StartEliteBattle(int chapterID, SBattleReturn callback)
    {
        this.battleCallback = callback;
        WWWForm req = new WWWForm();
        req.AddField("chapterid", chapterID);

        req.AddField("manual", 1);
        req.AddField("module", "elite");
        GetPageLoading().StartUILoading();
        HttpClient.GetInstance().Request(ConfigStrings.BATTLE_REQUEST, req, 
                            new OnResponse(delegate(Response response)
        {
            if (response.wwwError == null)
            {
                if (chapterID > this.farestChapterID)
                {
                    this.farestChapterID = chapterID;
					MainPageController mainController = ControllerManager.GetInstance().GetStateUIController((int)TabName.LOGIN) as MainPageController;
                    mainController.changeRedPointForButton(UIButtonKey.BTN_MainPage_Elite, this.farestOpenedChapterID > this.farestChapterID);
                }

                JsonData data = response.DetailData;
                if (data != null)
                {
                    SoundManager.Instance.playMusic("Audio/new Music/Battle 05-06", 0.6f);
                    GameObject anchor = anchorTransform.gameObject;
                    anchor.SetActive(false);
					// Open message boxes, and the tutorial guider in guide mode, are closed before
					// the battle scene appears.
					MessageBox.CloseAllMessageBox();
                    if (guideMode)
                    {
                        GuiderLesson.GetInstance().ClearGuider();
                    }
                    SNormalBattleController.GetInstance().StartBattle(data, new SBattleReturn(OnExitBattle), "section", "1", true);
                }
                else
                {
                    Debug.Log("error!");
                }
            }

            GetPageLoading().EndUILoding();
        }), false);
    }

    /// <summary>
    /// A tipCode of 1 or 2 sends the player to the demon page or the store page instead, and the
    /// stored battleCallback is not called. Any other code passes the result to battleCallback. obj
    /// must be an SBattleData.
    /// </summary>
    private void OnExitBattle(System.Object obj)
    {
        GameObject anchor = anchorTransform.gameObject;
        anchor.SetActive(true);
        SBattleData returnData = obj as SBattleData;
        SoundManager.Instance.playMusic("Audio/new Music/Main 05-06", 0.6f);

        if (returnData.tipCode == 1)
        {
            ControllerManager.GetInstance().AddUICommand((int)UIPageKeys.PC_Instance_Demon);
            ControllerManager.GetInstance().ChangeToPageController((int)UIPageKeys.PC_Instance_Demon);
        }
        else if (returnData.tipCode == 2)
        {
            ControllerManager.GetInstance().AddUICommand((int) UIPageKeys.PC_StorePage_0);
            ControllerManager.GetInstance().ChangeToPageController((int) UIPageKeys.PC_StorePage_0);
        }
        else
        {
            if (battleCallback != null)
            {
                battleCallback(obj);
            }

        }
    }
    /// <summary>
    /// Requests times searches of the section. On success, the rewards are added to the player's
    /// data before callback receives the parsed result, and the loading screen ends either way.
    /// </summary>
    public void StartSearchSection(int sectionID, int times, ReturnGet callback)
    {
        WWWForm req = new WWWForm();
        req.AddField("sectionid", sectionID);
        req.AddField("searchcount", times);

        GetPageLoading().StartUILoading();
        HttpClient.GetInstance().Request(ConfigStrings.SECTION_SEARCH, req,
                            new OnResponse(delegate(Response response)
        {
            if (response.wwwError == null)
            {
                JsonData data = response.DetailData;
                if (data != null)
                {
                    SectionSearchData searchData = new SectionSearchData();
                    searchData.InitFromJson(data);
                    AddSearchRewardToData(searchData);
                    callback(searchData);
                }
            }

            GetPageLoading().EndUILoding();
        }), false);
    }

    /// <summary>
    /// The loading screen ends when the response arrives, whether or not the request succeeded,
    /// before the callback reloads the section.
    /// </summary>
    public void StartGetChapterReward(int chapterID, int stars, ReturnGet callback)
    {
        WWWForm req = new WWWForm();
        req.AddField("chapterid", chapterID);
        req.AddField("star", stars);

        GetPageLoading().StartUILoading();
        HttpClient.GetInstance().Request(ConfigStrings.GET_CHAPTER_REWARD, req,
                            new OnResponse(delegate(Response response)
        {
            GetPageLoading().EndUILoding();
            if (response.wwwError == null)
            {
                JsonData data = response.DetailData;
                if (data != null)
                {
                    JsonData rewardJson = data;
                    SSectionRewardData sReward = new SSectionRewardData();
                    sReward.InitFromJson(rewardJson);
                    // Unlike StartSearchSection, this method hands the parsed reward to callback
                    // without adding it to the player's data.
                    callback(sReward);
                }
            }
        }), false);
    }

    /// <summary>
    /// typeList and rewardList are parallel, so entry i of each describes the same reward; types
    /// other than the four listed are skipped.
    /// </summary>
    private void AddSearchRewardToData(SectionSearchData searchData)
    {
        SSectionRewardData reward = searchData.rewardData;
        int count = reward.typeList.Count;
        for (int i = 0; i < count; i++)
        {
            SItemType type = reward.typeList[i];
            System.Object obj = reward.rewardList[i];
            switch (type)
            {
                case SItemType.CARD:
                SUserCardData card = obj as SUserCardData;
                PlayerController.GetInstance().GetSplayer().AddUserCard(card);
                break;
                case SItemType.CHIP:
                SUserChipData chip = obj as SUserChipData;
                PlayerController.GetInstance().GetSplayer().ModifyUserChip(chip);
                break;
                case SItemType.EQUIPMENT:
                SUserCardEquipData equip = obj as SUserCardEquipData;
                PlayerController.GetInstance().GetSplayer().ModifyUserEquip(equip);
                break;
                case SItemType.SKILL_BOOK:
                SUserGameItemData skill = obj as SUserGameItemData;
                PlayerController.GetInstance().GetSplayer().ModifyGameItem(skill);
                break;
            }
        }
    }
}
