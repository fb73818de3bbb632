/*
 * Base battle participant that tracks a unit's grid position, HP, a one-shot callback, its lazily
 * created spine role object and its continuing-buff state. SetToBattle and SetToPrepare place the
 * role through the battle controller's layout controller and record which pack and slot it
 * occupies. Skill hooks create pooled effects scaled and layered to match the role, and
 * On_DealSkillAtBegin records continuing-buff info on the caster and targets.
 * On_ActiveContinueBuff later turns that info into effect objects, keeping at most one visible.
 * Die and Clear tear down the buff objects, and the skill and attack hooks are left empty for
 * subclasses to override.
 */
using UnityEngine;
using System.Collections.Generic;

public class SBattleActor : SActor
{
    /// <summary>
    /// GetSide tests this ID for the substring "atk", so it must be set before any side lookup. A
    /// null ID throws there. It is also copied into SContinueBuffInfo.senderID, where "_SM" selects
    /// the NPC buff table.
    /// </summary>
    public string battleActorID = null;
    /// <summary>
    /// Holds an enumPackPos value stored as an int; GetPackPos casts it back.
    /// </summary>
    private int currentPackPos;
    private int currentIndexPos;

    /// <summary>
    /// Set to 10000 by SetToBattle. SetToPrepare compares against it to skip a move to the same
    /// slot and to know which prepare slot to clear.
    /// </summary>
    private int prepareIndexPos;
    private int currentHp;

    private int maxHP;
    protected int actorAttackType;
    protected int actorAtkSoundType;
    protected string actorName;
    protected enumPosType targetPos;

    /// <summary>
    /// One-shot: ExcuteCallback invokes it and then nulls it.
    /// </summary>
    protected CallBack callback;

	private GameObject actorRole;

    /// <summary>
    /// Keyed by the buff opp number as a string (buffopp.ToString()). Each value is the effect
    /// object shown for that continuing buff.
    /// </summary>
    public Dictionary<string, GameObject> continuebuffobjContainer = new Dictionary<string, GameObject>();
    public List<SBattleBuff> battleBuffList = new List<SBattleBuff>();
    /// <summary>
    /// Filled by On_DealSkillAtBegin and searched by GetContinueBuffInfoByBuffOpp to find which
    /// effect to spawn for an opp.
    /// </summary>
    List<SContinueBuffInfo> continuebuffinfoList = new List<SContinueBuffInfo>();
    /// <summary>
    /// Opps in activation order; the last entry is the one re-shown when another buff's effect is
    /// removed.
    /// </summary>
    List<int> continueBuffOppList = new List<int>();

    SRoleHPView hpView;

    bool bStartDoBuff = false;
    #region attibute for battle

