/*
 * After updateResFromNet calls back, runs an endless coroutine cycle. Each cycle waits, picks a
 * random bundle and loads the first resource in it from the network. It instantiates that
 * resource, adding a second copy that plays "skill" when it has a SkeletonAnimation. Everything is
 * then destroyed, unused assets are unloaded, a collection is forced and the cycle starts again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.britenia.m5.utils.queueLoad;

public class TestAssetBundler : MonoBehaviour {
	Dictionary<int, Object> cache = new Dictionary<int, Object>();

	// Use this for initialization
	void Start () {
		AssetBundleManager.GetInstance().updateResFromNet(delegate(QueueLoader ql)
		{
			StartCoroutine (loop ());
		}, null,3);
	}
	
	IEnumerator loop()
	{
		yield return new WaitForSeconds(2);
		float r = Random.value;
		// The random fraction scales the list count into an index; for example, r = 0.5 with 8
		// entries picks index 4.
		SAssetBundleData vo = AssetBundleManager.GetInstance().GetBundleInfo().allRes[(int)(r * AssetBundleManager.GetInstance().GetBundleInfo().allRes.Count)];

		int i = 0;
		List<Object> objs = new List<Object>();

		foreach (KeyValuePair<string, ResourceData> kp in vo.GetResourceDic())
		{
			AssetBundleManager.GetInstance().LoadResFromNet(kp.Key, delegate(object obj)
			{
				GameObject content = Object.Instantiate(obj as Object) as GameObject;
				if(content != null)
				{
					content.transform.localScale = new Vector3(0.02f,0.02f,0.02f);
					SkeletonAnimation sa = content.GetComponent<SkeletonAnimation>();
					if(sa != null)
					{
						Debug.Log("sa != null ------------------------------- ");
						sa.state.SetAnimation(0,"stand",true);
						GameObject clone = Object.Instantiate(content) as GameObject;
						clone.transform.localPosition = new Vector3(3,0,0.5f);
						clone.GetComponent<SkeletonAnimation>().state.SetAnimation(0,"skill",true);
						objs.Add(clone);
					}
					objs.Add(content);
				}
			}, null);
			// Only the first entry of the dictionary is requested.
			break;
		}

		// Gives the network load five seconds to call back and fill objs before it is emptied.
		yield return new WaitForSeconds(5);
		while(objs.Count > 0)
		{
			Object obj = objs[0];
			objs.RemoveAt(0);
			Object.Destroy(obj);
		}

		objs.Clear ();
		objs = null;

		yield return new WaitForSeconds(2);

		yield return Resources.UnloadUnusedAssets();

		System.GC.Collect();

		// Each pass starts a fresh coroutine, so the cycle repeats until this component stops.
		StartCoroutine(loop());
	}
}
