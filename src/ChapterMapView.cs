/*
 * Lights up one map's chapter nodes and the path lines between them from the user's chapter list,
 * and wires each reachable node as a button. LoadMap walks the chapters in list order. It finds
 * each node by the name chapter_<id>, lets ActivateButton fill its labels and click handler, and
 * shows the node with the lines leading to it from the previous node. A static record of the last
 * chapter seen lets a chapter exactly one past it be revealed step by step. That reveal runs
 * through OpenNewChapter and ShowNextGrid, which share currentNode, endNode and endNodeT.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChapterMapView : MonoBehaviour
{
    /// <summary>
    /// Line indices per chapter position: lines line_&lt;j&gt; with lineBegins[i-1] &lt;= j &lt;
    /// lineBegins[i] join the node at position i-1 to the node at position i. With {0, 4, 9},
    /// position 1 gets line_0 to line_3 and position 2 gets line_4 to line_8.
    /// </summary>
    public int[] lineBegins;
    /// <summary>
    /// Static, so it outlives this component and holds the last chapter ID shown by the previous
    /// LoadMap in this run. The value 0 means no map has been loaded yet, which turns the animated
    /// reveal off.
    /// </summary>
    private static int lastChapterSinceGameStart = 0;
    public int LastChapterID;

    private Transform chapterParent;
    private Transform lineParent;
    
    /// <summary>
    /// Next line index ShowNextGrid will show. The reveal stops at endNode, and endNodeT is the
    /// node shown after the last line.
    /// </summary>
    private int currentNode;
    private int endNode;
    private Transform endNodeT;


    /// <summary>
    /// Caches the node and line containers; LoadMap calls this first because every later lookup
    /// goes through chapterParent and lineParent.
    /// </summary>
    private void Init()
    {
        chapterParent = UTTools.DeepChildSearch(transform, "buildings");
        lineParent = UTTools.DeepChildSearch(transform, "Lines");

        if (SectionController.bEliteMode)
        {
            UTTools.DeepChildSearch(transform, "EliteBG").gameObject.SetActive(true);
        }
    }
    
    public void LoadMap(SUserSectionMapData map, CallBackWithObj onClick)
    {
        Init();
        List<SUserSectionChapterData> chapterList = map.chapters;
        int numChapters = chapterList.Count;

        for (int i = 0; i < numChapters; i++)
        {
            SUserSectionChapterData chapter = chapterList[i];
            int chapterID = chapter.chapterId;
            string name = "chapter_" + chapterID;
            // A chapter with no matching node in this map prefab is skipped entirely, including
            // the last-chapter bookkeeping below.
            Transform chapterT = chapterParent.FindChild(name);

            if (null != chapterT)
            {
                // In elite mode only chapters with eliteOpen == 1 get a button and a path.
                if (!SectionController.bEliteMode || chapter.eliteOpen == 1)
                {
                    ActivateButton(chapterT.gameObject, chapter, onClick);
                }
                
                if (i > 0)
                {
                    if (!SectionController.bEliteMode || chapter.eliteOpen == 1)
                    {
                        // A chapter one past the one recorded at the previous load is new since
                        // then, so it is revealed line by line. For example, with 3 recorded and
                        // chapters 1 to 4 loaded, chapter 4 is animated, and its node stays hidden
                        // until the reveal ends.
                        if (lastChapterSinceGameStart != 0 && chapterID == lastChapterSinceGameStart + 1)
                        {
                            OpenNewChapter(i, chapterT);
                        }
                        else
                        {
                            chapterT.gameObject.SetActive(true);
                            int lastBegin = lineBegins[i - 1];
                            int currentBegin = lineBegins[i];
                            for (int j = lastBegin; j < currentBegin; j++)
                            {
                                Transform lineT = lineParent.FindChild("line_" + j);
                                if (lineT != null)
                                {
                                    lineT.gameObject.SetActive(true);
                                }
                            } 
                        }
                    }
                    
                }
                else
                {
                    // The first chapter has no incoming path, so only its node is shown, even in
                    // elite mode when eliteOpen is not 1.
                    chapterT.gameObject.SetActive(true);
                }
                if (i == numChapters - 1)
                {
                    // Recording the last chapter here is what lets the next LoadMap spot one newly
                    // added chapter.
                    lastChapterSinceGameStart = chapterID;
                    UISpriteAnimation uisa = chapterT.GetComponent<UISpriteAnimation>();
                    if (uisa != null)
                    {
                        uisa.enabled = true;
                    }
                    // This also shows the lines leaving the last node, read from lineBegins[i +
                    // 1], so lineBegins then needs one more entry than there are chapters.
                    if (chapter.eliteOpen == 1 && chapter.chapterId == LastChapterID)
                    {
                        int thisBegin = lineBegins[i];
                        int nextBegin = lineBegins[i + 1];
                        
                        for (int j = thisBegin; j < nextBegin; j++)
                        {
                            Transform lineT = lineParent.FindChild("line_" + j);
                            if (lineT != null)
                            {
                                lineT.gameObject.SetActive(true);
                            }
                        }
                    }


                    SectionController sCtrl = ControllerManager.GetInstance().GetCurrentUIController() as SectionController;
                    if (sCtrl.farestOpenedSectionID > sCtrl.farestSectionID)
                    {
                        chapterT.FindChild("RedPoint").gameObject.SetActive(true);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Starts the timed reveal for the chapter at list position paragraph, over the same line range
    /// the immediate branch would show; paragraph is at least 1 here.
    /// </summary>
    private void OpenNewChapter(int paragraph, Transform lastNode)
    {
        currentNode = lineBegins[paragraph - 1];
        endNode = lineBegins[paragraph];
        endNodeT = lastNode;
        Invoke("ShowNextGrid", 0.2f);
    }

    /// <summary>
    /// Runs every 0.2 seconds through Invoke: each call shows one line and schedules itself again.
    /// The call after the last line shows the node, its animation and its red point. With 5 lines,
    /// the node appears on the sixth call, 1.2 seconds after OpenNewChapter.
    /// </summary>
    private void ShowNextGrid()
    {
        if (currentNode < endNode)
        {
            Transform lineT = lineParent.FindChild("line_" + currentNode);
            if (lineT != null)
            {
                lineT.gameObject.SetActive(true);
            }
            currentNode++;
            Invoke("ShowNextGrid", 0.2f);
        }
        else if (endNodeT != null)
        {
            endNodeT.gameObject.SetActive(true);
            UISpriteAnimation uisa = endNodeT.GetComponent<UISpriteAnimation>();
            if (uisa != null)
            {
                uisa.enabled = true;
            }
            endNodeT.FindChild("RedPoint").gameObject.SetActive(true);
            
        }
    }

    /// <summary>
    /// Fills a node's name and star labels from the default chapter data and replaces its click
    /// list with one delegate that passes the node to onButtonClick.
    /// </summary>
    private void ActivateButton(GameObject go, SUserSectionChapterData chapter, CallBackWithObj onButtonClick)
    {
        SSectionChapterDefaultData chapter_default = SectionDataFastIndex.GetDefaultChapter(chapter.chapterId);
        UILabel chapterNameLabel = go.transform.FindChild("labelChapterName").GetComponent<UILabel>();
        chapterNameLabel.text = chapter_default.chapterName;

        UILabel chapterStarLabel = go.transform.FindChild("labelStar").GetComponent<UILabel>();
        if (SectionController.bEliteMode)
        {
            chapterStarLabel.text = chapter.eliteCount + "/" + chapter_default.eliteCount;
        }
        else
        {
            // Normal mode sums the stars of every section and shifts the label beside the star
            // icon it enables. For example, sections with 3, 2 and 0 stars against a default of 9
            // give 5/9.
            int total_star = 0;
            foreach (SUserSectionData section in chapter.sections)
            {
                total_star += section.star;
            }
            string starCount = total_star + "/" + chapter_default.stars;
            chapterStarLabel.text = starCount;
            go.transform.FindChild("star").gameObject.SetActive(true);
            Vector3 localPos = chapterStarLabel.transform.localPosition;
            localPos.x = 12f;
            chapterStarLabel.transform.localPosition = localPos;
        }

        

        UIButton button = go.GetComponent<UIButton>();
        List<EventDelegate> delegates = new List<EventDelegate>();
        delegates.Add(
            new EventDelegate(
                () =>
                {
                    // this button is clicked
                    onButtonClick(go);
                    
                }));
        // Assigning a new list drops any delegates the button held, so reloading does not stack
        // handlers.
        button.onClick = delegates;

        // guide here
        SectionController ctrl = ControllerManager.GetInstance().GetCurrentUIController() as SectionController;
        // During the guide, chapter 1's node becomes the guide target. When the LateGuide
        // coroutine calls back, it ends the current step and starts the next.
        if (null != ctrl && chapter.chapterId == 1 && ctrl.guideMode)
        {
            ctrl.guideButtonTransform = go.transform;
            StartCoroutine(ctrl.LateGuide(
                () =>
                {
                    ctrl.EndThisGuide();
                    ctrl.DoGuide();
                }));
        }
    }

    /// <summary>
    /// Reads the current user's saved progress from PlayerPrefs under
    /// chapter_progress_&lt;userID&gt;, giving 0 when nothing is stored.
    /// </summary>
    private int GetLastChapter()
    {
        int userID = PlayerController.GetInstance().GetSplayer().GetUserID();
        string key = "chapter_progress_" + userID;
        int lastChapter = PlayerPrefs.GetInt(key, 0);

        return lastChapter;
    }
}
