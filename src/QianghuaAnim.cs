/*
 * Drives the enhancement scene: one king slot and up to six food slots, each holding an
 * instantiated card. changeRole toggles a uid in or out of the slots and spawns or destroys its
 * card. Food cards orbit the king on a circle in the x-z plane; their angles are spread out again
 * after each change, and a shared rotation angle advances in globleRotate from the moment the
 * first food joins. LateUpdate places the cards every frame and reorders their depth. doQianghua
 * plays a timed ball effect that consumes the food cards, resets the food state and finally calls
 * the caller's callback.
 */
using UnityEngine;
using System.Collections;

public class QianghuaAnim : MonoBehaviour
{
    /// <summary>
    /// Write-only: forwards the value to the fazhen Animator's playback speed, so fazhenAnim must
    /// be assigned before it is set.
    /// </summary>
    public float fazhenSpeed {
        set { fazhenAnim.speed = value; }
    }

    public GameObject foodGroup;
    public GameObject kingGroup;

    private GameObject m_enhancingEffObj;//"neoplus";
    private GameObject m_effEnhancingObj;//"plusEff";
    private GameObject m_effectBg;

    /// <summary>
    /// Six effect balls found by name under the neoplus object; ball i-1 follows food slot i while
    /// the balls circle.
    /// </summary>
    private GameObject[] m_enhanceBallArr = new GameObject[6];

    public GameObject m_fazhenObj;
    public Animator fazhenAnim;

    public AnimationCurve bornCurve;
    public AnimationCurve animPath1;
    public AnimationCurve animPath2;

    // 半径
    public float Radius = 250f;

    /// <summary>
    /// Radians per second for the shared orbit; at the default 0.1π a full turn takes 20 seconds.
    /// </summary>
    public float rotateSpeed = 0.1f * Mathf.PI;

    /// <summary>
    /// Occupied food slots, 0 to 6; food uids and cards live at indexes 1 to foodCnt.
    /// </summary>
    public int foodCnt = 0;

    public float DuBorn = 1f;
    public float DuShift = 1f;
    public float DuKing = 0.2f;


    public float m_enhanceEffTime = 3.3f;//强化的动画时间 --
    public float m_ballRotateTime = 0.6f;//球的旋转时间
    public float m_ballUpTime = 1f;//球自动上升
    public float m_ballQuickFlyTime = 0.1f;//球的飞多快
    public float m_ballStayTime = 0.6f;//球的停留时间
    private float m_mainCardMoveJianGe = 0.2f;//动画间隔时间
    public float m_effRotateSpeed = 40.0f;//球的自动转动的速度
    private bool m_bRotateBall = false;
    /// <summary>
    /// Scales Radius for the ball orbit: 0.9 while the balls circle and 1.5 during the quick
    /// outward fling.
    /// </summary>
    private float m_radiusScall = 1.0f;//球自动旋转的半经系数

    void Start()
    {
        // Must run before doQianghua, which uses the neoplus object and balls looked up here.
        InitEffState();
        StartCoroutine(globleRotate());
    }

    /// <summary>
    /// Looks up neoplus and plusball1 to plusball6 only once; later calls just hide them again.
    /// </summary>
    private void InitEffState()
    { 

        if(null==m_enhancingEffObj)
        {
            m_enhancingEffObj = UTTools.DeepChildSearch(transform, "neoplus").gameObject;
            m_enhancingEffObj.SetActive(false);
        }
        else
        {
            m_enhancingEffObj.SetActive(false);
        }

        for (int i = 0; i < m_enhanceBallArr.Length; i++)
        {
            if(null==m_enhanceBallArr[i])
            {
                m_enhanceBallArr[i] = UTTools.DeepChildSearch(m_enhancingEffObj.transform, "plusball" + (i + 1)).gameObject;
                m_enhanceBallArr[i].SetActive(false);
            }
            else
            {
                m_enhanceBallArr[i].SetActive(false);
            }
         
        }

        
    }

