/*
 * Holds version strings from the version response, plus one static data version per table keyed by
 * enumSDefaultData. GetDataVersionByEnum returns that version, or string.Empty when the table is
 * absent. InitFromJson reads each optional key separately and returns true for any non-null input.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;

public class SVersionData : VOData
{
    public string appVersion;
    public string assetsVersion;
    public string phpcfgVesion;
    /// <summary>
    /// 更新静态数据的json数据
    /// </summary>
    public string jsonStr;
    private Dictionary<enumSDefaultData, string> staticDataDic = new Dictionary<enumSDefaultData, string>();

    public SVersionData()
    {
    }

    public string GetDataVersionByEnum(enumSDefaultData enumStr)
    {
        if (staticDataDic.ContainsKey(enumStr))
        {
            return staticDataDic[enumStr];
        }
        return string.Empty;
    }

    public Dictionary<enumSDefaultData, string> GetStaticDataDic()
    {
        return staticDataDic;
    }

    public override bool InitFromJson(JsonData data)
    {
        bool res = false;
        if (null == data)
        {
            return res;
        }

        if (data.Keys.Contains("app_version"))
        {
            appVersion = data["app_version"].ToString();
        }

        if (data.Keys.Contains("assets_version"))
        {
            assetsVersion = data["assets_version"].ToString();
        }

        if (data.Keys.Contains("phpcfg_version"))
        {
            phpcfgVesion = data["phpcfg_version"].ToString();
        }

        if (data.Keys.Contains("static_version"))
        {
            JsonData jsonDt = data["static_version"];
            if (null == jsonDt || !jsonDt.IsObject)
            {
                Debug.LogError("static Version Wrong!!!!");
            }
            else
            {
                foreach (enumSDefaultData enumD in Enum.GetValues(typeof(enumSDefaultData)))
                {

                    // The JSON key is the enum member name with its first three characters
                    // removed. Members with no matching key get no entry.
                    string enumstr = enumD.ToString().Substring(3);
                    if (jsonDt.Keys.Contains(enumstr))
                    {
                        // Add rejects a key that is already present, so calling InitFromJson twice
                        // on one instance with static_version set throws.
                        staticDataDic.Add(enumD, jsonDt[enumstr].ToString());
                    }

                }
            }
            
        }
        res = true;
        return res;
    }
}
