/*
 * Drives a Spine-animated battle character. It loads a death fade curve from a JSON text resource
 * through SAnimationCurveData, plays named animations on track 0 (most then queue a looping
 * "stand"), and tweens color, position and scale with iTween. Animation ends and keyframe events
 * are passed on to the owning SBattleActor. Color is kept in roleColor and copied to the skeleton
 * every Update, so tweens, the die fade and direct sets only write that field. Init must run
 * before StopAnimation, SetAnimationTimeScale or the render-depth setters, which use the
 * SkeletonAnimation it fetches without a null check.
 */
using Spine;
using UnityEngine;
using System.Collections;

/// <summary>
/// Converts between an array of Unity keyframes and a LitJson array of objects with the fields
/// inTangent, outTangent, tangentMode, time and value.
/// </summary>
public class SAnimationCurveData
{
    /// <summary>
    /// Stays null until InitFromJson receives a non-empty array.
    /// </summary>
    public Keyframe[] keyframeData;
    public SAnimationCurveData() { }
    public void InitFromStr(string jsonstr)
    {
        // Parse errors are caught and logged as a warning; a failure partway through the loop
        // leaves a partly filled array.
        try
        {
            LitJson.JsonData jd = LitJson.JsonMapper.ToObject(jsonstr);
            this.InitFromJson(jd);
        } catch ( System.Exception e)
        {
            Debug.LogWarning("JsonCovert Warning:" + e.ToString());
        }
    }
    public void InitFromJson(LitJson.JsonData data)
    {
        // Null, non-array or empty input leaves keyframeData as it was.
        if(data!=null && data.IsArray && data.Count>0)
        {
            keyframeData = new Keyframe[data.Count];
            for(int i=0;i<data.Count;i++)
            {
                // Each element must hold all five keys with a string form that float.Parse or
                // int.Parse accepts; ToJson writes them as strings, so its output parses back
                // here.
                float intangent = float.Parse(data[i]["inTangent"].ToString());
                float outtangent = float.Parse(data[i]["outTangent"].ToString());
                int tangetmode = int.Parse(data[i]["tangentMode"].ToString());
                float time = float.Parse(data[i]["time"].ToString());
                float value = float.Parse(data[i]["value"].ToString());
                Keyframe f = new Keyframe(time, value, intangent, outtangent);
                keyframeData[i] = f;
            }
        }
    }

    /// <summary>
    /// Returns null when there are no keyframes, otherwise one object per keyframe with every
    /// number stored as a string.
    /// </summary>
    public LitJson.JsonData ToJson()
    {
        if (keyframeData == null)
            return null;
        LitJson.JsonData root = new LitJson.JsonData(LitJson.JsonType.Array);
        foreach(Keyframe k in keyframeData)
        {
            LitJson.JsonData node = new LitJson.JsonData(LitJson.JsonType.Object);
            node["inTangent"] =(LitJson.JsonData)k.inTangent.ToString();
            node["outTangent"] = (LitJson.JsonData)k.outTangent.ToString();
            node["tangentMode"] = (LitJson.JsonData)k.tangentMode.ToString();
            node["time"] = (LitJson.JsonData)k.time.ToString();
            node["value"] = (LitJson.JsonData)k.value.ToString();
            root.asList().Add(node);
        }
        return root;
    }
}

public class SActorSpineRole : MonoBehaviour
{
    // animation
    SkeletonAnimation skeletonAnimation;
    /// <summary>
    /// Alpha over time for the death fade; stays null when the resource is missing, and then DoDie
    /// returns 0 and Update skips the fade.
    /// </summary>
    AnimationCurve dieAlphaCurve;
    Color roleColor = new Color(1,1,1,1);
    SBattleActor roleActor;
    public int defaulltRenderQ;
    int _cr;
    /// <summary>
    /// Setting this also copies the value into the skeleton's zIndex, so every depth change goes
    /// through here.
    /// </summary>
    public int currentRenderQ
    {
        get { return _cr; }
        set
        {
            _cr = value;
            skeletonAnimation.zIndex = currentRenderQ;
        }
    }
    /// <summary>
    /// Home local position, restored after a hit reaction.
    /// </summary>
    Vector3 rolePostion;
    bool bFrozen = false;
    bool bInSpecialAction = false;
    bool bStartDie = false;
    /// <summary>
    /// Seconds elapsed on the die curve, reset to 0 when the fade ends.
    /// </summary>
    float dieAlphaActiveTime = 0;