    void LateUpdate()
    {
        for (int i = 1; i <= foodCnt; i++)
        {
            // The π offset puts slot angle 0 on the negative x side. Only x and z are set, so the
            // y that _bornAnim animates is left alone.
            float u = (Mathf.PI + globleAngle + angles[i]);
            GameObject card = cardObjs[i];
            if (card != null)
            {
                var pos = card.transform.localPosition;
                pos.x = Radius * Mathf.Cos(u);
                pos.z = Radius * Mathf.Sin(u);
                card.transform.localPosition = pos;
            }
        }

        // Depth is re-sorted every π/6 radians of shared rotation rather than every frame.
        // lastFixAngle starting at -π makes the first frame sort, since 0 − (−π) exceeds π/6.
        if (globleAngle - lastFixAngle > Mathf.PI/6)
        {
            lastFixAngle = globleAngle;
            fixDepth();
        }

        // Balls use the same slot angles but spin m_effRotateSpeed times faster than the cards, 40
        // by default.
        if (m_bRotateBall)
        {

            for (int i = 1; i <= foodCnt; i++)
            {
                float u = (Mathf.PI + globleAngle * m_effRotateSpeed + angles[i]);
                GameObject card = m_enhanceBallArr[i-1];
                if (card != null)
                {
                    var pos = card.transform.localPosition;
                    pos.x = m_radiusScall * Radius * Mathf.Cos(u);
                    pos.z = m_radiusScall * Radius * Mathf.Sin(u);
                    card.transform.localPosition = pos;
                }
            }
        }

    }

    public enum QHChangeType
    {
        CT_DoNothing = -1,
        CT_KingDel = 0,
        CT_KingAdd = 1,
        CT_FoodDel = 2,
        CT_FoodAdd = 3,
    }
    /// <summary>
    /// An existing uid is removed and its card destroyed; a new uid takes the king slot if it is
    /// empty, or else the next food slot. doChange returns true on removal, giving 0, and false on
    /// an add, giving 1; a food slot adds 2. Example: king set, two foods, new uid → pos 3, 1 + 2 =
    /// CT_FoodAdd. With the king and all six foods taken, the result is CT_DoNothing.
    /// </summary>
    public QHChangeType changeRole(int uid, Object cardPrefab)
    {
        int nChange = -1;
        int pos = -1;
        bool isAdd = doChange(uid, out pos);
        nChange = isAdd ? 0 : 1;
        if (pos == -1)
        {
            // do nothing, to check again
            nChange = (int)QHChangeType.CT_DoNothing;
        }
        else
        {
            nChange += ((pos == 0) ? 0 : 2);
            // !isAdd is true for an add, and fixRotate spawns a card on true and destroys one on
            // false.
            fixRotate(cardPrefab, pos, !isAdd);
        }
        return (QHChangeType)nChange;
    }

    public void doQianghua(System.Action callback)
    {
        if(canQianghua())
        {
            StartCoroutine(_doQianghua(callback));
        }
    }

    public bool canQianghua()
    {
        // Needs a king and at least one food; slot 1 is filled whenever foodCnt is above 0 because
        // removals shift uids down.
        return (roleUids[0] != -1 && roleUids[1] != -1);
    }

    public void resetKingPosition()
    {
        StartCoroutine(_resetKingPosAnim());
    }

