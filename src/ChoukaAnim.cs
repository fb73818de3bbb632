/*
 * Runs a four-slot card carousel through a timed state machine: a box-opening phase, automatic and
 * drag-driven quarter turns, a spinning shrink for a choujiang, an effect phase, and a sequence of
 * achieved cards moved in one at a time. Card roles load asynchronously into a cache through
 * rebuildCache. One of openTreasureBox, openTreasureBoxWithoutAnim or resetTreasures must complete
 * a rebuild before Update does anything, because rebuildCache is the only code that sets isInited.
 * Each frame, Update advances status by the time elapsed since rdtime, then refreshes draw order
 * and transparency. It also swaps a cached role into any slot that has just become visible and
 * reports the front card id when it changes.
 */
using UnityEngine;
using System;

public class ChoukaAnim : MonoBehaviour {
    /// <summary>
    /// Right makes each automatic turn +π/2 and Left −π/2; touching and touchEnd overwrite it, so
    /// automatic turns keep going the way the last drag went.
    /// </summary>
    public enum RDDir { Left, Right }

    /// <summary>
    /// Statuses run PreBorn, then Born (or straight to Idle), then Idle and Rotating alternating,
    /// with Touching then FixTouch back to Idle on drags; then Choujiang, ChoujiangEft, and
    /// AchieveCard alternating with AchieveCardAnim; only resetTreasures returns to Idle from the
    /// last group.
    /// </summary>
    public enum RDStatus {
        RD_PreBorn = 0,
        RD_Born,
        RD_Idle,
        RD_Rotating,
        RD_Touching,
        RD_FixTouch,
        RD_Choujiang,
        RD_ChoujiangEft,
        RD_AchieveCard,
        RD_AchieveCardAnim
    }

    /// <summary>
    /// Returned by fixTransparency to report whether the slot's alpha crossed zero during that
    /// call.
    /// </summary>
    private enum RoleChange {
        RC_NoChange,
        RC_Hide2Show,
        RC_Show2Hide
    }

    /// <summary>
    /// One display slot: a root placed on the circle, the role attached to it, the committed angle,
    /// and which cache entry and card id it is showing.
    /// </summary>
    private class MyRoleInfo {
        public GameObject root;
        public SkeletonAnimation role;
        /// <summary>
        /// Committed angle in radians; only rotateCard with isDone set changes it after Awake.
        /// </summary>
        public float angle;
        public int idxInCache;

        /// <summary>
        /// Starts true, so a slot whose first computed alpha is zero reports Show2Hide rather than
        /// Hide2Show.
        /// </summary>
        private bool isShowing = true;
        public int cardId = -1;

        public MyRoleInfo(GameObject _root) {
            root = _root;
        }

        /// <summary>
        /// Records idx and cid so bindCache can walk the cache from this slot and getCurCardId can
        /// report it.
        /// </summary>
        public void attach(GameObject _role, int idx, int cid) {
            _role.transform.parent = root.transform;
            _role.transform.localPosition = Vector3.zero;
            _role.transform.localEulerAngles = Vector3.zero;
            _role.transform.localScale = HalfSize;
            role = _role.GetComponent<SkeletonAnimation>();
            role.AnimationName = "stand";
            idxInCache = idx;
            cardId = cid;
        }

        /// <summary>
        /// deltaAngle is an offset from the committed angle, not a step, so an animation can pass a
        /// growing offset every frame without accumulating error; e.g. angle π with offset π/2
        /// gives x = 75·cos(3π/2) = 0 and z = 75·sin(3π/2) = −75.
        /// </summary>
        public void rotateCard(float deltaAngle, bool isDone) {
            float new_angle = angle + deltaAngle;
            Vector3 tempPos = root.transform.localPosition;
            tempPos.x = Radius * Mathf.Cos(new_angle);
            tempPos.z = Radius * Mathf.Sin(new_angle);
            root.transform.localPosition = tempPos;
            if (isDone) {
                angle = new_angle;
            }
        }

