/*
 * Builds chat entries by copying the "Iteam" template into "ChatTable". On first use it finds the
 * panel, the template and the table. The text of each copy sets the size of its backgrounds, and
 * the copy gets a collider and a drag link to the panel's scroll view. The copies are kept in
 * Infors under keys that count up from 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChatScroll_templ : MonoBehaviour {
	public Transform Background1 {get; set;}
	public Transform Background2 {get; set;}
	public Transform Infor{get;set;}
	public Transform ChatscrollPanel{get;set;}
	public Transform Chatable{get;set;}
	public Transform HeadIcon{get;set;}
	public UILabel Content{get;set;}
	bool bInit;
	
	/// <summary>
	/// Keys continue from the current count. With 4 entries already stored, adding 2 gives keys 4
	/// and 5.
	/// </summary>
	public SortedDictionary<int,Transform> Infors=new SortedDictionary<int,Transform>();

	
	public void Init()
	{
		InitPanel();
		InitInfor();
		InitTable();
		bInit=true;
	}
	
	public SortedDictionary<int, Transform> AddInforBoard(string inputvalue,bool ismine,int avatar,int chatcount)
	{
		if(!bInit)
			Init();
		
		int inforcounts=Infors.Count;
		// Adds chatcount copies of the same message.
		for(int i=0;i<chatcount;i++)
		{
			Transform tcopy=ResourceSystem.CopyGameObjToParent(Infor.gameObject,Chatable).transform;
			if(ismine==false)
			{
				// Copies that are not the player's own get a different local rotation than the
				// template.
				tcopy.localRotation=new Quaternion(0,180,0,tcopy.localRotation.w);
			}
			tcopy.gameObject.SetActive(true);
			
			DisposeAllChilds(tcopy,inputvalue,avatar);
			Debug.Log("the count is: "+Infors.Count);
			Infors.Add(i+inforcounts,tcopy);
		}
		
		UITable table=Chatable.gameObject.GetComponent<UITable>();
		// Re-lays out the table once all copies have been added.
		table.Reposition();
	
		return Infors;
	}
	
	/// <summary>
	/// Overwrites the Background1, Background2, HeadIcon and Content properties with this copy's
	/// children, so afterwards they point to the latest entry.
	/// </summary>
	public void DisposeAllChilds(Transform parent,string content,int ava)
	{
		Background1=parent.FindChild("Sprite1");
		Background2=parent.FindChild("Sprite2");
		HeadIcon=parent.FindChild("HeadIcon");
		Content=parent.FindChild("contentLabel").gameObject.GetComponent<UILabel>();
		
		UISprite s1=HeadIcon.gameObject.GetComponent<UISprite>();
		
		Content.text=content;

		UISprite sp=Background2.gameObject.GetComponent<UISprite>();
		// Grows the background by whatever label height exceeds 30. A label 74 high adds 44 to the
		// height and moves Background1 by 44 along y.
		sp.height+=Content.height-30;
		Background1.localPosition=Background1.localPosition+new Vector3(0,Content.height-30,0);
	
		
		// The collider and the UIDragScrollView together let a drag on an entry scroll the chat
		// panel.
		NGUITools.AddWidgetCollider(parent.gameObject);
		parent.gameObject.AddComponent<UIDragScrollView>();
		UIDragScrollView dsv=parent.gameObject.GetComponent<UIDragScrollView>();
		UIScrollView sv=ChatscrollPanel.gameObject.GetComponent<UIScrollView>();
		dsv.scrollView=sv;
	}
	
	/// <summary>
	/// Returns null for an unknown id.
	/// </summary>
	public Transform GetInfor(int id)
	{
		if(Infors.ContainsKey(id))
			return Infors[id];
		else
			return null;
	}
	public void InitPanel()
	{
		ChatscrollPanel=UTTools.DeepChildSearch(gameObject.transform,"chatscrollPanel");
	}
	
	public void InitInfor()
	{
		Infor=UTTools.DeepChildSearch(gameObject.transform,"Iteam");
	}
	
	public void InitTable()
	{
		Chatable=UTTools.DeepChildSearch(gameObject.transform,"ChatTable");
	}
}
