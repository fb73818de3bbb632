/*
 * Static helpers that load assets from Resources, instantiate them, and place new or existing
 * objects under a parent transform with unit scale. For the parenting helpers, they also set a
 * zero local position and the parent's layer.
 */
using UnityEngine;
using System;

public class ResourceSystem
{
    public static UnityEngine.Object LoadLocal(string name, Type type)
    {
        return Resources.Load(name, type);
    }

    public static UnityEngine.Object InitFromLoadLocal(string name,Type type)
    {
        UnityEngine.Object loadres = Resources.Load(name, type);
        if(loadres!=null)
        {
            // This returns a new copy, so the loaded asset itself is never placed in the scene.
            return UnityEngine.Object.Instantiate(loadres);
        }
        return null;
    }

    public static GameObject AddLoadLocalToParent(string name, Type type,Transform ptrans)
    {
        GameObject temp = InitFromLoadLocal(name, type) as GameObject;
        if (temp != null)
        {
            // The parent is set first so that the local position and scale that follow are
            // relative to ptrans. A null ptrans leaves the object at the scene root with its layer
            // unchanged.
            temp.transform.parent = ptrans;
            temp.transform.localPosition = Vector3.zero;
            temp.transform.localScale = Vector3.one;
            if (ptrans != null)
            {
                temp.layer = ptrans.gameObject.layer;
            }
            return temp;
        }
        return null;
    }

    public static GameObject CopyGameObjToParent(GameObject originalobj, Transform parent)
    {
        // The copy is spawned at the parent's world position and then reparented, which keeps
        // world position, so it ends with a zero local position. Unlike the other helpers, parent
        // must not be null here.
        GameObject retobj = UnityEngine.GameObject.Instantiate(originalobj, parent.position, Quaternion.identity) as GameObject;
        retobj.transform.parent = parent;
        retobj.transform.localScale = Vector3.one;
        return retobj;
    }

    public static GameObject MoveGameObjToParent(GameObject originalobj, Transform parent)
    {
        originalobj.transform.parent = parent;
        originalobj.transform.localScale = Vector3.one;
        originalobj.transform.localPosition = Vector3.zero;
        if (parent != null)
        {
            originalobj.layer = parent.gameObject.layer;
        }
        return originalobj;
    }
}