        /// <summary>
        /// Scale and radius shrink together and the angle swings by progress²·200 radians, so the
        /// spin speeds up; e.g. progress 0.5 gives scale 0.5, radius 37.5 and an offset of −50 rad.
        /// The angle is not committed, so rebuildCache's rotateCard(0, true) puts the roots back.
        /// </summary>
        public void choujiangAnim(float progress) {
            float new_scale = 1f - progress;
            float new_angle = angle - progress * progress * 200;
            float new_radius = new_scale * Radius;

            root.transform.localScale = new Vector3(new_scale, new_scale, new_scale);
            Vector3 tempPos = root.transform.localPosition;
            tempPos.x = new_radius * Mathf.Cos(new_angle);
            tempPos.z = new_radius * Mathf.Sin(new_angle);
            root.transform.localPosition = tempPos;
        }

        /// <summary>
        /// A root without an Animator is left alone by both this method and enableAnimator.
        /// </summary>
        public void disableAnimator() {
            Animator anim = root.GetComponent<Animator>();
            if (anim != null) {
                anim.enabled = false;
            }
        }

        public void enableAnimator() {
            Animator anim = root.GetComponent<Animator>();
            if (anim != null) {
                anim.enabled = true;
            }
        }

        public void fixLayer() {
            if (role == null) {
                return;
            }
            // Slots with smaller z get a higher zIndex: z = −75 gives 3150 and z = 75 gives 3000,
            // all below the 4000 that createCard uses.
            role.zIndex = 3000 + (int)Radius - (int)root.transform.localPosition.z;
        }

        public RoleChange fixTransparency() {
            RoleChange roleChange = RoleChange.RC_NoChange;
            if (role == null) {
                return roleChange;
            }
            Color color = role.customColor;
            // z = −75 gives 1.9, clamped to 1; z = 0 gives 0.9; z at or above 67.5 gives 0, so
            // only a slot near the far side of the circle becomes fully transparent.
            color.a = Mathf.Clamp01((Radius - root.transform.localPosition.z - 0.1f * Radius) / Radius);
            role.customColor = color;

            bool nowIsShow = !Mathf.Approximately(color.a, 0);
            if (isShowing != nowIsShow) {
                roleChange = nowIsShow ? RoleChange.RC_Hide2Show : RoleChange.RC_Show2Hide;
            }
            isShowing = nowIsShow;
            return roleChange;
        }

        /// <summary>
        /// Forces full alpha without touching isShowing, so a hidden slot shows during the
        /// choujiang spin.
        /// </summary>
        public void showCard() {
            if (role != null) {
                Color color = role.customColor;
                color.a = 1f;
                role.customColor = color;
            }
        }

        /// <summary>
        /// bindCache uses this side test to decide which way to walk through the cache.
        /// </summary>
        public bool isShowFromLeft() {
            return root.transform.localPosition.x < 0f;
        }

        public float getPosZ() {
            return root.transform.localPosition.z;
        }

        public int getCardId() {
            return cardId;
        }
    }

    /// <summary>
    /// Durations in seconds, compared against Time.time − rdtime in Update.
    /// </summary>
    private static float TimeBorn = 2.5f;
    private static float TimeIdle = 2f;
    private static float TimeRotate = 0.5f;
    private static float TimeFixTouch = 0.1f;
    private static float TimeChoujiang = 0.5f;
    private static float TimeAchieveCard = 4f;
    private static float TimeAchieveCardAnim = 0.8f;
    /// <summary>
    /// Circle radius in the roots' local units; it also sets the zIndex offset, the transparency
    /// scale and getCurCardId's starting threshold.
    /// </summary>
    private static float Radius = 75f;
    private static Vector3 HalfSize = new Vector3(0.5f, 0.5f, 0.5f);

    public RDStatus status;
    public RDDir direction;

    public GameObject roleCacheObj;
    public GameObject achievedGroup;
    public GameObject[] displayRoleRoots;
    public GameObject treasureBoxPrefab;
    public GameObject treasureBoxObj;
    public GameObject[] choujiangEfts;