    public int GetAttackType()
    {
        return actorAttackType;
    }
    public enumPosType GetTargetPosType()
    {
        return targetPos;
    }
    public enumPackPos GetPackPos()
    {
        return (enumPackPos)currentPackPos;
    }
    public virtual string GetName()
    {

        return actorName;
    }
	public void UpdatePackPos(int pos)
	{
		currentPackPos = pos;
	}
    public void UpdateIndexPos(int index)
    {
        currentIndexPos = index;
    }
    public int GetIndexPos()
    {
        return currentIndexPos;
    }
    public void UpdatePrepareIndex(int index)
    {
        prepareIndexPos = index;
    }
    public int GetPrepareIndex()
    {
        return prepareIndexPos;
    }
    public int GetCurrentHP()
    {
        return currentHp;
    }
    public void SetCurrentHp(int value)
    {
        currentHp = value;
    }
    public int GetMaxHP()
    {
        return maxHP;
    }
    public void SetMaxHP(int value)
    {
        maxHP = value;
    }
	public virtual string GetSpineResName()
	{
		// Base version logs an error and returns an empty name, so GetSpineRole cannot build a
		// role unless a subclass overrides this.
		Debug.LogError("you need to set ResName");
		return string.Empty;
	}
    public void SetActorDoBuff(bool bdo)
    {
        bStartDoBuff = bdo;
    }
    public bool IsActorDoBuff()
    {
        return bStartDoBuff;
    }
    public void SetCallBack(CallBack cb)
    {
        callback = cb;
    }
    public CallBack GetCallBack()
    {
        return callback;
    }
    /// <summary>
    /// The field is cleared after the call, so a callback set through SetCallBack while the old one
    /// runs is discarded too.
    /// </summary>
    public void ExcuteCallback()
    {
        if (callback != null)
        {
            callback();
        }
        callback = null;
    }
    public enumBSide GetSide()
    {
        // Any ID containing "atk" is the left side; every other ID is the right side.
        return battleActorID.Contains("atk") ? enumBSide.B_Left : enumBSide.B_Right;
    }
    #endregion
    #region common Method
    /// <summary>
    /// Integer division pairs slots. Indexes 0–1 give 0.85, 2–3 give 0.90 and 4–5 give 0.95, and 6
    /// or more clamp to 1.0. Index -2 gives 0.80.
    /// </summary>
    public virtual float GetScale(int index)
    {
        int i = index / 2;
        return Mathf.Clamp01(0.85f + i * 0.05f);
    }
    /// <summary>
    /// Creates the role on first use and initialises its SActorSpineRole with this actor. On
    /// failure it returns null and leaves actorRole null, so the next call tries again.
    /// </summary>
    public SActorSpineRole GetSpineRole()
    {
		if(actorRole == null)
		{
            actorRole = SSpineRoleCreater.GetInstance().CreateBattleSpineRole(GetSpineResName());
			if(actorRole == null)
			{
				Debug.LogError("can not Create Spinereole:" + GetSpineResName());
				return null;
				
			}
			actorRole.GetComponent<SActorSpineRole>().Init(this);

			
		}
		return actorRole.GetComponent<SActorSpineRole>();
    }
    /// <summary>
    /// Without the flag the actor is only queued on the controller's delete list. With it the role
    /// is destroyed now, or an error is logged if there is none.
    /// </summary>
    public void DestorySpineRole(bool beimmediatley = false)
    {
        if (beimmediatley)
        {
            if (actorRole != null)
            {
                GameObject.Destroy(actorRole);
                actorRole = null;
            }
            else
            {
                Debug.LogError("destroy null" + battleActorID);
            }
        }
        else
        {
            GetBattleController().AddActorToDelList(this);
        }
    }
    public SRoleHPView GetRoleHpView()
    {
        return hpView;
    }
    /// <summary>
    /// Steps run in order. Activation, layout placement, then recording the default position from
    /// the local position the layout just set. The prepare index of 10000 marks the actor as no
    /// longer holding a prepare slot. The HP bar follows the new position, and finally the grid
    /// cells the role covers are filled.
    /// </summary>
    public void SetToBattle(int index)
    {
        enumBSide side = GetSide();
        GetSpineRole().SetActive(true);
        GetSpineRole().DoBattleStand();
        GetBattleController().GetLayOutCtrl().AddRole(this, side, index);
        UpdateIndexPos(index);
        UpdatePackPos((int)enumPackPos.PP_InBattle);
        UpdatePrepareIndex(10000);
        GetSpineRole().SetRoleDefaultPos(GetSpineRole().gameObject.transform.localPosition);
        //其他的Buff跟血条的处理
        if (hpView != null)
        {
            hpView.UpdateLocalPos(GetSpineRole().GetRoleLocalPos());
        }

        GetBattleController().GetLayOutCtrl().FillGridByRole(this);
    }
    /// <summary>
    /// Returns early if already in this slot. Otherwise the previous slot is marked empty before
    /// the new one is marked BGS_FillOne, so two slots never both claim this actor.
    /// </summary>
    public void SetToPrepare(int index)
    {
        int lastprepareindex = GetPrepareIndex();
        enumBSide side = GetSide();
        if (lastprepareindex == index)
        {
            return;
        }
        //清掉上次的状态
        GetBattleController().GetLayOutCtrl().UpdateGridStateByIndex(side, lastprepareindex, enumBGridState.BGS_Empty);
        GetSpineRole().SetActive(true);
        GetBattleController().GetLayOutCtrl().AddRole(this, side, index);

        UpdatePackPos((int)enumPackPos.PP_InPrepare);
        //刷上去
        GetBattleController().GetLayOutCtrl().UpdateGridStateByIndex(side, index, enumBGridState.BGS_FillOne);
        UpdatePrepareIndex(index);

    }
	/// <summary>
	/// Only detaches and hides the role. actorRole is kept, so GetSpineRole later returns the same
	/// object.
	/// </summary>
	public void RemoveFromBattle()
	{
		if(actorRole != null)
		{
            actorRole.transform.parent = null;
			actorRole.gameObject.SetActive(false);
		}

	}

