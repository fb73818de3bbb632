/*
 * Downloads a content list from a bundle at NetURL, enters one StoreBundleElement per listed
 * bundle name in storeElementDic, fetches every entry and writes its bytes under AutoSavePath,
 * then empties the dictionary five seconds later. DownLoadResFromNet loads a single asset through
 * the same dictionary, reusing an entry that is already there. Nothing starts until AutoStart is
 * called.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

/// <summary>
/// Serialized by hand: GetObjectData and the deserializing constructor must use the same three
/// keys, or data written by one side can't be read by the other.
/// </summary>
[System.Serializable]
public class BundleDataInfo:ISerializable
{
    public string objName;
    public string bundleName;
    public int version;

    public BundleDataInfo()
    {
        objName = string.Empty;
        bundleName = string.Empty;
        version = 0;
    }

    public BundleDataInfo(SerializationInfo info, StreamingContext ctxt)
    {
        objName = (string)info.GetValue("objName",typeof(string));
        bundleName = (string)info.GetValue("bundleName", typeof(string));
        version = (int)info.GetValue("version",typeof(int));
    }

    public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
    {
        info.AddValue("objName",objName);
        info.AddValue("bundleName",bundleName);
        info.AddValue("version",version);
    }
}

public class AssetBundleAutoLoader : MonoBehaviour
{
    /// <summary>
    /// One element per bundle name, shared by AutoTest, AutoDownLoading, DownLoadRes and
    /// GetBundleElement until AutoDelay empties it.
    /// </summary>
    Dictionary<string, StoreBundleElement> storeElementDic = new Dictionary<string, StoreBundleElement>();
    /// <summary>
    /// Used as a plain prefix, so "Cache/" plus "a.unity3d" gives "Cache/a.unity3d"; a directory
    /// needs its trailing separator.
    /// </summary>
    string AutoSavePath = string.Empty;

    string NetURL = "http://203.0.113.10:8080/";
    string defalutContentName = "BundleContent.unity3d";

    public void AutoStart()
    {
        //创建下载内容本地存储路径
        if (AutoSavePath != string.Empty && !Directory.Exists(AutoSavePath))
            Directory.CreateDirectory(AutoSavePath);

        StartCoroutine(AutoTest());
    }

    //从网路端
    IEnumerator AutoDownLoading(StoreBundleElement element, string url, bool bsave)
    {
        string path = url + element.bundleName;
        Debug.Log("Downloading from net:" + path);
        element.wwwData = new WWW(path);

        yield return element.wwwData;

        if (element.wwwData.error != null)
        {
            Debug.Log("error is:" + element.wwwData.error);
        }
        else
        {
            //可以选择只取一部分资源，其他从本地进行读取
            if (bsave)
            {
                string savePath = GetLocalSavePath(element.bundleName);
                if (savePath != null)
                {
                    File.WriteAllBytes(savePath, element.wwwData.bytes);
                    Debug.Log("Success write_ " + element.bundleName + " _bytes to local");
                }
                else
                {
                    Debug.LogWarning("invalid bundle name:" + element.bundleName);
                }
                StoreBundleElement current;
                // Removes the entry only if it still maps to this element, so an entry that
                // AutoDelay cleared or another call replaced is left alone.
                if (storeElementDic.TryGetValue(element.bundleName, out current) && object.ReferenceEquals(current, element))
                    storeElementDic.Remove(element.bundleName);
                element.wwwData.assetBundle.Unload(true);
            }
        }
    }


    /// <summary>
    /// Returns the full path for a bundle, or null when the name is empty or resolves outside
    /// AutoSavePath's directory. Appending "_" makes GetDirectoryName return that directory even
    /// when AutoSavePath ends with a separator: "/data/cache/" gives base "/data/cache/",
    /// "a.unity3d" gives "/data/cache/a.unity3d", and "../x" gives "/data/x", which fails the
    /// prefix test.
    /// </summary>
    private string GetLocalSavePath(string bundleName)
    {
        if (string.IsNullOrEmpty(bundleName))
            return null;

        string baseDir = Path.GetDirectoryName(Path.GetFullPath(AutoSavePath + "_"));
        if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            baseDir += Path.DirectorySeparatorChar;

        string target = Path.GetFullPath(AutoSavePath + bundleName);
        return target.StartsWith(baseDir, StringComparison.Ordinal) ? target : null;
    }

    /// <summary>
    /// Clears after a fixed five seconds whether or not downloads have finished; a download
    /// finishing later then fails the ReferenceEquals test in AutoDownLoading.
    /// </summary>
    IEnumerator AutoDelay()
    {
        yield return new WaitForSeconds(5f);

        storeElementDic.Clear();
        Resources.UnloadUnusedAssets();
    }

    //第二次读取URL路径下的资源
    public StoreBundleElement GetBundleElement(string bundleName)
    {
        if (storeElementDic.ContainsKey(bundleName))
        {
            return storeElementDic[bundleName];
        }
        return null;
    }

    IEnumerator AutoTest()
    {
        WWW test1 = new WWW(NetURL + defalutContentName);
        yield return test1;

        if(test1.error == null)
        {
            TextAsset ta = test1.assetBundle.Load("BundleContent") as TextAsset;
            List<BundleDataInfo> updateInfos = (List<BundleDataInfo>)SaveLoadTool.LoadData(typeof(List<BundleDataInfo>), ta);

            foreach (BundleDataInfo bi in updateInfos)
            {
                bool bNeedDown = true;

                // Names repeated in the list, or already in the dictionary, get no new element.
                if (storeElementDic.ContainsKey(bi.bundleName))
                {
                    bNeedDown = false;
                }

                if (bNeedDown)
                {
                    StoreBundleElement se = new StoreBundleElement();
                    se.bundleName = bi.bundleName;
                    storeElementDic.Add(se.bundleName, se);
                }
            }
            test1.assetBundle.Unload(true);

            // Starts a download for every entry, including ones DownLoadRes added earlier. Each
            // StartCoroutine runs AutoDownLoading only to its first yield, before any removal, so
            // the dictionary is not changed during this loop.
            foreach (StoreBundleElement sbe in storeElementDic.Values)
            {          
                StartCoroutine(AutoDownLoading(sbe, NetURL, true));
            }

            StartCoroutine(AutoDelay());
        }
    }

    /// <summary>
    /// 下载资源
    /// </summary>
    /// <param name="data">AB信息</param>
    /// <param name="resName">资源名</param>
    /// <param name="budleURL">资源URL</param>
    /// <param name="callback">回调</param>
    public void DownLoadResFromNet(SAssetBundleData data, string resName, string budleURL, CallBackWithObj callback)
    {
        StartCoroutine(DownLoadRes(data, resName, budleURL, callback));
    }

    IEnumerator DownLoadRes(SAssetBundleData data, string resName, string bundleURL, CallBackWithObj callback)
    {
        Debug.Log("Downloading from net:" + bundleURL);

        StoreBundleElement se = null;

        // A bundle already in the dictionary reuses that element's WWW, which may have finished
        // long ago.
        if (storeElementDic.ContainsKey(data.bundleName))
        {
            se = storeElementDic[data.bundleName];
        }
        else
        { 
            se = new StoreBundleElement();
            se.bundleName = data.bundleName;

            se.wwwData = new WWW(bundleURL);

            // Returns the cached bundle when one with this loadVersion exists, otherwise downloads
            // and caches it.
            se.wwwData = WWW.LoadFromCacheOrDownload(bundleURL, data.loadVersion);
            
            storeElementDic.Add(se.bundleName, se);
        }

        yield return se.wwwData;
        if (se.wwwData.error != null)
        {
            Debug.LogWarning("error is:" + se.wwwData.error);

            if (callback != null)
            {
                callback(null);
            }
        }
        else
        {
            if (callback != null)
            {
                // Load returns null when resName is not in the bundle, so callers see the same
                // null as on a download error.
                UnityEngine.Object obj = se.wwwData.assetBundle.Load(resName);
                callback(obj);
            }
        }
    }
}