    /// <summary>
    /// Evaluated at deltaT / TimeAchieveCardAnim; the curve's output is the Lerp factor moving
    /// achievedGroup from z 800 to z 0.
    /// </summary>
    public AnimationCurve achieveCardCurve;//获得卡牌动画 0-1过程 为移动坐标

    private float deltaT;
    /// <summary>
    /// Both flags are cleared at the start of every Update, so only a switch case in the same frame
    /// can request a refresh.
    /// </summary>
    private bool needFixLayer;
    private bool needFixTransparency;
    
    private bool isInited;
    private bool isSLC;

    /// <summary>
    /// Always four entries, built in Awake and matched index-for-index with displayRoleRoots.
    /// </summary>
    private MyRoleInfo[] rifs;
    private GameObject[] roleCache;
    /// <summary>
    /// Parallel to roleCache: entry n is the card id of the role in roleCache[n], filled in
    /// load-completion order rather than request order.
    /// </summary>
    private int[] cardIds;
    private int cacheSize;

    /// <summary>
    /// Time.time when the current status began; every timed case measures from it.
    /// </summary>
    private float rdtime;
    /// <summary>
    /// Drag offset in radians from the committed angle, applied without committing until FixTouch
    /// ends.
    /// </summary>
    private float touchAngle;
    private Action<int> notifyCardChanged;

    private GameObject choujiangEft;

    /// <summary>
    /// Last front id sent to notifyCardChanged; starting at −1 means the first real id is always
    /// reported.
    /// </summary>
    int curCardId = -1;

    // for achievecards
    private Action openFinished;
    private bool isSinglePick = true;
    private int[] achievedCids;
    /// <summary>
    /// Index into achievedCids; −1 before the first card, and showNextAchievedCard increments it
    /// before use.
    /// </summary>
    private int curAchieveCardId = -1;
    /// <summary>
    /// Set when an achieved card finishes loading and consumed by Update in AchieveCard, because
    /// loading is asynchronous.
    /// </summary>
    private bool shouldShowNextCard = false;
    public delegate void ChoujiangCallback(int cid, bool isLast);
    private ChoujiangCallback achievedCardCallback;

    #region overrided methods

    void Awake() {
        rifs = new MyRoleInfo[4];
        // Slot i starts at π + i·π/2, so slots 0 to 3 sit at (−75, 0), (0, −75), (75, 0) and (0,
        // 75) in x/z; displayRoleRoots needs at least four entries.
        for (int i = 0; i < 4; ++i) {
            MyRoleInfo rif = new MyRoleInfo(displayRoleRoots[i]);
            rif.angle = Mathf.PI * (float)i / 2f + Mathf.PI;
            rifs[i] = rif;
        }
        rotateCard(0, true);
    }

