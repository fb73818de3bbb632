/*
 * Represents one side's player in a battle. It holds that player's card actors keyed by battle ID
 * and skill summons keyed by summon ID, parents each under its own transform, and forwards
 * DynamicLoad and Clear to all of them. InitData must run first, since the getters and the HP and
 * energy setup read the stored player data. A player skill runs in sequence: On_StartDoSkill plays
 * the call animation and stores the callback, On_SpineSkillKey brings in the summon for actions
 * whose type is 10000 or more, and On_DealSkillAtHit plays hit effects, applies queued buffs,
 * sends the summon out and finally runs the stored callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SPlayerActor : SBattleActor
{
	/// <summary>
	/// Set by InitData; the name, ID, level and avatar getters dereference it, so they fail before
	/// InitData has run.
	/// </summary>
	private SBattlePlayerData playerData;
	private int currentEnergy;
	private int maxEnergy;
	/// <summary>
	/// Keyed by each card's battleActorID; AddCardActor ignores a second card with the same key and
	/// only logs a warning.
	/// </summary>
	private Dictionary<string, SCardActor> cardActorDic = new Dictionary<string, SCardActor>();
	
	/// <summary>
	/// Keyed by summon ID rather than skill ID; GetSkillSummonActorBySkill maps a skill to its
	/// summon ID first.
	/// </summary>
	private Dictionary<int, SSummonActor> skilluseSummonDic = new Dictionary<int, SSummonActor>();
    /// <summary>
    /// Set through UpdateCall and read through CanDoCall; starts true.
    /// </summary>
    private Boolean canDoCall = true;

	public SPlayerActor()
		: base()
	{

	}

	public string GetNickName()
	{
		return playerData.NickName;
	}

	public int GetUserID()
	{
		return playerData.UserID;
	}

	public int GetLevel()
	{
		return playerData.Level;
	}

	public int GetAvatar()
	{
		return playerData.AvataID;
	}

    public override string GetSpineResName()
    {
        // Built from the actor ID, e.g. ID 3 gives "playerrole3"; DynamicLoad builds the same name
        // when it loads the role.
        int tid = ID;
        string resname = "playerrole" + tid;
        return resname;
    }
	public void InitData(string battleStr, SBattlePlayerData data)
	{
		playerData = data;
		// The game object is named after the numeric user ID, e.g. 1001 becomes "1001".
		this.gameObject.name = ""+data.UserID;
        this.battleActorID = battleStr;
        this.actorName = data.NickName;

		SetCurrentHp(playerData.Hp);
		SetMaxHP(playerData.MaxHp);
		// These only store the values; the energy UI is redrawn later through
		// On_PlayerEnergyChange.
		UpdatePlayerEnergy(playerData.playerSkilldata.energy);
		SetPlayerMaxEnergy(playerData.playerSkilldata.maxEnergy);

	}
	#region data

	#endregion
	
	public void AddCardActor(SCardActor card)
	{
		if (!cardActorDic.ContainsKey(card.battleActorID))
		{
			cardActorDic.Add(card.battleActorID, card);
			card.transform.parent = this.transform;		
		}
		else
		{
			Debug.LogWarning("duplicate add CardActor to Player!!!!");
		}
	}
	public void AddSkillSummonActor(SSummonActor summon)
	{
		if (!skilluseSummonDic.ContainsKey(summon.GetSummonID()))
		{
			skilluseSummonDic.Add(summon.GetSummonID(), summon);
			summon.transform.parent = this.transform;
		}
		else
		{
			Debug.LogWarning("duplicate add SkillSummonActor to Player!!!!");
		}
	}
	public SCardActor GetCardActor(string strID)
	{
		if (cardActorDic.ContainsKey(strID))
		{
			return cardActorDic[strID];
		}
		Debug.Log("Can not find CardActor:" + strID);
		return null;
	}
	public SSummonActor GetSkillSummonActorBySkill(int skillid)
	{
		// Looks up the NPC skill table entry to find which summon the skill uses; an unknown skill
		// logs an error and yields null.
		var skill = DefaultDataManager.Instance.GetDefaultNPCSkill(skillid);
		if (skill == null)
		{
			Debug.LogError("can not find SDefaultNPCSkillData:" + skillid);
			return null;
		}
		return GetSkillSummonActor(skill.summonID);
	}
	public SSummonActor GetSkillSummonActor(int id)
	{
		if (skilluseSummonDic.ContainsKey(id))
		{
			return skilluseSummonDic[id];
		}
		return null;
	}
	public override SSkillBuffData GetSkillBuffData(int id)
	{
		return DefaultDataManager.Instance.GetNPCSkillBuffDataByID(id);
	}
	public SBattleActor GetActor(string strid)
	{
		if (cardActorDic.ContainsKey(strid))
		{
			return cardActorDic[strid];
		}
		Debug.LogWarning("can not find Actor by str:" + strid);
		return null;
	}
	public Dictionary<string, SCardActor> GetCardActorDic()
	{
		return cardActorDic;
	}

	public List<SCardActor> GetCardActorListByLocation(enumPackPos packpos)
	{
		var result = new List<SCardActor>();
		foreach (var card in cardActorDic.Values)
		{
			if (card.GetPackPos() == packpos)
			{
				result.Add(card);
			}
		}
		return result;
	}
	public List<SSummonActor> GetSummonActorListByLocation(enumPackPos packpos)
	{
		var result = new List<SSummonActor>();
		return result;
	}
	public Dictionary<int, SCardActor> GetCardActorDicByIndexPos()
	{
		var result = new Dictionary<int, SCardActor>();
		foreach (var card in cardActorDic.Values)
		{
			if (card.GetPackPos() == enumPackPos.PP_InBattle)
			{
				int index = card.GetIndexPos();
				// Dictionary.Add throws if two in-battle cards report the same index, whereas
				// GetActorsDicByIndexPos keeps the first and logs a warning.
				result.Add(index, card);
			}
		}
		return result;
	}
	public Dictionary<int, SBattleActor> GetActorsDicByIndexPos()
	{
		var result = new Dictionary<int, SBattleActor>();
		foreach (var card in cardActorDic.Values)
		{
			if (card.GetPackPos() == enumPackPos.PP_InBattle)
			{
				int index = card.GetIndexPos();
				if (!result.ContainsKey(index))
				{
					result.Add(index, card);
				}
				else
				{
					Debug.LogWarning("duplicate add Same Index to Dic!!");
				}
			}
		}
		return result;
	}
	public SCardActor GetActorByIndexPos(int indexpos)
	{
		foreach (var card in cardActorDic.Values)
		{
			// In-battle cards are matched by battle index and all others by prepare index; an
			// index of -1 never matches, and the first card found in dictionary order wins.
			int index = card.GetPackPos() == enumPackPos.PP_InBattle ? card.GetIndexPos() : card.GetPrepareIndex();
			if (index > -1 && index == indexpos)
			{
				return card;
			}
		}
		return null;
	}

    public void UpdateCall(bool canCall)
    {
        canDoCall = canCall;
    }
	public override float GetScale(int index)
	{
		return 1.0f;
	}
    public Boolean CanDoCall()
    {
        return this.canDoCall;
    }

	public override void DynamicLoad()
	{
		foreach (var card in cardActorDic.Values)
		{
			card.DynamicLoad();
		}
		foreach (var summon in skilluseSummonDic.Values)
		{
			summon.DynamicLoad();
		}

		// Set false before the async spine load so IsDownOver reports false until the creation
		// callback sets it back.
		IsDone = false;
        int tid = ID;
        string resDataName = "playerrole" + tid;
		SSpineRoleCreater.GetInstance().CreateRole(
			resDataName, 
			(res)=>{
				this.InitSpineRole(res as UnityEngine.Object,resDataName + battleActorID);
				IsDone = true;	
			},
			false
		);
	}
	public Boolean IsDownOver()
	{
		Boolean done = true;
		// Combined with AND, so any unfinished card or the player's own role keeps the result
		// false; with no cards only the player's own flag counts.
		foreach (var card in cardActorDic.Values)
		{
			done &= card.IsDone;
		}
		done &= IsDone;
		return done;
	}
	public override void UpdateHP(int value)
	{
		// HP changes by a signed delta with no clamping here, e.g. 30 plus -12 gives 18; the HP
		// view, if present, is then redrawn with the new value and the maximum.
		int value1 = GetCurrentHP();
		value1 += value;
		SetCurrentHp(value1);
		
		SRoleHPView hpview = GetRoleHpView();
		if (hpview != null)
			hpview.UpdateHP(value1, GetMaxHP());
	}
	private void UpdatePlayerEnergy(int cur)
	{
		currentEnergy = cur;
	}
	private void SetPlayerMaxEnergy(int max)
	{
		maxEnergy = max;
	}
	public void On_PlayerEnergyChange(int curValue)
	{
		UpdatePlayerEnergy(curValue);
		// The side UI is found by this player's battle actor ID, and the bar is drawn against the
		// maxEnergy stored by InitData.
		var sideCtrl = GetBattleController().GetSideUI(battleActorID);
		sideCtrl.GetPlayerUI().UpdatePlayerEnergy(curValue, maxEnergy);
		Debug.Log(battleActorID + "Energy is:" + curValue);
	}
	public void On_PlayerToBattle()
	{
		var role = GetSpineRole();
		role.SetDefaultRenderDepth(3100);

		SetToBattle(0);
	}
	private void On_PlayerHPChange(SBattleBuff buff)
	{
		UpdateHP(buff.buffValue);

		Color c = Color.white;
		float timeDelay = 0.0f;
		var pos = GetSpineRole().GetRoleLocalPos();
		var ctrl = GetBattleController().GetSideUI(battleActorID);
		// A positive value shows a green number at size 24; zero or negative plays the head
		// effect, hit reaction and hit frame, then shows a white number at size 42.
		if (buff.buffValue > 0)
		{
			c = Color.green;
			GetBattleController().On_BehindValueShow(buff.buffValue, string.Empty, Color.green, pos, 24, true);
		}
		else
		{
			timeDelay = ctrl.GetPlayerUI().DoHeadEffect();
			GetSpineRole().DoUnderAttack();
			On_PlayFrame("Effect_Hit", false);

			GetBattleController().On_BehindValueShow(buff.buffValue, string.Empty, Color.white, pos,42, false);
		}
		timeDelay = Mathf.Max(timeDelay,
				ctrl.GetPlayerUI().UpdatePlayerHP(GetCurrentHP(), GetMaxHP()));
		Debug.Log(battleActorID + "hp change:" + buff.buffValue);
	}
	public void OnLockAllWaitingCards(Boolean canDrag)
	{
		foreach (var card in cardActorDic.Values)
		{
			// Cards with a wait of 0 take the given drag state; every card still waiting is locked
			// regardless of canDrag.
			if (card.GetWait() == 0)
			{
				card.GetCardView().SetLock(canDrag, false);
			}
			else
			{
				card.GetCardView().SetLock(true, false);
			}
		}
	}
	public override void On_StartDoSkill(List<SBattleActor> targetlist, SSkillBuffData data, CallBack callback)
	{
		GetSpineRole().DoCallSummonAttack();
		SetCallBack(callback);
		Debug.Log(battleActorID.ToString() + "On_StartDoSkill");
	}
	public override void On_SpineSkillKey(float lasttime)
	{
		var action = GetCurrentAction();
		if (action == null)
			return;

		// Reacts only when this player sent the current action and its type is at least 10000;
		// other actions return silently.
		if (action.actionSender.battleActorID != this.battleActorID)
		{
			return;
		}
		if (action.actionType < 10000)
			return;

		// The skill ID is the action type minus 10000, e.g. action type 10005 looks up skill 5 and
		// then that skill's summon, which is brought onto this player's side.
		var summon = GetSkillSummonActorBySkill(action.actionType - 10000);
		if (summon == null)
			return;

		summon.On_SkillSummonCome(GetSide());
	}
	public void OnSummonSkillKey(float lasttime)
	{
		Debug.Log("summon skill key Return! Do NPC SHOOT");
		On_DealSkillAtHit(lasttime);
	}
	public override void On_DealSkillAtHit(float lasttime)
	{
		var action = GetCurrentAction();
		if (action == null)
			return;

		int skillid = action.actionType;
		
		// The skill lookup subtracts the 10000 offset, while the buff data is looked up with the
		// full action type.
		var skill = DefaultDataManager.Instance.GetDefaultNPCSkill(skillid-10000);
		var summonActor = GetSkillSummonActor(skill.summonID);
		SSkillBuffData data = GetSkillBuffData(skillid);
		if (data == null)
		{
			Debug.LogError("can not find NPCSkillData:" + skillid);
			// With no hit to play, the summon still leaves before the callback.
			SDelayList outDl = new GameObject("delay").AddComponent<SDelayList>();
			outDl.AddDelayAction(summonActor.On_SkillSummonOut(), delegate() { this.ExcuteCallback(); });
			outDl.DoAll();
			return;
		}

		float finalTime = lasttime;
		// "N" marks no hit sound; the effect names below are likewise skipped when they start with
		// "N".
		if (data.hitSound != "N")
		{
            SoundManager.Instance.playEffect("Audio/BattleEffect/" + data.hitSound, 1.0f);
		}
		if (!data.receEffectName_1.StartsWith("N") && action.CheckTargetValid())
		{
			// Area skills play one effect sized from the highest target index, e.g. max index 5
			// gives 5 / 4 + 1 = 2 by integer division; the side comes from the last target in the
			// list.
			if (data.skillRange > 0)
			{
				enumBSide side = enumBSide.B_Left;
				int maxindex = 0;
				foreach (var tar in action.actionTargetList)
				{
					maxindex = Mathf.Max(maxindex, tar.GetIndexPos());
					side = tar.GetSide();
				}
				finalTime = Mathf.Max(finalTime, GetBattleController().PlayAreaSkillEffect(maxindex / 4 + 1, data.receEffectName_1, side));
			}
			else
			{
				// Otherwise each target plays its own hit effect, and finalTime grows to the
				// longest returned duration.
				foreach (var tar in action.actionTargetList)
				{
					finalTime = Mathf.Max(finalTime, tar.On_SkillHitEffect(data.receEffectName_1));
					Debug.Log("NPC play Hit time buff :" + data.receEffectName_1 + "as Target!");
				}
			}
		}
		if (!data.extraEffectName.StartsWith("N"))
		{
			// Extra effects are underscore-separated integers, each parsed and cast to
			// ExtraEffectType; both handled kinds raise finalTime to at least 0.5 seconds.
			string[] arr = data.extraEffectName.Split('_');
			if(arr!=null)
			{
				for (int i=0;i<arr.Length;i++)
				{
					int curExtra = int.Parse(arr[i]);
					switch ((SSkillBuffData.ExtraEffectType)curExtra)
					{
						case SSkillBuffData.ExtraEffectType.EET_Shine:
							foreach (var target in action.actionTargetList)
							{
								target.GetSpineRole().DoUnderAttack();
								finalTime = Mathf.Max(finalTime, 0.5f);
								Debug.Log(target.battleActorID + "do shine extra effect");
							}
							break;
						case SSkillBuffData.ExtraEffectType.EET_CameraShake:
							Vector3 v = new Vector3(0.1f, 0.075f, 0.0f);
							iTween.ShakePosition(GetBattleController().behindCam.gameObject, v, 0.5f);
							finalTime = Mathf.Max(finalTime, 0.5f);
							break;
						default:
							Debug.LogError("Need to to xx:" + (SSkillBuffData.ExtraEffectType)curExtra);
							break;
                        
					}
				}
			}
		}
		// Every target's buffs run first, then the player's own, and the longest returned duration
		// decides when the first delayed step fires.
		for (int i = 0; i < action.actionTargetList.Count; i++)
		{
			var target = action.actionTargetList[i];
			finalTime = Mathf.Max(finalTime, target.On_ActionBuff(action));
		}
		finalTime = Mathf.Max(finalTime, On_ActionBuff(action));
		// The first step restores each valid target's render queue at finalTime; the summon's exit
		// duration is then added, so the stored callback runs only after the summon has left.
		SDelayList dl = new GameObject("delay").AddComponent<SDelayList>();
		dl.AddDelayAction(finalTime, delegate(){
			if (action.CheckTargetValid())
			{
				foreach (var target in action.actionTargetList)
				{
					target.GetSpineRole().BringToDefalutQ();
				}
			}
		});
		finalTime += summonActor.On_SkillSummonOut();
		dl.AddDelayAction(finalTime, delegate()
		{
			this.ExcuteCallback();
		});
		dl.DoAll();
	}
	//我的Buff执行
	public override float On_ActionBuff(SBattleAction action)
	{
		// HP and energy buffs keep separate timelines, each advancing 0.5 seconds per buff; e.g.
		// two HP buffs and one energy buff fire at 0 and 0.5 and at 0, and the method returns
		// max(1.0, 0.5) = 1.0.
		float finaltimeHP = 0.0f;
		float finaltimeEN = 0.0f;
		// Without a next action the limit stays at Int32.MaxValue, so every queued buff is
		// eligible.
		int maxindex = Int32.MaxValue;
		var waitTobeDel = new List<int>();
		SDelayList dl = new GameObject("delay").AddComponent<SDelayList>();
		SBattleAction nextAction = GetBattleController().GetCurrentActorManager().GetNextAction();
		if (nextAction != null)
		{
			maxindex = nextAction.index;
		}
		for (int i = 0; i < battleBuffList.Count; i++)
		{
			var buff = battleBuffList[i];
			// Stops at the first buff whose index passes the next action's index, leaving it and
			// every later buff in the list for a later call.
			if (buff.index > maxindex)
			{
				Debug.Log(this.battleActorID + "can not do buff:" + buff.buffType + "in this moment,and there are something others to do in next action!");
				break;
			}
			bool isDone = false;
			Debug.Log(battleActorID + "want to do buff:" + buff.buffType);
			switch ((int)buff.buffType)
			{
				case 1022:
					{
						dl.AddDelayAction(finaltimeHP, delegate()
						{
							this.On_PlayerHPChange(buff);
						});
						finaltimeHP += 0.5f;
						isDone = true;
					}
					break;
				case 1007:
					{
						dl.AddDelayAction(finaltimeEN, delegate()
						{
							this.On_PlayerEnergyChange(buff.buffValue);
						});
						finaltimeEN += 0.5f;
						isDone = true;
					}
					break;
				case 1016:
				{
						// Scheduled at the sum of both timelines so the tip comes after every HP
						// and energy change queued before it.
						dl.AddDelayAction(finaltimeHP + finaltimeEN, delegate()
						{
							UTTools.TipsModel("释放技能失败");
						});                   
						isDone = true;
					}
					break;
				default:
					{
						// Unhandled buff types are only logged and stay in the list.
						Debug.LogWarning(this.battleActorID + "try to do buffer:" + buff.buffType);

						break;
					}

			}
			if (isDone)
			{
				waitTobeDel.Add(i);
				Debug.Log(battleActorID + "have Done Buff" + buff.buffType);
			}
		}
		dl.DoAll();
		// Removal runs backwards so removing one position does not shift the positions still
		// waiting to be removed.
		for (int j = waitTobeDel.Count - 1; j >= 0; j--)
		{
			Debug.Log(battleActorID + "clear buff " + battleBuffList[waitTobeDel[j]].buffType);
			battleBuffList.RemoveAt(waitTobeDel[j]);
		}
		return Mathf.Max(finaltimeHP, finaltimeEN);
	}
	public override void Clear()
	{
		foreach (var card in cardActorDic.Values)
		{
			card.Clear();
		}
		foreach (var summon in skilluseSummonDic.Values)
		{
			summon.Clear();
		}
		base.Clear();
	}
	static CallBack qp;
}