    public void AddContinueBuffInfo(SContinueBuffInfo info)
    {
        continuebuffinfoList.Add(info);
    }
    public void ClearContinueBuffInfo()
    {
        continuebuffinfoList.Clear();
    }
    /// <summary>
    /// Senders whose ID contains "_SM" are looked up in the NPC buff table, others in the card
    /// table, with skillID + 10000 as key. For example, skillID 25 looks up 10025. Returns the
    /// first info whose buff data has the requested buffOpp, or null.
    /// </summary>
    public SContinueBuffInfo GetContinueBuffInfoByBuffOpp(int opp)
    {
        SSkillBuffData data=null;

        foreach (SContinueBuffInfo info in continuebuffinfoList)
        {
            if(info.senderID.Contains("_SM"))
            {
                data = DefaultDataManager.Instance.GetNPCSkillBuffDataByID(info.skillID + 10000);
            }
            else
            {
                data = DefaultDataManager.Instance.GetCardSkillBuffDataByID(info.skillID + 10000);
            }
            if (data != null&&data.buffOpp==opp)
            {
                return info;
            }
        }
        return null;
    }
    public void AddContinueBuffOpp(int opp)
    {
        continueBuffOppList.Add(opp);
    }
    public int GetLastContinueBuffOpp()
    {
        // An empty list yields -1, which DeActiveConBuff treats as an inconsistent state.
        if(continueBuffOppList.Count>0)
        {
            return continueBuffOppList[continueBuffOppList.Count-1];
        }
        return -1;
    }
    /// <summary>
    /// Removes only the first matching entry, so an opp activated twice needs two removals.
    /// </summary>
    public void RemoveContinueBuffOpp(int opp)
    {
        for (int i = 0; i < continueBuffOppList.Count;i++ )
        {
            if(continueBuffOppList[i]==opp)
            {
                continueBuffOppList.RemoveAt(i);
                return;
            }
        }
    }

    public List<int> GetContinueBuffOppList()
    {
        return continueBuffOppList;
    }
    public void ClearAllContinueBuffOpp()
    {
        continueBuffOppList.Clear();
    }

    /// <summary>
    /// If the key already exists the new object is ignored and not stored.
    /// </summary>
    public void AddContinubuffObj(string oppKey,GameObject effectObj)
    {
        if(!continuebuffobjContainer.ContainsKey(oppKey))
        {
            continuebuffobjContainer.Add(oppKey, effectObj);
        }
    }
    public SBattleController GetBattleController()
    {
        // Every actor reaches the same controller through the SNormalBattleController singleton.
        return Singleton<SNormalBattleController>.GetInstance().GetBattleController();
    }
    public SBattleAction GetCurrentAction()
    {
        SBattleAction current = GetBattleController().GetCurrentActorManager().GetCurrentAction();
        if (current == null)
        {
            Debug.Log("can not find Current Action!");
        }
        return current;
    }
	//临时用，用来生成模型
	public void InitSpineRole(UnityEngine.Object obj,string rolename)
	{
		// A null prefab is ignored, and a second call keeps the existing role and only warns.
		if(obj == null)
		{
			return;
		}
		if(actorRole != null)
		{
			Debug.LogWarning("duplicate Init Spine!");
			return;
		}
		// The copy gets a fresh SActorSpineRole, is put in its stand pose and then hidden until
		// SetToBattle or SetToPrepare activates it.
		actorRole = Object.Instantiate(obj) as GameObject;
		actorRole.name = rolename;
		SActorSpineRole actorspine = actorRole.AddComponent<SActorSpineRole>();
		actorspine.Init(this);
        actorspine.DoBattleStand();
        actorRole.SetActive(false);



	}
    /// <summary>
    /// 生成这个Actor的血条
    /// </summary>
    public void InitHpView()
    {
        // The controller builds the bar; SetToBattle repositions it only if this has been called
        // first.
        hpView = this.GetBattleController().CreateNewHPView(this);
    }
    public virtual SSkillBuffData GetSkillBuffData(int id)
    {
        return null;
    }
    public virtual void UpdateHP(int value)
    {

    }
    public virtual void MoveToPos(int index)
    {

    }
    public int GetRenderDepthByIndex(int index)
    {
        // Each slot is 10 depth units apart from 3100; index 2 gives 3120.
        return 3100 + index * 10;

    }
    #endregion

