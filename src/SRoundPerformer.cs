/*
 * Plays a list of battle rounds on the client, treating the rounds and each round's order groups
 * as queues consumed from the front. StartPerform keeps the caller's list and removes entries from
 * it as it goes. DoPerform hands the front group to the battle controller, and DoNext drops that
 * group and runs DoPerform again after a coroutine delay. Empty rounds are dropped and skipped,
 * and when no rounds remain the state is reset and the battle controller is told the performance
 * ended.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// round logic executer by client self.
/// 
/// </summary>
public class SRoundPerformer :MonoBehaviour
{
	List<SBattleRound> currentRoundList;
	/// <summary>
	/// Index of the round last announced; a change triggers OnStartRound, and OnPerformEnd resets
	/// it to 0.
	/// </summary>
	int currentRound;

	public SBattleRound GetCurrentRound()
	{
		if (currentRoundList!=null && currentRoundList.Count >0)
		{
			return currentRoundList[0];
		}
		return null;
	}
    public int GetCurrentRoundIndex()
    {
        return currentRound;
    }
	public SBattleRoleOrderGroup GetCurrentOrderGroup()
	{
		SBattleRound round = GetCurrentRound();
		if (round!=null && round.ordergroupList != null &&round.ordergroupList.Count>0)
		{
			return round.ordergroupList[0];
		}
		return null;
	}
	public SBattleRoleOrderGroup GetNextOrderGroup()
	{
		SBattleRound round = GetCurrentRound();
		// Needs at least two groups, since index 0 is the group being performed.
		if (round != null && round.ordergroupList != null && round.ordergroupList.Count >1)
		{
			return round.ordergroupList[1];
		}
		return null;
	}

	public void StartPerform(List<SBattleRound> list)
	{
		currentRoundList = list;
		DoPerform();
		
	}
	public void DoNext(float delayTime)
	{
		RemoveCurrentOrderGroup();
		DoDelayCall(delayTime, delegate () { DoPerform(); });
	}
	void RemoveCurrentOrderGroup()
	{
		SBattleRound round = GetCurrentRound();
		if (round != null && round.ordergroupList != null && round.ordergroupList.Count > 0)
		{
			round.ordergroupList.RemoveAt(0);
		}
	}
	void RemoveCurrentRound()
	{		
		if (currentRoundList !=null && currentRoundList.Count>0)
		{
			currentRoundList.RemoveAt(0);
		}
	}
	void DoPerform()
	{
		SBattleRound round = GetCurrentRound();
		if (round == null)
		{
			//end ALL OVER!!!!
			OnPerformEnd();
			return;
		}
		// The round start is announced once, when the front round's index first differs from the
		// last one seen.
		if (currentRound != round.roundIndex)
		{
			currentRound = round.roundIndex;
			OnStartRound(currentRound);
		}
		SBattleRoleOrderGroup group = GetCurrentOrderGroup();
		if (group == null)
		{
			//this round end
			OnEndRound(round.roundIndex);
			// The emptied round is dropped and DoPerform recurses onto the next round, or into
			// OnPerformEnd when none are left.
			RemoveCurrentRound();
			DoPerform();
			return;
		}
		OnOrderGroupPerform(group);
	}
	#region PerformLogic



	void OnOrderGroupPerform(SBattleRoleOrderGroup group)
	{
        SBattleController battlecontroller = Singleton<SNormalBattleController>.GetInstance().GetBattleController();
		if (battlecontroller == null)
		{
			Debug.LogError("can not find SBattleController");
			return;
		}
		battlecontroller.OnOrderGroupPerform(group);
	}




	void DoDelayCall(float delaytime, CallBack callback)
	{
		StartCoroutine(DelayCall(delaytime, callback));
	}
	IEnumerator DelayCall(float delaytime, CallBack callback)
	{
		// WaitForSeconds follows Time.timeScale, so the delay stretches or shrinks with it.
		yield return new WaitForSeconds(delaytime);
		callback();
	}
	/// <summary>
	/// update ui roundcount
	/// </summary>
	/// <param name="index"></param>
	void OnStartRound(int index)
	{
        var battlectrlui = Singleton<SNormalBattleController>.GetInstance().GetBattleController().GetSideUI(enumBSide.B_Right);
		battlectrlui.UpdateRoundIndex(index);
        Singleton<SNormalBattleController>.GetInstance().GetBattleController().ClearSpineDelList();
	}
	void OnEndRound(int index)
	{


	}
	/// <summary>
	/// notify EVERYTHING END!
	/// </summary>
	void OnPerformEnd()
	{
		currentRound = 0;
		currentRoundList = null;
		Debug.Log("OnPerFormEND!!!!!!!!!!!!!");
        Singleton<SNormalBattleController>.GetInstance().GetBattleController().OnPerformEnd();
	}

	#endregion
}
