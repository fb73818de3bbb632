/*
 * Battle actor for a summon. It is built either from summon role data or from an id and battle id,
 * and it loads its spine model as "summonrole" plus the id. It moves summons between battle,
 * prepare slots, the out pack and the grave. For skill summons it plays the arrival, runs the
 * skill through the spine callbacks, and hands control back to the player actor that sent the
 * current action. Most timed steps are queued on fresh SDelayList objects, and the times returned
 * (for example by On_ActionBuff) let callers wait for them. On_DealSkillAtHit gathers the longest
 * effect time and calls ExcuteCallback only after that delay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SSummonActor : SBattleActor
{
    /// <summary>
    /// Assigned only by the data overload of InitData.
    /// </summary>
    SBattleSummonRoleData summonData;
    /// <summary>
    /// Assigned only by the (int, string) overload of InitData; GetSummonID and the resource names
    /// read it.
    /// </summary>
    int summonID;

    public SSummonActor()
    {

    }

    public int GetSummonID()
    {
        return summonID;
    }

    public override string GetSpineResName()
    {
        // Example: id 7 gives "summonrole7", the same name DynamicLoad builds.
        return "summonrole" + GetSummonID();
    }

    public void InitData(SBattleSummonRoleData data)
    {
        summonData = data;

        //name 
        this.gameObject.name = data.RoleUStrID;
        battleActorID = data.RoleUStrID;

        // If no default summon is found, the attack type and name keep their previous values.
        SSummonDefaultData sdefaultData = DefaultDataManager.Instance.GetDefaultSummon(data.SummonID);
        if (sdefaultData!=null)
        {
            actorAttackType = 1;
            actorName = sdefaultData.SummonName;
        }

        //HP
        SetCurrentHp(data.CurrentHP);
        SetMaxHP(data.MaxHP);

        //PACK and Index
        UpdatePackPos(data.PackPos);
        UpdateIndexPos(data.IndexPos);

        // -1 marks the summon as not sitting in a prepare slot.
        UpdatePrepareIndex(-1);
        
    }
    public void InitData(int id,string battleid)
    {
        summonID = id;
        battleActorID = battleid;
    }

    #region LoadandDestory
    public override void DynamicLoad()
    {
        // IsDone stays false until the spine creation callback has run InitSpineRole.
        IsDone = false;
        int resID = GetSummonID();
        string resDataName = "summonrole" + resID;
        SSpineRoleCreater.GetInstance().CreateRole(resDataName, (object res)=> 
        {
            InitSpineRole(res as UnityEngine.Object, resDataName);
            IsDone = true;
        },false);
    }
    #endregion

    #region BUFFANDACTION



    public override SSkillBuffData GetSkillBuffData(int id)
    {
        return DefaultDataManager.Instance.GetSummonSkillBuffDataByID(id);
    }

    #endregion

    #region FOR SUMMON APPEAR
    /// <summary>
    /// Adds value to the current HP without clamping, then refreshes the HP view if there is one.
    /// Example: 30 HP with value -12 gives 18.
    /// </summary>
    public override void UpdateHP(int value)
    {
        int currentHp = GetCurrentHP();
        currentHp += value;
        SetCurrentHp(currentHp);
        SRoleHPView hpview = GetRoleHpView();
        if (hpview != null)
        {
            hpview.UpdateHP(currentHp,GetMaxHP());
        }
    }
    #endregion


public override  float GetScale(int index)
{
    // The same scale is used for every index.
    return 0.9f;
}

    #region actionDeal
    /// <summary>
    /// Takes the summon off the battlefield, frees its grid, and parks it in the out pack with
    /// index -1 before the death handling runs.
    /// </summary>
    public void On_SummonFromBattleToOut(SBattleAction action)
    {
        RemoveFromBattle();
        GetBattleController().GetLayOutCtrl().EmptyGridByRole(this);
        UpdatePackPos((int)SSummonActorManager.enumSummonPackType.SPT_OUT);
        UpdateIndexPos(-1);
        DoAboutWhenDie();
        Debug.Log("summon:" + battleActorID + " for battle to out!");
    }

    public float On_SummonFromOutToBattle(SBattleAction action)
    {
        // The action value is the battlefield index the summon enters.
        int index = action.actionValue;
        SetToBattle(index);
        SActorSpineRole spinerole = GetSpineRole();
        spinerole.SetDefaultRenderDepth(GetRenderDepthByIndex(index));
        Debug.Log("summon:" + battleActorID + " to Battle, Index is:" + index);
        GetBattleController().GetMeshView().ShowBlackMesh(true);
        string effectname="Effect_SummonDownBattle1";
        GameObject efgo = GetBattleController().GetEffectPoolContainer().CreateEffectFromPool(effectname);
        NGUITools.SetLayer(efgo,LayerMask.NameToLayer("Effect"));
        

        var effect = efgo.GetComponent<SEffect>();
        effect.Init(effectname, false, GetSpineRole().GetRoleWorldPos(), null);
        effect.StartEffect();
        spinerole.SetActive(true);
        // Fades in from 20% alpha over 1 s at render queue 3990. The delay below restores the
        // default queue and hides the black mesh at the same 1 s mark, which is also the time this
        // method returns.
        spinerole.OnColorTo(new Color(1, 1, 1, 0.2f), Color.white, 1.0f, iTween.LoopType.none);
        spinerole.BringToRenderQ(3990);
        SDelayList delaylist = new GameObject("delay").AddComponent<SDelayList>();
        delaylist.AddDelayAction(1.0f, () => {
            GetBattleController().GetMeshView().ShowBlackMesh(false);
            spinerole.BringToDefalutQ();
        });
        delaylist.DoAll();
        return 1f;
    }


    #endregion

    #region ForSkill
    /// <summary>
    /// Plays a skill summon's arrival. The role starts fully transparent. At 0.33 s it appears,
    /// rises 50 units and fades in over 0.5 s with its animation frozen. At 0.83 s (0.33 plus the
    /// 0.5 s rise) it drops back in 0.2 s and its animation resumes.
    /// </summary>
    public  void On_SkillSummonCome(enumBSide side)
    {

        GetBattleController().GetMeshView().ShowBlackMesh(true);
        SActorSpineRole spinerole = GetSpineRole();
        GetBattleController().GetLayOutCtrl().AddSkillSummon(this, side);
        //播放SummonCome Effect
        string effectname = "Effect_SummonDown";
        GameObject efgo = GetBattleController().GetEffectPoolContainer().CreateEffectFromPool(effectname);
        NGUITools.SetLayer(efgo, LayerMask.NameToLayer("Effect"));

        var effect = efgo.GetComponent<SEffect>();
        effect.Init(effectname, false, GetSpineRole().GetRoleWorldPos(), null);
        effect.StartEffect();
        SDelayList delaylist = new GameObject("delay").AddComponent<SDelayList>();

        Vector3 current = spinerole.GetRoleLocalPos();
        Vector3 topTar = current + new Vector3(0, 50, 0);

        spinerole.OnRoleColorChange(new Color(1, 1, 1, 0f));
        delaylist.AddDelayAction(0.33f, () => {
            spinerole.SetActive(true);
            spinerole.BringToRenderQ(3990);
            spinerole.DoAppearAction();
            spinerole.SetAnimationTimeScale(0f);
            spinerole.OnPosTo(current,topTar, 0.5f);
            spinerole.OnColorTo(new Color(1,1,1,0), new Color(1, 1, 1, 1f), 0.5f, iTween.LoopType.none);
        });
        delaylist.AddDelayAction(0.83f, () => {
            spinerole.OnPosTo(topTar, current, 0.2f);
            spinerole.SetAnimationTimeScale(1f);
        });
        delaylist.DoAll();

    }
    /// <summary>
    /// First spine callback of a summon skill. It runs only when the current action was sent by an
    /// SPlayerActor, and it uses the sender's buff data for the action type to start the skill with
    /// no callback.
    /// </summary>
    public override void On_SpineEndAppearKey()
    {
        SBattleAction action = GetCurrentAction();
        if (action == null)
        {
            return;
        }
        //first node spinecallback
        if (action.actionSender.GetType() != typeof(SPlayerActor))
        {
            Debug.LogError("something wrong with NPCSKILL SUMMON APPEAR Moment!");
            return;
        }
        SSkillBuffData sbuff = action.actionSender.GetSkillBuffData(action.actionType);
        if (sbuff == null)
        {
            Debug.LogError("can not find NPCSKILL : "+action.actionType);
            return;
        }
        // sbuff is found here, and On_StartDoSkill reads data.castSound from it.
        On_StartDoSkill(action.actionTargetList,sbuff,null);
    }

    /// <summary>
    /// Targets on the other side from the player are drawn at render queue 3900 plus 5 times their
    /// index, e.g. index 3 gives 3915. A castSound of "N" plays no sound.
    /// </summary>
    public override void On_StartDoSkill(List<SBattleActor> targetlist, SSkillBuffData data, CallBack callback)
    {
        SBattleAction action = GetCurrentAction();
        if (action.actionSender.GetType() != typeof(SPlayerActor))
        {
            Debug.LogError("something wrong with NPCSKILL CALL SUMMON!");
            return;
        }
        SPlayerActor player = action.actionSender as SPlayerActor;
        if (targetlist != null && targetlist.Count > 0)
        {
            foreach (var va in targetlist)
            {
                if (va.GetSide() != player.GetSide())
                {
                    va.GetSpineRole().BringToRenderQ(3900 + va.GetIndexPos() * 5);
                }
            }
        }
        if (data.castSound != "N")
        {
            SoundManager.Instance.playEffect("Audio/BattleEffect/" + data.castSound, 1.0f);
        }
        On_DealSkillAtBegin(targetlist, data);
        
        GetSpineRole().SetSpecialAction(true);
        
    }


    /// <summary>
    /// 技能完全释放完毕的回调
    /// </summary>
    public float On_SkillSummonOut()
    {
        // Fades the summon out over 1 s, then hides the black mesh and removes it from battle. The
        // returned 1 s lets callers wait for this.
        GetSpineRole().OnColorTo(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0f), 1f, iTween.LoopType.none);
        SDelayList delaylist = new GameObject("Delay").AddComponent<SDelayList>();
        delaylist.AddDelayAction(1f,()=> {
            GetBattleController().GetMeshView().ShowBlackMesh(false);
            RemoveFromBattle();
        });
        delaylist.DoAll();
        return 1f;
    }

    /// <summary>
    /// Hands the skill key to the player with lasttime only when there are no valid targets or none
    /// of them is on the player's side. Skills that target the player's own side are handed over
    /// later, in On_SpineEndSkillKey.
    /// </summary>
    public override void On_SpineSkillKey(float lasttime)
    {
        SBattleAction action = GetCurrentAction();
        if (action.actionSender.GetType() != typeof(SPlayerActor))
        {
            Debug.LogError("something wrong with NPCSKILL CALL SUMMON!");
            return;
        }
        SPlayerActor player = action.actionSender as SPlayerActor;
        if (action.CheckTargetValid())
        {
            foreach (var va in  action.actionTargetList)
            {
                if (va.GetSide() == player.GetSide())
                {
                    return;
                }
            }
        }
        player.OnSummonSkillKey(lasttime);
    }

    /// <summary>
    /// Proceeds only when the targets are valid and all of them are on the player's side. The
    /// summon then fades out, and the player's skill key runs with 0 after the fade time.
    /// </summary>
    public override void On_SpineEndSkillKey()
    {
        //second node spinecallback////第一个可以在SkillAtBegin的时候去设置
        SBattleAction action = GetCurrentAction();
        if (action.actionSender.GetType() != typeof(SPlayerActor))
        {
            Debug.LogError("something wrong with NPCSKILL CALL SUMMON!");
            return;
        }
        SPlayerActor player = action.actionSender as SPlayerActor;
        if (action.CheckTargetValid())
        {
            foreach (var va in action.actionTargetList)
            {
                if (va.GetSide() != player.GetSide())
                {
                    return;
                }
            }
        }
        else
        {
            return;
        }
       
        SDelayList delaylist = new GameObject("delay").AddComponent<SDelayList>();
        float t= On_SkillSummonOut();
        delaylist.AddDelayAction(t, () => {
            player.OnSummonSkillKey(0);
        });
        delaylist.DoAll();
    }

    /// <summary>
    /// Effects run only for action types above 10000 when the sender is not already doing a buff.
    /// maxtime starts at lasttime and grows to the longest effect time. Effect names starting with
    /// "N" are skipped. ExcuteCallback is delayed by the final maxtime.
    /// </summary>
    public override void On_DealSkillAtHit(float lasttime)
    {
        SBattleAction action = GetCurrentAction();
        if (action == null)
        {
            return;
        }

        float maxtime = lasttime;

        if (action.actionType > 10000)
        {
            SSkillBuffData sbuff = action.actionSender.GetSkillBuffData(action.actionType);
            if (sbuff == null)
            {
                Debug.LogError("can not find SkillData:" + action.actionType);
            }

            //skillbuff
            if (sbuff != null && !action.actionSender.IsActorDoBuff())
            {
                if (!sbuff.receEffectName_0.StartsWith("N"))
                {
                    maxtime = Mathf.Max(maxtime, action.actionSender.On_SkillHitEffect(sbuff.receEffectName_0));
                    Debug.Log(action.actionSender.battleActorID + "play Hit time buff:" + sbuff.receEffectName_0 + "as sender");
                }
                if (!sbuff.receEffectName_1.StartsWith("N") && action.CheckTargetValid())
                {
                    if (sbuff.skillRange > 0)
                    {
                        // An area effect uses the highest target index and the side of the last
                        // target. The area passed is index/4+1, e.g. index 9 gives 3.
                        enumBSide side = enumBSide.B_Left;
                        int indexpos = 0;
                        foreach (var va in action.actionTargetList)
                        {
                            indexpos = Mathf.Max(indexpos, va.GetIndexPos());
                            side = va.GetSide();
                        }
                        maxtime = Mathf.Max(maxtime, GetBattleController().PlayAreaSkillEffect(indexpos / 4 + 1, sbuff.receEffectName_1, side));
                    }
                    else
                    {
                        foreach (var v2 in action.actionTargetList)
                        {
                            maxtime = Mathf.Max(maxtime, v2.On_SkillHitEffect(sbuff.receEffectName_1));
                            Debug.Log(v2.battleActorID + "play Hit time buff :" + sbuff.receEffectName_1 + "as Target!");
                        }
                    }
                }
                //extraeffect
                if (!sbuff.extraEffectName.StartsWith("N"))
                {
                    // Extra effects are integers joined by underscores; int.Parse throws on any
                    // part that is not a number.
                    string[] extralist = sbuff.extraEffectName.Split('_');
                    if (extralist != null)
                    {
                        for (int i = 0; i < extralist.Length; i++)
                        {
                            int extraType = int.Parse(extralist[i]);
                            var type = (SSkillBuffData.ExtraEffectType)extraType;
                            switch (type)
                            {
                                case SSkillBuffData.ExtraEffectType.EET_Shine:
                                    foreach (var va2 in action.actionTargetList)
                                    {
                                        va2.GetSpineRole().DoUnderAttack();
                                        // A shine keeps the wait at 0.5 s or more.
                                        maxtime = Mathf.Max(maxtime, 0.5f);
                                        Debug.Log(va2.battleActorID + "do shine extra effect");
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }

                //targetbuff
                for (int i = 0; i < action.actionTargetList.Count; i++)
                {
                    SBattleActor target = action.actionTargetList[i];
                    maxtime = Mathf.Max(maxtime, target.On_ActionBuff(action));
                }
            }
        }

        SDelayList delaylist = new GameObject("delay").AddComponent<SDelayList>();
        delaylist.AddDelayAction(maxtime, () => { ExcuteCallback(); });
        delaylist.DoAll();
    }
     #endregion


    #region FOR  PREPOOL
    public override void MoveToPos(int index)
    {
        // Moves to the centre of the index's two-grid slot on this side in 0.2 s, scales to match,
        // and records that spot as the default position so the HP view and later moves follow it.
        Vector3 gridpos = GetBattleController().GetLayOutCtrl().GetTwoGridCenterByIndex(GetSide(), index);
        GetSpineRole().SetDefaultRenderDepth(GetRenderDepthByIndex(index));
        GetSpineRole().DoMoveToPos(gridpos, true, 0.2f);
        GetSpineRole().DoScaleTo(GetScale(index), 0.2f);
        GetSpineRole().SetRoleDefaultPos(gridpos);
        if (GetRoleHpView() != null)
        {
            GetRoleHpView().UpdateLocalPos(gridpos);
        }
    }
    #endregion

    #region Buff
    /// <summary>
    /// Destroys the spine role, frees the grid, and parks the summon in the grave pack with index
    /// -1.
    /// </summary>
    private void On_SummonDie(SBattleBuff buff)
    {
        DestorySpineRole(false);
        GetBattleController().GetLayOutCtrl().EmptyGridByRole(this);
        UpdatePackPos((int)SSummonActorManager.enumSummonPackType.SPT_GRAVE);
        UpdateIndexPos(-1);
        DoAboutWhenDie();
        Debug.Log("summon:" + battleActorID + " for battle to out!");
    }

    private void On_SummonHpChange(SBattleBuff buff)
    {
        UpdateHP(buff.buffValue);
        Vector3 localpos = GetSpineRole().GetRoleLocalPos();
        Debug.Log(battleActorID+ "hp change:"+ buff.buffValue);
        // A negative change plays the hit reaction and shows a white number; zero or positive
        // shows green.
        if (buff.buffValue<0)
        {
            GetSpineRole().DoUnderAttack();
            On_PlayFrame("Effect_Hit", false);
            GetBattleController().On_BehindValueShow(buff.buffValue, string.Empty, Color.white, localpos, 24, false);
        }
        else
        {
            GetBattleController().On_BehindValueShow(buff.buffValue, string.Empty, Color.green, localpos, 24, false);
        }
    }

    #endregion

    #region Prepare 


    /// <summary>
    /// Places the summon in its prepare slot as a half-transparent preview; a negative slot index
    /// only logs a warning. Running "value" tweens are stopped first so the new fade is not
    /// overridden. The render queue is 3100 plus the index, e.g. slot 2 gives 3102.
    /// </summary>
    public void On_SummonToBattlePrepare()
    {
        int index = GetBattleController().GetLayOutCtrl().GetPrepareIndex(this);
        Debug.Log("summon prepare index is:" + index);
        if (index < 0)
        {
            Debug.LogWarning("some thing wrong for Prepare index!!!");
            return;
        }
        iTween.Stop(GetSpineRole().gameObject, "value");
        GetSpineRole().OnColorTo(new Color(1, 1, 1, 0.1f), new Color(1, 1, 1, 0.5f), 0.2f, iTween.LoopType.none);
        SetToPrepare(index);
        GetSpineRole().BringToRenderQ(3100 +index);
    }

    /// <summary>
    /// Reverses the prepare step: removes the summon, frees its prepare grid, and returns it to the
    /// out pack with prepare index -1.
    /// </summary>
    public void On_SummonToBattlePrepareCancel()
    {
    

        RemoveFromBattle();
        GetBattleController().GetLayOutCtrl().EmptyGridByLocalPrepare(this);

        UpdatePackPos((int)SSummonActorManager.enumSummonPackType.SPT_OUT);
        UpdatePrepareIndex(-1);
    }

    #endregion


    #region  ActionAndBuff
    /// <summary>
    /// Walks the buff list in order and stops at the first buff whose index is past the next
    /// action's. Handled types are queued 0.5 s apart, and the total time is returned. Example: two
    /// handled buffs run at 0 s and 0.5 s and the method returns 1.0.
    /// </summary>
    public override float On_ActionBuff(SBattleAction action)
    {
        float time = 0f;
        // With no next action nothing is held back, since no index exceeds int.MaxValue.
        int maxIndex = int.MaxValue;
        List<int> cleanList = new List<int>();
        SDelayList delaylist = new GameObject("delay").AddComponent<SDelayList>();
        SBattleAction next = GetBattleController().GetCurrentActorManager().GetNextAction();
        if (next != null)
        {
            maxIndex = next.index;
        }
        for (int i = 0; i < battleBuffList.Count; i++)
        {
            SBattleBuff buff = battleBuffList[i];

            if (buff.index > maxIndex)
            {
                Debug.Log(battleActorID + "can not do buff:"+ buff.buffType + "in this moment,and there are something others to do in next action!");
                break;
            }
            Debug.Log(battleActorID + "want to do buff" + buff.buffType);
            bool donebuff = false;
            switch (buff.buffType)
            {
                case 1040:
                    // buff is declared inside the loop, so each queued lambda keeps its own buff.
                    delaylist.AddDelayAction(time, () => { On_SummonHpChange(buff);  });
                    time += 0.5f;
                    donebuff = true;
                    break;

                case 1101:
                case 1103:
                case 1104:
                case 1105:
                case 1106:
                case 1107:
                    delaylist.AddDelayAction(time, () => { On_ActiveContinueBuff(buff); });
                    time += 0.5f;
                    donebuff = true;
                    break;
               
                default:
                    Debug.LogWarning(battleActorID  + "try to do buffer:" + buff.buffType);
                    break;
            }


            if (donebuff)
            {
                cleanList.Add(i);
                Debug.Log(battleActorID  +"have Done Buff" + buff.buffType + "From:" + buff.bufferSender.battleActorID);
            }
            else
            {
                Debug.Log(battleActorID + "can not do Buff" + buff.buffType + "in Current Action! From:" + buff.bufferSender.battleActorID);
            }
        }
     
        delaylist.DoAll();
        // Removal goes from the back so the indices still to be removed stay valid.
        for (int i = cleanList.Count - 1; i >= 0; --i)
        {
            Debug.Log(battleActorID + "clear buff " + battleBuffList[cleanList[i]].buffType + "From:" + battleBuffList[cleanList[i]].bufferSender.battleActorID);
            battleBuffList.RemoveAt(cleanList[i]);
        }

        return time;
    }
    #endregion
}
