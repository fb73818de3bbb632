/*
 * Builds the scrollable list of a chapter's sections from a ScrollView_template prefab. Each
 * section gets a button holding a detail entry with its name, stars, New and Clear flags, and a
 * button that opens SectionBoxView. Battle and sweep requests from that window go back to
 * SectionPageController, which later calls Clean and CreateView to rebuild the list. firstEnter
 * and lastSectionID live on the component, so they persist across rebuilds: only the first build
 * jumps to the bottom, and later builds scroll to the last opened section.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
public class SectionPageView : MonoBehaviour
{
    bool firstEnter = true;
    public SectionPageView()
    {
    }
    ScrollView_template scroll;
    /// <summary>
    /// Keys come back sorted, and sections are taken by a running index, so the n-th smallest
    /// button id gets sectionList[n].
    /// </summary>
    SortedDictionary<int, Transform> buttonDic;
    SectionPageController controller;
    GameObject currentExpandGO;

    ChapterRewardView chapterReward;
    int lastSectionID;
    bool moving = false;
    public void CreateView(SectionPageController ctrl, SUserSectionChapterData chapter)
    {
        controller = ctrl;
        List<SUserSectionData> sectionList = chapter.sections;
        SSectionChapterDefaultData _defaultChapter = SectionDataFastIndex.GetDefaultChapter(chapter.chapterId);
        string title = _defaultChapter.chapterName;
        GameObject tempObj = Instantiate(Resources.Load("Templates/ScrollViewtp")) as GameObject;
        tempObj.transform.parent = transform;
        tempObj.transform.localScale = Vector3.one;
        tempObj.transform.localPosition = Vector3.zero;
        scroll = tempObj.GetComponent<ScrollView_template>();
        int secCount = sectionList.Count;
        buttonDic = scroll.AddButton(secCount);
        int index = 0;
        foreach (int buttonID in buttonDic.Keys)
        {
            SUserSectionData section = sectionList[index];
            Transform guidePoint = UpdateSectionToButton(buttonID, section);
            // The third section's button becomes the guide target, and LateGuide ends the current
            // guide step and starts the next one.
            if (index == 2)
            {
                SectionController sctrl = ControllerManager.GetInstance().GetCurrentUIController() as SectionController;
                if (sctrl != null)
                {
                    sctrl.guideButtonTransform = guidePoint;

                    StartCoroutine(sctrl.LateGuide(
                        () =>
                        {
                            sctrl.EndThisGuide();
                            sctrl.DoGuide();
                        }
                    ));
                }
            }
            index++;
        }
        // The chapter reward block is added only for chapter ids above 1, as custom content named
        // "8888_ChapterReward".
        if (chapter.chapterId > 1)
        {
            GameObject chaperReward = Instantiate(Resources.Load("Instance/Section/ChapterReward")) as GameObject;
            chaperReward.name = "8888_" + "ChapterReward";
            chapterReward = chaperReward.GetComponent<ChapterRewardView>();
            chapterReward.Init(ctrl, chapter);
            scroll.AddCustomContent(chaperReward);
        }
        scroll.TitleLabel.text = title;
        // The return button is renamed to "Button" plus the return key value so
        // SectionPageController.OnBtnClick can parse its id.
        scroll.ButtonReturn.gameObject.name = "Button" + (int)GameItemKeys.UIButtonKey.BTN_Instance_Return;
        UIButton returnBtn = scroll.ButtonReturn.GetComponent<UIButton>();
        List<EventDelegate> returncallbacklist = new List<EventDelegate>();
        returncallbacklist.Add(new EventDelegate(() => { controller.OnBtnClick(returnBtn.gameObject); }));
        returnBtn.onClick = returncallbacklist;
        // Only the first build on this component jumps straight to the bottom of the list.
        if (firstEnter)
        {
            scroll.moveToBottomNow = true;
            firstEnter = false;
        }
    }

    /// <summary>
    /// Fills one section's entry and returns its right button, which CreateView may use as the
    /// guide target.
    /// </summary>
    Transform UpdateSectionToButton(int buttonID, SUserSectionData section)
    {
        SSectionDefaultData defaultData = SectionDataFastIndex.GetDefaultSection(section.sectionId);

        GameObject contentGO = Instantiate(Resources.Load("Instance/Section/SectionDetailTemplate")) as GameObject;
        scroll.AddContentToButton(buttonID, contentGO);
        scroll.SetButtonStyle(buttonID, defaultData.listBG);

        //这个tf是单个section的基础data

        //处理news和clear不应该再这里处理
        Transform tf = contentGO.transform;
        int sectionstar = section.star;
        if (sectionstar < defaultData.maxStar)
        {
            // The name carries star + 1, capped at maxStar, then the current star. For example,
            // section 1203 with 1 of 3 stars becomes "SectionDetail_001203_2_1", and with 3 of 3
            // it becomes "SectionDetail_001203_3_3".
            sectionstar += 1;
        }

        contentGO.name = "SectionDetail_" + section.sectionId.ToString().PadLeft(6,'0') + "_" + sectionstar + "_" + section.star;

        UILabel sectionNameLabel = tf.FindChild("SectionName").GetComponent<UILabel>();
        sectionNameLabel.text = defaultData.sectionName;
        Transform starBox = tf.FindChild("Stars");
        int starCount = section.star;
        // Filled stars show for slots up to the earned count, and background stars for slots up to
        // 3 only. With maxStar 5 and 2 stars, filled 1–2 and backgrounds 1–3 are shown.
        int normalMaxStar = 3;
        for (int i = 1; i <= defaultData.maxStar; i++)
        {
            if (starCount >= i)
            {
                starBox.FindChild("Star_" + i).gameObject.SetActive(true);
            }
            if (normalMaxStar >= i)
            {
                starBox.FindChild("Star_B_" + i).gameObject.SetActive(true);
            }
        }
        // "New" shows at 0 stars and "Clear" only at exactly 3.
        if (starCount == 0)
        {
            tf.FindChild("New").gameObject.SetActive(true);
        }
        if (starCount == 3)
        {
            tf.FindChild("Clear").gameObject.SetActive(true);
        }

        int storySectionStatus = section.story;
        int preStoryID = 0;
        int postStoryID = 0;
        // Story ids are passed only while the section's story flag is 1. The "star" parameter is
        // always "1".
        if (storySectionStatus == 1)
        {
            preStoryID = defaultData.prestoryid;
            postStoryID = defaultData.poststoryid;
        }
        UIButton rightbutton = tf.FindChild("Right Button").GetComponent<UIButton>();
        List<EventDelegate> paracallbacklist = new List<EventDelegate>();
        //默认开始普通模式
        Dictionary<string, string> paramDic = new Dictionary<string, string>();
        paramDic.Add("sectionid", section.sectionId.ToString());
        paramDic.Add("star", "1");
        if (storySectionStatus == 1)
        {
            paramDic.Add("prestoryid", preStoryID.ToString());
            paramDic.Add("poststoryid", postStoryID.ToString());
        }
        // The click handler captures this build's section, defaultData and paramDic, so it uses
        // the state as of this build until the list is rebuilt.
        paracallbacklist.Add(new EventDelegate(() => //点击sectionwindow显示详细
        {
            GameObject boxObj = ResourceSystem.AddLoadLocalToParent(
            "Instance/Section/SectionWindow",
            typeof(GameObject),
            transform
                );
            SectionBoxView boxView = boxObj.GetComponent<SectionBoxView>();
            SectionController sctrl = ControllerManager.GetInstance().GetCurrentUIController() as SectionController;
            // cb destroys the section window once the battle starts. It is only built when the
            // current controller is a SectionController; otherwise null is passed.
            CallBack cb = null;
            if (sctrl != null)
            {
                cb = () =>
                {
                    Destroy(boxView.gameObject);
                };
            }
            boxView.RefreshWithData(
                section,
                defaultData,
                 () =>
                 {
                     StartBattle(section, paramDic,cb);
                 },
                 StartSearch
        );
            // The section is remembered so that the next CreateView scrolls to its button.
            lastSectionID = section.sectionId;
        }
            ));
        rightbutton.onClick = paracallbacklist;
        if (lastSectionID == section.sectionId)
        {
            scroll.MoveToID(buttonID);
        }
        return rightbutton.transform;
    }

    void StartBattle(SUserSectionData section, Dictionary<string, string> parameters, CallBack onStartBattle)
    {
        controller.StartSectionBattle(
            section,
            parameters,
            onStartBattle
        );
    }
    void StartSearch(object obj)
    {
        // Same "id_times" parsing as in FastOpenSectionWindow; for example, "1203_1" gives section
        // 1203 and one sweep.
        string sectionIDandTimes = (obj as string);
        Debug.Log(sectionIDandTimes);
        string[] sectionIDstr = sectionIDandTimes.Split(new string[] { "_" }, System.StringSplitOptions.RemoveEmptyEntries);
        int sectionid = int.Parse(sectionIDstr[0]);
        int times = int.Parse(sectionIDstr[1]);

        controller.SearchSection(
            sectionid,
            times
        );
    }
    void OnExpandFinish()
    {
        moving = false;
    }

    public void Clean()
    {
        // Children are collected first because unparenting them inside the index loop would shift
        // GetChild positions. Destroy is deferred to the end of the frame, so each child is also
        // deactivated and unparented, leaving the view empty at once for a rebuild.
        int mychildnum = transform.childCount;
        moving = false;
        List<GameObject> removeList = new List<GameObject>();
        for (int i = 0; i < mychildnum; i++)
        {
            Transform pe = transform.GetChild(i);
            removeList.Add(pe.gameObject);
        }

        foreach (GameObject go in removeList)
        {
            go.SetActive(false);
            go.transform.parent = null;
            Destroy(go);
        }
    }
    public void Exit()
    {
        Destroy(gameObject);
    }
}
