/*
 * Loads a UI object from an asset bundle fetched with WWW, either from a local file or from a
 * remote server. WWWData creates the request on first access and caches it. IsLoaded polls that
 * request, and GetGameUIObj wraps the same request in a StoreBundleElement to pull out the object
 * named UIname.
 */
using UnityEngine;
using System;
using System.IO;
using LitJson;
using com.britenia.m5.utils.queueLoad;

public class UIObjElement
{
    WWW www = null;
    GameObject elementObj;
    public string UIname;
    public string UIbundleName;

    public UIObjElement()
    {
        UIname = "Anchor_BottomBtn";
        UIbundleName = "Anchor_BottomBtn.unity3d";
    }

    public WWW WWWData
    {
        get
        {
            // Caching the request means IsLoaded and GetGameUIObj share one download instead of
            // each starting its own.
            if (www == null)
            {
                string path = string.Empty;
                if (File.Exists(path))
                {
                    www = new WWW("file:///" + path);
                }
                else
                {
                    www = new WWW("http://203.0.113.10:8080/" + UIbundleName);
                }
            }
            return www;
        } 
    }

    public bool IsLoaded
    {
        get
        {
            if (WWWData == null)
            {
                return false;
            }
            if (!WWWData.isDone)
            {
                return false;
            }
            return true;
        }
    }

    public UnityEngine.Object GetGameUIObj()
    {
        StoreBundleElement se = new StoreBundleElement();
        se.wwwData = WWWData;
        // An unfinished download makes this return null rather than wait for it.
        if (!se.isDone)
        {
            Debug.LogError("Obj is Not Loaded!!!!");
            return null;
        }

        UnityEngine.Object obj = se.Load(UIname) as UnityEngine.Object;

        if (obj == null)
        {
            Debug.Log("obj is NULL");
            return null;
        }

        Debug.Log("obj is:" + obj.name);

        se.Unload(false);
        return obj; 
    }
}