    #region Effect

    /// <summary>
    /// 在施放技能时候的特效，角色TS#_SS#
    /// </summary>
    public virtual float On_SkillCastEffect(string name)
    {
        // Returns a fixed 0.5 seconds rather than the effect's real length, or 0 if the pool
        // cannot supply the effect.
        float lasttime = 0.0f;
        //播放完整的一段特效

        GameObject obj = GetBattleController().GetEffectPoolContainer().CreateEffectFromPool(name);
        if (obj == null)
        {
            Debug.LogWarning("can not Create Effect:" + name);
            return lasttime;

        }
        // Copies the role's layer and renders one queue step above it so the effect draws over the
        // character. It is also sized by GetScale for the actor's slot.
        NGUITools.SetLayer(obj, this.GetSpineRole().gameObject.layer);
        SEffect se_effect = obj.GetComponent<SEffect>();
        if (se_effect!=null&&se_effect.EffectObject == null)
        {
            Debug.LogError("se effectobject is NULL");
        }
        se_effect.Init(name, false, this.GetSpineRole().GetRoleWorldPos());
        se_effect.SetRenderQ(GetSpineRole().GetRenderQ() + 1);
        se_effect.SetScale(GetScale(GetIndexPos()));
        se_effect.StartEffect();
        
        lasttime = 0.5f;
        return lasttime;

    }
    /// <summary>
    /// 在受击时候的特效，角色TS#_HS#
    /// </summary>
    public virtual float On_SkillHitEffect(string name)
    {
        float lasttime = 0.0f;
        GameObject obj = GetBattleController().GetEffectPoolContainer().CreateEffectFromPool(name);
        // Same setup as the cast effect. Callers receive 0.5 seconds, or 0 when the effect cannot
        // be created.
        if (obj == null)
        {
            Debug.LogWarning("can not Create Effect:" + name);
            return lasttime;

        }
        NGUITools.SetLayer(obj, this.GetSpineRole().gameObject.layer);
        SEffect se_effect = obj.GetComponent<SEffect>();
        if (se_effect != null && se_effect.EffectObject == null)
        {
            Debug.LogError("se effectobject is NULL");
        }
        se_effect.Init(name, false, this.GetSpineRole().GetRoleWorldPos());
        se_effect.SetRenderQ(GetSpineRole().GetRenderQ()+1);
        se_effect.SetScale(GetScale(GetIndexPos()));
        se_effect.StartEffect();

        lasttime = 0.5f;
        return lasttime;

        
        
    }
    /// <summary>
    /// 播放gif，给buff用
    /// </summary>
    public float On_PlayFrame(string name,bool bloop)
    {
        // Frames go into the behind-frame container at the role's local position, not onto the
        // role itself.
        Transform tf = GetBattleController().GetBehindFrameContainer();
        GameObject obj = GetBattleController().GetEffectPoolContainer().CreateFrameFromPool(name);
        if (obj == null)
        {
            Debug.LogWarning("can not Create Frame:" + name);
            return 0.0f;
        }
        obj.transform.parent = tf;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = GetSpineRole().GetRoleLocalPos();
        DynamicTextureFrame eff = obj.GetComponentInChildren<DynamicTextureFrame>();
        eff.bLoop = bloop;
        eff.StartFrame();
        // Unlike the effect methods, this returns the frame's own duration.
        return eff.GetEffectTime();
    }
    #endregion
    #region SkillActionRelated
    public virtual void On_StartDoSkill(List<SBattleActor> targetlist, SSkillBuffData data, CallBack callback)
    {

    }
    public void On_DealSkillAtBegin(List<SBattleActor> targetlist,SSkillBuffData skilldata)
    {
		// Any effect or buff name starting with "N" is treated as absent and skipped.
		GetBattleController().On_BehindSkillShow(skilldata.skillName, new Color32(73,164,243,255), GetSpineRole().GetRoleLocalPos());
        if (!skilldata.sendEffectName_0.StartsWith("N"))
        {
            On_SkillCastEffect(skilldata.sendEffectName_0);
            Debug.Log(battleActorID+"play skill start effect:" + skilldata.sendEffectName_0);
        }
        if (!skilldata.sendEffectName_1.StartsWith("N")&&targetlist!=null)
        {

            // Ranged skills play one area effect. Its side comes from the last target, and the row
            // argument is maxind/4 + 1. A highest target index of 5 gives row 2. An empty target
            // list gives row 1 on the left side.
            if (skilldata.skillRange > 0)
            {
                enumBSide side = enumBSide.B_Left;
                int maxind = 0;
                foreach(SBattleActor actor in targetlist)
                {
                    maxind = Mathf.Max(maxind, actor.GetIndexPos());
                    side = actor.GetSide();
                }
               GetBattleController().PlayAreaSkillEffect(maxind/4+1,skilldata.sendEffectName_1,side);

            }
            else
            {
                foreach (SBattleActor actor in targetlist)
                {
                    actor.On_SkillCastEffect(skilldata.sendEffectName_1);
                    Debug.Log(actor.battleActorID + "play skill start effect as Target:" + skilldata.sendEffectName_1);
                }
            }

            
        }
        // Only records buff info here. Effects appear later, when On_ActiveContinueBuff activates
        // the matching opp. The caster gets buffEffectName_0 and each target gets
        // buffEffectName_1.
        if(!skilldata.buffEffectName_0.StartsWith("N"))
        {
            SContinueBuffInfo info = new SContinueBuffInfo();
            info.senderID = this.battleActorID;
            info.name = "xx";
            info.effectName = skilldata.buffEffectName_0;
            info.skillID = skilldata.skillID;
            AddContinueBuffInfo(info);
            Debug.Log(this.battleActorID + "add skill buff:" + skilldata.buffEffectName_0);
        }
        if (!skilldata.buffEffectName_1.StartsWith("N")&&targetlist!=null)
        {
            foreach (SBattleActor actor in targetlist)
            {
                SContinueBuffInfo info = new SContinueBuffInfo();
                info.senderID = this.battleActorID;
                info.name = "xx";
                info.effectName = skilldata.buffEffectName_1;
                info.skillID = skilldata.skillID;
                actor.AddContinueBuffInfo(info);
                Debug.Log(actor.battleActorID + "add skill buff:" + skilldata.buffEffectName_1);
            }
        }
    }
    public virtual void On_SpineSkillKey(float lasttime)
    {
    }