    void Update() {
        if (!isInited) {
            return;
        }

        deltaT = Time.time - rdtime;
        needFixLayer = false;
        needFixTransparency = false;
        switch (status) {
            case RDStatus.RD_Born: // 播放出生动画
                // Animators are turned off so the roots' transforms are left to this script's
                // placement from here on.
                if (deltaT > TimeBorn) {
                    status = RDStatus.RD_Idle;
                    rdtime = Time.time;
                    foreach (var rif in rifs) {
                        rif.disableAnimator();
                    }
                    if (openFinished != null) {
                        openFinished();
                    }
                    needFixTransparency = true;
                    if (treasureBoxObj != null) {
                        GameObject.Destroy(treasureBoxObj);
                    }
                }
                break;
            case RDStatus.RD_Idle: // 空闲，将等待，直到有点击事件
                // Idle is not a pure wait: after 2 seconds it starts another quarter turn in the
                // current direction.
                if (deltaT > TimeIdle) {
                    status = RDStatus.RD_Rotating;
                    rdtime = Time.time;
                }
                break;
            case RDStatus.RD_Rotating: // 点击事件，转卡
                int _dir = direction == RDDir.Right ? 1 : -1;
                // Mathf.Lerp clamps its factor, so the offset never passes a quarter turn; e.g.
                // deltaT 0.25 with Right gives π/4.
                float deltaAngle = Mathf.Lerp(0f, _dir * Mathf.PI / 2f, deltaT / TimeRotate);
                rotateCard(deltaAngle);
                needFixTransparency = true;
                if (deltaT > TimeRotate) {
                    status = RDStatus.RD_Idle;
                    rdtime = Time.time;
                    // Committing the exact quarter turn keeps frame timing from leaving drift, and
                    // draw order is refreshed only once the slots are at rest.
                    rotateCard(_dir * Mathf.PI / 2f, true);
                    needFixLayer = true;
                }
                break;
            case RDStatus.RD_Touching: // 手动滑动事件，随动画随动
                rotateCard(touchAngle);
                needFixTransparency = true;
                break;
            case RDStatus.RD_FixTouch: // 手动滑动结束，做补偿动画
                // Eases from the drag offset to the snapped target over 0.1 s; touchAngle is
                // cleared only after the commit because the target is recomputed from it each
                // frame.
                float new_angle = Mathf.LerpAngle(touchAngle, calcFixAngle(touchAngle), deltaT / TimeFixTouch);
                rotateCard(new_angle);
                needFixTransparency = true;
                if (deltaT > TimeFixTouch) {
                    status = RDStatus.RD_Idle;
                    rdtime = Time.time;
                    rotateCard(calcFixAngle(touchAngle), true);
                    needFixLayer = true;
                    touchAngle = 0f;
                }
                break;
            case RDStatus.RD_Choujiang: // 抽奖
                choujiangAnim(deltaT / TimeChoujiang);
                if (deltaT > TimeChoujiang) {
                    status = RDStatus.RD_ChoujiangEft;
                    rdtime = Time.time;
                    // Slots are hidden, and the first effect prefab is used for a single pick and
                    // the second otherwise, parented two levels above roleCacheObj.
                    foreach (var roots in displayRoleRoots) {
                        roots.SetActive(false);
                    }
                    if (isSinglePick == true) {
                        choujiangEft = GameObject.Instantiate(choujiangEfts[0]) as GameObject;
                    }
                    else {
                        choujiangEft = GameObject.Instantiate(choujiangEfts[1]) as GameObject;
                    }
                    choujiangEft.transform.parent = roleCacheObj.transform.parent.parent;
                    choujiangEft.transform.localPosition = Vector3.zero;
                    choujiangEft.transform.localScale = Vector3.one;
                }
                break;
            case RDStatus.RD_ChoujiangEft://抽奖特效显示
                // Resetting the index to −1 lets the isFirst call below load achievedCids[0].
                if (deltaT > TimeAchieveCard) {
                    status = RDStatus.RD_AchieveCard;
                    rdtime = Time.time;
                    needFixTransparency = false;
                    curAchieveCardId = -1;
                    shouldShowNextCard = false;
                    showNextAchievedCard((obj) => { } ,true);
                }

                break;
            case RDStatus.RD_AchieveCard://获得卡牌
                // Starts the move-in only after the card has loaded, and reports that card's id
                // with isLast false just before it moves.
                if (shouldShowNextCard) {
                    shouldShowNextCard = false;
                    status = RDStatus.RD_AchieveCardAnim;
                    rdtime = Time.time;
                    if (achievedCardCallback != null) {
                        if (curAchieveCardId < achievedCids.Length) {
                            achievedCardCallback(achievedCids[curAchieveCardId], false);
                        }
                    }
                }
                break;
            case RDStatus.RD_AchieveCardAnim://获得卡牌动画
                Vector3 tempPos = achievedGroup.transform.localPosition;
                tempPos.z = Mathf.Lerp(800, 0, achieveCardCurve.Evaluate(deltaT / TimeAchieveCardAnim));
                achievedGroup.transform.localPosition = tempPos;
                if (deltaT > TimeAchieveCardAnim) {
                    // Goes back to AchieveCard and waits for the next showNextAchievedCard call.
                    status = RDStatus.RD_AchieveCard;
                    rdtime = Time.time;
                }
                break;
        }

        // A slot whose alpha rises above zero gets the next cached role, and the front id is
        // checked after each slot so a change is reported at most once per id.
        for (int idx = 0; idx < 4; ++idx) {
            if (needFixLayer) {
                rifs[idx].fixLayer();
            }
            if (needFixTransparency) {
                RoleChange roleChange = rifs[idx].fixTransparency();
                if (roleChange == RoleChange.RC_Hide2Show) {
                    bindCache(idx);
                }
                if (notifyCardChanged != null) {
                    int cid = getCurCardId();
                    if (curCardId != cid) {
                        curCardId = cid;
                        notifyCardChanged(cid);
                    }
                }
            }
        }
    }

