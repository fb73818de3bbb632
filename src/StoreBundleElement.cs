/*
 * Pairs a bundle name and version with a WWW download, reports done only once that download exists
 * and has finished, and passes asset loading and unloading through to the downloaded asset bundle.
 */
using System;
using UnityEngine;
using LitJson;

public class StoreBundleElement
{
    public int version;
    public string bundleName;
    public WWW wwwData;

    public StoreBundleElement()
    {
    }
    public bool isDone
    {
        get
        {
            if (wwwData == null)
            {
                return false;
            }

            if (!wwwData.isDone)
            {
                return false;
            }

            return true;
        }
    }
    public UnityEngine.Object Load(string name)
    {
        return wwwData.assetBundle.Load(name);
    }

    public void Unload(bool unloadAllLoadedObjects)
    {
        wwwData.assetBundle.Unload(unloadAllLoadedObjects);
    }
}