    public virtual void On_SpineEndSkillKey()
    { 
    
    }
    public virtual void On_SpineEndCommonAttackKey()
    {

    }
    public virtual void On_SpineEndAppearKey()
    { 
    
    }
    public virtual void On_DealSkillAtHit(float lasttime)
    {
    }
    #endregion

    #region CommonAttackRelated
    public virtual void On_StartDoCommonAttack(List<SBattleActor> targetlist, CallBack callback)
    {
    
    }



    public virtual void On_SpineCommonAttackKey(float lasttime)
    {
        //发射
    }
    public virtual void On_SpineCommonMultikey()
    {

    }
    public virtual void On_DealCommonAttackKeyAtHit(float lasttime)
    {

    }
    #endregion
    public virtual float On_ActionBuff(SBattleAction action)
    {
        return 0.0f;
    }

    public float On_SkillAttackFly(SSkillBuffData skilldata,List<SBattleActor> targetlist)
    {
        // The fly time is fixed at 0.2 seconds and returned even when no projectile is launched.
        float lasttime = 0.2f;
        if (targetlist == null)
        {
            return lasttime;
        }
        GameObject obj = null;
        Vector3 start = Vector3.zero;
        Vector3 end = Vector3.zero;
        List<Vector3> flypath=null;
        switch(skilldata.flyTargetType)
        {
            // One projectile per target, in a straight line from this role's launch point to the
            // target's hit point.
            case SSkillBuffData.FlyTargetType.FTT_SelfToTarget:
                foreach(SBattleActor actor in targetlist)
                {
                    obj = GetBattleController().GetEffectPoolContainer().CreateEffectFromPool(skilldata.flyEffectName);
                    start = GetSpineRole().GetLauchPoint();
                    end = actor.GetSpineRole().GetHitPoint();
                    flypath = UTTools.GetPath_DirectLine(start, end);
                    UTTools.On_Fly(obj, flypath, lasttime);
                }  
                break;
            case SSkillBuffData.FlyTargetType.FTT_TargetToSelf:
                break;
            // An arc from the player actor on this actor's own side to this role.
            case SSkillBuffData.FlyTargetType.FTT_SelfCemeteryToSelf:
                obj = GetBattleController().GetEffectPoolContainer().CreateEffectFromPool(skilldata.flyEffectName);

                start=GetBattleController().GetCurrentActorManager().GetPlayerActor(GetSide()).GetSpineRole().GetRoleWorldPos();
                end=GetSpineRole().GetRoleWorldPos();
                flypath=UTTools.GetPath_Arc0(start, end);
                UTTools.On_Fly(obj, flypath, lasttime);
                break;
            case SSkillBuffData.FlyTargetType.FTT_TargetCemeteryToSelf:
                 obj = GetBattleController().GetEffectPoolContainer().CreateEffectFromPool(skilldata.flyEffectName);

                // Uses side value 1 when this actor is on the left and 0 otherwise, then flies an
                // arc from that side's player actor to this role.
                int selfside=0;
                if (GetSide() == enumBSide.B_Left)
                {
                    selfside = 1;
                }
                else
                {
                    selfside = 0;
                }
                start=GetBattleController().GetCurrentActorManager().GetPlayerActor((enumBSide)selfside).GetSpineRole().GetRoleWorldPos();
                end=GetSpineRole().GetRoleWorldPos();
                flypath=UTTools.GetPath_Arc0(start, end);
                UTTools.On_Fly(obj, flypath, lasttime);
                break;
            default:
                break;
        }
        return lasttime;
    }

