/*
 * Base state for one UI page in the SUIController state machine. It holds the page's ID, a
 * name-keyed set of view objects, and two protected flags marking animation or data loading in
 * progress. Subclasses override the click and network hooks, and page switches are delegated to
 * ControllerManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class SPageController : State<SUIController> {

    protected int pagectrlID;
    Dictionary<string, GameObject> pageviewobjDic;
    protected bool bDoAnimation;
    protected bool bLoadingData;

    public SPageController(int id)
    {
        pagectrlID = id;
        pageviewobjDic = new Dictionary<string, GameObject>();
        bDoAnimation = false;
        bLoadingData=false;
    }

    public int GetID()
    {
        return pagectrlID;
    }

    /// <summary>
    /// The page reports itself locked while either flag is set; subclasses are responsible for
    /// raising and clearing them.
    /// </summary>
    public override bool IsLocked(SUIController uistate)
    {
        return bDoAnimation||bLoadingData;
    }

    public bool AddPageViewObj(GameObject viewobj)
    {
        // Names must be unique. A second object with an existing name is rejected with false, and
        // the first object stays registered.
        if (!pageviewobjDic.ContainsKey(viewobj.name))
        {
            pageviewobjDic.Add(viewobj.name, viewobj);
            return true;
        }
        return false;
    }

    public GameObject GetPageViewObj(string name)
    {
        if (pageviewobjDic.ContainsKey(name))
        {
            return pageviewobjDic[name];
        }
        return null;
    }

    public bool IsViewObjInPage(string name)
    {
        return pageviewobjDic.ContainsKey(name);
    }

    public virtual void OnBtnClick(object data)
    {
    }

    public virtual void OnNetUpdate(object data)
    {

    }

    public void ChangeToPageController(int pageid)
    {
        ControllerManager.GetInstance().ChangeToPageController(pageid);
    }

}
