/*
 * Drives one battle card through its whole battle life and plays its timed visuals. InitData loads
 * the card's live stats and its fixed stats from the default-data tables. InitCardView and
 * DynamicLoad then build the hand-card view and the Spine role. The On_Card* handlers move the
 * card between heap, hand, battle field and cemetery. Skill and common attacks run as stages: a
 * start call stores the battle callback, animation key events fire the hit, and the hit stage
 * applies queued buffs and schedules ExcuteCallback once the longest effect has finished. Each
 * timed step uses a new SDelayList object to run its actions after fixed or computed delays.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class SCardActor : SBattleActor {
    /// <summary>
    /// Set by InitData and kept for the actor's lifetime. GetUserBattleCardData writes the live HP
    /// and attack back into this same object.
    /// </summary>
    private SUserBattleCardData cardBattleData;
  
   
    private SCardActorView cardView;
   

    /// <summary>
    /// Fixed per-card values copied from the default card table in InitData. They stay 0 if the
    /// table has no entry for the card id.
    /// </summary>
    private int cardStar;
    private int cardRace;
    private int cardScope;
    private int cardWait;
    private int cardCost;
    /// <summary>
    /// Live battle values. UpdateWait and UpdateAttack change them, and GetWait and GetAttack read
    /// them.
    /// </summary>
    private int currentWait;
    private int currentAtk;
	private int SpecialCommonAttackID=-1;

    //about cardData
   
    public SCardActor():base()
    {
    }

    /// <summary>
    /// Cards information
    /// </summary>
    /// <returns></returns>
    public int GetCardID()
    {
        // Returns -1 until InitData has stored the card data.
        if (cardBattleData != null)
        {
            return cardBattleData.CardID;
        }
        return -1;
    }
    public int GetLevel()
    {
        if (cardBattleData != null)
        {
            return cardBattleData.Level;
        }
        return -1;
    }

    public bool IsMonster()
    {
        if (cardBattleData != null)
        {
            // Counts as a monster only for a positive MonsterID, so 0 or a negative id gives
            // false.
            return cardBattleData.MonsterID > 0;
        }
        return false;
    }
    public int GetStar()
    {
        return cardStar;
    }
    public int GetRace()
    {
        return cardRace;
    }
    public int GetScope()
    {
        return cardScope;
    }
    public int GetCost()
    {
        return cardCost;
    }
    public int GetDefaultWait()
    {
        return cardWait;
    }

    //about battle 
    public int GetWait()
    {
        return currentWait;
    }
    public int GetAttack()
    {
        return currentAtk;
    }

    public void SetWait(int value)
    {
        currentWait = value;
    }

    public SUserBattleCardData GetUserBattleCardData()
    {
        // Copies the current HP and attack into the stored card data before returning it, so the
        // caller gets live values rather than the ones passed to InitData.
        cardBattleData.Hp = GetCurrentHP();
        cardBattleData.Atk = GetAttack();
        return cardBattleData;
    }

    public override string GetSpineResName()
    {
        // Builds the same resource name that DynamicLoad passes to the Spine creator, for example
        // "cardrole12" for card id 12.
        return "cardrole" + GetCardID().ToString();
    }

    /// <summary>
    /// init actor
    /// </summary>
    /// <param name="data"></param>
    
    public void InitData(SUserBattleCardData data)
    {
        // Must run before InitCardView and DynamicLoad, because both read the stored data and
        // battleActorID. The RoleUStrID names both the GameObject and the actor id.
        cardBattleData = data;
        gameObject.name = data.RoleUStrID;
        battleActorID = data.RoleUStrID;

        // When the card id has no table entry, star, race, scope, wait, sound type, attack type
        // and name keep their previous values.
        SNewCardDefaultData db = DefaultDataManager.Instance.GetNewDefaultCard(data.CardID);
        if (db != null)
        {
            cardStar = db.star;
            cardRace = db.race;
            cardScope = db.scope;
            cardWait = db.wait;
            actorAtkSoundType = db.atksound;
            actorAttackType = db.position;
            actorName = db.CardName;
        }

        // UpdateAttack adds to currentAtk. On a new actor currentAtk starts at 0, so this sets it
        // to data.Atk.
        UpdateAttack(data.Atk);
        UpdateWait(data.Wait);
        SetCurrentHp(data.Hp);
        SetMaxHP(data.MaxHP);
        UpdatePackPos(data.PackPos);
        UpdateIndexPos(data.IndexPos);
        // -1 marks the card as having no prepare slot. The prepare-cancel handlers reset it to the
        // same value.
        UpdatePrepareIndex(-1);

        //monster
        if (data.MonsterID >= 0)
        {
            SMonsterDefaultData mdb = DefaultDataManager.Instance.GetDefaultMonster(data.MonsterID);
        }

    }
    public void InitCardView()
    {
        // Loads the hand-card prefab and names it after the actor id. It then fills the view from
        // the stored card data, shows the current wait, and hides the view until the side UI adds
        // it to the hand.
        GameObject cardviewObj = ResourceSystem.InitFromLoadLocal("CardItems/CardActorView", typeof(GameObject)) as GameObject;
        if (cardviewObj != null)
        {
            cardviewObj.name = battleActorID;
            cardView = cardviewObj.GetComponent<SCardActorView>();
            cardView.Init(cardBattleData);
			cardView.UpdateWait( GetWait() );
            cardviewObj.SetActive(false);
        }
    }

    public SCardActorView GetCardView()
    {
        return cardView;
    }

    public override void DynamicLoad()
    {
        // IsDone stays false until the Spine creator's callback has built the role. The role
        // object is named from the resource name plus the actor id, so two copies of one card get
        // distinct names.
        IsDone = false;
        int cardid = GetCardID();
        string resDataName = "cardrole" + cardid.ToString();
        SSpineRoleCreater.GetInstance().CreateRole(resDataName, (System.Object res) => { InitSpineRole(res as UnityEngine.Object, resDataName + battleActorID);
            IsDone = true; }, false);
    }

    public override SSkillBuffData GetSkillBuffData(int id)
    {
        return DefaultDataManager.Instance.GetCardSkillBuffDataByID(id);
    }

    ///update wait change
    public void UpdateWait(int value)
    {
        // A negative value becomes 0 and any other value is kept, so -3 gives 0 and 5 gives 5. The
        // view is refreshed only after InitCardView has created it.
        SetWait(Mathf.Clamp(value, 0, value));
        if (cardView != null)
        {
            cardView.UpdateWait(currentWait);
        }
    }
    public override  void UpdateHP(int value)
    {
        // Applies value as a delta with no bounds check, so 50 HP with a value of -20 gives 30.
        // The HP bar is redrawn against the max HP.
        int cur_hp = GetCurrentHP();
        cur_hp += value;
        SetCurrentHp(cur_hp);
        SRoleHPView hpview = GetRoleHpView();
        if (hpview != null)
        {
            hpview.UpdateHP(cur_hp, GetMaxHP());
            
        }
    }
    public void UpdateAttack(int value)
    {
        // Adds a delta rather than setting a value. The buff handler relies on this when it passes
        // a signed change.
        currentAtk += value;
    }

    /// <summary>
    /// for card to get target
    /// </summary>
    /// <param name="selfIndex"></param>
    /// <returns></returns>
    public int GetTargetIndex(int selfIndex)
    {
        int retindex = -1;
        if (GetTargetPosType() == enumPosType.PT_FrontOne)
        {
            // Maps slot indices in pairs, with the front slot even and the back slot odd. For
            // selfIndex 3, 3/2*2 is 2 for the front target and 3 for the back target. Index 2
            // gives the same pair.
            retindex = selfIndex / 2 * 2;
        }
        else
        {
            retindex = selfIndex / 2 * 2 + 1;
        }
        return retindex;
    }

	public void SetSpecialCommomAttack( int id )
	{
		SpecialCommonAttackID=id;
	}

    #region buffs

    void On_CardHpChange(SBattleBuff buff)
    {
        // The HP change is applied before any visuals, so the HP bar already shows the new value
        // when the floating number appears.
        UpdateHP(buff.buffValue);
        SBattleController bc = GetBattleController();

        Vector3 rolepos = GetSpineRole().GetRoleLocalPos();
        Debug.Log(battleActorID + "hp change:" + buff.buffValue);
        // A negative change plays the hit reaction and the hit frame and shows a white number. A
        // zero or positive change shows only a green number.
        if (buff.buffValue < 0)
        {
            GetSpineRole().DoUnderAttack();
            On_PlayFrame("Effect_Hit", false);
            bc.On_BehindValueShow(buff.buffValue, string.Empty, Color.white, rolepos, 24, false);
        }
        else
        {
            bc.On_BehindValueShow(buff.buffValue, string.Empty, Color.green, rolepos, 24, false);
        }
    }
    void On_CardAttackValueChange(SBattleBuff buff)
    {
        // Adds the buff value to the live attack, then shows the change as a floating red number
        // at the role position.
        UpdateAttack(buff.buffValue);

        Vector3 rolepos = GetSpineRole().GetRoleLocalPos();
        GetBattleController().On_AtkChangeValueShow(buff.buffValue, new Color32(235, 43, 20, 255), rolepos, 24, true);

    }
    #region card package
    public void On_CardFromHeapToHand(CallBack callback)
    {
        // The side UI is looked up by actor id. PackPos 1 is the value this code uses when the
        // card goes to the hand.
        SBattleSideCtrl curSideOpertor = GetBattleController().GetSideUI(battleActorID);
        SCardActorView cardview = GetCardView();
        curSideOpertor.AddCardToHand(cardview);
        UpdatePackPos(1);
        Debug.Log("card" + GetCardID() + ":" + battleActorID + "to prepare");

        // The callback runs at once, because nothing here waits on an animation.
        callback();
    }


    /// <summary>
    /// SetToBattle comes first so the actor holds its field slot before the render depth for that
    /// slot is applied and the card leaves the hand.
    /// </summary>
    public void On_CardFromHandToBattle(int indexpos, CallBack callback)
    {
        //add to RoleList
        SetToBattle(indexpos);

        SActorSpineRole spineRole = GetSpineRole();
        spineRole.SetDefaultRenderDepth(GetRenderDepthByIndex(indexpos));
        Debug.Log("card:" + battleActorID + " to Battle, Index is:" + indexpos.ToString());

        // Three timed steps follow: a launch effect at 0 s, a fade-in and landing effect at 0.2 s,
        // and the battle callback at 0.2 s or 0.4 s. The launch step also runs through the delay
        // list rather than inline.
        SDelayList delayList = new GameObject("delay").AddComponent<SDelayList>();
        SBattleSideCtrl curSidePanel = GetBattleController().GetSideUI(battleActorID);
        curSidePanel.RemoveCardFromHand(GetCardView());

        //to fix when speed up and no luanch effect!!!!
        delayList.AddDelayAction(0.0F, () =>
        {

            string effectname = string.Empty;
            SoundManager.Instance.playEffect("Audio/BattleEffect/" + SNormalBattleController.GetInstance().GetSpecialSoundName("CardToBattle"), 1.0F);
            // The effect variant is chosen by whether the actor id contains "atk", so one side
            // gets the UP effect and the other gets the Down effect.
            if (battleActorID.Contains("atk"))
            {
                effectname = "Effects/" + "BattleEffect0_UP";
            }
            else
            {
                effectname = "Effects/" + "BattleEffect0_Down";
            }

            GameObject EffectOb = ResourceSystem.AddLoadLocalToParent(effectname, typeof(GameObject), GetCardView().transform.parent);
            EffectOb.transform.localPosition = GetCardView().transform.localPosition;
            NGUITools.SetLayer(EffectOb, 11);
            DynamicTextureFrame dyEffect = EffectOb.GetComponentInChildren<DynamicTextureFrame>();
            dyEffect.StartFrame();
        });

        delayList.AddDelayAction(0.2F, () =>
        {
            // Fades the role from 20% alpha to opaque over 1 s. The pooled landing effect follows
            // the role, draws one render queue above it and takes the scale of the role's current
            // slot.
            GetSpineRole().OnColorTo(new Color(1.0F,1.0F,1.0F, 0.2F), Color.white, 1.0F, iTween.LoopType.none);
            string effectname = "Effect_DownBattle";
            GameObject EffectOb = GetBattleController().GetEffectPoolContainer().CreateEffectFromPool(effectname);
            NGUITools.SetLayer(EffectOb, LayerMask.NameToLayer("Effect"));
            SEffect eff = EffectOb.GetComponent<SEffect>();
            eff.Init(effectname, false, GetSpineRole().GetRoleWorldPos(), null);
            eff.SetFollowObj(GetSpineRole().gameObject);
            eff.SetRenderQ(GetSpineRole().GetRenderQ()+1);
            eff.SetScale(GetScale(GetIndexPos()));

            eff.StartEffect();
        });

        float delay = 0.4F;
        //if commonattack sored is drop to hand!!
        SBattleRoleOrderGroup ordergroup=GetBattleController().GetNext();
        if (ordergroup != null && ordergroup.orderCode == 1012)
        {
            if (ordergroup.orderdatalist.Count > 1)
            {
                delay = 0.4F;
            }
            else
            {
                delay = 0.2F;
            }
        }
        // Only DoAll starts the queued actions, so it must come after every AddDelayAction call.
        delayList.AddDelayAction(delay, () =>
        {
            callback();
        });
        delayList.DoAll();
    }

    public void On_CardDragToPrepare(int index)
    {
        // The role is drawn at 50% alpha while it sits in a prepare slot, with the render depth
        // that slot index gives.
        SetToPrepare(index);

        GetSpineRole().OnColorTo(new Color(1.0F, 1.0f, 1.0f, 0.5F), new Color(1.0F, 1.0f, 1.0f, 0.5F), 0.2f, iTween.LoopType.none);
        GetSpineRole().BringToRenderQ(GetRenderDepthByIndex(index));
    }

    /// <summary>
    /// card can not prepare to place!
    /// </summary>
    public void On_CardToBattlePrepareCancel()
    {
        //cardToBattle prepare 失败
        //actor  update layout
        GetBattleController().GetLayOutCtrl().UpdateGridStateByIndex(GetSide(), GetPrepareIndex(), enumBGridState.BGS_Empty);
        // Frees the grid cell at the prepare index and sends the card back to hand state (PackPos
        // 1) with no prepare slot. It then removes the actor from battle.
        UpdatePackPos(1);
        UpdatePrepareIndex(-1);
        RemoveFromBattle();
    }

    public void On_CardToBattlePrepareCancelWithStand()
    {
        //cardToBattle prepare 失败
        //actor  update layout
        GetBattleController().GetLayOutCtrl().EmptyGridByLocalPrepare(this);
        // Unlike the cancel above, this clears the grid through the layout's prepare lookup and
        // only deselects the hand view. The actor is not removed from battle here.
        UpdatePackPos(1);
        UpdatePrepareIndex(-1);
        
        //UI update
        GetCardView().SetSelected(false);
    }
    #endregion
    /// <summary>
    /// Sacrice
    /// </summary>
    /// <param name="buff"></param>
    void On_CardFromBattleToCemetery(SBattleBuff buff)
    {

        // DoDie starts the death animation and returns its length. Cleanup waits for that length
        // before the role is destroyed.
        SActorSpineRole deadSR = GetSpineRole();
        float delaytime = deadSR.DoDie();

        // The grid cell is freed and PackPos set to 3, the cemetery value used here, right away,
        // so layout and state change before the death animation ends.
        GetBattleController().GetLayOutCtrl().EmptyGridByRole(this);
        UpdatePackPos(3);
        UpdateIndexPos(-1);


        DoAboutWhenDie();
        //effect to cemetery
        Debug.Log("card:" + battleActorID + "to Cemetery!");


        SDelayList delayList = new GameObject("delay").AddComponent<SDelayList>();
        // After the death animation, the Spine role is destroyed and a pooled die-ball effect is
        // placed at the dead role's world position. The ball is registered with the layout under
        // this actor id.
        delayList.AddDelayAction(delaytime, () =>
        {
            DestorySpineRole(false); ;
            GameObject effectObj = GetBattleController().GetEffectPoolContainer().CreateEffectFromPool("EffectDieBall");
            NGUITools.SetLayer(effectObj, 10);
            effectObj.transform.position = deadSR.GetRoleWorldPos();
            effectObj.SetActive(true);
            GetBattleController().GetLayOutCtrl().AddDieBall(battleActorID, effectObj);
        });
        delayList.DoAll();
    }

    public void On_CardFromCemeteryToHeap(SBattleBuff buff)
    {
        // PackPos 0 is the heap value used in this code. Index -1 marks no field slot.
        UpdatePackPos(0);
        UpdateIndexPos(-1);
        Debug.Log("card:" + battleActorID + "from Cemetery to Heap!");
    }
    /// <summary>
    /// Resurrection
    /// </summary>
    /// <param name="buff"></param>
    public void On_CardFromCemeteryToBattle(SBattleBuff buff)
    {
        // For resurrection, the buff value holds the target field index.
        int index = buff.buffValue;
        SetToBattle(index);
        //effect to battle
        Debug.Log("card:" + battleActorID + " to Battle, Index is:" + index.ToString());
    }

    public void On_CardFromBattleToHeap(SBattleBuff buff)
    {
        // The death handling runs first and the actor then leaves battle before its grid cell is
        // freed. Unlike the cemetery path, no animation is awaited.
        DoAboutWhenDie();
        RemoveFromBattle();
        GetBattleController().GetLayOutCtrl().EmptyGridByRole(this);
        UpdatePackPos(0);
        UpdateIndexPos(-1);
        //effect to Heap
        Debug.Log("card:" + battleActorID + "From Battle To Heap!");
    }
    #endregion

    #region battleCommonAbout---about spine role 
    public override void On_StartDoSkill(List<SBattleActor> targetlist, SSkillBuffData data, CallBack callback)
    {
        // A card that is not on the field skips the skill, but still calls the callback so the
        // battle sequence goes on.
        if (GetPackPos() != enumPackPos.PP_InBattle)
        {
            Debug.Log(battleActorID + "do not in Batttle!!,try to do die Buff");

            callback();
            return;
        }
        // An actor that is busy with a buff skips the skill in the same way.
        if (IsActorDoBuff())
        {
            callback();
            return;
        }
        // A skill with no skill data is skipped the same way.
        if (data == null)
        {
            callback();
            return;
        }

        On_DealSkillAtBegin(targetlist, data);

        // Stored for ExcuteCallback, which On_DealSkillAtHit schedules after the hit effects.
        SetCallBack(callback);

        // skillKeyType 0 plays the skill animation, and its Spine key event later calls
        // On_SpineSkillKey. Any other type fires the key at once with no remaining animation time.
        if (data.skillKeyType == 0)
        {
            if (data.IfCloseUp>0)
            {
                // IfCloseUp above 0 switches the role to its special action for this skill.
                GetSpineRole().SetSpecialAction(true);
            }
            else
            {
                GetSpineRole().SetSpecialAction(false);
            }
         
            GetSpineRole().DoSkillAttack();
        }
        else
        {
            On_SpineSkillKey(0);
        }

    }
    /// <summary>
    /// spine  触发 攻击事件
    /// </summary>
    /// <param name="lasttime"></param>

    public override void On_SpineSkillKey(float lasttime)
    {

        Debug.Log("Skill attack Key!!");
        SBattleAction curAction = GetCurrentAction();
        // The key is ignored when there is no current action, or when that action belongs to
        // another actor. An animation event can reach an actor whose action has already changed.
        if (curAction == null)
        {
            return;
        }
        if (curAction.actionSender.battleActorID != battleActorID)
        {
            Debug.LogError("On_SKillkey Wrong !!!" + battleActorID);
            return;
        }
        Debug.Log("current key is:" + curAction.actionType);

        #region it is about Fly Effect
        float flytime = 0;
        // Action types above 10000 are skill ids. A sound or effect name of "N", or one starting
        // with "N", means none.
        if (curAction.actionType > 10000)
        {
            //skill attack 
            SSkillBuffData skData = curAction.actionSender.GetSkillBuffData(curAction.actionType);
            if (skData != null && skData.castSound != "N")
            {
                SoundManager.Instance.playEffect("Audio/BattleEffect/" + skData.castSound, 1.0F);
            }
            if (skData != null && !skData.flyEffectName.StartsWith("N"))
            {
                // The fly time delays the hit stage until the projectile has arrived.
                flytime = On_SkillAttackFly(skData, curAction.actionTargetList);
            }
        }
        #endregion


        SDelayList delayList = new GameObject("delay").AddComponent<SDelayList>();
        delayList.AddDelayAction(flytime, () =>
        {
            // The hit stage gets whatever animation time is left after the flight, never below 0.
            // For example, lasttime 1.0 and flytime 0.3 give 0.7, and a flytime of 1.5 gives 0.
            On_DealSkillAtHit(Mathf.Clamp(lasttime - flytime,0,lasttime));
        });
        delayList.DoAll();
    } 

    public override void On_DealSkillAtHit(float lasttime)
    {
        SBattleAction curAction = GetCurrentAction();
        if (curAction == null)
        {
            return;
        }
        // maxtime gathers the longest of the leftover animation time, the effect durations and the
        // buff durations. The callback waits for this longest value, not for their sum.
        float maxtime = lasttime;
        if (curAction.actionType > 10000)
        {
            //skill attack 
            SSkillBuffData skData = curAction.actionSender.GetSkillBuffData(curAction.actionType);

            if (skData == null)
            {
                Debug.LogError("can not find SkillData:" + curAction.actionType);
            }
            // A missing skill id skips the hit handling here, and the callback still fires below.
            if (skData != null && !curAction.actionSender.IsActorDoBuff())
            {
                if (skData.hitSound != "N")
                {
                    SoundManager.Instance.playEffect("Audio/BattleEffect/" + skData.hitSound, 1.0F);
                }

                #region sendeffect and receeffect
                if (!skData.receEffectName_0.StartsWith("N"))
                {
                    // The first receive effect plays on the sender, and its duration counts toward
                    // maxtime.
                    maxtime = Mathf.Max(maxtime,curAction.actionSender.On_SkillHitEffect(skData.receEffectName_0));
                    Debug.Log(curAction.actionSender.battleActorID + "play Hit time buff:" + skData.receEffectName_0 + "as sender");
                }
                if (!skData.receEffectName_1.StartsWith("N"))
                {
                    if (curAction.CheckTargetValid())
                    {
                        // A skill range above 0 plays one area effect on the side of the last
                        // target. The area number is derived from the highest target index: index
                        // 5 gives 5/4+1 = 2. Otherwise the effect plays on each target.
                        if (skData.skillRange > 0)
                        {
                            enumBSide side = enumBSide.B_Left;
                            int maxindex = 0;
                            foreach (SBattleActor target in curAction.actionTargetList)
                            {
                                maxindex = Mathf.Max(maxindex, target.GetIndexPos());
                                side = target.GetSide();
                            }
                            maxtime = Mathf.Max(maxtime, GetBattleController().PlayAreaSkillEffect(maxindex / 4 + 1, skData.receEffectName_1, side));
                        }
                        else
                        {
                            foreach (SBattleActor target in curAction.actionTargetList)
                            {
                                maxtime = Mathf.Max(maxtime, target.On_SkillHitEffect(skData.receEffectName_1));
                                Debug.Log(target.battleActorID + "play Hit time buff :" + skData.receEffectName_1 + "as Target!");
                            }
                        }
                    }
                    
                }
                #endregion
                #region ExtraEffect
                //Target do a effect too!
                if (!skData.extraEffectName.StartsWith("N"))
                {
                    // The extra effect name is a '_'-separated list of integer effect types, for
                    // example "1_2". Each part goes through int.Parse, so a part that is not a
                    // number throws.
                    string[] effs = skData.extraEffectName.Split('_');
                    if (effs != null)
                    {
                        for (int i = 0; i < effs.Length; i++)
                        {
                            int iv = int.Parse(effs[i]);
                            SSkillBuffData.ExtraEffectType idx = (SSkillBuffData.ExtraEffectType)iv;
                            switch (idx)
                            {
                                case SSkillBuffData.ExtraEffectType.EET_Shine:
                                    
                                    foreach (SBattleActor target in curAction.actionTargetList)
                                    {
                                        target.GetSpineRole().DoUnderAttack();
                                        // The shine extra effect plays each target's hit reaction
                                        // and makes the callback wait at least 0.5 s.
                                        maxtime = Mathf.Max(maxtime, 0.5f);
                                        Debug.Log(target.battleActorID + "do shine extra effect");
                                    }
                                    break;
                                default:
                                    break;

                            }

                        }
                    }

                }
                #endregion
                // Buffs queued on the targets are applied first, then the sender's own buffs. Each
                // duration only raises maxtime.
                for (int i = 0; i < curAction.actionTargetList.Count; i++)
                {
                    SBattleActor target = curAction.actionTargetList[i];
                    maxtime = Mathf.Max(maxtime, target.On_ActionBuff(curAction));
                }
                maxtime = Mathf.Max(maxtime, On_ActionBuff(curAction));
            }
        }
        else if (curAction.actionType == 1030)
        {
            //for some buff attack
            Debug.LogWarning("Skill Normal Attack");
            for (int i = 0; i < curAction.actionTargetList.Count; i++)
            {
                SBattleActor target = curAction.actionTargetList[i];
                maxtime = Mathf.Max(maxtime, target.On_ActionBuff(curAction));
            }
        }
        // The stored callback runs after maxtime, so the next battle step starts only when the
        // slowest effect has finished.
        SDelayList delayList = new GameObject("delay").AddComponent<SDelayList>();
        delayList.AddDelayAction(maxtime, () =>
        {
            ExcuteCallback();
        });
        delayList.DoAll();

    }
    #endregion

    #region common attack
    public override void On_StartDoCommonAttack(List< SBattleActor >  targetlist, CallBack callback)
    {
		// For side 0 at tutorial step 1, the controller's tutorial runs before the attack starts.
		if((int)GetSide()==0&&SNormalBattleController.GetInstance().GetCurrentTutorialStep()==1)
		{
			GetBattleController().DoTutorial();


		}

       

        Vector3 selfpos = Vector3.zero;
        SBattleActor targetActor = null;
        if (targetlist != null && targetlist.Count > 0)
        {
            targetActor = targetlist[0];
        }
        // When the target is on the attacker's own side, the role is turned to face its own side.
        // On_DealCommonAttackKeyAtHit later sets the opposite rotation.
        if (targetActor.GetSide() == GetSide())
        {
            //special case! 左右站位转变
            GetSpineRole().gameObject.transform.localEulerAngles = (int)GetSide()== 0 ? new Vector3(0, 0, 0) : new Vector3(0, 180, 0);
        }

        SetCallBack(callback);
        Debug.Log("card:" + battleActorID + "CommonAttack " + targetlist[0].battleActorID);


        string atkeffName= string.Empty;
        // The attack sound type picks the cast sound, and unknown values fall back to the melee
        // sound.
        switch (actorAtkSoundType)
        {
            case 1://近战
                atkeffName=SNormalBattleController.GetInstance().GetSpecialSoundName("NormalCast");
                break;
            case 2://弓箭
                 atkeffName = SNormalBattleController.GetInstance().GetSpecialSoundName("NormalArrowCast");
                break;
            case 3://魔法
                 atkeffName = SNormalBattleController.GetInstance().GetSpecialSoundName("MagicCast");
                break;
            case 4://枪
                atkeffName = SNormalBattleController.GetInstance().GetSpecialSoundName("GunCast");
                break;
            default:
                atkeffName = SNormalBattleController.GetInstance().GetSpecialSoundName("NormalCast");
                break;

        }

        // An attack type above 0 attacks from where the role stands. The animation's key event
        // later calls On_SpineCommonAttackKey.
        if (GetAttackType() > 0)
        {
            GetSpineRole().DoCommonAttack();
            SoundManager.Instance.playEffect("Audio/BattleEffect/" +atkeffName, 1.0F);
           
        }
        else
		{
			// A melee attacker is lifted to render queue 3990 and pulled forward to z = -10, so it
			// draws over the other roles while it moves.
			GetSpineRole().BringToRenderQ(3990);

            Vector3 orgpos = GetSpineRole().GetRoleLocalPos();
            GetSpineRole().DoMoveToPos(new Vector3(orgpos.x,orgpos.y, -10), true, 0);
            //移动的方向由头部方向来决定
            float headDir=targetActor.GetSpineRole().gameObject.transform.right.x;
            // Stops 100 units from the target on the side its right vector points to. A target at
            // x = 300 with right.x = 1 gives x = 200.
            Vector3 attackpos = targetActor.GetSpineRole().GetRoleLocalPos() - new Vector3(headDir * 100, 0, 0);
            
			GetSpineRole().DoMoveToPos(attackpos, true, 0.1F);

            // Against the player actor the attacker is also scaled to the slot-2 scale.
            if (targetActor.GetType() == typeof(SPlayerActor))
            {
                GetSpineRole().DoScaleTo(GetScale(2), 0.1F);

            }


            //do nothing luanch effect!!
            SDelayList delayList = new GameObject("delay").AddComponent<SDelayList>();
            // The attack animation and sound start 0.1 s later, matching the 0.1 s move to the
            // target.
            delayList.AddDelayAction(0.1f, () =>
            {

	
				GetSpineRole().DoCommonAttack();
				SoundManager.Instance.playEffect("Audio/BattleEffect/" + atkeffName, 1.0F);
            });

            delayList.DoAll();

        }
    }

    /// <summary>
    /// when common attack ,collder checked!!
    /// </summary>
    /// <param name="lasttime"></param>
    public override void On_SpineCommonAttackKey(float lasttime)
    {
        SBattleAction curAction = GetCurrentAction();
        if (curAction == null)
        {
            return;
        }
        // Only a common-attack action (type 1030) is handled here. Any other action is logged and
        // the key is ignored.
        if (curAction.actionType != 1030)
        {
            Debug.LogError("GetCurrentAction Wrong!!!!" + curAction.actionType);
            return;
        }
        float maxtime = lasttime;
        if (GetAttackType() > 0)
        {
            //飞

	            float flytime = 0;
	            int scope = GetScope();
	            // The role's scope picks the projectile kind. The hit is delayed by the flight
	            // time, and the remaining animation time is clamped at 0 as in the skill path.
	            flytime = On_CommonAttackFly(curAction.actionTargetList,scope);

				SDelayList delayList = new GameObject("delay").AddComponent<SDelayList>();
				delayList.AddDelayAction(flytime, () =>
				{
					float curlasttime = Mathf.Clamp(lasttime - flytime, 0, lasttime);
					On_DealCommonAttackKeyAtHit(curlasttime);
				});
				delayList.DoAll();
        }
        else
		{
            ///近战攻击
            On_DealCommonAttackKeyAtHit(lasttime);
        }

    }

	public override void On_SpineCommonMultikey()
	{
		SBattleAction curAction = GetCurrentAction();
		if(curAction == null)
		{
			return;
		}

		// Only plays the hit reaction on each target whose Spine role exists. No damage or buffs
		// are applied here.
		if(curAction.CheckTargetValid())
		{
			foreach(SBattleActor target in curAction.actionTargetList)
			{
				SActorSpineRole tsr = target.GetSpineRole();
				if(tsr != null)
				{
					tsr.DoUnderAttack();
				}
			}
		}
	}

    /// <summary>
    ///  common attack deal done! 
    /// </summary>
    /// <param name="lasttime"></param>
    public override void On_DealCommonAttackKeyAtHit(float lasttime)
    {
        Debug.Log("On_DealCommonAttackKeyAtHit!!");
        SBattleAction curAction = GetCurrentAction();
        if (curAction == null)
        {
            return;
        }

        if (curAction.actionType != 1030)
        {
            Debug.LogError("someting wrong with On_DealCommonAttackKeyAtHit!");
            return;
        }
        float maxtime = lasttime;
        
        // The hit sound always plays, even if the action has no valid targets.
        SoundManager.Instance.playEffect("Audio/BattleEffect/" + SNormalBattleController.GetInstance().GetSpecialSoundName("NormalHit"), 1.0F);


		// Buffs are applied only when the action's targets are valid. maxtime keeps the longest
		// buff duration.
		if (curAction.CheckTargetValid())
		{
			for (int i = 0; i < curAction.actionTargetList.Count; i++)
			{
				SBattleActor target = curAction.actionTargetList[i];
				maxtime = Mathf.Max(maxtime, target.On_ActionBuff(curAction));
			}
		}

        SDelayList delayList = new GameObject("delay").AddComponent<SDelayList>();
		// A melee attacker returns to its default position and render queue after maxtime. The
		// extra 0.1 s covers that move, so the callback comes after it.
		if (GetAttackType() < 1)
        {
            //近战
            delayList.AddDelayAction(maxtime, () =>
            {
                GetSpineRole().BringToDefalutQ();
                Vector3 defpos = GetSpineRole().GetRoleDefaultPos();
				TweenPosition.Begin(GetSpineRole().gameObject, 0.1f, defpos);

                // Slot 2 is not rescaled on the way back.
                if (GetIndexPos() != 2)
                {
                    GetSpineRole().DoScaleTo(GetScale(GetIndexPos()), 0.1F);
                }
            });
            maxtime += 0.1F;
        }

        // After everything finishes, the role's rotation is reset for same-side targets, and then
        // the stored callback runs.
        delayList.AddDelayAction(maxtime, () =>
        {
            for (int i = 0; i < curAction.actionTargetList.Count; i++)
            {
                SBattleActor target = curAction.actionTargetList[i];
                if (target.GetSide() == GetSide())
                {
                    //special case! 左右站位转变
                    GetSpineRole().transform.localEulerAngles =(int)GetSide()== 0 ? new Vector3(0, 180, 0) : new Vector3(0, 0, 0);
                }
            }
            ExcuteCallback();
        });
        delayList.DoAll();
    }

    #region immediately skill 
    public float On_ImmediatelySkill(SBattleBuff buff)
    {
        // At least 0.1 s is returned even when the skill data is missing.
        float longtime = 0.1f;
        SSkillBuffData skData = GetSkillBuffData(buff.buffType);
        if (skData == null)
        {
            Debug.LogWarning("can not find Skillbuffdat:" + buff.buffType);
            return longtime;
        }

        GetBattleController().On_BehindSkillShow(skData.skillName, Color.white, GetSpineRole().GetRoleLocalPos());
        // The first send and receive effects play on this actor. The second ones play on each
        // target that is not the player actor.
        if (!skData.sendEffectName_0.StartsWith("N"))
        {
            On_SkillCastEffect(skData.sendEffectName_0);
        }
        if (!skData.receEffectName_0.StartsWith("N"))
        {
            On_SkillHitEffect(skData.receEffectName_0);
        }
        if (buff.CheckTargetValid())
        {
            for (int i = 0; i < buff.buffTargetlist.Count; i++)
            {
                SBattleActor target = buff.buffTargetlist[i];
                if (target.GetType() != typeof(SPlayerActor))
                {
                    if (!skData.sendEffectName_1.StartsWith("N"))
                    {
                        target.On_SkillCastEffect(skData.sendEffectName_1);
                    }
                    if (!skData.receEffectName_1.StartsWith("N"))
                    {
                        target.On_SkillHitEffect(skData.receEffectName_1);
                    }

                    // Only targets other than this actor have their queued buffs applied, passing
                    // no action. Each target adds 0.5 s to its buff time, and the longest result
                    // is returned.
                    if (!target.battleActorID.Equals(battleActorID))
                    {
                        Debug.LogWarning("On_ImmediatelySkill:" + buff.buffType + "to do target" + target.battleActorID + "buff!!");
                        longtime = Mathf.Max(longtime, target.On_ActionBuff(null) + 0.5F);
                    }
                }
            }
        }
        return longtime;
    }
    #endregion

    public override float On_ActionBuff(SBattleAction action)
    {
        float delytime = 0;
        //cemetary change hp 
        int nextIndex = int.MaxValue;
        // Holds the positions in battleBuffList of the buffs handled in this pass. They are
        // removed only after the loop, so the indices stay valid while it runs.
        List<int> donethisbuff = new List<int>();
        SDelayList delayList = new GameObject("delay").AddComponent<SDelayList>();
        // Buffs whose index is past the next action's index are left for later. With no next
        // action the limit is int.MaxValue, so nothing is held back.
        SBattleAction next=GetBattleController().GetCurrentActorManager().GetNextAction();
        if (next != null)
        {
            nextIndex = next.index;
        }
        // Each buff's delay is its start offset plus the delays of the buffs before it. For [1040,
        // 1020, 1006] they start at 0, 0.5 and 1.0 s, and the method returns 2.2. The loop
        // variable buff is new on each pass, so each delayed lambda keeps its own buff.
        for (int i = 0; i < this.battleBuffList.Count; i++)
        {
            SBattleBuff buff = this.battleBuffList[i];
            // Sacrifice (1003) is handled before the next-action check, so it still runs at a buff
            // position where other buffs would stop the loop.
            if (buff.buffType == 1003)
            {
                //sacrice
                delayList.AddDelayAction(delytime, () =>
                {
                    On_CardFromBattleToCemetery(buff);
                });
                delytime += 1.2f;
                donethisbuff.Add(i);
                Debug.Log(battleActorID + "have Done Buff" + buff.buffType + "From:" + buff.bufferSender.battleActorID);
            }

            else
            {
                // break, not continue: once one buff has to wait, every later buff waits too.
                if (buff.index > nextIndex)
                {
                    //need do spine at first
                    Debug.Log(battleActorID + "can not do buff:" + buff.buffType + "in this moment,and there are something others to do in next action!");
                    break;
                }

                Debug.Log(battleActorID + "want to do buff" + buff.buffType);
                bool  hasMark=false;
                if (buff.buffType > 10000)
                {
                    // A skill buff (type above 10000) runs its effects at once rather than through
                    // the delay list, but its returned time still pushes back the buffs after it.
                    delytime += On_ImmediatelySkill(buff);
                    hasMark = true;
                }
                else
                {
                    switch (buff.buffType)
                    {
                        #region cemetery
                        /// attribute
                        case 1040:
                            delayList.AddDelayAction(delytime, () =>
                            {
                                On_CardHpChange(buff);
                            });
                            delytime += 0.5f; hasMark = true;
                            break;
                        #endregion


                        #region battle
                        //change attack
                        case 1020:
                            delayList.AddDelayAction(delytime, () =>
                            {
                                On_CardAttackValueChange(buff);
                            });
                            delytime += 0.5f; hasMark = true;
                            break;

                        // These types all activate a continuing buff, each taking another 0.5 s
                        // slot.
                        case 1101:
                        case 1103:
				case 1104:
				case 1105:
				case 1106:
				case 1107:

                            delayList.AddDelayAction(delytime, () =>
                            {
                                On_ActiveContinueBuff(buff);
                            });
                            delytime += 0.5f; hasMark = true;
                            break;
                        #endregion


                        //cemetary
                        case 1004:
                            // Moving from cemetery to heap, and resurrection to the field, happen
                            // at once and add no delay.
                            On_CardFromCemeteryToHeap(buff);
                            hasMark = true;
                            break;
                        case 1005:
                            //same time
                            On_CardFromCemeteryToBattle(buff);
                            hasMark = true;
                            break;

                        //BATTLE
                        case 1006:
                            // Returning from battle to the heap takes a 1.2 s slot, the same as
                            // sacrifice.
                            delayList.AddDelayAction(delytime, () =>
                            {
                                On_CardFromBattleToHeap(buff);
                            });
                            delytime += 1.2f; hasMark = true;
                            break;
                        default:
                            Debug.LogWarning(battleActorID+"try to do buffer:" + buff.buffType);
                            break;
                    }
                }
                // Unknown buff types are not marked, so they stay in the list for a later pass.
                if (hasMark)
                {
                    donethisbuff.Add(i);
                    Debug.Log(battleActorID + "have Done Buff" + buff.buffType + "From:" + buff.bufferSender.battleActorID);
                }
                else
                {
                    Debug.Log(battleActorID + "can not do Buff" + buff.buffType + "in Current Action! From:" + buff.bufferSender.battleActorID);
                }
            }
        }

        delayList.DoAll();
        // Removes from the highest index down, so earlier positions do not shift during removal.
        for (int i = donethisbuff.Count - 1; i >= 0; i--)
        {
            Debug.Log(battleActorID + "clear buff " + battleBuffList[donethisbuff[i]].buffType + "From:" + battleBuffList[donethisbuff[i]].bufferSender.battleActorID);
            battleBuffList.RemoveAt(donethisbuff[i]);
        }
        return delytime;
    }
#endregion

    #region battle about
    float On_CommonAttackFly(List<SBattleActor> targetlist, int flytype)
    {

        // A null target list returns 0 without spawning anything. An empty list also returns 0.
        float retTime = 0.0F;
        if (targetlist == null)
        {
            return retTime;
        }
        for (int i = 0; i < targetlist.Count; i++)
        {
            SBattleActor target = targetlist[i];
            GameObject flyob = null;
            Vector3 startpos = GetSpineRole().GetLauchPoint();
            Vector3 endpos = target.GetSpineRole().GetHitPoint();


            List<Vector3> path = null;

            // Returns the flight time of the last target in the list. Each target's projectile is
            // started with its own time.
            retTime = 0.5f;
            switch (flytype)
            {
                case 1:
                    string archname = "Archer";
                    // The pooled effect name is the prefix plus the card race, for example
                    // "Archer" and race 2 give "Archer2".
                    flyob = GetBattleController().GetEffectPoolContainer().CreateEffectFromPool((archname + GetRace()));
                    path = UTTools.GetPath_Arc2(startpos, endpos);
                    // Flight time grows with distance: an arc takes distance/3, so 1.5 units take
                    // 0.5 s. A straight line takes distance/4. Any scope other than 1 or 2 uses
                    // the straight magic projectile.
                    retTime = Vector3.Distance(startpos, endpos) / 3;
                    break;
                case 2:
                    string MagicName = "magicattack";
                    flyob = GetBattleController().GetEffectPoolContainer().CreateEffectFromPool( (MagicName+ GetRace()));
                    path = UTTools.GetPath_DirectLine(startpos, endpos);
                    retTime = Vector3.Distance(startpos, endpos) / 4;
                    break;
                default:
                    Debug.LogWarning("some other fly Type!!" + flytype);
                    string MagicName2 = "magicattack";
                    flyob = GetBattleController().GetEffectPoolContainer().CreateEffectFromPool( (MagicName2+ GetRace()));
                    path = UTTools.GetPath_DirectLine(startpos, endpos);
                    retTime = Vector3.Distance(startpos, endpos) / 4;
                    break;
            }
            //act fly action
            UTTools.On_Fly(flyob, path, retTime);
        }
        return retTime;
    }
#endregion

    public override void MoveToPos(int index)
    {
        // Moves and scales the role to the slot over 0.2 s. It also records the slot position as
        // the role's default position, which the melee attack returns to after its hit.
        Vector3 wpos = GetBattleController().GetLayOutCtrl().GetLocalPosByIndex(GetSide(), index);
        GetSpineRole().SetDefaultRenderDepth(GetRenderDepthByIndex(index));
        GetSpineRole().DoMoveToPos(wpos, true, 0.2F);
        GetSpineRole().DoScaleTo(GetScale(index), 0.2f);
        GetSpineRole().SetRoleDefaultPos(wpos);
        if (GetRoleHpView() != null)
        {
            GetRoleHpView().UpdateLocalPos(wpos);
        }
    }

    public override void Clear()
    {
        if (cardView != null)
        {
            // The hand-card view is a separate GameObject, so it is destroyed here before the base
            // actor is cleared.
            MonoBehaviour.Destroy(cardView.gameObject);
        }
        base.Clear();
    }
}
