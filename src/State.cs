/// <summary>
/// Base state for a state machine whose owner has type T, with the owner passed to every hook.
/// Enter, ReEnter and Exit only log the concrete type name, while Execute and the failure hooks do
/// nothing. CanEnter and CanExit always allow, and IsLocked always reports unlocked. The animation,
/// loading and prepare hooks call their callback at once when it is not null, so a subclass that
/// overrides them must call it itself.
/// </summary>
public class State<T>
{
    public State()
    {

    }

    virtual public void Enter(T type)
    {
        UnityEngine.Debug.Log("Enter:" + GetType().ToString());
    }

    virtual public void ReEnter(T type)
    {
        UnityEngine.Debug.Log("ReEnter:" + GetType().ToString());
    }

    virtual public void Execute(T type)
    {
    }

    virtual public void Exit(T type)
    {
        UnityEngine.Debug.Log("Exit:" + GetType().ToString());
    }

    //判断是否能执行
    virtual public bool CanEnter(T type)
    {
        return true;
    }

    //判断是否能退出
    virtual public bool CanExit(T type)
    {
        return true;
    }

    virtual public void DoFailedEnter(T type)
    {
    }

    virtual public void DoFailedExit(T type)
    {
    }

    
    /// <summary>
    /// 此方法里实现进入动效效果，完成后调用callback
    /// </summary>
    virtual public void DoEnterAnimation(T type, CallBack callback)
    {
        if (callback != null)
            callback();
    }

    /// <summary>
    /// 此方法里实现退出动效效果，完成后调用callback
    /// </summary>
    virtual public void DoExitAnimation(T type, CallBack callback)
    {
        if (callback != null)
            callback();
    }

    /// <summary>
    /// 尝试获取资源,获取所有的数据，完成后调用callback
    /// </summary>
    /// <returns>是否需要发送网络请求</returns>
    virtual public bool DoLoading(T type, CallBack callback)
    {
        if (callback != null)
            callback();

        return true;
    }
    
    virtual public void DoPrepare(T type, CallBack callback)
    {
        if (callback != null)
            callback();
    }
    
	virtual public bool IsLocked(T type)
    {
        return false;
    }
}
