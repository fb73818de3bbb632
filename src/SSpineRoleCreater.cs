/*
 * A lazily created single instance that fetches Spine role assets. It loads them either
 * asynchronously through AssetBundleManager, from the local SpineRoles/ path or the network, or
 * synchronously from an already loaded bundle for battle use. In the synchronous case the clone
 * gets an SActorSpineRole component.
 */
using UnityEngine;

public class SSpineRoleCreater {

    SSpineRoleCreater()
    {

    }

    static readonly object lockHelper = new object();
    /// <summary>
    /// volatile lets the double-checked lock publish a fully constructed instance to other threads.
    /// </summary>
    static volatile SSpineRoleCreater _Instance = null;
    public static SSpineRoleCreater GetInstance()
    {
        if (_Instance == null)
        {
            lock (lockHelper)
            {
                if (_Instance == null)
                {
                    _Instance = new SSpineRoleCreater();
                }
            }
        }

        return _Instance;
    }

    string localPath="SpineRoles/";
	public void CreateRole(string name,CallBackWithObj callback,bool fromLocal=false)
	{
		// A null callback returns at once, so no load starts when nothing would receive the
		// result.
		if(callback==null)
		{
			return;
		}
        if (fromLocal)
        {
            AssetBundleManager.GetInstance().LoadResFromLocal(localPath + name, callback);
        }
        else
        {
            AssetBundleManager.GetInstance().LoadResFromNet(name, callback);
        }
	}

    public GameObject CreateBattleSpineRole(string name)
    {
        AssetBundle spinerolebundle = AssetBundleManager.GetInstance().getResourceAssetBundle(name);
        // Returns null when no bundle is loaded under this name or the bundle lacks an asset with
        // exactly this name. The same name is used for the bundle, the asset and the new object.
        if (spinerolebundle == null || !spinerolebundle.Contains(name))
        {
            return null;
        }
        Object res = spinerolebundle.Load(name, typeof(GameObject));
        GameObject rolegobj = null;
        if (res != null)
        {
            rolegobj = GameObject.Instantiate(res) as GameObject;
            rolegobj.AddComponent<SActorSpineRole>();
            rolegobj.name = name;
        }
        return rolegobj;
    }

}
