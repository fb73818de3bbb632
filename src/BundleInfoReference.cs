/*
 * Parses a JSON array of bundle descriptions into SAssetBundleData objects, kept in allRes in
 * array order, while building a map from every resource name to the bundle that holds it. ToJson
 * writes the keys InitFromJson reads, so an entry round-trips except loadVersion, which neither
 * touches. A resource name maps to the first bundle that lists it; later ones only log an error.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LitJson;

public class SAssetBundleData
{
    public string bundleName;
    /// <summary>
    /// Not read or written by the JSON methods, so parsed entries keep 0.
    /// </summary>
    public int loadVersion;
    public string bundleVersion;
    /// <summary>
    /// Carried through JSON as int by unchecked casts: 0xFFFFFFFF is written as -1 and cast back to
    /// 4294967295 when read.
    /// </summary>
    public uint crc;
    public int lastChangeTime;
    Dictionary<string, ResourceData> bundleResDic = null;
    
    public SAssetBundleData()
    {
        bundleName = string.Empty;
        bundleVersion = string.Empty;
        bundleResDic = new Dictionary<string, ResourceData>();
        loadVersion = 0;
    }

    /// <summary>
    /// Rejects a duplicate name with an error log and false; it does not touch the name-to-bundle
    /// map.
    /// </summary>
    public bool AddResouceData(ResourceData data)
	{
        if(bundleResDic.ContainsKey(data.dataName))
        {
            Debug.LogError("duplicate Add ResouceData!!");
            return false;
        }
        bundleResDic.Add(data.dataName, data);
        return true;
	}

    public bool ContainsRes(string resName)
    {
        if (bundleResDic.ContainsKey(resName))
            return true;
        else
            return false;
    }

	//init from JsonData
	public void InitFromJson(JsonData data,Dictionary<string, SAssetBundleData> dics)
	{
		if (data != null)
		{
			if (data.IsObject)
			{
				// These four keys are required: indexing a missing one throws, which
				// BundleInfoReference.InitFromJson catches, keeping the bundles parsed before it
				// and dropping the rest.
				bundleName = data["bundleName"].ToString();
                bundleVersion = data["bundleVersion"].ToString();
                crc = (uint)data["crc"].GetType<int>();

                lastChangeTime = data["lastChangeTime"].GetType<int>();

                if (data.Keys.Contains("bundleResDic"))
                {
                    JsonData resData = data["bundleResDic"];

                    if (resData.IsArray)
                    {
                        if (resData.Count > 0)
                        {
                            for (int i = 0; i < resData.Count; i++)
                            {
                                string resDataName = resData[i]["resDataName"].ToString();

                                ResourceData res = new ResourceData();
                                res.dataName = resDataName;
                                // Dictionary.Add throws on a name repeated within one bundle,
                                // unlike a repeat across bundles below.
                                bundleResDic.Add(res.dataName, res);

                                // The first bundle keeps the mapping; the later one still lists
                                // the name, so ContainsRes is true for both.
                                if (dics.ContainsKey(resDataName))
                                {
                                    Debug.LogError(resDataName + "名字重复了，修改一个");
                                }
                                else
                                {
                                    dics.Add(resDataName, this);
                                }
                            }
                        }
                    }
                }
			}//end if
		}
	}

	//convert to JosnData
	public JsonData ToJson()
	{
		JsonData data=new JsonData(JsonType.Object);
        data["bundleName"] = bundleName;
        data["bundleVersion"] = bundleVersion;
        data["crc"] = (int)crc;
        data["lastChangeTime"] = lastChangeTime;

        data["bundleResDic"] = new JsonData(JsonType.Array);

        foreach (String resNames in bundleResDic.Keys)
        {
            JsonData jd = new JsonData(JsonType.Object);
            jd["resDataName"] = resNames;
            data["bundleResDic"].asList().Add(jd);
        }
		return data;
	}

    /// <summary>
    /// Returns the live dictionary, so changes by the caller affect this bundle.
    /// </summary>
    public Dictionary<string, ResourceData> GetResourceDic()
    {
        return bundleResDic; 
    }
}

public class ResourceData
{
    public string dataName;
}

public class BundleInfoReference 
{
	private Dictionary<string,SAssetBundleData> _dics = new Dictionary<string,SAssetBundleData>();
	public List<SAssetBundleData> allRes = new List<SAssetBundleData>();

	public BundleInfoReference()
	{
    }

	//从网络加载资源
	public void InitFromJson(string json)
	{
		// A second call appends to allRes and the map rather than replacing them; JSON that is not
		// an array adds nothing and logs nothing.
		try
		{
			JsonData data=JsonMapper.ToObject(json);
			if (data.IsArray)
			{
				for (int i=0;i<data.Count;i++)
				{
					JsonData jsonData=data[i];

					SAssetBundleData sd=new SAssetBundleData();
					sd.InitFromJson(jsonData,_dics);
					allRes.Add(sd);
				}
			}
        }
		catch(Exception e)
		{
            
			Debug.LogWarning("JsonCovert Warning:" + e.ToString());

		}
	}

	public SAssetBundleData GetSAssetBundleDataByResName(string resName)
    {
        SAssetBundleData data = null;
        _dics.TryGetValue(resName, out data);
        return data;
    }

    public List<SAssetBundleData> GetAssetBundleByKeyName(string keyname)
    {
        List<SAssetBundleData> list = new List<SAssetBundleData>();
        foreach (SAssetBundleData data in allRes)
        {
            // Ordinal substring test on the bundle name: "ui" matches both "ui_main" and "build",
            // and an empty keyname matches all.
            if (data.bundleName.Contains(keyname))
            {
                list.Add(data);
            }
        }

        return list;
    }
}