    public void Init(SBattleActor actor)
    {
        skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
        // Both handlers stay subscribed for the component's lifetime; OnAniEnd reports finished
        // one-shot animations and OnAniEvent handles keyframe events.
        skeletonAnimation.state.End += OnAniEnd;
        skeletonAnimation.state.Event += OnAniEvent;
        // A missing text asset leaves dieAlphaCurve null instead of failing Init.
        TextAsset ta = Resources.Load("Txt/SpineDieAlphaCurve") as TextAsset;
        if(ta!=null)
        {
            InitDieAlphaCurve(ta.text);
        }
        roleActor = actor;
    }
    void InitDieAlphaCurve(string curveStr)
    {
        SAnimationCurveData scd = new SAnimationCurveData();
        scd.InitFromStr(curveStr);
        dieAlphaCurve = new AnimationCurve(scd.keyframeData);
    }

    public Vector3 GetRoleWorldPos()
    {
        return this.transform.position;
    }
    public Vector3 GetRoleLocalPos()
    {
        return this.transform.localPosition;
    }
    void Update()
    {
        if (skeletonAnimation == null)
            return;
        // Reapplied every frame, so a value written by a tween or OnRoleColorChange shows on the
        // next Update.
        skeletonAnimation.customColor = roleColor;
        // alpha change call at here
        if (bStartDie && dieAlphaCurve!=null)
        {
            Keyframe[] kf = dieAlphaCurve.keys;
            if(kf!=null && kf.Length>0)
            {
                // Alpha is sampled before deltaTime is added, so the first frame uses time 0; with
                // a last key at 1.5 the fade runs about 1.5 seconds, then the flag clears and the
                // last sampled color stays in roleColor.
                float endtime = kf[kf.Length - 1].time;
                Color c = new Color(1,1,1,dieAlphaCurve.Evaluate(dieAlphaActiveTime));
                dieAlphaActiveTime += Time.deltaTime;
                if(dieAlphaActiveTime>endtime)
                {
                    dieAlphaActiveTime = 0;
                    bStartDie = false;
                }
                OnRoleColorChange(c);
            }
        }
    }

    public void SetSpecialAction(bool bspecial)
    {
        bInSpecialAction = bspecial;
    }
    public bool IsInSpecialAction()
    {
        return bInSpecialAction;
    }
    // render zorder
    public void SetDefaultRenderDepth(int renderQ)
    {
        // Stores the default and applies it at once, so BringToDefalutQ later returns to this
        // value.
        defaulltRenderQ = renderQ;
        currentRenderQ = defaulltRenderQ;
    }

    public void BringToRenderQ(int renderQ)
    {
        currentRenderQ = renderQ;
    }

    public void BringToDefalutQ()
    {
        currentRenderQ = defaulltRenderQ;
    }

    public int GetRenderQ()
    {
        return currentRenderQ;
    }

