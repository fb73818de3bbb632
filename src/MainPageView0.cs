/*
 * Drives the main page. Init wires nine buttons to the current page controller, starts a cloud
 * animation, and caches a red-point template. One frame later it lifts particle and mesh render
 * queues above their parent widgets. Other code then calls the public methods to badge, lock,
 * freeze or tutor the page. Update scrolls the back cloud texture every frame, while the
 * CloudLayer component added in initAnimations spawns, moves and fades pooled CloudData sprites on
 * its own. Init must run before Update, because backCloud is assigned only there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class MainPageView0 : SUIView
{
    /// <summary>
    /// Buttons are named Button801 to Button809; Init and initModuleLockByUserData both loop index
    /// 1 to this value.
    /// </summary>
    private const int MAXBUTTONCOUNT = 9;
    /// <summary>
    /// Template cloned by changeRedPointForButton; Init overwrites it with the child named
    /// redPoint.
    /// </summary>
    public GameObject _redPoint;

    /// <summary>
    /// Cached lazily by stopDrag and revertDrag from the first DragLayerMove found among the
    /// children.
    /// </summary>
    DragLayerMove dragLayer;

    CloudLayer cloudLayer;
    UITexture backCloud;

    public override void Init()
    {
        Transform trans = this.transform;

        for (int index = 1; index <= MAXBUTTONCOUNT; ++index)
        {
            // pressEventBtn is declared inside the loop, so each click closure captures its own
            // button rather than the last one.
            PressEventButton pressEventBtn = UTTools.DeepChildSearch(trans, "Button80" + index).GetComponent<PressEventButton>();

            EventDelegate.Add(pressEventBtn.onClick, () => {

                 

                    // Every click goes to page controller 1 of state UI controller 1 with the
                    // button's name, e.g. Button803, so the page can tell the buttons apart; any
                    // tutorial guider is then cleared.
                    SUIController controller = ControllerManager.GetInstance().GetStateUIController(1);
                    SPageController curPageController = controller.GetPageController(1);

                    curPageController.OnBtnClick(pressEventBtn.name);

                    GuiderLesson.GetInstance().ClearGuider();
            });
        }

        initAnimations();
        StartCoroutine(initEffectLayer());
        
        _redPoint = transform.Find("redPoint").gameObject;

       
    }

    /// <summary>
    /// Targets the child named Button plus the key's integer value, so a key of 803 finds
    /// Button803; does nothing if no such button exists. Showing adds a clone only when no child
    /// named redPoint is found, and hiding destroys that child.
    /// </summary>
    public void changeRedPointForButton(GameItemKeys.UIButtonKey key, bool showOrHide = true)
    {
        int index = (int)key;
        var btnTran = UTTools.DeepChildSearch(transform, "Button" + index); 

        if (btnTran != null)
        {
            UISprite btnSprite = UTTools.DeepChildSearch(btnTran, "Sprite").GetComponent<UISprite>();

            if (showOrHide)
            {
                if (btnTran.Find("redPoint") == null)
                {
                    GameObject go = NGUITools.AddChild(btnTran.gameObject, _redPoint);
                    go.SetActive(true);
                     
                    // Puts the badge 10 units in from the sprite's top-right corner; width and
                    // height are ints, so a 120x81 sprite gives an offset of (50, 30).
                    go.transform.localPosition = btnSprite.transform.localPosition + new Vector3(btnSprite.width / 2 - 10, btnSprite.height / 2 - 10); 
                }
            }
            else if (btnTran.Find("redPoint") != null)
            {
                var go = btnTran.Find("redPoint").gameObject;
                Destroy(go);
            }
        }
    }


	/// <summary>
	/// After waiting one frame, handles every descendant named plane whose parent widget already
	/// has a draw call. It sets all particle and mesh materials beneath that plane to the draw
	/// call's render queue plus one, so they draw over the widget. Planes without such a parent are
	/// skipped.
	/// </summary>
	private IEnumerator  initEffectLayer()
    {
        yield return null;

        var planes = this.findChildrendWithName(transform, "plane");

        foreach (var plane in planes)
        {
            if (plane.parent && plane.parent.GetComponent<UIWidget>() && plane.parent.GetComponent<UIWidget>().drawCall)
            {
                int rq = plane.parent.GetComponent<UIWidget>().drawCall.renderQueue;
                ParticleSystem[] pss = plane.GetComponentsInChildren<ParticleSystem>();

                foreach (var ps in pss)
                {
                    ps.renderer.material.renderQueue = rq + 1;
                }

                MeshRenderer[] mrs = plane.GetComponentsInChildren<MeshRenderer>();

                foreach (var mr in mrs)
                {
                    mr.material.renderQueue = rq + 1;
                }
            }
        }
    }

    /// <summary>
    /// Depth-first, pre-order search for all descendants (not parent itself) with this exact name;
    /// a match is listed before matches beneath it, and a leaf yields an empty list.
    /// </summary>
    List<Transform> findChildrendWithName(Transform parent, string name)
    {
        List<Transform> result = new List<Transform>();

        if (parent.childCount == 0)
        {
            return result;
        }
        else
        {
            for (int index = 0; index < parent.childCount; ++index)
            {
                Transform trans = parent.GetChild(index);

                if (trans.gameObject.name == name)
                {
                    result.Add(trans);
                }

                result.AddRange(this.findChildrendWithName(trans, name));
            }
        }

        return result;
    }

    /// <summary>
    /// The user argument only gates the work: it falls back to the player's user data, and the
    /// method returns if both are null. The level compared comes from PlayerController. An unlocked
    /// button shows its Sprite child; a locked one shows Sprite_lock if present.
    /// </summary>
    public void initModuleLockByUserData(SUserData user = null)
    { 
        if (user == null)
        {
            user = PlayerController.GetInstance().GetSplayer().GetUserData();
        }

        if (user == null)
        {
           return;
        }


        Transform trans = this.transform;
        
        for (int index = 1; index <= MAXBUTTONCOUNT; ++index)
        {
            PressEventButton pressEventBtn = UTTools.DeepChildSearch(trans, "Button80" + index).GetComponent<PressEventButton>();

            GameObject lockSprite = pressEventBtn.transform.Find("Sprite").gameObject;
            Transform lockTran = pressEventBtn.transform.Find("Sprite_lock");

            // Buttons with no case below keep -1, so any player level of -1 or more leaves them
            // unlocked.
            int level = -1;

            bool unLock = true;

            switch((GameItemKeys.UIButtonKey)(800 + index))
            {

                case GameItemKeys.UIButtonKey.BTN_MainPage_SpecialChapter:
                     
                    level = LevelConfigData.getModuleUnlockLevel(LevelUpViewLogic.enumModuleName.specialsection);

                    break;
                case GameItemKeys.UIButtonKey.BTN_MainPage_Task:

                    level = LevelConfigData.getModuleUnlockLevel(LevelUpViewLogic.enumModuleName.task);

                    break;
                case GameItemKeys.UIButtonKey.BTN_MainPage_PVP:

                    level = LevelConfigData.getModuleUnlockLevel(LevelUpViewLogic.enumModuleName.tournament);

                    break;
                case GameItemKeys.UIButtonKey.BTN_MainPage_DNF:

                    level = LevelConfigData.getModuleUnlockLevel(LevelUpViewLogic.enumModuleName.dungeon);

                    break;
                case GameItemKeys.UIButtonKey.BTN_MainPage_Demon:

                    level = LevelConfigData.getModuleUnlockLevel(LevelUpViewLogic.enumModuleName.demon);

                    break;
                case GameItemKeys.UIButtonKey.BTN_MainPage_Tower:

                    level = LevelConfigData.getModuleUnlockLevel(LevelUpViewLogic.enumModuleName.tower);
                    break; 
            }

            unLock = PlayerController.GetInstance().GetSplayer().GetUserLevel() >= level;

            lockSprite.SetActive(unLock);

            if (lockTran != null)
            {
                lockTran.gameObject.SetActive(!unLock);
            } 
        }
    }


    public void stopDrag()
    {
        if (dragLayer == null)
        {
            dragLayer = gameObject.GetComponentInChildren<DragLayerMove>();
        }

        if (dragLayer != null)
        {
            dragLayer.enabled = false;
        }
    }

    public void revertDrag()
    {
        if (dragLayer == null)
        {
            dragLayer = gameObject.GetComponentInChildren<DragLayerMove>();
        }

        if (dragLayer != null)
        {
            dragLayer.enabled = true;
        }
    }






    void initAnimations()
    {
        cloudLayer = gameObject.AddComponent<CloudLayer>();
        cloudLayer.init(UTTools.DeepChildSearch(transform, "bgCloud"));

        backCloud = UTTools.DeepChildSearch(transform, "bg1").GetComponent<UITexture>();
    }

    /// <summary>
    /// Shifts the UV window left by 0.00005 per frame, a full texture width every 20,000 frames, so
    /// the scroll speed depends on frame rate.
    /// </summary>
    protected void Update()
    { 
        backCloud.uvRect = new Rect(backCloud.uvRect.xMin - 0.00005f, backCloud.uvRect.yMin, backCloud.uvRect.width, backCloud.uvRect.height); 
    }



    /// <summary>
    /// Points the guider arrow up at Button plus buttonId and shows the text for step and smallStep
    /// at a y offset of minus 30% of the screen height.
    /// </summary>
    public void showTutorialById(int buttonId, int step, int smallStep)
    {
        Transform target = UTTools.DeepChildSearch(transform, "Button" + buttonId);

        if (target != null)
        {
            String words = TutorialController.getInstance().getStepDescription(step, smallStep);

            //创建引导指示箭头
            GuiderLesson.GetInstance().SetGuiderTargetInfo(target, PosGuiderTip.Up);
            GuiderLesson.GetInstance().CreateGuiderDestribe(new Vector3(0, -Screen.height * 0.3f), words, "name");
        }
    }


    public void showMoShen(bool show)
    {
        UTTools.DeepChildSearch(base.transform, "open").gameObject.SetActive(show);
        UTTools.DeepChildSearch(base.transform, "close").gameObject.SetActive(!show);
    }
}


/// <summary>
/// Pools cloud sprites by type: list N starts with the scene sprite Sprite_cloudN, and clones are
/// appended when all are busy. Each frame it may start one cloud while fewer than maxCloud move,
/// then advances every moving cloud.
/// </summary>
public sealed class CloudLayer: MonoBehaviour
{
    public const int cloudType = 4;//厚云、高云、卷云、雨层云

    public const int minX = -1000;
    public const int maxX = 1000;

    public const float minSpeed = 0.2f;
    public const float maxSpeed = 1f;


    public const int maxCloud = 3;


    Dictionary<int, List<CloudData>> cloudCache = new Dictionary<int, List<CloudData>>();

    public void init(Transform bgCloud)
    {
        // A second call to init throws, because Dictionary.Add rejects a repeated key.
        for (int index = 0; index < cloudType; ++index)
        {
            Transform cloudTran = bgCloud.Find("Sprite_cloud" + index);

            CloudData data = new CloudData();
            data.go = cloudTran.gameObject;

            var dataList = new List<CloudData>();
            dataList.Add(data);

            cloudCache.Add(index, dataList);
        }
    }

    void Update()
    {
        int usedCount = 0;

        for (int index = 0; index < cloudType; ++index)
        {
            if (!cloudCache.ContainsKey(index))
            {
                continue;
            }

            foreach (CloudData cloud in cloudCache[index])
            {
                if (cloud.used)
                {
                    
                    usedCount++;
                }
            }
        }

        if (usedCount < maxCloud)
        {
            // rand lies in 0 to 1000, and each 5-wide band starts one cloud of its type, so about
            // 2% of frames spawn while under the cap. Values of 980 or below, or exactly 985, 990
            // or 995, start nothing.
            float rand = UnityEngine.Random.value * 1000;

            if (rand > 980 && rand < 985)
            {
                addOneCloud(0);
            }
            else if (rand > 985 && rand < 990)
            {
                addOneCloud(1);
            }
            else if (rand > 990 && rand < 995)
            {
                addOneCloud(2);
            }
            else if (rand > 995)
            {
                addOneCloud(3);
            }
        }


        foreach(var pair in cloudCache)
        {
            for (int index = 0; index < pair.Value.Count; ++index)
            {
                if(pair.Value[index].used)
                {
                    pair.Value[index].update();
                }
            }
             
        }
    }

    /// <summary>
    /// Reuses the first free cloud of this type, or clones entry 0 when none is free, then
    /// randomizes its path and fades and places it at startX.
    /// </summary>
    void addOneCloud(int cloudT)
    {
        if (!cloudCache.ContainsKey(cloudT))
        {
            return;
        }

        List<CloudData> cloudList = cloudCache[cloudT];

        CloudData cloud = null;

        foreach(var pair in cloudList)
        {
            if(!pair.used)
            {
                cloud = pair;

                break;
            }
        }

        if (cloud == null)
        {
            cloud = cloudList[0].copy();
            cloudList.Add(cloud);
        }
        
        cloud.used = true;
        // Gives 0.2 to 1.0 units per frame, the minSpeed to maxSpeed range.
        cloud.speed = UnityEngine.Random.value * 0.8f + minSpeed;

        // For example, startX -200 with a random 0.5 gives endX 400; endX never passes maxX.
        cloud.startX = minX + (maxX - minX) * UnityEngine.Random.value;
        cloud.endX = cloud.startX + (maxX - cloud.startX) * UnityEngine.Random.value;


        // Fade-in and fade-out each last 300 to 899 frames.
        cloud.showFrame = (int)(UnityEngine.Random.value * 600) + 300;
        cloud.hideFrame = (int)(UnityEngine.Random.value * 600) + 300;

        cloud.init();
    }
     
}

/// <summary>
/// One pooled cloud. addOneCloud sets its public fields, init derives the fade boundaries from
/// them, and update moves and fades it each frame.
/// </summary>
public sealed class CloudData
{
    public GameObject go = null;
    public bool used = false;

    public float speed = 1;

    public float startX;
    public float endX;

    public int showFrame = 60;
    public int hideFrame = 60;


    UISprite _sprite = null;
    float _startAlphaEnd = 0;
    float _endAlphaStart = 0;

    /// <summary>
    /// Clones the sprite under the same parent at unit scale, copying only speed and used; the path
    /// fields must be set before init.
    /// </summary>
    public CloudData copy()
    {
        CloudData data = new CloudData();

        data.go = UnityEngine.Object.Instantiate(go) as GameObject;

        data.go.transform.parent = go.transform.parent;
        data.go.transform.localScale = Vector3.one;

        data.speed = speed;

        data.used = used;

        return data;
    }

    public void init()
    {
        go.transform.localPosition = new Vector3(startX, go.transform.localPosition.y, go.transform.localPosition.z);

        _sprite = go.GetComponent<UISprite>();

        // With startX -200, speed 0.5 and showFrame 400, the fade-in ends at x 0; with endX 400
        // and hideFrame 300, the fade-out starts at x 250.
        _startAlphaEnd = speed * showFrame + startX;
        _endAlphaStart = endX - hideFrame * speed;
         
    }

    public void update()
    {
        go.transform.localPosition = new Vector3(go.transform.localPosition.x + speed, go.transform.localPosition.y, go.transform.localPosition.z);

        float curX = go.transform.localPosition.x;

        // When the fade zones overlap on a short path, the fade-in branch wins; Mathf.Lerp clamps
        // t to 0 to 1.
        if(curX < _startAlphaEnd)
        { 
            _sprite.alpha = Mathf.Lerp(0f, 1f, (curX - startX) / (_startAlphaEnd - startX)); 
        }
        else if (curX > _endAlphaStart)
        {
            _sprite.alpha = Mathf.Lerp(1f, 0f, (curX - _endAlphaStart) / (endX - _endAlphaStart));
        }

        // Reaching endX frees the cloud for reuse at alpha 0; its GameObject stays active where it
        // stopped.
        if(curX >= endX)
        {
            used = false; 
            _sprite.alpha= 0;
        }



    }
}
