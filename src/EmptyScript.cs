/*
 * Test component whose Start launches a coroutine that downloads a small image over HTTP and then
 * deactivates its own GameObject, while Update logs the download progress each frame the object is
 * active. A second coroutine loads a named object from an asset bundle packed inside the Android
 * APK and instantiates it on the Default layer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EmptyScript : MonoBehaviour
{

    float timer = 0f;

    public UIRoot root;

    public UILabel label;
    
    //定义是否加载完成
    bool bdone;

    //长按检测用的计数器
    public float continueTime = 0.0f;

	private AssetBundleAutoLoader loader;
	private SAssetBundleData abd;

	private float startTime;


	private SRequestOrder testOrder;


	public GameObject testObj;

    public static readonly string PathURL = "jar:file://" + Application.dataPath + "!/assets/";
    void Start()
    {
        InitTencentHeadTex();
    }
    public void InitTencentHeadTex()
    {
        StartCoroutine(GetTencentHeadTex());
        this.gameObject.SetActive(false);
    }
    private WWW wwwtest;


    IEnumerator GetTencentHeadTex()
    {

        Debug.LogError("XXXXXXXXXXXXXX");
        wwwtest = new WWW("http://q.qlogo.cn/qqapp/YOUR_APP_ID/YOUR_OPENID/40");
        // The coroutine resumes after this yield only once the request has finished or failed.
        yield return wwwtest;
        Debug.LogError("YYYYY");
    }
    void Update()
    {
        Debug.LogError("wwwtest is:" + wwwtest.progress);
    }
    IEnumerator LocalRquestWWW()
    {
        WWW www = new WWW(PathURL + "test.unity3d");
        yield return www;
        Object xxobj = www.assetBundle.Load("cardrole2139");
        GameObject obj = Instantiate(xxobj) as GameObject;
        NGUITools.SetLayer(obj, LayerMask.NameToLayer("Default"));
    }
}