    public Vector3 GetLauchPoint()
    {
        Vector3 worldPos = Vector3.zero;
        // When no LauchPoint child exists, a temporary sibling 100 local units above the role
        // gives a world point that respects the parent's scale and rotation; the node is destroyed
        // right after its position is read.
        Transform tsPoint = gameObject.transform.FindChild("LauchPoint");
        if(tsPoint==null)
        {
            GameObject node = new GameObject();
            node.transform.parent = this.transform.parent;
            node.transform.localScale = Vector3.one;
            node.transform.localPosition = this.transform.localPosition + new Vector3(0, 100);
            worldPos = node.transform.position;
            GameObject.Destroy(node);
        }else
        {
            worldPos = tsPoint.position;
        }
        return worldPos;
    }
    public Vector3 GetHitPoint()
    {
        Vector3 worldPos = Vector3.zero;
        // Same lookup and 100-unit fallback as GetLauchPoint, but for a child named HitPoint.
        Transform tsPoint = gameObject.transform.FindChild("HitPoint");
        if (tsPoint == null)
        {
            GameObject node = new GameObject();
            node.transform.parent = this.transform.parent;
            node.transform.localScale = Vector3.one;
            node.transform.localPosition = this.transform.localPosition + new Vector3(0, 100);
            worldPos = node.transform.position;
            GameObject.Destroy(node);
        }
        else
        {
            worldPos = tsPoint.position;
        }
        return worldPos;
    }
    public void SetRoleDefaultPos(Vector3 pos)
    {
        rolePostion = pos;
    }
    public Vector3 GetRoleDefaultPos()
    {
        return rolePostion;
    }
    public void OnRoleColorChange(Color color)
    {
        // Only records the color; Update pushes it to the skeleton.
        roleColor = color;
    }
    public Color GetCurrentColor()
    {
        return roleColor;
    }
    void OnRolePosChange(Vector3 pos)
    {
        // Target of the "onupdate" callback in OnPosTo, called by name with each interpolated
        // position.
        this.transform.localPosition = pos;
    }

    public void OnColorTo(Color from, Color to, float time, iTween.LoopType looptype = iTween.LoopType.none)
    {
        // Stops every value tween on this object, including position tweens from OnPosTo, before
        // starting a new color tween.
        iTween.Stop(this.gameObject, "value");
        this.OnRoleColorChange(from);
        // iTween calls OnRoleColorChange by name each frame with the interpolated color.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", from, "to", to, "easetype", iTween.EaseType.linear, "onupdate", "OnRoleColorChange", "time", time,"looptype",looptype));
    }
    public void OnColorTo(Color from, Color to, float time, iTween.EaseType type,string callback)
    {
        // Unlike the other overload this does not stop running value tweens; the callback is a
        // method name invoked on this object when the tween completes.
        this.OnRoleColorChange(from);
        iTween.ValueTo(this.gameObject, iTween.Hash("from", from, "to", to, "easetype", type, "onupdate", "OnRoleColorChange", "time", time, "oncomplete", callback));
    }

