/*
 * Base type for parsed data objects. InitFromNet turns a string into JsonData with JsonCovert and
 * passes the result, possibly null, to the virtual InitFromJson, which subclasses override and
 * which returns false here.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 数据结构的父类
/// </summary>
public class VOData
{
    #region 转换
    /// <summary>
    /// 字符串转换Json
    /// 返回Json格式的数据,Json数据不为Null则成功,否则为失败
    /// </summary>
    /// <param name="jsonstring"></param>
    public LitJson.JsonData JsonCovert(string jsonstring)
    {
        if (jsonstring == string.Empty)
        {
            return null;
        }
        // A malformed string is logged and yields null instead of throwing, so overrides of
        // InitFromJson must handle null.
        try
        {
            return LitJson.JsonMapper.ToObject(jsonstring);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("JsonCovert Warning:"+ e.ToString());
        }
        return null;
    }
    public bool InitFromNet(string jsonstring)
    {
        var jsondata = JsonCovert(jsonstring);
        return InitFromJson(jsondata);      
    }

    /// <summary>
    /// 接收Json数据,转换为结构体传输
    /// </summary>
    /// <param name="data"></param>
    public virtual bool InitFromJson(JsonData data)
    {
        return false;
    }
    #endregion

    /// <summary>
    /// 读取本地数据补全
    /// </summary>
    public virtual void InitFromLocal()
    {

    }

}
