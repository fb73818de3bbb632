/*
 * Loads effect prefabs by name once and hands out fresh copies of them on request. Particle
 * effects go into one of two name-keyed pools, ordinary or common. Each pool keeps a disabled
 * instantiated copy as a template, and every request clones that template and activates the clone.
 * Frame assets are kept as loaded assets rather than instances, and their copies are not
 * activated. Init only looks up the pool panel. Clear destroys the templates, empties all three
 * pools, unloads unused assets and then destroys this component's own GameObject, so nothing can
 * use the container after Clear.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region SBattleEffectContainer
public class SBattleEffectContainer : MonoBehaviour
{
    /// <summary>
    /// Stays null when the "EffectPoolPanel" object or its UIPanel is missing; Init only logs a
    /// warning in either case.
    /// </summary>
    UIPanel NGUIEffectPoolPanel = null;
    /// <summary>
    /// Keyed by name alone, not by path, so loading the same name from a second path is ignored and
    /// the first template stays.
    /// </summary>
    Dictionary<string, GameObject> particleObjectPooldic = new Dictionary<string, GameObject>();

    Dictionary<string, GameObject> commonparticleObjectPooldic = new Dictionary<string, GameObject>();

    /// <summary>
    /// Holds the loaded assets themselves rather than instances, which is why Clear empties this
    /// pool without destroying anything.
    /// </summary>
    Dictionary<string, UnityEngine.Object> commonFrameObjectPooldic = new Dictionary<string, UnityEngine.Object>();

    public void Init()
    {
        GameObject poolpanel = GameObject.Find("EffectPoolPanel");
        if (poolpanel == null)
        {
            Debug.LogWarning("can not find EffectPoolPanel!");
            return;
        }

        NGUIEffectPoolPanel = poolpanel.GetComponent<UIPanel>();
        if (NGUIEffectPoolPanel == null)
        {
            Debug.LogWarning("Check is EffectPoolPanel exsited!!");
        }
    }

    /// <summary>
    /// bCommon picks the pool. CreateEffectFromPool checks the common pool first, so a name loaded
    /// into both pools always resolves to the common template.
    /// </summary>
    public void AddEffectToPool(String path,String name,bool bCommon)
    {
        if (bCommon)
        {
            AddCommonParticleEffect(path, name);
        }
        else
        {
            AddParticleEffect(path, name);
        }
    }

    //frame sprite
    public void AddFrameToPool(string path,string name)
    {
        AddFrame(path, name);
    }

    public GameObject CreateEffectFromPool(string name)
    {
        GameObject obj = null;
        if (commonparticleObjectPooldic.ContainsKey(name))
        {
            // The template is inactive and a clone keeps that state, so the clone has to be
            // activated below before it shows.
            obj = Instantiate(commonparticleObjectPooldic[name], Vector3.zero, Quaternion.identity) as GameObject;
        }else if(particleObjectPooldic.ContainsKey(name)){
            obj = Instantiate(particleObjectPooldic[name], Vector3.zero, Quaternion.identity) as GameObject;
        }
        // An unknown name falls through both checks and returns null without logging.
        if (obj != null)
        {
            obj.SetActive(true);
        }
        return obj;
    }

    public GameObject CreateFrameFromPool(string name)
    {
        if (commonFrameObjectPooldic.ContainsKey(name))
        {
            GameObject obj = Instantiate(commonFrameObjectPooldic[name], Vector3.zero, Quaternion.identity) as GameObject;
            return obj;
        }
        return null;
    }

    void AddParticleEffect(String path,String name)
    {
        // A duplicate name returns early, so a repeated add is cheap and never replaces the
        // template.
        if (particleObjectPooldic.ContainsKey(name))
        {
            return;
        }

        // Path and name are joined with no separator, so path must end with its own, e.g.
        // "Effects/" + "hit" gives "Effects/hit".
        UnityEngine.Object o = ResourceSystem.LoadLocal(path + name,typeof(GameObject));
        if (o == null)
        {
            Debug.LogError("can not Load effect:" + name);
            return;
        }

        GameObject obj = Instantiate(o) as GameObject;
        // Deactivated at once so the pooled template never shows in the scene while it waits to be
        // cloned.
        obj.gameObject.SetActive(false);

        Debug.Log("add effect Object" + path + name + "to pool");
        particleObjectPooldic.Add(name, obj);
    }

    void AddCommonParticleEffect(string path, string name)
    {
        if (commonparticleObjectPooldic.ContainsKey(name))
        {
            return;
        }

        UnityEngine.Object o = ResourceSystem.LoadLocal(path + name, typeof(GameObject));
        if (o == null)
        {
            Debug.LogError("can not Load effect:" + name);
            return;
        }

        GameObject obj = Instantiate(o) as GameObject;
        obj.gameObject.SetActive(false);

        Debug.Log("add effect Object" + path + name + "to pool");
        commonparticleObjectPooldic.Add(name, obj);
    }

    void AddFrame(String path,String name)
    {
        if (commonFrameObjectPooldic.ContainsKey(name))
        {
            return;
        }

        UnityEngine.Object o = ResourceSystem.LoadLocal(path + name, typeof(GameObject));
        if (o == null)
        {
            Debug.LogError("can not Load effect:" + name);
            return;
        }

        Debug.Log("add effect Object" + path + name + "to pool");
        commonFrameObjectPooldic.Add(name, o);
    }

    public void Clear()
    {
        foreach (KeyValuePair<string, GameObject> e in particleObjectPooldic)
        {
            Destroy(e.Value);
        }
        particleObjectPooldic.Clear();

        foreach (KeyValuePair<string, GameObject> e in commonparticleObjectPooldic)
        {
            Destroy(e.Value);
        }
        commonparticleObjectPooldic.Clear();

        commonFrameObjectPooldic.Clear();

        // Runs after every pool reference is dropped, so assets held only by the pools can be
        // released.
        Resources.UnloadUnusedAssets();

        // Destroys the container itself; callers need a new one after Clear.
        Destroy(gameObject);
    }
}
#endregion