    public void OnPosTo(Vector3 from, Vector3 to, float time,string callback)
    {
        // Snaps to the start position first so the tween begins where it reports.
        this.OnRolePosChange(from);
        // to
        iTween.ValueTo(this.gameObject,
        iTween.Hash(
        "from", from,
        "to", to,
        "easetype", iTween.EaseType.linear,
        "onupdate", "OnRolePosChange",
        "time", time,
        "oncomplete",callback
        ));
    }
    public void OnPosTo(Vector3 from, Vector3 to, float time)
    {
        this.OnRolePosChange(from);
        // to
        iTween.ValueTo(this.gameObject,
        iTween.Hash(
        "from", from,
        "to", to,
        "easetype", iTween.EaseType.linear,
        "onupdate", "OnRolePosChange",
        "time", time
        ));
    }
    #region Animation Part
    public void SetFrozen(bool forzen)
    {
        // Freezing clears all tracks; unfreezing returns to the looping stand, which DoBattleStand
        // refuses while frozen.
        bFrozen = forzen;
        if (bFrozen)
            this.StopAnimation();
        else
            this.DoBattleStand();
    }
    public void SetActive(bool bactive)
    {
        this.gameObject.SetActive(bactive);
    }
    // interrupt all animation
    public void StopAnimation()
    {
        // Removes every entry on every track, interrupting whatever is playing.
        skeletonAnimation.state.ClearTracks();
    }
    /*
     * 站立动作
     */ 
    public void DoBattleStand()
    {
        // Replaces whatever is on track 0 with a looping stand.
        if (CheckAnimation("stand") && !bFrozen)
            skeletonAnimation.state.SetAnimation(0, "stand", true);
    }
    /*
     * 普攻动作 标准 attack stand
     */ 
    public void DoCommonAttack()
    {
        if(CheckAnimation("attack") && CheckAnimation("stand"))
        {
            // SetAnimation interrupts track 0; AddAnimation with delay 0 queues a looping stand
            // after the attack, so the role settles without further calls.
            skeletonAnimation.state.SetAnimation(0, "attack", false);
            skeletonAnimation.state.AddAnimation(0, "stand", true, 0);
        }else
        {
            Debug.LogWarning("Failed do Normal Attack!!");
            return;
        }
    }
    /*
     * 召唤动作
     */ 
    public void DoCallAction()
    {
        // Fallback chain callskill, then skill, then skill2; a skeleton that only has skill2 plays
        // skill2.
        string aname = "callskill";
        if (!CheckAnimation(aname))
            aname = "skill";
        if(!CheckAnimation(aname))
            aname = "skill2";
        if (CheckAnimation(aname) && CheckAnimation("stand"))
        {
            skeletonAnimation.state.SetAnimation(0, aname, false);
            skeletonAnimation.state.AddAnimation(0, "stand", true, 0);
        }
        else
        {
            Debug.LogWarning("Failed do Call Action!!");
            return;
        }
    }

