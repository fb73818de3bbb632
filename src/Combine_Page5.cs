/*
 * Shows the player's chip items of one type, card chips by default, each flagged as exchangeable
 * once it is complete. It also drives the red-dot hint on the bottom Combine button. DoLoading
 * builds m_chipLogicDataList and updates the red dot, and Enter creates the view and installs the
 * list. OnNetUpdate rebuilds the list from chip-list payloads and recomputes the red dot on chip
 * or refresh tip messages. RefreshChipViewForCache rebuilds for a given chip type and reinstalls
 * it if the view exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Combine_Page5 : SPageController
{
	private Combine_View5 m_combineView5;
	private GameObject m_pageObj;
	private GameObject m_objParent;
	private List<EachChipLogicData> m_chipLogicDataList = new List<EachChipLogicData>();

	public Combine_Page5(int id):base(id)
	{
	}
	
	public override bool DoLoading(SUIController type,CallBack callback)
	{
		List<SChipItem> chipItemList = PlayerController.GetInstance().GetSplayer().GetPlayerAllChipItems();
	    InitChipLogicDataList(chipItemList);
        NotifyChipRedDotTip(chipItemList);
		if(callback != null)
		{
			callback();
		}
		return true;
	}

	IEnumerator DoSelfEnterAnimation()
	{
		if(m_combineView5 != null)
		{
			yield return null;
			yield return null;
			// Waits two frames before playing the item entry animation, with no completion
			// callback.
			m_combineView5.PlayAniItems(true, null);
		}
	}
	
	public override void DoEnterAnimation(SUIController type, CallBack callback)
	{
		// The transition continues at once while the animation runs on the view's coroutine.
		callback();

		if(m_combineView5 != null)
		{
			m_combineView5.StartCoroutine(DoSelfEnterAnimation());
		}
	}
	
	public override void Enter(SUIController type)
	{
		InitView();
		m_combineView5.InstallData(m_chipLogicDataList);
	}
	
	public override void DoExitAnimation(SUIController type, CallBack callback)
	{
		if(m_combineView5 != null)
		{
			m_combineView5.PlayAniItems(false, callback);
		}
		else
		{
			callback();
		}
	}
	
	public override void Exit(SUIController type)
	{
		Debug.Log("exit:" + this.GetType().ToString());
		UnityEngine.Object.Destroy(m_pageObj);
	}
	
	public override void OnNetUpdate(object data)
	{
		// A chip-list payload only rebuilds the list while the page is active; the tip-message
		// check below runs whether or not the page is active.
		if((m_pageObj != null) && (m_pageObj.activeInHierarchy) && (data.GetType() == typeof(List<SChipItem>)))
		{
			List<SChipItem> chipItemList = data as List<SChipItem>;
			InitChipLogicDataList(chipItemList);
			if(m_combineView5 != null)
			{
				m_combineView5.InstallData(m_chipLogicDataList);
			}
			else
			{
				Debug.LogWarning("OnNetUpdate, m_combineView5 is null");
			}
		}

		if(data.GetType() == typeof(ItemTipMsg))
		{
			ItemTipMsg msg5 = data as ItemTipMsg;
			if(msg5.tipType == MsgTipType.ITT_Chip || msg5.tipType == MsgTipType.ITT_Refresh)
			{
				NotifyChipRedDotTip(PlayerController.GetInstance().GetSplayer().GetPlayerAllChipItems());
			}
		}
	}

	private void InitChipLogicDataList(List<SChipItem> chipItemList, enumChipItemType chipType = enumChipItemType.CIT_Card)
	{
		// Rebuilds the list from scratch on every call.
		m_chipLogicDataList.Clear();
		for(int i = 0; i < chipItemList.Count; i++)
		{
            // Keeps only chips whose default-data type matches chipType, compared as an int.
            if(chipItemList[i].GetDefaultData().Chiptype != (int)chipType) continue;

			EachChipLogicData chipItemObj = new EachChipLogicData();
			chipItemObj.m_uChipData = chipItemList[i];
			// Example: Compelete 0.8 is not exchangeable, 1.0 is.
			chipItemObj.m_bCanExchange = (chipItemList[i].Compelete >= 1f ? true : false);
			chipItemObj.m_chipType = chipType;
			m_chipLogicDataList.Add(chipItemObj);
		}
	}

	public void RefreshChipViewForCache(List<SChipItem> chipItemList, enumChipItemType chipType = enumChipItemType.CIT_Card)
	{
	    InitChipLogicDataList(chipItemList, chipType);
		if(m_combineView5 != null)
		{
			m_combineView5.InstallData(m_chipLogicDataList);
		}
	}
    
    // 检测是否有可合成物品
    private bool CheckChipRedDotTip(List<SChipItem> chipItemList)
    {
        // Returns true at the first complete chip and false for an empty list; unlike the page
        // list, it checks chips of every type.
        bool bresult = false;
        for(int i = 0; i < chipItemList.Count; i ++)
        {
            if(chipItemList[i].Compelete >= 1.0f)
            {
                bresult = true;
                break;
            }
        }
        return bresult;
    }

    // 设置堡垒菜单锤子按钮右上小红点提示显示
    private void NotifyChipRedDotTip(List<SChipItem> chipItemList)
    {
        bool brightTipShow = CheckChipRedDotTip(chipItemList);
        ControllerManager.GetInstance().GetCoreMenuController().UpdateBottomRedTip(EnumMainButton.EMB_Combine, brightTipShow);
    }

	private void InitView()
	{
		m_pageObj = GetPageViewObj("Combine_View5");
		if(m_pageObj == null) 
		{
			m_objParent = GameObject.Find("Combine_Board");
			if(m_objParent != null)
			{
				m_pageObj = ResourceSystem.AddLoadLocalToParent("Combine/CombinePage/Combine_View5", typeof(GameObject), m_objParent.transform) as GameObject;
				m_pageObj.name = "Combine_View5";
				SUIView tmpView = m_pageObj.GetComponent<SUIView>();
				if(tmpView != null) 
				{
					tmpView.Init();
					tmpView.SetActive(true);
					m_combineView5 = tmpView as Combine_View5;
				}
				AddPageViewObj(m_pageObj);
			}
		}
		m_pageObj.GetComponent<SUIView>().SetActive(true);
	}

	public void BtnReturnClick()
	{
		// Always clears the command stack and goes to page 1, instead of returning to a stored
		// page.
		ControllerManager.GetInstance().ClearUICommand();
		ControllerManager.GetInstance().ChangeToPageController(1);
	}
}

/// <summary>
/// One record per listed chip, built by InitChipLogicDataList.
/// </summary>
public class EachChipLogicData
{
	public SChipItem m_uChipData;
	public bool m_bCanExchange;	
	public enumChipItemType m_chipType;
}