    /// <summary>
    /// Slides the king group back to its local origin over 0.3 seconds, then snaps it there so the
    /// final frame lands exactly.
    /// </summary>
    IEnumerator _resetKingPosAnim()
    {
        Vector3 orgPos = kingGroup.transform.localPosition;
        float startTime1 = Time.time;
        while(Time.time - startTime1<0.3f)
        {
            yield return null;
            kingGroup.transform.localPosition = Vector3.Lerp(orgPos, Vector3.zero, (Time.time-startTime1)/0.3f);
        }
        kingGroup.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Reads cardObjs 0 to foodCnt, so each occupied slot needs its card object. The finally block
    /// makes the callback run even if the body throws.
    /// </summary>
    IEnumerator _doQianghua(System.Action callback)
    {
        try
        {
            Vector3[] rolePos = new Vector3[foodCnt + 1];
            for (int i = 0; i <= foodCnt; i++)
            {
                rolePos[i] = cardObjs[i].transform.localPosition;
            }

            //活动3秒
            m_enhancingEffObj.SetActive(true);
            for (int i = 0; i < foodCnt; i++)
            {
                // Balls are reparented to foodGroup so their orbit coordinates from LateUpdate
                // share the food cards' space; each food card is hidden as its ball appears.
                m_enhanceBallArr[i].transform.parent = foodGroup.transform;
                Vector3 v3 = rolePos[i];
                v3.y = rolePos[i].y+60f;
                m_enhanceBallArr[i].transform.localPosition = v3;
                m_enhanceBallArr[i].SetActive(true);
                fixEffectDepth(m_enhanceBallArr[i]);
                cardObjs[i + 1].SetActive(false);
            }

            if (m_effEnhancingObj)
            {
                GameObject.Destroy(m_effEnhancingObj);
            }
            m_effEnhancingObj = GameObject.Instantiate(Resources.Load("Combine/enhancingEff")) as GameObject;
            m_effEnhancingObj.transform.parent = m_enhancingEffObj.transform;
            m_effEnhancingObj.transform.localPosition = Vector3.zero;
            m_effEnhancingObj.SetActive (false);
            float startTime1 = Time.time;
            float du1 = 0;
            // With the default fields the phases end at 0.6 s (circle), 1.6 (rise), 1.7 (fling
            // out), 2.3 (hold), 2.4 (pull in), 2.6 (pause), 2.8 (hide balls), 3.2 (hide UI, shrink
            // fazhen) and 3.4 (king moves). The loop bound uses m_enhanceEffTime in place of the
            // ball times and comes to 4.3 s, so the tail just waits.
            while (du1 < m_enhanceEffTime +m_mainCardMoveJianGe+m_mainCardMoveJianGe+m_mainCardMoveJianGe*2f+ DuKing)
            {   
                //6个球慢慢转

                if (du1 < m_ballRotateTime)
                {
                    m_bRotateBall = true;
                    m_radiusScall = 0.9f;
                }
                //上升
                else if(du1< m_ballRotateTime + m_ballUpTime)
                {
                    if (null != m_effEnhancingObj)
                    {
                        m_effEnhancingObj.SetActive(true);
                        fixEffectDepth(m_effEnhancingObj);
                    }
                    for (int i = 0; i < foodCnt; i++)
                    {
                        Vector3 v3 = m_enhanceBallArr[i].transform.localPosition;
                        // Lerp's t is the time since the rotate phase, clamped to 1, so the balls
                        // rise from 60 to 470 in one second.
                        v3.y = Mathf.Lerp(60,470, du1 - m_ballRotateTime);
                        m_enhanceBallArr[i].transform.localPosition = v3;
                    }

                }
                //快速吸回去
                else if(du1< m_ballRotateTime + m_ballUpTime+ m_ballQuickFlyTime)
                {
                    // LateUpdate keeps orbiting the balls, now at 1.5 × Radius.
                    m_radiusScall = 1.5f;
                }
                //停留一点点时间
                else if (du1 < m_ballRotateTime + m_ballUpTime + m_ballQuickFlyTime+m_ballStayTime)
                {

                }
                else if (du1 < m_ballRotateTime + m_ballUpTime + m_ballQuickFlyTime + m_ballStayTime + m_ballQuickFlyTime)
                {
                    // Stops the LateUpdate orbit so the pull-in positions set below are not
                    // overwritten.
                    m_bRotateBall = false;
                    //加速度
                    for (int i = 0; i < foodCnt; i++)
                    {
                        Vector3 fromV3 = m_enhanceBallArr[i].transform.localPosition;
                        Vector3 toV3 = new Vector3(0, 120f, 0);
                        float speed0 = Vector3.Distance(toV3, fromV3) / 0.1f;
                        float a = 100f;
                        float t = 0.05f;
                        // Each frame moves by distance/0.1 × 0.05 + 100 × 0.05², that is half the
                        // remaining distance plus 0.25; a ball 200 units from (0,120,0) moves
                        // 100.25. The step is per frame, so its speed depends on frame rate.
                        Vector3 deltav3 = (toV3 - fromV3).normalized * (speed0 * t + a * t * t);
                        m_enhanceBallArr[i].transform.localPosition = m_enhanceBallArr[i].transform.localPosition + deltav3;
                    }
                }
                //停一会
                else if(du1<m_ballRotateTime + m_ballUpTime + m_ballQuickFlyTime + m_ballStayTime + m_ballQuickFlyTime+m_mainCardMoveJianGe)
                {
                
                }

                //消失
                else if (du1 < m_ballRotateTime + m_ballUpTime + m_ballQuickFlyTime + m_ballStayTime + m_ballQuickFlyTime + m_mainCardMoveJianGe + m_mainCardMoveJianGe)
                {
                    // m_bTem and m_bDisableScroll make these branches act only once per run; both
                    // are set back to true after the loop.
                    if (m_bTem)
                    {
                        m_bTem = false;
                        for (int i = 1; i <= foodCnt; i++)
                        {
                            m_enhanceBallArr[i - 1].SetActive(false);
                        }
                    }
                }
                else if (du1 < m_ballRotateTime + m_ballUpTime + m_ballQuickFlyTime + m_ballStayTime + m_ballQuickFlyTime + m_mainCardMoveJianGe + m_mainCardMoveJianGe+m_mainCardMoveJianGe*2f)
                {
               
                    if (m_bDisableScroll)
                    {
                        m_bDisableScroll = false;
                        Combine_View1 combineView1 = GameObject.Find("Combine_View1").GetComponent<Combine_View1>();
                        combineView1.EnhanceSucessHideUI();
                        m_fazhenObj.GetComponent<TweenScale>().enabled = true;
                        m_fazhenObj.GetComponent<TweenScale>().PlayReverse(false);
                    }
                
                }
                else if (du1 < m_ballRotateTime + m_ballUpTime + m_ballQuickFlyTime + m_ballStayTime + m_ballQuickFlyTime + m_mainCardMoveJianGe + m_mainCardMoveJianGe + m_mainCardMoveJianGe * 2f + DuKing)
                {
                    //前往中央下方
                    Vector3 fromV3 = kingGroup.transform.localPosition;
                    // Same per-frame halving step as the balls, moving the king group toward
                    // (0,-40,-40).
                    Vector3 toV3 = new Vector3(0, -40f, -40f);
                    float speed0 = Vector3.Distance(toV3, fromV3) / 0.1f;
                    float a = 100f;
                    float t = 0.05f;
                    Vector3 deltav3 = (toV3 - fromV3).normalized * (speed0 * t + a * t * t);
                    kingGroup.transform.localPosition = kingGroup.transform.localPosition + deltav3;
                }
              
                yield return null;
                du1 = Time.time - startTime1;
            }
            // Clears only the food slots; the king keeps its uid and card.
            for (int i = 1; i <= foodCnt; i++)
            {
                Destroy(cardObjs[i]);
                cardObjs[i] = null;
                roleUids[i] = -1;
                angles[i] = 0;
            } 
            m_bTem = true;
            m_bDisableScroll = true;
            foodCnt = 0;
            // lastFixAngle goes back to -π so the next rotation forces an immediate depth sort.
            globleAngle = 0; lastFixAngle = -Mathf.PI;

            kingGroup.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        finally
        {
            if (callback != null)
            {
                callback();
            }
        }
    }

    void fixEffectDepth(GameObject eft)
    { 
        ParticleSystem[] particleArray = eft.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem m_effect in particleArray)
        {
            // 5000 is the top of Unity's render queue range, so these particles draw after other
            // materials.
            m_effect.gameObject.renderer.material.renderQueue = 5000;
        }
    }

    void bornAnim(GameObject go)
    {
        StartCoroutine(_bornAnim(go));
    }

    IEnumerator globleRotate()
    {
        while (true)
        {
            yield return null;
            if (timestamp0 > 0)
            {
                // timestamp0 is -1 while there are no foods, which freezes globleAngle at its last
                // value.
                globleAngle = this.rotateSpeed * (Time.time - timestamp0);
            }
        }
    }

    IEnumerator _bornAnim(GameObject go)
    {
        float startTime = Time.time;
        float du = 0f;
        // Drops the card from y 200 to 0 along bornCurve over DuBorn seconds and stops early if
        // the card is destroyed.
        while (du < DuBorn && go != null)
        {
            yield return null;
            if (go != null)
            {
                Vector3 pos = go.transform.localPosition;
                pos.y = Mathf.Lerp(200f, 0f, bornCurve.Evaluate(du / DuBorn));
                go.transform.localPosition = pos;
				du = Time.time - startTime;
            }
        }
        if (go != null)
        {
            Vector3 p = go.transform.localPosition;
            p.y = 0;
            go.transform.localPosition = p;
        }
    }

    IEnumerator _fixRotate(bool isAdd)
    {
        fixDepth();
        // Snapshot of the start angles so every frame interpolates from the same origin.
        float[] tmp = new float[foodCnt + 1];
        for (int i = 1; i <= foodCnt; i++)
        {
            tmp[i] = angles[i];
        }
        // Slot i heads to da × (foodCnt − i): with foodCnt 3, slots 1, 2 and 3 go to 4π/3, 2π/3
        // and 0. With foodCnt 0 the loops do nothing.
        float da = (Mathf.PI * 2f) / foodCnt;
        float start = Time.time;
        float delta = 0f;
        while (delta < DuShift)
        {
            for (int i = 1; i <= foodCnt; i++)
            {
                if (i < angles.Length && i < tmp.Length)
                {
                    angles[i] = Mathf.Lerp(tmp[i], da * (foodCnt - i), delta / DuShift);
                }
            }
            yield return null;
            delta = Time.time - start;
        }
        for (int i = 1; i <= foodCnt; i++)
        {
            angles[i] = ((Mathf.PI * 2f) / foodCnt * (foodCnt - i));
        }
        fixDepth();
    }

    void fixRotate(Object cardPrefab, int pos, bool isAdd)
    {
        if (isAdd)
        {
            if (cardPrefab == null)
            {
                return;
            }
            GameObject go = (GameObject)GameObject.Instantiate(cardPrefab);
            cardObjs[pos] = go;
            // The king goes under kingGroup and foods under foodGroup at the group origin;
            // LateUpdate then moves foods onto the circle.
            go.transform.parent = (pos == 0) ? kingGroup.transform : foodGroup.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.transform.localEulerAngles = Vector3.zero;
            SkeletonAnimation anim = go.GetComponent<SkeletonAnimation>();
            anim.AnimationName = "stand";
            bornAnim(go);
        }
        else
        {
            StopCoroutine("_bornAnim");
            Destroy(cardObjs[pos]);
            cardObjs[pos] = null;
            // foodCnt was already decremented in doChange; later cards and angles shift down one
            // slot so slots 1 to foodCnt stay contiguous, matching the uid shift in delRoleAtIdx.
            if (pos != 0)
            {
                for (int i = pos; i < foodCnt + 1; i++)
                {
                    if (i == foodCnt + 1)
                    {
                        cardObjs[i] = null;
                        angles[i] = 0;
                    }
                    else
                    {
                        cardObjs[i] = cardObjs[i + 1];
                        angles[i] = angles[i + 1];
                    }
                }
            }
        }
        // Restarts the spread from the current angles so a previous spread does not fight the new
        // one.
        StopCoroutine("_fixRotate");
        StartCoroutine(_fixRotate(isAdd));
    }

    /// <summary>
    /// 根据position深度-由左往右递增
    /// </summary>
    void fixDepth()
    {
        foreach (GameObject card in cardObjs)
        {
            if (card != null)
            {
                var anim = card.GetComponent<SkeletonAnimation>();
                // Lower z gives a higher zIndex: with Radius 250, z of -250 gives 3510 and z of
                // 250 gives 3010.
                anim.zIndex = (int)(3010f + Radius - card.transform.localPosition.z);
            }
        }
    }

    /// <summary>
    /// Index 0 is the king card and indexes 1 to 6 are foods.
    /// </summary>
    GameObject[] cardObjs = new GameObject[7];
    /// <summary>
    /// -1 marks an empty slot. Index 7 is never assigned, so the shift in delRoleAtIdx copies -1
    /// into the last slot.
    /// </summary>
    private int[] roleUids = new int[8] { -1, -1, -1, -1, -1, -1, -1, -1 };
    float[] angles = new float[7];
    private float globleAngle = 0f;
    private float lastFixAngle = -Mathf.PI;

    private float timestamp0 = -1f;
	private float timestamp1 = -1f;

    private bool m_bTem = true;
    private bool m_bDisableScroll = true;

    GameObject m_eftBgObj;

    /// <summary>
    /// Returns true with the slot when uid was found and removed. Otherwise returns false with the
    /// slot it was placed in, or pos -1 when the king and all six food slots are full. Removing the
    /// last food sets timestamp0 to -1; adding the first restarts rotation from angle 0.
    /// </summary>
    bool doChange(int uid, out int pos)
    {
        pos = -1;
        for (int i = 0; i <= 6; i++)
        {
            if (roleUids[i] == uid)
            {
                pos = i;
                if (pos == 0)
                {
                    roleUids[0] = -1;
                }
                else
                {
                    delRoleAtIdx(pos);
                    if (--foodCnt <= 0)
                    {
                        timestamp0 = -1f;
                    }
                }
                return true;
            }
        }
        if (roleUids[0] == -1)
        {
            pos = 0;
            roleUids[0] = uid;
        }
        else if (foodCnt < 6)
        {
            pos = ++foodCnt;
            roleUids[pos] = uid;
            if (foodCnt >= 1 && timestamp0 == -1f)
            {
                timestamp0 = Time.time;
                globleAngle = 0f;
                lastFixAngle = -Mathf.PI;
            }
        }
        return false;
    }

    void delRoleAtIdx(int pos)
    {
        for (int i = pos + 1; i < 8; i++)
        {
            roleUids[i - 1] = roleUids[i];
        }
    }

    public void ShowFazhenAndHideEffectObj()
    {
        m_fazhenObj.GetComponent<TweenScale>().enabled = true;
        m_fazhenObj.GetComponent<TweenScale>().PlayForward();
        // The background glow is destroyed here only while a king is present.
        if (roleUids[0] != -1 && m_eftBgObj != null)
        {
            Destroy(m_eftBgObj);
        }
    }

    public void HideFazhenAndShowEffectObj()
    {
        if (m_eftBgObj != null)
        {
            Destroy(m_eftBgObj);
        }
        m_eftBgObj = GameObject.Instantiate(Resources.Load("Combine/winlight")) as GameObject;
        if (roleUids[0] != -1)
        {
            // The glow is attached to the king card, 51 units above it, and its particles render
            // one queue below the king's zIndex.
            m_eftBgObj.transform.parent = cardObjs[0].transform;
            var lp = cardObjs[0].transform.localPosition;
            m_eftBgObj.transform.localPosition = new Vector3(0, lp.y + 51, 0);
            m_eftBgObj.name = "eftBgObj";
            SkeletonAnimation anim = cardObjs[0].GetComponent<SkeletonAnimation>();
            m_eftBgObj.GetComponent<ParticleSystem>().renderer.material.renderQueue = anim.zIndex - 1;
        }
    }

    /// <summary>
    /// 展现天上的星星
    /// </summary>
    public void showSkyStarEft()
    {
    }
    /// <summary>
    /// 关闭展现天上的星星
    /// </summary>
    public void hideSkyStarEft()
    {
    }
}
