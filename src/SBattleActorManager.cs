using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SBattleActorManager : MonoBehaviour {

    /// <summary>
    /// Set by StartLoadResources and cleared by Update once both players' downloads finish, so
    /// EndLoadResources fires once per load.
    /// </summary>
    private bool bLoading;
    private SPlayerActor attackplayerActor;
    private SPlayerActor defendplayerActor;

    /// <summary>
    /// Queue for the current order group. Index 0 is the action being played, and it is removed
    /// only in OnCurrentActionEnd's delayed callback.
    /// </summary>
    private List<SBattleAction> currentActionlist = new List<SBattleAction>();

    /// <summary>
    /// Builds one side's player actor. It initialises the player's data and HP view, creates a card
    /// actor with card and HP views for every entry in BattleCardList, and adds one summon actor
    /// when the player's skill maps to a known NPC skill.
    /// </summary>
    private SPlayerActor CreatePlayerActor(string battleStr,SBattlePlayerData data)
    {
        SPlayerActor playerActor = SActorFactory.CreateActor<SPlayerActor>();
        playerActor.InitData(battleStr,data);
        playerActor.InitHpView();
        
        foreach(SUserBattleCardData carddata in data.BattleCardList)
        {
            SCardActor cardActor = SActorFactory.CreateActor<SCardActor>();
            cardActor.InitData(carddata);
            cardActor.InitCardView();
            cardActor.InitHpView();
            playerActor.AddCardActor(cardActor);
        }

        if (data.playerSkilldata != null)
        {
            // The NPC skill table is keyed by the skill ID minus 10000, so an npcskillID of 10005
            // looks up entry 5. A missing entry leaves the player without a summon.
            int summonID = data.playerSkilldata.npcskillID - 10000;
            SDefaultNPCSkillData summonSkillData = DefaultDataManager.Instance.GetDefaultNPCSkill(summonID);
            if (summonSkillData!=null)
            {
                SSummonActor summonActor = SActorFactory.CreateActor<SSummonActor>();
                // The summon's actor ID is the player's battleActorID with "_SM" appended.
                summonActor.InitData(summonSkillData.summonID,playerActor.battleActorID+"_SM");
                playerActor.AddSkillSummonActor(summonActor);
            }
        }

        return playerActor;
    }

    /// <summary>
    /// Must run before StartLoadResources and before any lookup, since both player fields stay null
    /// until then. The "atk" and "def" strings passed here are the same ones GetBattleActor matches
    /// to choose a side.
    /// </summary>
    public void InitBattleActors(SBattleData data)
    {
        attackplayerActor = CreatePlayerActor("atk", data.attackPlayer);
        attackplayerActor.ID = 501;
        defendplayerActor = CreatePlayerActor("def", data.defendPlayer);
        // The attacker always gets ID 501. The defender gets its AvataID when UserID is 0, and 501
        // otherwise.
        if(data.defendPlayer.UserID==0)
        {
            defendplayerActor.ID = data.defendPlayer.AvataID;
        }
        else
        {
            defendplayerActor.ID = 501;
        }
    }

    /// <summary>
    /// Raises the loading flag before each player starts its dynamic load, so the next Update
    /// begins polling IsDownOver. A null player is skipped here, but Update waits until both
    /// players exist.
    /// </summary>
    public void StartLoadResources() {
        UpdateLoadingFlag(true);
        if (attackplayerActor != null) {
            attackplayerActor.DynamicLoad();
        }
        if (defendplayerActor != null) {
            defendplayerActor.DynamicLoad();
        }
    }

    public void EndLoadResources() {
        Debug.LogWarning("LOADING EDN!!!!!!!!!!!!!!!!!!!");
        // Reached only from Update after the flag has been cleared, so the controller is told once
        // per load.
        SNormalBattleController.GetInstance().GetBattleController().ActorLoadEnd();
    }

    /// <summary>
    /// Picks a side by whether the role string contains "atk". Exactly "atk" or "def" returns the
    /// player itself, and anything else is resolved by that player's GetActor. Any string that
    /// lacks "atk" is searched on the defending side.
    /// </summary>
    public SBattleActor GetBattleActor(string rolestr)
    {
        if(rolestr.Contains("atk"))
        {
            if(rolestr.Equals("atk"))
            {
                return attackplayerActor;
            }
            else
            {
                return attackplayerActor.GetActor(rolestr);
            }
        }
        else
        {
            if (rolestr.Equals("def"))
            {
                return defendplayerActor;
            }
            else
            {
                return defendplayerActor.GetActor(rolestr);
            }
        }

    }

    /// <summary>
    /// B_Left maps to the attacker; every other side value maps to the defender.
    /// </summary>
    public SPlayerActor GetPlayerActor(enumBSide side)
    {
        return side == enumBSide.B_Left ? attackplayerActor : defendplayerActor;
    }

    /// <summary>
    /// Resolves each role string in order. Strings that resolve to null are logged and dropped, so
    /// three targets with one unknown yield a two-actor list.
    /// </summary>
    public List<SBattleActor> GetBattleActorList(List<string> targetlist)
    {
        List<SBattleActor> list = new List<SBattleActor>();
        foreach(string t in targetlist)
        {
            SBattleActor actor = GetBattleActor(t);
            if(actor==null)
            {
                Debug.LogWarning("target is Empty"+t);
                continue;
            }
            list.Add(actor);
        }
        return list;
    }

    /// <summary>
    /// Collects actors at the given pack position in a fixed order: attacker cards, attacker
    /// summons, defender cards, defender summons. Returns an empty list until both players exist.
    /// </summary>
    public List<SBattleActor> GetAllActorListByLocation(enumPackPos packpos)
    {
        List<SBattleActor> result = new List<SBattleActor>();
        if(attackplayerActor!=null&&defendplayerActor!=null)
        {
            List<SCardActor> atklist = attackplayerActor.GetCardActorListByLocation(packpos);
            for(int i =0;i<atklist.Count;i++)
            {
                result.Add(atklist[i]);
            }

            List<SSummonActor> atksummonlist = attackplayerActor.GetSummonActorListByLocation(packpos);
            for (int i = 0; i < atksummonlist.Count; i++)
            {
                result.Add(atksummonlist[i]);
            }

            List<SCardActor> deflist = defendplayerActor.GetCardActorListByLocation(packpos);
            for (int i = 0; i < deflist.Count; i++)
            {
                result.Add(deflist[i]);
            }

            List<SSummonActor> defsummonlist = defendplayerActor.GetSummonActorListByLocation(packpos);
            for (int i = 0; i < defsummonlist.Count; i++)
            {
                result.Add(defsummonlist[i]);
            }

        }
        return result;
    }

    void UpdateLoadingFlag(bool loading) {
        bLoading = loading;
    }

    /// <summary>
    /// Does nothing until both players exist, and after that only while loading.
    /// </summary>
    void Update() {
        if(attackplayerActor==null||defendplayerActor==null)
        {
            return;
        }
        if (bLoading) {
            if (attackplayerActor.IsDownOver() && defendplayerActor.IsDownOver()) {
                UpdateLoadingFlag(false);
                EndLoadResources();
            }

        }
    }
    /// <summary>
    /// Removes by position; the callers here pass 0 to drop the action that just finished.
    /// </summary>
    public void RemoveAction(int index) {
        currentActionlist.RemoveAt(index);
    }

    /// <summary>
    /// Returns null instead of throwing when the queue holds index or fewer items. DoAction treats
    /// that null as the end of the order group.
    /// </summary>
    private SBattleAction GetAction(int index)
    {
        if (index < currentActionlist.Count)
        {
            return currentActionlist[index];
        }
        return null;
    }

    /// <summary>
    /// The head of the queue is always the action in progress.
    /// </summary>
    public SBattleAction GetCurrentAction() {
        return GetAction(0);
    }

    /// <summary>
    /// Copies the opcode and value from the order and resolves its target strings through
    /// GetBattleActorList; the sender arrives already resolved. The index is the order's position
    /// in the group, not its queue position.
    /// </summary>
    private SBattleAction CreatBattleAction(int index,SBattleActor role, SBattleOrderData data) {
        SBattleAction aciton = new SBattleAction();
        aciton.index = index;
        aciton.actionSender = role;
        aciton.actionType = data.OppCode;
        aciton.actionValue  = data.Avalue;
        aciton.actionTargetList = GetBattleActorList(data.targetlist);
        Debug.Log("create action by:" + aciton.actionSender.battleActorID + "type is:" + aciton.actionType+"target count is:"+aciton.actionTargetList.Count);
        return aciton;
    }

    /// <summary>
    /// Resolves the sender from SenderStrID. Callers set buffTargetlist only where a buff needs
    /// one.
    /// </summary>
    private SBattleBuff CreateBattleBuff(int index, SBattleOrderData data)
    {
        SBattleBuff buff = new SBattleBuff();
        buff.index = index;
        buff.bufferSender = GetBattleActor(data.SenderStrID);
        buff.buffType = data.OppCode;
        buff.buffValue = data.Avalue;
        Debug.Log("create buffer" + buff.buffType + "from" + buff.bufferSender.battleActorID);
        return buff;
    }

    /// <summary>
    /// Rebuilds the queue from scratch for one order group, walking the orders in sequence. Each
    /// opcode becomes either a queued action that DoAction plays, or an SBattleBuff added to some
    /// actor's battleBuffList and played later through On_ActionBuff. The i handed to each creator
    /// is the order's position in orderdatalist, so actions and buffs share one numbering with
    /// gaps.
    /// </summary>
    public void AssignOrderGroup(SBattleRoleOrderGroup ordergroup) {
        currentActionlist.Clear();
        for (int i = 0; i < ordergroup.orderdatalist.Count; i++) {
            SBattleOrderData data = ordergroup.orderdatalist[i];
            SBattleActor actor = null;
            SBattleBuff buff = null;
            SBattleAction action = null;
            if (data.OppCode ==(int)enumOPCode.Op_PlayerActionStart)
            {
                actor = GetBattleActor(data.SenderStrID);
                action = CreatBattleAction(i, actor, data);
                currentActionlist.Add(action);
            }
            else if(data.OppCode==(int)enumOPCode.OP_BE_RECOVER_ENERGY|| data.OppCode == (int)enumOPCode.Op_CommandCard|| data.OppCode == (int)enumOPCode.Op_CardCall)
            {
                actor = GetBattleActor(data.SenderStrID);
                action = CreatBattleAction(i, actor, data);
                currentActionlist.Add(action);
            }
            else if(data.OppCode > 10000) {
                SSkillBuffData skillbuffdata = null;
                if (data.SenderStrID.Contains("summon"))
                {
                    skillbuffdata = DefaultDataManager.Instance.GetSummonSkillBuffDataByID(data.OppCode);
                }
                else
                {
                    skillbuffdata = DefaultDataManager.Instance.GetCardSkillBuffDataByID(data.OppCode);
                }
                
                if (skillbuffdata != null && skillbuffdata.skillType == 1) {
                    buff = CreateBattleBuff(i, data);
                    actor = GetBattleActor(data.SenderStrID);
                    buff.buffTargetlist = GetBattleActorList(data.targetlist);
                    actor.battleBuffList.Add(buff);
                }
                else {
                    actor = GetBattleActor(data.SenderStrID);
                    action = CreatBattleAction(i, actor, data);
                    currentActionlist.Add(action);

                }
            }
            else if (data.OppCode == (int)enumOPCode.Op_MergeAttack
                    || data.OppCode == (int)enumOPCode.Op_BuffStart
                    || data.OppCode == (int)enumOPCode.Op_BuffEnd
                    || data.OppCode == (int)enumOPCode.Op_ActorActionEnd)
            {
                actor = GetBattleActor(data.SenderStrID);
                action = CreatBattleAction(i, actor, data);
                currentActionlist.Add(action);
            }
            else if (data.OppCode == (int)enumOPCode.Op_CardHPVary)
            {
                buff = CreateBattleBuff(i, data);
                // HP, energy and attack changes are attached to the first target rather than to
                // the sender, so these orders need at least one target.
                actor = GetBattleActor(data.targetlist[0]);
                actor.battleBuffList.Add(buff);
                Debug.Log("add buffer" + buff.buffType + "to" + actor.battleActorID);
            }
            else if (data.OppCode == (int)enumOPCode.Op_HeroHPVary)
            {
                buff = CreateBattleBuff(i, data);
                actor = GetBattleActor(data.targetlist[0]);
                actor.battleBuffList.Add(buff);
                Debug.Log("add buffer" + buff.buffType + "to" + actor.battleActorID);
            }
            else if (data.OppCode == (int)enumOPCode.Op_PlayerEnergyChange)
            {
                buff = CreateBattleBuff(i, data);
                actor = GetBattleActor(data.targetlist[0]);
                actor.battleBuffList.Add(buff);
                Debug.Log("add buffer" + buff.buffType + "to" + actor.battleActorID);
            }
            else if (data.OppCode == (int)enumOPCode.Op_CardATVary)
            {
                buff = CreateBattleBuff(i, data);
                actor = GetBattleActor(data.targetlist[0]);
                actor.battleBuffList.Add(buff);
                Debug.Log("add buffer" + buff.buffType + "to" + actor.battleActorID);
            }
            else if (data.OppCode == (int)enumOPCode.Op_Trap
                || data.OppCode == (int)enumOPCode.Op_Frozen
                || data.OppCode == (int)enumOPCode.Op_Poison
                || data.OppCode == (int)enumOPCode.Op_ContinueBlood
                || data.OppCode == (int)enumOPCode.Op_Fire
                || data.OppCode == (int)enumOPCode.Op_Confuse)
            {
                // Continuous status effects share one buff object across every target, so each
                // target's list holds the same instance.
                buff = CreateBattleBuff(i, data);
                for (int j = 0; j < data.targetlist.Count; j++)
                {
                    GetBattleActor(data.targetlist[j]).battleBuffList.Add(buff);
                    Debug.Log("add continue buffer to" + GetBattleActor(data.targetlist[j]).battleActorID);
                }
            }
            else if (data.OppCode == (int)enumOPCode.Op_CardFromBattleToCemetery
                    || data.OppCode == (int)enumOPCode.Op_CardFromCemeteryToHeap
                   || data.OppCode == (int)enumOPCode.Op_CardFromCemeteryToBattle
                   || data.OppCode == (int)enumOPCode.Op_CardFromBattleToHeap)
            {
                // Moves between battle, heap and cemetery are attached to the sender card itself.
                actor = GetBattleActor(data.SenderStrID);
                buff = CreateBattleBuff(i, data);
                Debug.Log("add buffer" + buff.buffType + "to" + actor.battleActorID);
                actor.battleBuffList.Add(buff);
            }
            else if (data.OppCode == (int)enumOPCode.OP_CANNOT_SKILL)
            {
                buff = CreateBattleBuff(i, data);
                actor = GetBattleActor(data.SenderStrID);
                actor.battleBuffList.Add(buff);
                Debug.Log("add buffer" + buff.buffType + "to" + actor.battleActorID);
            }
            else if (data.OppCode == (int)enumOPCode.Op_Debug1)
            {

            }
            else
            {
                // Unhandled opcodes are only logged; they create neither an action nor a buff.
                Debug.LogWarning("data oppcode is:" + data.OppCode);
            }

        }

    }

    /// <summary>
    /// Peeks at the action after the current one without removing anything.
    /// </summary>
    public SBattleAction GetNextAction() {
        return GetAction(1);
    }

    /// <summary>
    /// Starts playback of the queue filled by AssignOrderGroup.
    /// </summary>
    public void StartRoleAction() {
        DoAction();
    }

    /// <summary>
    /// Called once the queue is empty; passes control back to the battle controller.
    /// </summary>
    public void EndRoleAction() {
        SNormalBattleController.GetInstance().GetBattleController().ToDoNext(0);
    }

    public void On_PlayerShow() {
        attackplayerActor.On_PlayerToBattle();
        defendplayerActor.On_PlayerToBattle();
    }

    /// <summary>
    /// Lowers the wait of every in-hand card on both sides by one, so a card at wait 3 is updated
    /// to 2. No lower bound is applied here.
    /// </summary>
    public void On_ReduceWait()
    {
        List<SCardActor> atklist = attackplayerActor.GetCardActorListByLocation(enumPackPos.PP_InHand);
        List<SCardActor> deflist = defendplayerActor.GetCardActorListByLocation(enumPackPos.PP_InHand);
        atklist.AddRange(deflist);
        foreach(SCardActor actor in atklist)
        {
            int wait = actor.GetWait();
            wait -= 1;
            actor.UpdateWait(wait);
        }
    }

    /// <summary>
    /// Plays the head of the queue. Skill opcodes above 10000 go to On_SkillEffect, known opcodes
    /// go to their handler, and unknown ones end at once. Every handler must reach
    /// OnCurrentActionEnd, directly or as a callback, or the queue stops advancing. An empty queue
    /// ends the order group.
    /// </summary>
    private void DoAction() {
        SBattleAction action = GetCurrentAction();
        if (action != null) {
            Debug.Log(action.actionSender.battleActorID + "Start Do Action:" + action.actionType);
            if (action.actionType > 10000) {
                On_SkillEffect(action);
                return;
            }
            switch (action.actionType) {
                case (int)enumOPCode.Op_MergeAttack:
                      On_CardActorAttack(action);
                    break;
                case (int)enumOPCode.Op_CommandCard:
                    On_CardFromHandToBattle(action);
                    break;
                case (int)enumOPCode.Op_CardCall:
                    On_CardFromHeapToHand(action);
                    break;
                case (int)enumOPCode.Op_ActorActionEnd:
                    On_ActorActionEnd(action);
                    break;
                case (int)enumOPCode.Op_PlayerActionStart:
                    On_BoardActionStart(action);
                    break;
                case (int)enumOPCode.Op_BuffStart:
                    On_ActorBuffStart(action);
                    break;
                case (int)enumOPCode.Op_BuffEnd:
                    On_ActorBuffEnd(action);
                    break;
                case (int)enumOPCode.OP_BE_RECOVER_ENERGY:
                    On_ChangeEnergyByDieBall(action);
                    Debug.LogWarning("On Player Energy Change by return die ball!!");
                    break;
                default:
                    Debug.LogWarning(action.actionSender.battleActorID + "UnOPP action type is:" + action.actionType);
                    OnCurrentActionEnd();
                    break;
            }
        }
        else {
            Debug.Log("order group end!!");
            EndRoleAction();
        }
    }

    /// <summary>
    /// For a skill action whose sender is in buff mode and whose receive-effect name does not start
    /// with "N", plays the hit effect and the sender's buffs. Then, 0.1 s later, it removes index 0
    /// and runs DoAction, so the dequeue and the next action happen in a later frame, outside the
    /// handler's call.
    /// </summary>
    private void OnCurrentActionEnd() {
        SBattleAction action = GetCurrentAction();
        if (action != null) {
            Debug.Log("OnCurrentActionEnd:" + action.actionType);
            float buffertime = 0;
            if(action.actionType> 10000)
            {
                SSkillBuffData skillbuffdata = action.actionSender.GetSkillBuffData(action.actionType);
                if (skillbuffdata != null && action.actionSender.IsActorDoBuff() && !skillbuffdata.receEffectName_1.StartsWith("N"))
                {
                    buffertime = Mathf.Max(buffertime, action.actionSender.On_SkillHitEffect(skillbuffdata.receEffectName_1));
                    Debug.Log(action.actionSender.battleActorID + "Play buff from skill:" + action.actionType);
                    buffertime = Mathf.Max(buffertime, action.actionSender.On_ActionBuff(action));
                }
            }

                DoDelayCall(0.1f, delegate() {
                    RemoveAction(0);
                    DoAction();
                });
        }
        else {
            Debug.LogError("current can not be NULL!!");
        }
    }

    //该回合一方玩家的全部行为的方法集
    #region RoleAction
    private void On_SkillEffect(SBattleAction action)
    {
        // A missing buff entry is only logged; the skill still starts with null data, with
        // OnCurrentActionEnd as its completion callback.
        int opencode = action.actionType;
        SSkillBuffData data = action.actionSender.GetSkillBuffData(opencode);
        if (data == null)
        {
            Debug.LogWarning("can not find SkillBuffData:" + opencode);
        }
        action.actionSender.On_StartDoSkill(action.actionTargetList, data, OnCurrentActionEnd);
    }


    /// <summary>
    /// The actor receives OnCurrentActionEnd as its callback and must call it to advance the queue;
    /// the same holds for the heap-to-hand handler below.
    /// </summary>
    private void On_CardActorAttack(SBattleAction action) {
        action.actionSender.On_StartDoCommonAttack(action.actionTargetList, OnCurrentActionEnd);
    }
    private void On_CardFromHeapToHand(SBattleAction action) {
        SCardActor actor = action.actionSender as SCardActor;
        actor.On_CardFromHeapToHand(OnCurrentActionEnd);
    }
    /// <summary>
    /// The owning player's call animation plays only while CanDoCall is true, and UpdateCall(false)
    /// follows right after, before the card moves. The card receives actionValue.
    /// </summary>
    private void On_CardFromHandToBattle(SBattleAction action) {
        SCardActor actor = action.actionSender as SCardActor;
        SPlayerActor playeractor = GetPlayerActor(actor.GetSide());
        if (playeractor.CanDoCall())
        {
            playeractor.GetSpineRole().DoCallAction();
            playeractor.UpdateCall(false);
        }
        actor.On_CardFromHandToBattle(action.actionValue, OnCurrentActionEnd);
    }

    /// <summary>
    /// Plays the sender's buffs, then those of each other valid target that still has buffs, and
    /// waits for the longest returned duration before ending. Durations of 0.5 and 1.2 give a 1.2 s
    /// wait. Skipping the sender among the targets keeps its buffs from playing twice.
    /// </summary>
    private void On_ActorActionEnd(SBattleAction action)
    {
        float buffertime = 0;

        buffertime = action.actionSender.On_ActionBuff(action);

        if(action.CheckTargetValid())
        {
            foreach (SBattleActor target in action.actionTargetList)
            {
                if(target.battleBuffList.Count>0&&target.battleActorID!=action.actionSender.battleActorID)
                {
                    Debug.Log("clear"+ target.battleActorID+"left buffs");
                    buffertime = Mathf.Max(buffertime, target.On_ActionBuff(action));
                }
            }
        }

        DoDelayCall(buffertime, OnCurrentActionEnd);
        // Runs right after the delay is scheduled, before the callback fires.
        action.actionSender.CheckBuffInRole();
    }

    private void On_BoardActionStart(SBattleAction action)
    {
        Debug.Log("BoardAction!!!!!");
        OnCurrentActionEnd();

    }
    /// <summary>
    /// Buff start and buff end only toggle the sender's buff mode, which OnCurrentActionEnd checks
    /// before playing skill hit effects.
    /// </summary>
    private void On_ActorBuffStart(SBattleAction action)
    {
        action.actionSender.SetActorDoBuff(true);
        OnCurrentActionEnd();
    }
    private void On_ActorBuffEnd(SBattleAction action)
    {
        action.actionSender.SetActorDoBuff(false);
        OnCurrentActionEnd();
    }

    /// <summary>
    /// Waits for the layout controller to clear the die balls on the sender's side. It then applies
    /// actionValue to the sender, cast to a player, as an energy change, and ends the action.
    /// </summary>
    private void On_ChangeEnergyByDieBall(SBattleAction action)
    {
        Debug.LogWarning(action.actionSender.battleActorID+"call back die ball:");

        if(action.actionSender==null&&action.actionSender.GetType()!=typeof(SPlayerActor))
        {
            Debug.LogError("wrong !!!!!!!");
            return;
        }
        SBattleLayOutController pPCtrl = SNormalBattleController.GetInstance().GetBattleController().GetLayOutCtrl();
        enumBSide side = action.actionSender.GetSide();
        float dieballtime = pPCtrl.ClearDieBall(side);
        DoDelayCall(dieballtime, delegate ()
        {
            SPlayerActor player = action.actionSender as SPlayerActor;
            player.On_PlayerEnergyChange(action.actionValue);
            OnCurrentActionEnd();
        });
    }

    /// <summary>
    /// Ends the action only after the duration returned by the summon's entry call.
    /// </summary>
    private void On_SummonFromOutToBattle(SBattleAction action)
    {
        SSummonActor summonActor = action.actionSender as SSummonActor;
        float time = summonActor.On_SummonFromOutToBattle(action);
        DoDelayCall(time, OnCurrentActionEnd);
    }

    /// <summary>
    /// Ends the action right after the summon's exit call, without waiting.
    /// </summary>
    private void On_SummonFromBattleToOut(SBattleAction action)
    {
        SSummonActor summonActor = action.actionSender as SSummonActor;
         summonActor.On_SummonFromBattleToOut(action);
        OnCurrentActionEnd();
    }

    #endregion
    /// <summary>
    /// Clears both players, then destroys this manager's GameObject; Unity stops its pending delay
    /// coroutines with it.
    /// </summary>
    public void Clear() {
        if (attackplayerActor != null) {
            attackplayerActor.Clear();
        }

        if (defendplayerActor != null) {
            defendplayerActor.Clear();
        }
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// Every timed step here runs as a coroutine on this component.
    /// </summary>
    void DoDelayCall(float delaytime, CallBack callback) {
        StartCoroutine(DelayCall(delaytime, callback));
    }

    /// <summary>
    /// WaitForSeconds uses scaled game time, so pausing time scale also pauses the queue.
    /// </summary>
    IEnumerator DelayCall(float delaytime, CallBack callback) {
        yield return new WaitForSeconds(delaytime);
        callback();
    }
}
