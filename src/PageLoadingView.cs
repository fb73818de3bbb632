/*
 * A loading overlay with two modes. Init finds the child widgets, reads the tip strings from a
 * JSON text resource and then hides the overlay, so it must run before the other calls, which use
 * the fields it sets. SetLoading shows only the small frame over a nearly clear background.
 * SetWaiting shows the board over a half-clear background, picks a random tip and spawns an
 * animated role. Update cycles a "LOADING" label for whichever mode is on, and both modes share
 * the activeTime and pointCount counters.
 */
using System;
using UnityEngine;
using LitJson;
public class PageLoadingView:MonoBehaviour{	 
	private UILabel tipLabel;
	private UILabel smallLoadTip;
	private UnityEngine.Transform lodingFrame;
	private UnityEngine.Transform aniRoleAttachTF;

	private GameObject aniRole;

	private string[] loadingStrContainer;
	private float activeTime = 0;
	private float updateRate = 0.2f;
	private int pointCount = 0;
	private string dynamicPoint=".";

	private UILabel loadingStr;
	private UISprite blackBG;

	private bool bwaiting=false;
	private bool bLoading=false;
	private GameObject loadingBoard;

	public void Init(){
		InitUIItems ();
		InitTipContainer ();
	}

	private void InitUIItems(){
		loadingBoard = transform.FindChild ("LoadingBoard").gameObject;
		tipLabel = UTTools.DeepChildSearch (transform, "Tips").GetComponent<UILabel>();
		smallLoadTip = UTTools.DeepChildSearch (transform, "smallLoadTip").GetComponent<UILabel>();
		loadingStr = UTTools.DeepChildSearch (transform, "LoadTip").GetComponent<UILabel>();
		lodingFrame = UTTools.DeepChildSearch (transform, "Frame");
		aniRoleAttachTF = UTTools.DeepChildSearch (transform, "AniRole");
		blackBG = UTTools.DeepChildSearch (transform, "LoadBG").GetComponent<UISprite>();
		blackBG.color = new Color (1, 1, 1, 0.5f);
		blackBG.width = Screen.width*2;
		blackBG.height = Screen.height*2;
        // The overlay starts hidden and is shown later by SetLoading, SetWaiting or SetActive.
        gameObject.SetActive(false);

        
    }

	private void InitTipContainer(){
		
		// A usable resource holds an object with a "LoadingStr" array, and each element is stored
		// through ToString. If any part is missing, the container stays null, an error is logged
		// and RefreshTips later warns and does nothing.
		TextAsset tipAsset= Resources.Load("Txt/LoadingDes") as TextAsset;
		if (tipAsset != null){
			JsonData jtip= UTTools.JsonCovert (tipAsset.text);
			if (jtip!=null && jtip.Keys.Contains ("LoadingStr")){
				JsonData j2= jtip ["LoadingStr"];
				if (j2!=null && j2.IsArray){
					loadingStrContainer=new string[j2.Count];
					for(int i=0;i<j2.Count;i++){
						loadingStrContainer[i]=j2[i].ToString ();
					}
					return;
				}
			}
		}
		Debug.LogError ("can not find Loading Str!!!");
	}

	public void RefreshTips(){
		if (loadingStrContainer == null|| tipLabel==null) {
			Debug.LogWarning("can not find loading str Container!!! or tiplabel is NULL");
			return;
		}
		int num = loadingStrContainer.Length;
		// The int overload of Random.Range leaves out the upper bound, so for 5 tips pos falls in
		// 0..4.
		int pos = UnityEngine.Random.Range (0, num);
		
		tipLabel.text=loadingStrContainer[pos];
	}

	public void SetBGColor(Color color){
		if (blackBG != null) {
			blackBG.color=color;		
		}
	}

	// Update is called once per frame
	void Update () {
		if (bwaiting && loadingStr!=null && enabled) {
						//dynamic print current loading detail 
						activeTime += Time.deltaTime;
						if (activeTime > updateRate) {
								// The modulo makes the text cycle "LOADING", "LOADING.",
								// "LOADING..", "LOADING..." and then start again, one step each
								// time more than 0.2 seconds have built up.
								pointCount = pointCount % 4;

								loadingStr.text = "LOADING";
								for (var i=0; i<pointCount; ++i) {
										loadingStr.text += dynamicPoint;
								}
								pointCount++;
								activeTime = 0;
						}
				}

		if (enabled && smallLoadTip!=null) {
			// This block adds to the same activeTime as the block above, even when bLoading is
			// false.
			activeTime += Time.deltaTime;
			if (bLoading && activeTime > updateRate) {
				pointCount = pointCount % 4;
				
				smallLoadTip.text = "LOADING";
				for (var i=0; i<pointCount; ++i) {
					smallLoadTip.text += dynamicPoint;
				}
				pointCount++;
				activeTime = 0;
			}		
		}
	}

	public void SetLoading(bool bload){
		// Asking to show an overlay that is already active returns early, so the current state is
		// kept, while a hide request always goes through.
		if (bload && gameObject.activeSelf)
			return;
		gameObject.SetActive (bload);
		loadingBoard.SetActive(false);
		lodingFrame.gameObject.SetActive (bload);
		SetBGColor (new Color (1, 1, 1, 0.01f));
		bLoading = bload;
	}
	public void SetWaiting(bool bwait){
		if (bwait && gameObject.activeSelf)
			return;
		gameObject.SetActive (bwait);
		lodingFrame.gameObject.SetActive (false);
		loadingBoard.SetActive(bwait);
		bwaiting = bwait;
		if (!bwait)
			return;
		SetBGColor (new Color (1, 1, 1, 0.5f));
		RefreshTips ();

		SSpineRoleCreater.GetInstance ().CreateRole ("cardrole2139", delegate(System.Object res) {
			// The role is added only if the overlay is still showing and none exists yet, so it is
			// made at most once and never made after an early hide.
			if (gameObject.activeInHierarchy && aniRole==null) {
				aniRole = UnityEngine.Object.Instantiate(res as UnityEngine.Object) as GameObject;
				aniRole.transform.parent = aniRoleAttachTF;
				NGUITools.SetLayer(aniRole, aniRoleAttachTF.gameObject.layer);
				aniRole.transform.localScale = Vector3.one*0.8f;
				aniRole.transform.localPosition = Vector2.zero;
				aniRole.SetActive(true);
				SSimpleSpineView view = aniRole.AddComponent<SSimpleSpineView>();
				view.BringRenderQ(4100);
				view.PlayStand();
			}
		}, true);
	}

	/// <summary>
	/// Only the GameObject is toggled, and the bLoading and bwaiting flags keep their values.
	/// </summary>
	public void SetActive(bool bactive){
		gameObject.SetActive (bactive);
	}
}