    public void On_ActiveContinueBuff(SBattleBuff buff)
    {
        // buffValue 1 activates the buff type as an opp; any other value cancels it. Type 1103
        // also sets or clears the role's frozen state.
        int flag = buff.buffValue;
        if(flag==1)
        {
            Debug.Log(this.battleActorID + "Activecontinue Buff:" + buff.buffType.ToString());
            ActiveConBuff(buff.buffType);
            if(buff.buffType==1103)
            {
                this.GetSpineRole().SetFrozen(true);
            }
        }
        else
        {
            Debug.Log(this.battleActorID + "cancel Continue Buff:" + buff.buffType.ToString());
            DeActiveConBuff(buff.buffType);
            if (buff.buffType == 1103)
            {
                this.GetSpineRole().SetFrozen(false);
            }
        }
    }

    private void ActiveConBuff(int buffopp)
    {
        // The opp is pushed before the info lookup, so it stays in the list even when no info is
        // found.
        AddContinueBuffOpp(buffopp);
        SContinueBuffInfo info = GetContinueBuffInfoByBuffOpp(buffopp);
        if (info == null)
        {
            Debug.LogWarning("can not ActiveConBuff:"+buffopp.ToString());
            return;
        }
        //先把所有的特效都关闭
        foreach (GameObject tobj in continuebuffobjContainer.Values)
        {
            tobj.SetActive(false);
        }
        if (continuebuffobjContainer.ContainsKey(buffopp.ToString()))
        {
            continuebuffobjContainer[buffopp.ToString()].SetActive(true);
            return;
        }
        //生成buff
        GameObject obj = GetBattleController().GetEffectPoolContainer().CreateEffectFromPool(info.effectName);
        if (obj == null)
        {
            Debug.LogWarning("Can not create Effect: " + info.effectName);
            return;
        }
        NGUITools.SetLayer(obj, this.GetSpineRole().gameObject.layer);
        // Stored before SEffect setup, so DeActiveConBuff and ClearConBuffObject can destroy it
        // even without an SEffect component.
        AddContinubuffObj(buffopp.ToString(), obj);
        SEffect eobj = obj.GetComponent<SEffect>();
        if (eobj != null)
        {

            // Looping effect that follows the role object and renders just above it.
            eobj.Init(info.effectName, true, GetSpineRole().GetRoleWorldPos());
            eobj.SetFollowObj(GetSpineRole().gameObject);
            eobj.SetRenderQ(GetSpineRole().GetRenderQ() + 1);
            eobj.SetScale(GetScale(GetIndexPos()));
            eobj.StartEffect();
        }
        
    
    }
    private void DeActiveConBuff(int bufopp)
    {
        // The opp entry is removed even when no effect object exists for it.
        RemoveContinueBuffOpp(bufopp);
        if (continuebuffobjContainer.Count == 0)
        {
            Debug.LogWarning("Want to Deactive Buff: " + bufopp.ToString() + "but do not have continue buff to cancel!!!");
            return;
        }
        // After destroying this opp's object, the effect of the most recent remaining opp is shown
        // again. This undoes the hiding done in ActiveConBuff.
        if (continuebuffobjContainer.ContainsKey(bufopp.ToString()))
        {
            GameObject delobj = continuebuffobjContainer[bufopp.ToString()];
            continuebuffobjContainer.Remove(bufopp.ToString());

            delobj.SetActive(false);
            GameObject.Destroy(delobj);
            delobj = null;
            
            
            if(continuebuffobjContainer.Count>0)
            {
                int buffopp = GetLastContinueBuffOpp();
                if (buffopp == -1)
                {
                    Debug.LogWarning("something wrong with Buff Show!!!!!");
                }
                else
                {
                    if (continuebuffobjContainer.ContainsKey(buffopp.ToString()))
                    {
                        continuebuffobjContainer[buffopp.ToString()].SetActive(true);
                    }
                }
            }
        }
    }
    
