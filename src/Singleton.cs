/// <summary>
/// Gives one lazily created instance per type T, built with T's parameterless constructor under a
/// double-checked lock, so concurrent first calls receive the same object.
/// </summary>
public class Singleton<T> where T:new()  
{  
    //单例对象  
    internal static T s_Instance;  
    //获取单例  

    static readonly object lockHelper = new object();

    public static T GetInstance()  
    {  
        if(Singleton<T>.s_Instance == null)
        {
            lock(lockHelper)
            {
                if(Singleton<T>.s_Instance==null)
                {
                    Singleton<T>.s_Instance = new T();
                }
            }
        }
        return Singleton<T>.s_Instance;  
    }  
}  