    #endregion

    #region public methods
    /// <summary>
    /// Accepted only in PreBorn. Callbacks are stored and the box is spawned only after
    /// rebuildCache has attached four roles; the Born timer measures from the rdtime that
    /// rebuildCache sets.
    /// </summary>
    public void openTreasureBox(int[] prefabIds, Action<int> callback = null,Action _openFinished = null) {
        // 已死透
        if (status != RDStatus.RD_PreBorn) {
            return;
        }

        // 建缓存，播动画
        rebuildCache(prefabIds, delegate() {
            notifyCardChanged = callback;
            openFinished = _openFinished;
            if (treasureBoxObj != null) {
                GameObject.Destroy(treasureBoxObj);
            }
            foreach (var rif in rifs) {
                // Animators run only during Born; the Born case turns them off again after
                // TimeBorn.
                rif.enableAnimator();
            }
            treasureBoxObj = GameObject.Instantiate(treasureBoxPrefab) as GameObject;
            treasureBoxObj.transform.parent = roleCacheObj.transform.parent.parent;
            treasureBoxObj.transform.localPosition = Vector3.zero;
            treasureBoxObj.transform.localEulerAngles = Vector3.zero;
            treasureBoxObj.transform.localScale = Vector3.one;

            status = RDStatus.RD_Born;
        });
    }

	/// <summary>
	/// Skips the box and Born phase: the status becomes Idle and openFinished runs inside
	/// rebuildCache's callback.
	/// </summary>
	public void	openTreasureBoxWithoutAnim(int[] prefabIds, Action<int> callback = null,Action _openFinished = null)
	{
		// 已死透
		if (status != RDStatus.RD_PreBorn) {
			return;
		}
		rebuildCache(prefabIds, delegate() {
			notifyCardChanged = callback;
			openFinished = _openFinished;
			status = RDStatus.RD_Idle;
			rdtime = Time.time;
			if (openFinished != null) {
				openFinished();
			}
			needFixTransparency = true;
		});
	}

    /// <summary>
    /// In PreBorn nothing is rebuilt and resetCallBack runs at once; from any other state,
    /// including the award states, the cache is rebuilt and the status ends at Idle, keeping the
    /// earlier openFinished.
    /// </summary>
    public void resetTreasures(int[] prefabIds, CallBack resetCallBack, Action<int> callback = null) {
        if (status == RDStatus.RD_PreBorn) {
            resetCallBack();
            return;
        }
        rebuildCache(prefabIds, delegate() {
            notifyCardChanged = callback;
            status = RDStatus.RD_Idle;
            resetCallBack();
        });
    }

    /// <summary>
    /// Accepted only in Idle, Rotating, Touching and FixTouch; an uncommitted offset from a running
    /// turn or fix is dropped, so the slots snap back to the committed angle.
    /// </summary>
    public void touchStart() {
        if (status == RDStatus.RD_Born || status == RDStatus.RD_PreBorn
            || status == RDStatus.RD_Choujiang || status == RDStatus.RD_ChoujiangEft
            || status == RDStatus.RD_AchieveCard || status == RDStatus.RD_AchieveCardAnim) {
            return;
        }
        touchAngle = 0f;
        rdtime = Time.time;
        status = RDStatus.RD_Touching;
    }

