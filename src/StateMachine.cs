/*
 * Tracks the current and previous State for an owner and passes transitions to an STransAction
 * built for that owner. Update forwards Execute to the current state. ChangeState swaps states and
 * hands the previous and new state to transAction, and it refuses while transAction reports a
 * lock.
 */
using UnityEngine;

public class StateMachine<T>
{
    private T Owner;                        //当前的UIController
	private STransAction<T> transAction;

    State<T> currentState;
    State<T> previousState;
	
	private bool bWaitingAniExit = false;

    public StateMachine(T owner)
    {
        Owner = owner;
        currentState = null;
        previousState = null;
		transAction = new STransAction<T>(owner);
    }

    public void SetCurrentState(State<T> state)
    {
        currentState = state;
    }

    public void SetPreviousState(State<T> state)
    {
        previousState = state;
    }

    public State<T> GetCurrentState()
    {
        return currentState;
    }

    public State<T> GetPreviousState()
    {
        return previousState;
    }
    /// <summary>
    /// 此方法由一个MonoBehavior调用
    /// </summary>
    public void Update()
    {
        if (currentState != null)
        {
            currentState.Execute(Owner);
        }
    }
    
    /// <summary>
    /// 改变当前状态
    /// </summary>
    public bool ChangeState(State<T> newState, bool dealsameState)
    {
        if (newState == null)
        {
            Debug.Log("can not change to NULL State!!");
            return false;
        }
        
		if (transAction.IsTransLock())
        {
            return false;
        }

        // States are matched by GetHashCode, so the same instance counts as the same state. With
        // dealsameState true it gets ReEnter; either way false is returned and no transition
        // starts.
        if (currentState != null && currentState.GetHashCode() == newState.GetHashCode())
        {
            if (dealsameState == true)
            {
                //deal with the same

                Debug.Log("deal with the same");
                currentState.ReEnter(Owner);                
            }
            else
            {
                //do nothing
                return false;
            }
            return false;
        }

        SetPreviousState(currentState);
        SetCurrentState(newState);
		
		// Enter and Exit are not called here; the state pair is passed on to transAction.
		transAction.SetTransState(previousState, newState);

        // Runs on every successful change and releases assets that are no longer referenced.
        Resources.UnloadUnusedAssets();

        return true;
    }

	
    public void ClearState()
    {
        currentState = null;
        previousState = null;
    }
	
	public bool IsChangeLock()
	{
		return transAction.IsTransLock();
	}

 }
