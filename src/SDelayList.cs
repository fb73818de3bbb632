/*
 * Runs queued callbacks once each when their delay, measured from the DoAll call, has elapsed.
 * When the queue is empty it destroys its own GameObject. Actions can be added before or after
 * DoAll, but nothing fires until DoAll starts the clock.
 */
using UnityEngine;
using System.Collections.Generic;

public class CallBackAction
{
	public CallBack callback = null;
	public float delayTime = 0f;
}

public class SDelayList : MonoBehaviour {

	List<CallBackAction> callbacklist = new List<CallBackAction>();
	float activeTime=0f;
	bool bStart=false;

	public void AddCallBackAction(CallBackAction cba)
	{
		callbacklist.Add(cba);
	}

	public void AddDelayAction(float delaytime,CallBack callback)
	{
		CallBackAction cba = new CallBackAction();
		cba.delayTime = delaytime;
		cba.callback = callback;
		this.AddCallBackAction(cba);
	}

	public void Clear()
	{
		callbacklist.Clear();
	}

	void Update()
	{
		if(!bStart)
		{
			return;
		}

		if(callbacklist.Count==0)
		{
			bStart = false;
			activeTime=0f;
			this.Clear();
			Destroy(this.gameObject);
			return;
		}

		activeTime+=Time.deltaTime;
		 
		// Due callbacks run in list order. Their indices are collected and then removed from the
		// highest down, so earlier removals don't shift later ones. For example, due indices 0 and
		// 2 are removed as 2, then 0.
		for(int i=0;i<callbacklist.Count;i++)
		{
			if(activeTime>=callbacklist[i].delayTime)
			{
				if(callbacklist[i].callback!=null)
				{
					callbacklist[i].callback();
				}
				dellist.Add(i);
			}
		}

		if(dellist.Count>0)
		{
			for(int i=dellist.Count-1;i>=0;i--)
			{
				callbacklist.RemoveAt(dellist[i]);
			}
		}
		dellist.Clear();

	}
	List<int> dellist = new List<int>();
	public void DoAll()
	{
		bStart = true;
		activeTime=0f;
	}
}