    public void touching(float angle) {
        if (status != RDStatus.RD_Touching) {
            return;
        }
        direction = angle > 0 ? RDDir.Right : RDDir.Left;
        // 对触摸移动大小做了一定修正
        touchAngle = angle * Mathf.Deg2Rad * 0.2f;
    }

    /// <summary>
    /// isRight only sets the direction of later automatic turns; the snap target comes from
    /// touchAngle through calcFixAngle.
    /// </summary>
    public void touchEnd(bool isRight) {
        if (status != RDStatus.RD_Touching) {
            return;
        }
        direction = isRight ? RDDir.Right : RDDir.Left;
        rdtime = Time.time;
        status = RDStatus.RD_FixTouch;
    }

    /// <summary>
    /// Allowed from every state except Born and PreBorn; exactly one id means a single pick, and
    /// the array is stored as given.
    /// </summary>
    public void startChoujiang(int[] _achievedCid, ChoujiangCallback callback) {
        if (status == RDStatus.RD_Born || status == RDStatus.RD_PreBorn) {
            return;
        }
        isSinglePick = _achievedCid.Length == 1 ? true : false;

        achievedCids = _achievedCid;
        achievedCardCallback = callback;
        rdtime = Time.time;
        status = RDStatus.RD_Choujiang;
        foreach (var rif in rifs) {
            rif.showCard();
        }
    }

    /// <summary>
    /// isFirst bypasses the status check for the calls from Update and JumpFromChoukaToShow. The
    /// previous card is destroyed, and the next one loads asynchronously. Once the ids run out,
    /// achievedCardCallback gets −1 with isLast true and callback gets false.
    /// </summary>
    public void showNextAchievedCard(CallBackWithObj callback, bool isFirst = false) {
        if (!isFirst && status != RDStatus.RD_AchieveCard) {
            return;
        }
        curAchieveCardId++;
        if (curAchieveCardId < achievedCids.Length) {
            foreach (Transform childTf in achievedGroup.transform) {
                UnityEngine.GameObject.Destroy(childTf.gameObject);
            }
            createCard(achievedCids[curAchieveCardId], (obj) => {
                SkeletonAnimation role = obj as SkeletonAnimation;
                role.gameObject.transform.parent = achievedGroup.transform;
                role.gameObject.transform.localPosition = Vector3.zero;
                Vector3 tempPos = achievedGroup.transform.localPosition;
                // Placing the group at z 800 matches the starting point of the AchieveCardAnim
                // move-in.
                tempPos.z = 800;
                achievedGroup.transform.localPosition = tempPos;

                shouldShowNextCard = true;    
                callback(true);
            });
        }
        else { //show awards cards complete
            achievedCardCallback(-1, true);
            callback(false);
        }
    }