    public void ClearConBuffObject()
    {
        if (continuebuffobjContainer.Count > 0)
        {
            // Only reads the dictionary while iterating; it is cleared after the loop so
            // enumeration stays valid.
            foreach (string info in continuebuffobjContainer.Keys)
            {
                GameObject tobj = continuebuffobjContainer[info];
                GameObject.Destroy(tobj);
                tobj = null;
            }
            continuebuffobjContainer.Clear();
        }
    }
    public void DoAboutWhenDie()
    { 
        //把阵亡这方所有的Continuebuff也都停止
        SBattleActorManager manager=GetBattleController().GetCurrentActorManager();
        // Every in-battle actor gets On_ActionBuff(null), which does nothing in this base class
        // and is left to subclass overrides.
        List<SBattleActor> Alist = manager.GetAllActorListByLocation(enumPackPos.PP_InBattle);
        foreach(SBattleActor actor in Alist)
        {
            //取消持续Buff
            actor.On_ActionBuff(null);
        }

        // Buff objects are cleared only when opps are active. continuebuffinfoList is kept.
        if (continueBuffOppList.Count > 0)
        { 
            ClearConBuffObject();
            ClearAllContinueBuffOpp();
        }
    }
    #region destroy
    public virtual void Clear()
    {
        // The role is moved back under the controller's role container and hidden rather than
        // destroyed, and this actor drops its reference.
        if (actorRole != null)
        {
            GameObject rolecontainer=Singleton<SNormalBattleController>.GetInstance().GetRoleContainer();
            actorRole.transform.parent = rolecontainer.transform;
            actorRole.SetActive(false);
            actorRole = null;
        }

        if (hpView != null)
        {
            GameObject.Destroy(hpView.gameObject);

        }
        //清掉所有的continue Buff
        if (continueBuffOppList.Count > 0)
        {            
            ClearConBuffObject();
            ClearAllContinueBuffOpp();
        }

        // Destroys this component's GameObject last, after the role, HP bar and buff objects are
        // handled.
        GameObject.Destroy(this.gameObject);
    }
    public void CheckBuffInRole()
    {
        // Only logs the remaining buffs and their senders; nothing is removed.
        if (battleBuffList.Count > 0)
        {
            Debug.LogWarning("thers is buff still in"+battleBuffList+"num is:"+battleBuffList.Count.ToString());
            for (int i = 0; i < battleBuffList.Count; i++)
            {
                Debug.LogWarning("still buff is:" + battleBuffList[i].buffType.ToString()+"come from:"+battleBuffList[i].bufferSender.battleActorID);
            }
        }

    }
    #endregion

}
