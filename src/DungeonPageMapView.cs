/*
 * Draws the dungeon map for a player's area and the chapter overview, marking each floor or area
 * as passed, current or locked. ShowDungeon loads the area's map prefab, renames its blocks to
 * Dungeon_ plus the id, and styles them against the player's floor. UpdateDungeon later restyles
 * the same blocks through those names, or calls ShowDungeon when no map is loaded yet. ShowArea
 * loads the chapter overview and lights the icons up to the player's area. Clicks on the current
 * floor or area go to the controller, and Clean destroys what was loaded under the display root;
 * Init must run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonPageMapView : MonoBehaviour
{
	public DungeonPageController controller;
	private Transform iconsRoot;
	private Transform mapRoot;

	/// <summary>
	/// Area of the map last built by ShowDungeon, compared by UpdateDungeon.
	/// </summary>
	private string displayArea;

	/// <summary>
	/// Map loaded by ShowDungeon; while it is null, UpdateDungeon rebuilds through ShowDungeon.
	/// </summary>
	private GameObject currentAreaGO;

	private int offsetX=-320;
	private int offsetY=320;

	public void Init(DungeonPageController ctrl){
		controller=ctrl;

		// Both roots resolve to the same DisplayRoot child, so Clean removes what ShowDungeon and
		// ShowArea loaded into mapRoot.
		iconsRoot=UTTools.DeepChildSearch(transform,"DisplayRoot");
		mapRoot=UTTools.DeepChildSearch(transform,"DisplayRoot");
	}

	public void ShowDungeon(SDungeonData dungeon){
		SDungeonDefaultData defaultData=DefaultDataManager.Instance.GetDefaultDungeonData();
	
		string currentArea=dungeon.area;

		displayArea=currentArea;
		SDungeonAreaData areaData=defaultData.areaDic[currentArea];
		List<SDungeonGrid> gridList=areaData.gridList;

		// The prefab name pads the area to two digits, so area "3" loads Dungeon/DungeonMap03.
		GameObject mapObject=ResourceSystem.AddLoadLocalToParent("Dungeon/DungeonMap"+currentArea.PadLeft(2,'0'),typeof(GameObject),mapRoot);

		currentAreaGO=mapObject;

		foreach(SDungeonGrid grid in gridList){
			int gridInt=grid.dungeonID;

			// Only grids with a matching blockN child in the prefab are styled; the rest are
			// skipped.
			Transform oneT=mapObject.transform.FindChild("block"+gridInt);

			if (oneT!=null){
				GameObject gridGO=oneT.gameObject;
				// Renaming lets UpdateDungeon find the block by Dungeon_ plus its id, and lets the
				// click handler read the id back from the name.
				gridGO.name="Dungeon_"+grid.dungeonID;
				Transform currentT=gridGO.transform.FindChild("Icons/Current");
				Transform lockT=gridGO.transform.FindChild("Icons/Lock");
				Transform passT=gridGO.transform.FindChild("Icons/Pass");

				// The current marker pulses from its present alpha to 0.3 every half second; the
				// tween is set up on every block even where the marker is hidden.
				TweenAlpha currentTween=TweenAlpha.Begin(currentT.gameObject,0.5f,0.3f);
				currentTween.style=UITweener.Style.PingPong;

				UIButton  button=gridGO.GetComponent<UIButton>();
				List<EventDelegate> clickList=new List<EventDelegate>();

				// Grids below floor are passed. The grid equal to floor is current and is the only
				// one given a click handler. Anything above floor is locked.
				if (grid.dungeonID<dungeon.floor){

					currentT.gameObject.SetActive(false);
					lockT.gameObject.SetActive(false);
					passT.gameObject.SetActive(true);
				}
				else if (grid.dungeonID==dungeon.floor){
					currentT.gameObject.SetActive(true);
					lockT.gameObject.SetActive(false);
					passT.gameObject.SetActive(false);

					clickList.Add(new EventDelegate(()=>{
						// For a block named Dungeon_12, splitting on underscores gives Dungeon and
						// 12, so floor 12 is opened.
						string[] array=gridGO.name.Split(new string[]{"_"},System.StringSplitOptions.RemoveEmptyEntries);

						string floorStr=array[1];

						FloorButtonClicked(floorStr);
					}));


					// scroll to current
					scrollToCurrent(mapObject.transform,currentT);
				}
				else{
					currentT.gameObject.SetActive(false);
					lockT.gameObject.SetActive(true);
					passT.gameObject.SetActive(false);
					// Locked blocks ignore clicks and are tinted grey at 186/256 per channel
					// (about 0.73). Their matching blockN_b sprite, if present, becomes
					// semi-transparent black.
					button.enabled=false;

					UISprite[] children=gridGO.GetComponentsInChildren<UISprite>();
					int count=children.Length;

					for (int i=0;i<count;i++){
						children[i].color=new Color(186.0f/256,186.0f/256,186.0f/256);
					}

					Transform blackbgT=mapObject.transform.FindChild("block"+gridInt+"_b");

					if (blackbgT!=null){
						children=blackbgT.gameObject.GetComponentsInChildren<UISprite>();
						count=children.Length;

						for (int i=0;i<count;i++){
							children[i].color=new Color(0.0f,0,0.0f,0.43359375f);
						}

					}

				}
				// Every styled block gets a fresh click list, which is empty unless the block is
				// the current floor.
				button.onClick=clickList;
			}
		}

		UIScrollView scroll=mapObject.GetComponent<UIScrollView>();
	}

	private void scrollToCurrent(Transform AreaGO,Transform buttonT){
		UIScrollView scroll=AreaGO.GetComponent<UIScrollView>();

		if (scroll!=null){

			// The button's origin is moved from its own space into the map's local space, going
			// through world space.
			Vector3 buttonPosInScroll=buttonT.localToWorldMatrix.MultiplyPoint(new Vector3());
			buttonPosInScroll=AreaGO.transform.worldToLocalMatrix.MultiplyPoint(buttonPosInScroll);

			Bounds bounds=NGUIMath.CalculateRelativeWidgetBounds(AreaGO.transform);

			
			// The vertical drag amount is ((H/2 - y) - P/2) / (H - P), for content height H,
			// button y and panel height P. With H 2000, P 600 and y 200, this gives 500/1400,
			// about 0.36.
			float panelHeight=AreaGO.GetComponent<UIPanel>().height;

			//to up  buttonPosInScroll.y  
			//to down  bounds.size.y-buttonPosInScroll.y-panelHeight;

			scroll.SetDragAmount(0.0f,((bounds.size.y/2-buttonPosInScroll.y)-panelHeight/2)/(bounds.size.y-panelHeight),false);
		}
	}

	public void UpdateDungeon(SDungeonData dungeon){

		GameObject currentST=currentAreaGO;

		if (currentST!=null){
			SDungeonDefaultData defaultData=DefaultDataManager.Instance.GetDefaultDungeonData();
			string areaID=dungeon.area;
			
			// When the player's area differs from the one on display, the area ID one lower is
			// used, so "4" becomes "3"; int.Parse throws on a non-numeric ID.
			if (displayArea!=areaID){
				int newOne=int.Parse(areaID)-1;
				areaID=newOne.ToString();
			}

			SDungeonAreaData areaData=defaultData.areaDic[areaID];
			List<SDungeonGrid> gridList=areaData.gridList;

			foreach(SDungeonGrid grid in gridList){
				int gridInt=grid.dungeonID;
				
				// Blocks are found by the Dungeon_ names given in ShowDungeon, so only a map built
				// there matches.
				Transform oneT=currentST.transform.FindChild("Dungeon_"+gridInt);
				
				if (oneT!=null){
					GameObject gridGO=oneT.gameObject;
					Transform currentT=gridGO.transform.FindChild("Icons/Current");
					Transform lockT=gridGO.transform.FindChild("Icons/Lock");
					Transform passT=gridGO.transform.FindChild("Icons/Pass");
					
					UIButton  button=gridGO.GetComponent<UIButton>();
					List<EventDelegate> clickList=new List<EventDelegate>();
					
					// Passed blocks are disabled. The current block is reset to white with a black
					// shadow, enabled again and given the click handler. Higher blocks keep their
					// look, but like passed ones they end up with an empty click list.
					if (grid.dungeonID<dungeon.floor){
						
						currentT.gameObject.SetActive(false);
						lockT.gameObject.SetActive(false);
						passT.gameObject.SetActive(true);
						button.enabled=false;
					}
					else if (grid.dungeonID==dungeon.floor){
						currentT.gameObject.SetActive(true);
						lockT.gameObject.SetActive(false);
						passT.gameObject.SetActive(false);
						
						clickList.Add(new EventDelegate(()=>{
							string[] array=gridGO.name.Split(new string[]{"_"},System.StringSplitOptions.RemoveEmptyEntries);
							
							string floorStr=array[1];
							
							FloorButtonClicked(floorStr);
						}));

						UISprite[] children=gridGO.GetComponentsInChildren<UISprite>();
						int count=children.Length;
						
						for (int i=0;i<count;i++){
							children[i].color=Color.white;
						}
						
						Transform blackbgT=currentST.transform.FindChild("block"+gridInt+"_b");
						
						if (blackbgT!=null){
							children=blackbgT.gameObject.GetComponentsInChildren<UISprite>();
							count=children.Length;
							
							for (int i=0;i<count;i++){
								children[i].color=Color.black;
							}
						}

						button.enabled=true;
					}
					else{
					}

					button.onClick=clickList;
				}
			}

		}
		else{

			// With no map loaded yet, an update builds the map from scratch.
			ShowDungeon(dungeon);

		}
	}

	public void ShowArea(SDungeonData dungeon){
		SDungeonDefaultData defaultData=DefaultDataManager.Instance.GetDefaultDungeonData();
		List<SDungeonAreaData> areaList=defaultData.areaList;

		GameObject topChapter=ResourceSystem.AddLoadLocalToParent("Dungeon/DungeonTop",typeof(GameObject),mapRoot);

		UIScrollView scroll=topChapter.GetComponent<UIScrollView>();
		scroll.ResetPosition();

		int chapter=int.Parse(dungeon.area);
		// Three areas form one chapter zone: areas 1-3 give 1, areas 4-6 give 2, and area 7 gives
		// 3.
		int chapterIndex=(chapter-1)/3+1;

		for (int i=1;i<=5;i++){
			// Of the five zones, those beyond the player's chapter get the zoneg texture, and also
			// the zonege texture when a ZoneE child exists.
			if (chapterIndex<i){
				Texture zoneG=Resources.Load("Dungeon/Textures/zoneg"+i) as Texture;
				
				Transform oneT=UTTools.DeepChildSearch(topChapter.transform,"Zone"+i);
				
				UITexture zone=oneT.GetComponent<UITexture>();
				
				zone.mainTexture=zoneG;
				
				Transform twoT=UTTools.DeepChildSearch(topChapter.transform,"ZoneE"+i);
				
				if (twoT!=null){
					Texture eZoneG=Resources.Load("Dungeon/Textures/zonege"+i) as Texture;
					
					UITexture eZone=twoT.GetComponent<UITexture>();
					
					eZone.mainTexture=eZoneG;
				}
			}
		}

		Transform itemsT=UTTools.DeepChildSearch(topChapter.transform,"Items");

		foreach (SDungeonAreaData area in areaList){

			int currentArea=int.Parse(area.areaID);

			// Icon lookups are unchecked, so the prefab needs Icon_1, _2 and _3 children for every
			// area in areaList; the third icon of every area pulses.
			TweenAlpha icon3=TweenAlpha.Begin(itemsT.FindChild("Icon"+currentArea+"_3").gameObject,0.5f,0.3f);
			icon3.style=UITweener.Style.PingPong;

			// Earlier areas switch from icon _1 to _2. The current area does the same, shows _3
			// and wires it to AreaButtonClicked. Later areas keep the prefab's default state.
			if (currentArea<chapter){
				itemsT.FindChild("Icon"+currentArea+"_1").gameObject.SetActive(false);
				itemsT.FindChild("Icon"+currentArea+"_2").gameObject.SetActive(true);
			}
			else if (currentArea==chapter){
			
				itemsT.FindChild("Icon"+currentArea+"_2").gameObject.SetActive(true);
				itemsT.FindChild("Icon"+currentArea+"_1").gameObject.SetActive(false);
				
				Transform myT=itemsT.FindChild("Icon"+currentArea+"_3");
				myT.gameObject.SetActive(true);
				
				UIButton button=myT.GetComponent<UIButton>();
				
				List<EventDelegate> clickList=new List<EventDelegate>();
				
				clickList.Add(new EventDelegate(()=>{
					AreaButtonClicked(area.areaID);
				}));
				
				button.onClick=clickList;


				/// scroll to current area


				scroll=topChapter.GetComponent<UIScrollView>();
				
				if (scroll!=null){
					
					// Same drag-amount formula as scrollToCurrent, applied to the overview with
					// the current area's icon.
					Vector3 buttonPosInScroll=myT.localToWorldMatrix.MultiplyPoint(new Vector3());
					buttonPosInScroll=topChapter.transform.worldToLocalMatrix.MultiplyPoint(buttonPosInScroll);
					
					Bounds bounds=NGUIMath.CalculateRelativeWidgetBounds(topChapter.transform);

					float panelHeight=topChapter.GetComponent<UIPanel>().height;
					
					//to up  buttonPosInScroll.y  
					//to down  bounds.size.y-buttonPosInScroll.y-panelHeight;
					
					scroll.SetDragAmount(0.0f,((bounds.size.y/2-buttonPosInScroll.y)-panelHeight/2)/(bounds.size.y-panelHeight),false);
				}

			}
		}
	}


	//message to controller to change player's dungeon area
	public void AreaButtonClicked(string areaStr){
		
		controller.GotoArea();
	}

	public void FloorButtonClicked(string floorStr){
		// int.Parse throws on a non-numeric floor string.
		int floor=int.Parse(floorStr);
	
		Debug.Log("Show floor info  "+floorStr);

		controller.ShowFloorInfo(floor);
	}

	public void Clean(){
		
		if (iconsRoot==null){
			return;
		}
		
		int count=iconsRoot.childCount;
		// Children are collected before destroying, because detaching a child during an index loop
		// would shift later indices and skip children.
		List<GameObject> goList=new List<GameObject>();
		
		for (int i=0;i<count;i++){
			goList.Add(iconsRoot.GetChild(i).gameObject);
		}
		
		foreach (GameObject obj in goList){
			
			obj.SetActive(false);
			// Detaching removes the object from the hierarchy at once, since Destroy only takes
			// effect at the end of the frame.
			obj.transform.parent=null;
			GameObject.Destroy(obj);
		}
	}
}
