/*
 * Shows the user's section maps side by side, 720 units apart, and lets the player page between
 * them and open chapters. Init spawns one map prefab per map through ShowMap. ShowMap gives each
 * map's ChapterMapView the chapter click handler and wires its back and arrow buttons, while
 * MoveLeft and MoveRight slide every map together. Clicks lead either to the controller's chapter
 * detail or to an elite section box. The static currentMap and savedMap keep the page on the map
 * last viewed, across new instances and after Refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChapterPageView : MonoBehaviour
{
    public ChapterPageController controller;

    private List<int> mapIDList;
    /// <summary>
    /// Map data and spawned map objects keyed by mapId; mapGODic holds only maps whose prefab was
    /// found.
    /// </summary>
    private Dictionary<int, SUserSectionMapData> mapsDic;
    private Dictionary<int, GameObject> mapGODic;

    /// <summary>
    /// Node of the last normal chapter click. DoScaleAnimation zooms toward it, so a chapter is
    /// clicked before that animation runs.
    /// </summary>
    private GameObject clickedChapterGO;

    public GameObject leftArrow;
    public GameObject rightArrow;

    /// <summary>
    /// Static so a re-created page opens on the map viewed last. savedMap stays -1 until the first
    /// Init, which then opens on the last map.
    /// </summary>
    private static int currentMap = 0;
    private static int savedMap = -1; // by default it is -1

    public void Init(ChapterPageController ctrl, List<SUserSectionMapData> mapList)
    {
        controller = ctrl;

        mapIDList = new List<int>();
        mapsDic = new Dictionary<int, SUserSectionMapData>();
        mapGODic = new Dictionary<int, GameObject>();

        int chapterID = 0;
        int numMaps = mapList.Count;
        // targetMap is compared with map IDs below; the default numMaps - 1 names the last map
        // when IDs run 0, 1, 2 and so on.
        int targetMap = numMaps - 1;
        if (savedMap > -1)
        {
            targetMap = savedMap;
        }
        

        foreach (SUserSectionMapData map in mapList)
        {
            int id = map.mapId;
            mapIDList.Add(id);
            mapsDic.Add(id, map);
            
            // Each map is placed relative to targetMap, which lands at x = 0. With IDs 0, 1, 2 and
            // targetMap 2, the maps sit at x = -1440, -720 and 0.
            ShowMap(id, ((float)(id - targetMap )) * new Vector3(720, 0, 0));
            
            // After the loop both values are targetMap, the map placed at x = 0.
            currentMap = targetMap;
            savedMap = targetMap;
        }
    }

    public void ShowMap(int mapID, Vector3 position)
    {
        // mapID is already in mapsDic, which Init fills just before calling here.
        SUserSectionMapData map = mapsDic[mapID];

        string obj_name = "Map_" + mapID;
        GameObject map_res = Resources.Load("Instance/Section/0820/" + obj_name) as GameObject;

        if (null != map_res)
        {
            GameObject instance = Instantiate(map_res) as GameObject;
            mapGODic.Add(mapID, instance);

            Transform instance_t = instance.transform;
            instance_t.parent = transform;
            instance_t.localScale = Vector3.one;
            instance_t.localPosition = position;

            List<SUserSectionChapterData> chapterList = map.chapters;
            // Each map prefab carries its own ChapterMapView, which builds the nodes and reports
            // clicks to ChapterButtonClicked.
            ChapterMapView chapterView = instance.GetComponent<ChapterMapView>();
            chapterView.LoadMap(map, ChapterButtonClicked);

            


            Transform backButtonT = UTTools.DeepChildSearch(instance_t, "Button200");
            if (null != backButtonT)
            {
                UIButton backButton = backButtonT.GetComponent<UIButton>();
                
                List<EventDelegate> delegates = new List<EventDelegate>();
                delegates.Add(
                    new EventDelegate(
                        () =>
                        {
                            controller.OnBtnClick(backButtonT.gameObject);
                        }));
                backButton.onClick = delegates;
            }


            // LeftButton slides the maps right to show the next lower map ID; RightButton does the
            // opposite.
            Transform leftButtonT = UTTools.DeepChildSearch(instance_t, "LeftButton");
            if (null != leftButtonT)
            {
                UIButton leftButton = leftButtonT.GetComponent<UIButton>();

                List<EventDelegate> delegates = new List<EventDelegate>();
                delegates.Add(
                    new EventDelegate(
                        () =>
                        {
                            MoveRight();
                        }));
                leftButton.onClick = delegates;
                // A left arrow here means a previous map exists, so that map's right arrow is
                // turned on. mapGODic must already hold mapID - 1, which is true when maps arrive
                // in ascending ID order.
                if (mapID > 0)
                {
                    var button = UTTools.DeepChildSearch(mapGODic[mapID-1].transform, "RightButton");
                    if ( null  != button)
                    {
                        button.gameObject.SetActive(true);
                    }
                }
            }

            Transform rightButtonT = UTTools.DeepChildSearch(instance_t, "RightButton");
            if (null != rightButtonT)
            {
                UIButton rightButton = rightButtonT.GetComponent<UIButton>();

                List<EventDelegate> delegates = new List<EventDelegate>();
                delegates.Add(
                    new EventDelegate(
                        () =>
                        {
                            MoveLeft();
                        }));
                rightButton.onClick = delegates;
            }
        }
        else
        {
            Debug.LogWarning ("can not find Map Res:" + obj_name);
        }
    }

    

    /// <summary>
    /// In normal mode the node name chapter_&lt;id&gt; is split on underscores, so chapter_12 gives
    /// 12, and the controller opens that chapter's detail page. A guide step in progress is
    /// advanced afterwards.
    /// </summary>
    private void ChapterButtonClicked(System.Object obj)
    {
        GameObject go = obj as GameObject;
        if (SectionController.bEliteMode)
        {
            EliteChapterButtonClicked(go);
            return;
        }
        clickedChapterGO = go.transform.gameObject;
        string[] name = go.name.Split(new string[] {"_"}, System.StringSplitOptions.RemoveEmptyEntries);
        int chapterID = int.Parse(name[1]);

        List<SUserSectionData> chapter_section_data = SectionDataFastIndex.GetUserChapter(chapterID).sections;


        controller.EnterChapterDetail(chapterID);

        SectionController sCtrl = ControllerManager.GetInstance().GetCurrentUIController() as SectionController;
        if (sCtrl != null)
        {
            if (sCtrl.guideMode)
            {
                sCtrl.EndThisGuide();
                sCtrl.DoGuide();
            }
        }
    }

    /// <summary>
    /// Opens an elite section box for the clicked chapter; its callback starts the elite battle
    /// through the controller.
    /// </summary>
    private void EliteChapterButtonClicked(GameObject clickedObject)
    {
        string[] name = clickedObject.name.Split(new string[] { "_" }, System.StringSplitOptions.RemoveEmptyEntries);
        int chapterID = int.Parse(name[1]);

        GameObject prefabElite = Instantiate(Resources.Load("Instance/Section/EliteSectionBox")) as GameObject;
        EliteSectionView eliteview = prefabElite.GetComponent<EliteSectionView>();
        SUserSectionChapterData chapter = SectionDataFastIndex.GetUserChapter(chapterID);
        eliteview.Init(chapter, () =>
        {
            StartEliteBattle(chapter);
        });
    }

    /// <summary>
    /// Zooms into the clicked chapter as the page exits. Other maps are hidden and the anchors are
    /// disabled so they stop repositioning the map. The map moves to the node's local position
    /// while its background moves the opposite way to stay put. It then scales to 2.5 while its
    /// panel fades out over 0.3 seconds, and callback runs when the scale tween finishes.
    /// </summary>
    public void DoScaleAnimation(CallBack callback)
    {
        foreach (int key in mapGODic.Keys)
        {
            if (key != currentMap)
            {
                mapGODic[key].SetActive(false);
            }
        }

        GameObject instanceGO = mapGODic[currentMap];
        Transform instanceT = instanceGO.transform;
        UIAnchor anchor = instanceGO.GetComponentInChildren<UIAnchor>();
        anchor.enabled = false;
        FollowAnchor followAnchor = instanceGO.GetComponentInChildren<FollowAnchor>();
        followAnchor.enabled = false;
        Transform backgroundT = UTTools.DeepChildSearch(instanceT, "Background");

        instanceT.localPosition = clickedChapterGO.transform.localPosition;
        backgroundT.localPosition = -instanceT.localPosition;
        TweenScale tween = TweenScale.Begin(instanceGO, 0.3f, Vector3.one * 2.5f);
        List<EventDelegate> delegates = new List<EventDelegate>();
        delegates.Add(
            new EventDelegate(
                () =>
                {
                    callback();
                }));
        tween.onFinished = delegates;
        // Cleared so the zoom is not requested again for this page.
        controller.showExitAnimation = false;

        UIPanel panel = instanceGO.GetComponentInChildren<UIPanel>();
        TweenAlpha tweenAlpha = TweenAlpha.Begin(panel.gameObject, 0.3f, 0);
    }

    private void StartEliteBattle(SUserSectionChapterData chapter)
    {
        controller.StartElitebattle(chapter);
    }

    /// <summary>
    /// Moves to the next higher map ID if one was spawned, tweening every map 720 units left over
    /// 0.2 seconds; at the last map nothing moves.
    /// </summary>
    private void MoveLeft()
    {
        if (mapGODic.ContainsKey(currentMap + 1))
        {
            currentMap += 1;
            savedMap = currentMap;
            foreach (GameObject mapGo in mapGODic.Values)
            {
                TweenPosition.Begin(mapGo, 0.2f, mapGo.transform.localPosition + new Vector3(-720, 0, 0));
            }
        }
    }

    private void MoveRight()
    {
        if (mapGODic.ContainsKey(currentMap - 1))
        {
            currentMap -= 1;
            savedMap = currentMap;
            foreach (GameObject mapGo in mapGODic.Values)
            {
                TweenPosition.Begin(mapGo, 0.2f, mapGo.transform.localPosition + new Vector3(720, 0, 0));
            }
        }
    }

    /// <summary>
    /// Rebuilds all maps from new data. The controller is kept first because Init sets it again,
    /// and savedMap keeps the same map in view.
    /// </summary>
    public void Refresh(List<SUserSectionMapData> mapList)
    {
        ChapterPageController temp = controller;
        Clean();
        Init(temp, mapList);
    }


    /// <summary>
    /// Detaching before Destroy removes each map from this view's hierarchy at once, since Destroy
    /// only takes effect at the end of the frame.
    /// </summary>
    private void Clean()
    {
        foreach (GameObject map in mapGODic.Values)
        {
            map.SetActive(false);
            map.transform.parent = null;
            Destroy(map);
        }
    }

    /// <summary>
    /// Turns the core top menu back on and destroys the whole page, maps included.
    /// </summary>
    public void Exit()
    {
        ControllerManager.GetInstance().GetCoreMenuController().SetCoreTopActive(true);
        Destroy(gameObject);
    }
}