    /*
     * 归位动作
     */
    public void DoCollectAction()
    {
        if (CheckAnimation("callback") && CheckAnimation("stand"))
        {
            skeletonAnimation.state.SetAnimation(0, "callback", false);
            skeletonAnimation.state.AddAnimation(0, "stand", true, 0);
        }
        else
        {
            Debug.LogWarning("Failed do Call Action!!");
            return;
        }
    }
    /*
     * win
     */ 
    public float DoWinAction()
    {
        float ftime = 0;
        if (CheckAnimation("win") && CheckAnimation("stand"))
        {
            // Queued with AddAnimation, so win starts after the current entry; the entry's endTime
            // is returned, or 0 when win or stand is missing.
            TrackEntry tr = skeletonAnimation.state.AddAnimation(0, "win", false, 0);
            ftime = tr.endTime;
        }
        else
        {
            Debug.LogWarning("Failed do Call Action!!");
            return ftime;
        }
        return ftime;
    }
    /*
     * lose
     */
    public float DoLoseAction()
    {
        float ftime = 0;
        if (CheckAnimation("lose") && CheckAnimation("stand"))
        {
            // Unlike DoWinAction this interrupts the current animation immediately.
            TrackEntry tr = skeletonAnimation.state.SetAnimation(0, "lose", false);
            ftime = tr.endTime;
            Debug.LogWarning("cost time is:" + ftime.ToString());
        }
        else
        {
            Debug.LogWarning("Failed do Call Action!!");
            return ftime;
        }
        return ftime;
    }
    /*
     * Appear
     */ 
    public float DoAppearAction()
    {
        float ftime = 0;
        if (CheckAnimation("appear") && CheckAnimation("skill"))
        {
            TrackEntry tr1 = skeletonAnimation.state.SetAnimation(0, "appear", false);
            TrackEntry tr2 = skeletonAnimation.state.AddAnimation(0, "skill", false, 0);
            // Returned time is the sum of both entries, e.g. appear 0.8 plus skill 1.2 gives 2.0.
            ftime = tr1.endTime + tr2.endTime;
        }
        else
        {
            Debug.LogWarning("Failed do Appear Action!!");
            return ftime;
        }
        return ftime;
    }
    /*
     * AnimationDoTimeScale
     */ 
    public void SetAnimationTimeScale(float scale)
    {
        // OnAniEnd resets this to 1 whenever a one-shot track ends.
        skeletonAnimation.SetTimeScale(scale);
    }
    /*
     * under attack
     */
    public void DoUnderAttack()
    {
        // Clears animations and stops color, position and shake tweens, then snaps home so
        // repeated hits do not build up shake offsets.
        StopAnimation();
        iTween.Stop(this.gameObject, "value");
        iTween.Stop(this.gameObject, "Shake");
        this.transform.localPosition = rolePostion;
        // Flashes white to red over 0.2 seconds, then OnUnderAttackOver restores position, color
        // and stand.
        this.OnColorTo(Color.white, Color.red, 0.2f, iTween.EaseType.easeInBack, "OnUnderAttackOver");
        // Shakes along x by 0.3 for the same 0.2 seconds as the color flash.
        iTween.ShakePosition(this.gameObject, new Vector3(0.3f, 0, 0), 0.2f);
    }
    void OnUnderAttackOver()
    {
        this.transform.localPosition = rolePostion;
        this.OnRoleColorChange(Color.white);
        DoBattleStand();
    }
    /*
     * 技能攻击
     */
    public void DoSkillAttack()
    {
        if(CheckAnimation("skill") && CheckAnimation("stand"))
        {
            skeletonAnimation.state.SetAnimation(0, "skill", false);
            skeletonAnimation.state.AddAnimation(0, "stand", true, 0);
        }
        else
        {
            Debug.LogWarning("Failed do Skill Attack!!");
            return;
        }
    }
    /*
     * 召唤技能攻击
     */ 
    public void DoCallSummonAttack()
    {
        // Same fallback as DoCallAction but without the skill2 step.
        string aname = "callskill";
        if (!CheckAnimation(aname))
            aname = "skill";
        if (CheckAnimation(aname) && CheckAnimation("stand"))
        {
            skeletonAnimation.state.SetAnimation(0, aname, false);
            skeletonAnimation.state.AddAnimation(0, "stand", true, 0);
        }
        else
        {
            Debug.LogWarning("Failed do Skill Attack!!");
            return;
        }
    }
    /*
     * 走动
     */ 
    public void DoMoveToPos(Vector3 pos, bool bLocal, float time)
    {
        // A time of zero or less snaps instantly, in local or world space as bLocal says.
        if(time>0)
            iTween.MoveTo(this.gameObject,iTween.Hash("islocal",bLocal,"position",pos,"time",time));
        else
        {
            if (bLocal)
                this.transform.localPosition = pos;
            else
                this.transform.position = pos;
        }
    }
    /*
     * ScaleTO
     */ 
    public void DoScaleTo(float scale, float time)
    {
        if (time > 0)
            iTween.ScaleTo(this.gameObject, new Vector3(scale, scale, 1), time);
        else
            this.transform.localScale = new Vector3(scale, scale, 1);
    }
    /*
     * 阵亡
     */ 
    public float DoDie()
    {
        // Only sets the flag; Update drives the fade, and the returned last key time, e.g. 1.5,
        // tells the caller how long it lasts.
        if(dieAlphaCurve==null)
        {
            Debug.LogWarning("can not find DieAlphaCurve!");
            return 0;
        }
        int kfn = dieAlphaCurve.keys.Length;
        bStartDie = true;
        return dieAlphaCurve.keys[kfn - 1].time;
    }
    #endregion
    /*
     * Spine Action
     */
    bool CheckAnimation(string name)
    {
        if (skeletonAnimation == null)
            return false;
        // Exact, case-sensitive lookup in the skeleton data; a missing name makes every Do method
        // skip or log.
        Spine.Animation ani = skeletonAnimation.state.Data.skeletonData.FindAnimation(name);
        if (ani == null)
            return false;
        return true;
    }
    // spine animate callback
    public void OnAniEnd(Spine.AnimationState state, int trackIndex)
    {
        // Runs for every track end, undoing slow motion or any SetAnimationTimeScale value.
        skeletonAnimation.SetTimeScale(1);
        TrackEntry te = state.GetCurrent(trackIndex);
        if (te == null)
            return;
        // Looping entries such as stand are ignored, so only one-shot animations reach the actor.
        if(te.Loop)
        {
            return;
        }
        // The entry's string form is compared with animation names; names other than attack, skill
        // and appear are only logged.
        string aniname = te.ToString();
        if (roleActor == null)
            return;
        // Only a warning; dispatch below goes on either way.
        if (state.Data.skeletonData.Events == null || state.Data.skeletonData.Events.Count <= 0)
            Debug.LogWarning("do not Use Event If Freeze,Docheck");
        
        if (aniname.Equals("attack"))
            roleActor.On_SpineEndCommonAttackKey();
        else if (aniname.Equals("skill"))
            roleActor.On_SpineEndSkillKey();
        else if (aniname.Equals("appear"))
            roleActor.On_SpineEndAppearKey();
        else
            Debug.LogWarning("end other ani" + aniname);
    }