    /// <summary>
    /// Collapses Choujiang and ChoujiangEft in one call: the first block sets ChoujiangEft without
    /// resetting rdtime, so the second block runs straight after it. That block hides every child
    /// of the named summon object, then plays two named particle children with zero start delay.
    /// </summary>
    public void JumpFromChoukaToShow()
    {
        if (status == RDStatus.RD_Choujiang) {
            status = RDStatus.RD_ChoujiangEft;
            foreach (var roots in displayRoleRoots)
            {
                roots.SetActive(false);
            }
            if (isSinglePick == true)
            {
                choujiangEft = GameObject.Instantiate(choujiangEfts[0]) as GameObject;
            }
            else
            {
                choujiangEft = GameObject.Instantiate(choujiangEfts[1]) as GameObject;
            }
            choujiangEft.transform.parent = roleCacheObj.transform.parent.parent;
            choujiangEft.transform.localPosition = Vector3.zero;
            choujiangEft.transform.localScale = Vector3.one;
        }

        if (status == RDStatus.RD_ChoujiangEft) {
            status = RDStatus.RD_AchieveCard;
            rdtime = Time.time;
            needFixTransparency = false;
            curAchieveCardId = -1;
            shouldShowNextCard = false;

            if (isSinglePick == true)
            {
                for (int i = 0; i < choujiangEft.transform.Find("RMBSummon").childCount; i++)
                {
                    choujiangEft.transform.Find("RMBSummon").GetChild(i).gameObject.SetActive(false);
                }
                choujiangEft.transform.Find("RMBSummon").Find("bombb").gameObject.SetActive(true);
                choujiangEft.transform.Find("RMBSummon").Find("bombbg").gameObject.SetActive(true);
                choujiangEft.transform.Find("RMBSummon").Find("bombb").GetComponent<ParticleSystem>().startDelay = 0;
                choujiangEft.transform.Find("RMBSummon").Find("bombbg").GetComponent<ParticleSystem>().startDelay = 0;
                choujiangEft.transform.Find("RMBSummon").Find("bombb").GetComponent<ParticleSystem>().Play();
                choujiangEft.transform.Find("RMBSummon").Find("bombbg").GetComponent<ParticleSystem>().Play();
            }
            else
            {
                for (int i = 0; i < choujiangEft.transform.Find("RMBSummon10").childCount; i++)
                {
                    choujiangEft.transform.Find("RMBSummon10").GetChild(i).gameObject.SetActive(false);
                }
                choujiangEft.transform.Find("RMBSummon10").Find("bombb").gameObject.SetActive(true);
                choujiangEft.transform.Find("RMBSummon10").Find("bombbg").gameObject.SetActive(true);
                choujiangEft.transform.Find("RMBSummon10").Find("bombb").GetComponent<ParticleSystem>().startDelay = 0;
                choujiangEft.transform.Find("RMBSummon10").Find("bombbg").GetComponent<ParticleSystem>().startDelay = 0;
                choujiangEft.transform.Find("RMBSummon10").Find("bombb").GetComponent<ParticleSystem>().Play();
                choujiangEft.transform.Find("RMBSummon10").Find("bombbg").GetComponent<ParticleSystem>().Play();
            }

            showNextAchievedCard((obj) => { } ,true);
        }
    }
    #endregion

    #region local methods
    private void createCard(int cid, CallBackWithObj callback) {
        // zIndex 4000 keeps the achieved card above the carousel's 3000–3150 range, and any child
        // named shadow is hidden.
        SSpineRoleCreater.GetInstance().CreateRole("cardrole"+cid.ToString(),(obj)=>{
           if (obj == null) {
                Debug.LogError("id:"+cid+"的卡牌创建失败！");
            }
            GameObject go = GameObject.Instantiate(obj as UnityEngine.Object) as GameObject;
            SkeletonAnimation role = go.GetComponent<SkeletonAnimation>();
            role.zIndex = 4000;
            role.AnimationName = "stand";
            Transform newShadow = go.transform.Find("shadow");
            if (newShadow != null) {
                newShadow.gameObject.SetActive(false);
            }
            callback(role);
        },false);
    }

    /// <summary>
    /// Returns the card id of the slot with the smallest z strictly below Radius; the first slot
    /// wins a tie. At rest this is the slot at z = −75, and it is −1 when no slot qualifies.
    /// </summary>
    public int getCurCardId() {
        float min_dist = Radius;
        int retCid = -1;
        foreach (var rif in rifs) {
            if (min_dist > rif.getPosZ()) {
                min_dist = rif.getPosZ();
                retCid = rif.getCardId();
            }
        }
        return retCid;
    }

