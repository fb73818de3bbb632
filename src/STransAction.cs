/*
 * Runs a state change for an owner in a fixed order: the current state's exit animation, its Exit,
 * the next state's loading, Enter, then the enter animation. The asynchronous steps are chained
 * through callbacks. While the change runs, the transition is locked here and in ControllerManager
 * under the owner's type. Only the end of the enter animation unlocks it and clears both state
 * references.
 */
using UnityEngine;

public class STransAction<T>
{
    private T Owner;
    private State<T> currentState;
    private State<T> nextState;
    private bool bLocked;

    #region Con
    public STransAction(T owner)
    {
        Owner = owner;
        bLocked = false;
    }
    #endregion
    /// <summary>
    /// 是否被锁死
    /// </summary>
    /// <returns></returns>
    public bool IsTransLock()
    {
        return bLocked;
    }

    #region 状态转换接口
    /// <summary>
    ///  设置状态转换
    /// </summary>
    /// <param name="cur">来源状态</param>
    /// <param name="next">目标状态</param>
    public void SetTransState(State<T> cur, State<T> next)
    {
        // next must not be null: it is used here for logging and later for loading.
        Debug.Log("Owner is:" + Owner.GetType().ToString() + "Target State is:" + next.GetType().ToString() + "code is:" + next.GetHashCode().ToString());
        if (currentState!=null)
        {
            Debug.Log("current state is:" + currentState.GetType().ToString() + "code is:" + currentState.GetHashCode().ToString());
        }
        currentState = cur;
        nextState    = next;
        SetLock(true);
        // With no current state the exit steps are skipped and loading starts at once.
        if (currentState!=null)
            currentState.DoExitAnimation(Owner, OnExitAniEnd);
        else
            nextState.DoLoading(Owner, OnTransEnd);
    }
    /// <summary>
    /// 设置状态锁
    /// </summary>
    /// <param name="block"></param>
    public void SetLock(bool block)
    {
        bLocked = block;
        ControllerManager.GetInstance().SetLock(Owner.GetType(), block);
    }
    #endregion

    #region CallBack
    
    /// <summary>
    /// 状态转换结束
    /// </summary>
    private void OnTransEnd()
    {
        // The next state becomes current before Enter runs.
        currentState = nextState;
        nextState.Enter(Owner);
        nextState.DoEnterAnimation(Owner, OnEnterAniEnd);
    }
    /// <summary>
    /// 离开动画播放结束
    /// </summary>
    private void OnExitAniEnd()
    {
        Debug.Log("current:" + currentState.GetType().ToString() + "Do Exit ani End!");
        currentState.Exit(Owner);
        nextState.DoLoading(Owner, OnTransEnd);
    }
    /// <summary>
    /// 进入动画播放结束
    /// </summary>
    private void OnEnterAniEnd()
    {
        Debug.Log("netxt:" + nextState.GetType().ToString() + "do enter ani end!");
        SetLock(false);
        currentState = null;
        nextState    = null;
    }
    #endregion 
}
