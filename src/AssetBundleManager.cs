/*
 * Keeps a single instance holding a bundle index and a static cache of finished bundle downloads
 * keyed by bundle name. updateResFromNet fetches the index, then queues a download of every bundle
 * it lists into the cache; LoadResFromNet and getResourceAssetBundle map a resource name to its
 * bundle through the index and read the cache synchronously, giving null until that loading has
 * finished. LoadResFromLocal queues names and callbacks in two parallel lists that one coroutine
 * on a created GameObject drains, one request per frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using com.britenia.m5.utils.queueLoad;

/// <summary>
/// Empty component so this non-MonoBehaviour class can run coroutines on a GameObject.
/// </summary>
public class MonoUse : MonoBehaviour
{ }

public class AssetBundleManager
{
    /// <summary>
    /// Double-checked lock: the outer test skips locking once the instance exists, and the inner
    /// one stops two threads that both saw null from each creating one.
    /// </summary>
    public static AssetBundleManager GetInstance()
    {
        if (_instance == null)
        {
            lock (lockHelper)
            {
                if (_instance == null)
                {
                    _instance = new AssetBundleManager();
                }
            }
        }
        return _instance;
    }

    BundleInfoReference bundleinfos = null;

    /// <summary>
    /// True while LocalFrameLoad runs, so at most one drain coroutine is started; requests added
    /// meanwhile are picked up by its loop.
    /// </summary>
    private bool blocalRequest = false;
    private MonoUse localrequest;
    /// <summary>
    /// Parallel to localCallbackList: index i of both is one request, and both are removed
    /// together.
    /// </summary>
    private List<string> localRequestList = new List<string>();
    private List<CallBackWithObj> localCallbackList = new List<CallBackWithObj>();
    private static AssetBundleManager _instance = null;
    private static readonly object lockHelper = new object();
    static Dictionary<string, WWW> _cache = new Dictionary<string, WWW>();

    public BundleInfoReference GetBundleInfo()
    {
        return bundleinfos;
    }

    //AssetBundle 里面类型是一定的
    public void LoadResFromNet(string name, CallBackWithObj loadcallback, Type type = null)
    {
        // loadcallback is called on every path without a null check, so callers must pass one.
        if (bundleinfos == null)
        {
            loadcallback(null);
            return;
        }
        var data = bundleinfos.GetSAssetBundleDataByResName(name);
        if (data == null)
        {
            loadcallback(null);
            return;
        }

        if (_cache.ContainsKey(data.bundleName))
        {
            WWW bundle = _cache[data.bundleName];
            UnityEngine.Object obj = null;
            if (type != null)
                obj = bundle.assetBundle.Load(name, type);
            else
                obj = bundle.assetBundle.Load(name);

            if (obj == null)
            {
                // Extra log for when the bundle lists the name yet Load returned null, such as
                // with a mismatched type.
                if (bundle.assetBundle.Contains(name))
                    Debug.LogError("Have!!!!!!!!!!!!!!!");
                
                Debug.LogError("can not find obj:" + name);
            }

            loadcallback(obj);
        }
        else
        {
            loadcallback(null);
        }
    }

    private IEnumerator LocalFrameLoad(string name, CallBackWithObj callback)
    {
        blocalRequest = true;
        // Waiting one frame first lets requests made in the same frame join the batch; three of
        // them then get their callbacks on three successive frames.
        yield return null;
        while (localRequestList.Count > 0)
        {
            string curName = localRequestList[0];
            localRequestList.RemoveAt(0);
            CallBackWithObj curCallback = localCallbackList[0];
            localCallbackList.RemoveAt(0);
            UnityEngine.Object spineObj = ResourceSystem.LoadLocal(curName, typeof(GameObject));

            if (curCallback != null)
            {
                curCallback(spineObj);
            }
            yield return null;
        }
        blocalRequest = false;
    }

    public void LoadResFromLocal(string name, CallBackWithObj loadcallback, Type type = null)
    {
        if (localrequest == null)
        {
            localrequest = new GameObject("localrequest").AddComponent<MonoUse>();
        }

        localRequestList.Add(name);
        localCallbackList.Add(loadcallback);
        if (!blocalRequest)
        {
            localrequest.StartCoroutine(LocalFrameLoad(name, loadcallback));
        }
    }

    public AssetBundle getResourceAssetBundle(string name)
    {
        if (bundleinfos == null)
            return null;
        var data = bundleinfos.GetSAssetBundleDataByResName(name);
        if (data == null)
            return null;

        if (_cache.ContainsKey(data.bundleName))
        {
            WWW bundle = _cache[data.bundleName];
            return bundle.assetBundle;
        }
        return null;
    }

    //加载从网上加载资源
    public void updateResFromNet(Action<QueueLoader> _finishCallBack=null, Action<float> _progressCallBack=null, int maxNumOnce=3)
    {
        QueueLoader ql = QueueLoader.createLoader(null, null, maxNumOnce);
        //首先拿到bundleInfo
        ql.addOneRequest(
            new LoadRequest(
                    ConfigStrings.RESOURCE_ROOT + ConfigStrings.TARGET_PLATFORM + "/bundleInfo?v=" + System.DateTime.Now.Millisecond.ToString(),
                    null,
                    (WWW www) =>
                    {
                        // Each call replaces the index, but _cache is kept, so bundles from an
                        // earlier index stay cached.
                        bundleinfos = new BundleInfoReference();
                        bundleinfos.InitFromJson(www.text);

                        ql.destory();

                        QueueLoader ql1 = QueueLoader.createLoader((QueueLoader qlt) =>
                        {
                            if (_finishCallBack != null)
                                _finishCallBack(qlt);
                            Resources.UnloadUnusedAssets();
                            System.GC.Collect();
                        }, _progressCallBack, maxNumOnce);

                        foreach (var sd in bundleinfos.allRes)
                        {
                            // Copied to a local declared inside the loop so each callback captures
                            // its own bundle rather than a loop variable shared across iterations.
                            var fsd = sd;
                            LoadRequest lr = new LoadRequest(
                                    ConfigStrings.RESOURCE_ROOT + ConfigStrings.TARGET_PLATFORM + "/" + sd.bundleName,
                                    null,
                                    (WWW successwww) =>
                                    {
                                        // A bundle already cached keeps its first WWW; the new
                                        // download is not stored.
                                        if (!_cache.ContainsKey(fsd.bundleName))
                                            _cache.Add(fsd.bundleName, successwww);
                                    },
                                    null, null, LoadRequest.LOAD_DATA_TYPE.RESOURCE, 0, sd.lastChangeTime);
                            ql1.addOneRequest(lr);
                        }

                        ql1.start();
                    },
                    null,
                    null,
                    LoadRequest.LOAD_DATA_TYPE.RESOURCE_DATA));
        ql.start();

    }

    /// <summary>
    /// Unload(true) also destroys objects loaded from each bundle. The index is kept, so
    /// LoadResFromNet finds entries but returns null until updateResFromNet runs again; a running
    /// LocalFrameLoad sees empty lists and stops.
    /// </summary>
    public void Clear()
    {
        foreach (var w in _cache.Values)
            w.assetBundle.Unload(true);
        
        _cache.Clear();
        localRequestList.Clear();
        localCallbackList.Clear();
    }
}