    public void OnAniEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (roleActor == null)
            return;
        string eventName = e.ToString();
        // Each event name is accepted in PascalCase or all lowercase.
        if (eventName.Equals("MultiMeleeKey")|| eventName.Equals("multimeleekey"))
            roleActor.On_SpineCommonMultikey();
        else if (eventName.Equals("MeleeKey")|| eventName.Equals("meleekey"))
        {
            TrackEntry entry = state.GetCurrent(trackIndex);
            // Time left in the current entry, e.g. EndTime 1.2 and time 0.5 passes 0.7 to the
            // actor.
            float fLast = entry.EndTime - entry.time;
            roleActor.On_SpineCommonAttackKey(fLast);
        }
        else if (eventName.Equals("SkillKey") || eventName.Equals("skillkey"))
        {
            if (IsInSpecialAction())
            {
                // Slows the skeleton to 1/15 speed; the coroutine waits one second of game time,
                // in which the animation advances about 0.067 seconds.
                skeletonAnimation.SetTimeScale(1.0f / 15.0f);
                Singleton<SNormalBattleController>.GetInstance().GetBattleController().GetMeshView().ShowBlackMesh(true);
                // Raises render depth to the fixed value 3901; WaitSlowSkillAction restores the
                // default only for non-summon actors.
                BringToRenderQ(3901);
                // Grows to 1.3 times the actor's scale for its index position over 0.2 seconds;
                // the coroutine scales it back.
                DoScaleTo(roleActor.GetScale(roleActor.GetIndexPos()) * 1.3f, 0.2f);
                TrackEntry entry = state.GetCurrent(trackIndex);
                StartCoroutine(WaitSlowSkillAction(1, entry));
            }
            else
            {
                TrackEntry entry = state.GetCurrent(trackIndex);
                float fLast = entry.EndTime - entry.time;
                roleActor.On_SpineSkillKey(fLast);
            }
        }
    }

    IEnumerator WaitSlowSkillAction(float time,TrackEntry te)
    {
        yield return new WaitForSeconds(time);
        // Resumes at 1.2 speed, which OnAniEnd resets to 1 when the skill ends.
        skeletonAnimation.SetTimeScale(1.2f);
        DoScaleTo(roleActor.GetScale(roleActor.GetIndexPos()), 0.2f);
        // Remaining time is read after the wait, so it reflects the slowed playback.
        float lasttime = te.EndTime - te.time;
        // Exact type comparison: for SSummonActor the black mesh stays shown and the raised depth
        // is kept.
        if (roleActor.GetType() != typeof(SSummonActor))
        {
            Singleton<SNormalBattleController>.GetInstance().GetBattleController().GetMeshView().ShowBlackMesh(false);
            BringToDefalutQ();
        }
        roleActor.On_SpineSkillKey(lasttime);
        // Clears the flag so the next SkillKey takes the normal path.
        SetSpecialAction(false);
    }
}