    /// <summary>
    /// Clears the choujiang effect, old cached roles and achieved cards, and restores the slots'
    /// scale and visibility before loading the new roles.
    /// </summary>
    private void rebuildCache(int[] prefabIds, CallBack callback) {
        if (choujiangEft != null)
        {
            Destroy(choujiangEft);
        }

        if (roleCache != null) {
            foreach (var role in roleCache) {
                GameObject.Destroy(role);
            }
        }
        foreach (Transform childTf in achievedGroup.transform) {
            UnityEngine.GameObject.Destroy(childTf.gameObject);
        }
        foreach (var root in displayRoleRoots) {
            root.transform.localScale = Vector3.one;
            root.SetActive(true);
        }
        cacheSize = prefabIds.Length;
        if (cacheSize != 0) {
            roleCache = new GameObject[cacheSize];
            cardIds = new int[cacheSize];
            int count = 0;
            for (int i = 0; i < cacheSize; ++i) {
                // k captures this iteration's index for the callback, while count is shared and
                // advances in completion order.
                int k = i;
                SSpineRoleCreater.GetInstance().CreateRole("cardrole"+prefabIds[i].ToString(),(obj)=>{
                    GameObject role = GameObject.Instantiate(obj as UnityEngine.Object) as GameObject;
                    role.transform.parent = roleCacheObj.transform;
                    role.SetActive(false);
                    roleCache[count] = role;
                    cardIds[count] = prefabIds[k];
                    count++;
                    // When the fourth role arrives, cache entries 0 to 3 go to slots 0 to 3; roles
                    // that load later stay inactive in the cache until bindCache uses them.
                    if (count == 4) {
                        for (int idx = 0; idx < 4; ++idx) {
                            GameObject role1 = roleCache[idx];
                            role1.SetActive(true);
                            rifs[idx].attach(role1, idx, cardIds[idx]);
                        }
                        // Repositions the slots at their committed angles, undoing any uncommitted
                        // choujiang spin.
                        rotateCard(0, true);
                        foreach (var rif in rifs) {
                            rif.fixLayer();
                            rif.fixTransparency();
                        }
                        rdtime = Time.time;
                        direction = RDDir.Left;
                        isInited = true;
                        callback();
                    }
                },false);     
            }
        } else {
            // With an empty id list no roles are loaded, and setup finishes and calls back at
            // once.
            rdtime = Time.time;
            direction = RDDir.Left;
            isInited = true;
            callback();
        }
    }

    /// <summary>
    /// Sends the slot's old role back to the cache and attaches the entry one step from its
    /// neighbour's; e.g. slot 3 appearing at x &lt; 0 reads slot 0, and if that holds entry 0 with
    /// cacheSize 10, slot 3 gets entry 9.
    /// </summary>
    private void bindCache(int idx) {
        MyRoleInfo tgt = rifs[idx];
        if (tgt.role != null) {
            tgt.role.gameObject.transform.parent = roleCacheObj.transform;
            tgt.role.gameObject.SetActive(false);
        }
        int _dir = tgt.isShowFromLeft() ? -1 : 1;
        int preRole = rifs[ensureRange(idx - _dir, 4)].idxInCache;
        int curRole = preRole + _dir;
        curRole = ensureRange(curRole, cacheSize);
        GameObject go = roleCache[curRole];
        go.SetActive(true);
        tgt.attach(go, curRole, cardIds[curRole]);
    }

    /// <summary>
    /// C# % keeps the dividend's sign, so adding max and taking % again maps negatives into range:
    /// (−1, 10) gives 9.
    /// </summary>
    private int ensureRange(int val, int max) {
        return ((val % max) + max) % max;
    }

    private void choujiangAnim(float progress) {
        foreach (var rif in rifs) {
            rif.choujiangAnim(progress);
        }
    }

    private void rotateCard(float deltaAngle, bool isDone = false) {
        foreach (var rif in rifs) {
            rif.rotateCard(deltaAngle, isDone);
        }
    }

    /// <summary>
    /// Drags up to π/20 snap back to 0; larger ones round away from zero to the next quarter turn:
    /// 0.314 gives π/2, −0.2 gives −π/2, and 2.0 gives π.
    /// </summary>
    private float calcFixAngle(float angle) {
        int fix = 0;
        if (Mathf.Abs(angle) > Mathf.PI / 20f) {
            fix = (int)(angle / Mathf.PI * 2f);
            if (!Mathf.Approximately(0f, angle - (fix * Mathf.PI / 2f))) {
                fix += angle > 0 ? 1 : -1;
            }
        }
        return fix * Mathf.PI / 2f;
    }
    #endregion
}
