/*
 * Draws one tower floor as a grid of 4 columns by 8 rows and animates the character across it.
 * CreateMap rebuilds it in a fixed order. The controller is stored first because later steps read
 * and write its currentX/currentY. The floor tiles come next because they set the cell size that
 * GetPositionByGrid uses, followed by fog, items, walls and counters. Tapping an uncovered tile
 * asks the controller for a path; AddMovePath and PlayNextMovement walk it one tween at a time and
 * clear fog around each cell reached, and the final node's grid type decides what happens there.
 */
using System.Collections.Generic;
using UnityEngine;

//Grid x, y in controller and model are different from view

public class TowerView : MonoBehaviour {
	public TowerPageController controller;

	public UILabel towerNameLabel;

	public GameObject character;
	public GameObject floorObject;
	public GameObject treasureObject;
	public GameObject monsterObject;
	public GameObject downstarisObject;
	public GameObject upstairsObject;
	public GameObject wallvertObject;
	public GameObject wallhorzObject;
	public GameObject shadowObject;
	public Transform grids;
	public Transform objectsParent;

	public UILabel monsterCurrent;
	public UILabel monsterTotal;
	public UILabel treasureCurrent;
	public UILabel treasureTotal;

	public PressEventButton backButton;
	public PressEventButton cardPackButton;

	/// <summary>
	/// Pixel size of one cell, read from the floor sprite in ArrangeFloor; it is zero before that,
	/// which would put every position at the origin.
	/// </summary>
	private int gridWidth;
	private int gridHeight;
	/// <summary>
	/// Path being walked. nextStep is the index of the next node to play, and lastNode is the
	/// path's final node, which is handled by its grid type.
	/// </summary>
	private List<TPathNode> movePath;
	private int nextStep = 0;
	private bool characterMoving = false;
	private TPathNode lastNode;

	public void CreateMap (TowerPageController ctrl, TowerMapData map) {
		SetEnvironment(ctrl);

		CleanTower();
		ArrangeFloor();
		AddFog();
		AddItems(map);
		AddColWalls(map);
		AddRowWalls(map);

		SetElementsValues(map);
		BindButton();
	}

	public void AddMovePath (List<TPathNode> pathList) {
		// An empty path keeps the previous lastNode; PlayNextMovement then stops at once because
		// nextStep 0 is not below Count 0.
		if (pathList.Count > 0) {
			lastNode = pathList[pathList.Count - 1];
		}

		movePath = pathList;
		nextStep = 0;

		// If a tween is already running, its onFinished calls PlayNextMovement and picks up the
		// new path from its first node, so starting here as well would run two chains.
		if (!characterMoving) {
			PlayNextMovement();
		}
	}

	public void PlayNextMovement () {	
		// Clears fog around the cell the character has just reached; on the first call that is its
		// starting cell.
		UncoverFog(controller.currentX, controller.currentY);

		if (nextStep >= movePath.Count) {
			characterMoving = false;
			return;

		} else {
			characterMoving = true;
			TPathNode node = movePath[nextStep];
			// Cells before the last one are walked freely, and only the destination's type
			// matters. The character does not step onto Monster, Treasure or UpStair nodes: it
			// stays on the previous cell and the controller starts a fight.
			if (node == lastNode) {
				TowerGridType gridType = controller.GetNodeGridType(node);
				switch (gridType) {
					case TowerGridType.Start:
					case TowerGridType.Empty:
						nextStep ++;

						controller.currentX = node.x;
						controller.currentY = node.y;
						TweenPosition tween1 = TweenPosition.Begin(character, 0.2f, GetPositionByGrid(node.y, node.x));
						tween1.onFinished = new List<EventDelegate>() { new EventDelegate(PlayNextMovement) };

						UISprite sprite = character.GetComponent<UISprite>();
						// Depth rises by 4 per row, so the character in a lower row draws over
						// things in higher rows; AddItems describes the layering within a row.
						sprite.depth = 13 + node.y * 4;

						break;
					case TowerGridType.Monster:
						characterMoving = false;
						controller.StartFight(node);

						break;
					case TowerGridType.Treasure:
						characterMoving = false;
						controller.StartFight(node);

						break;
					case TowerGridType.DownStair:
						nextStep ++;

						controller.currentX = node.x;
						controller.currentY = node.y;
						TweenPosition tween2 = TweenPosition.Begin(character, 0.2f, GetPositionByGrid(node.y, node.x));
						// On floor 1 the down stair is simply walked onto and the chain continues,
						// then ends because this was the last node. On higher floors, arriving
						// there moves to the lower floor.
						if (controller.currentTower.floor == 1) {
							tween2.onFinished = new List<EventDelegate>() { new EventDelegate(PlayNextMovement) };
						} else {
							tween2.onFinished = new List<EventDelegate>() { new EventDelegate(() => {
								controller.ToLowerFloor();
							} ) };
						}
						

						UISprite sprite2 = character.GetComponent<UISprite>();
						sprite2.depth = 13 + node.y * 4;
						
						break;
					case TowerGridType.UpStair:
						characterMoving = false;
						controller.StartFight(node);

						break;
					case TowerGridType.UpStairClear:
						nextStep ++;

						controller.currentX = node.x;
						controller.currentY = node.y;
						TweenPosition tween3 = TweenPosition.Begin(character, 0.2f, GetPositionByGrid(node.y, node.x));
						
						// No further PlayNextMovement: reaching a cleared up stair hands over to
						// controller.ToUpperFloor, and characterMoving stays true until CleanTower
						// resets it when a floor is built.
						tween3.onFinished = new List<EventDelegate>() { new EventDelegate(()=> {
							controller.ToUpperFloor();
						} ) };
						
						UISprite sprite3 = character.GetComponent<UISprite>();
						sprite3.depth = 13 + node.y * 4;
						
						break;
					default:
						characterMoving = false;
						break;
				}
			} else {
				nextStep ++;
				
				controller.currentX = node.x;
				controller.currentY = node.y;
				// Example: node x = 2, y = 5 goes to GetPositionByGrid(5, 2), which is (0.5 *
				// gridWidth, -2 * gridHeight), with depth 13 + 5 * 4 = 33.
				TweenPosition tween = TweenPosition.Begin(character, 0.2f, GetPositionByGrid(node.y, node.x));
				tween.onFinished = new List<EventDelegate>() { new EventDelegate(PlayNextMovement) };
				
				UISprite sprite = character.GetComponent<UISprite>();
				sprite.depth = 13 + node.y * 4;
			}
		}
	}

	private void SetEnvironment (TowerPageController ctrl) {
		controller = ctrl;
		// Hides the core menu UI while the tower is shown; Exit shows it again.
		ControllerManager.GetInstance().GetCoreMenuController().SetUIVisiable(false);
		
		backButton.gameObject.name = "Button200";
		// Pressing shows the child "Sprite" as a pressed look and releasing hides it. The click
		// passes the renamed button object to the controller.
		backButton.onPressDown = new List<EventDelegate>() { new EventDelegate (() => {
			backButton.transform.FindChild("Sprite").gameObject.SetActive(true);
		} ) };
		backButton.onPressUp = new List<EventDelegate>() { new EventDelegate (() => {
			backButton.transform.FindChild("Sprite").gameObject.SetActive(false);
		} ) };
		backButton.onClick = new List<EventDelegate>() { new EventDelegate (() => {
			controller.OnBtnClick(backButton.gameObject);
		} ) };
	}

	private void CleanTower () {
		int childNum = objectsParent.childCount;
		List<GameObject> childlist = new List<GameObject>();
		// Children are copied to a list first because clearing each one's parent changes the child
		// indices of objectsParent during the loop.
		for (int i = 0; i < childNum; i ++) {
			childlist.Add(objectsParent.GetChild(i).gameObject);
		}

		foreach (GameObject obj in childlist) { // Must hide first, then destroy or may cause wrong depth!!
			obj.SetActive(false);
			obj.transform.parent = null;
			Destroy(obj);
		}

		characterMoving = false;
	}

	private void ArrangeFloor () {
		// Old tiles are removed back to front. Children of grids whose names lack the "Floor_"
		// prefix are kept.
		for (int k = grids.childCount - 1; k >= 0; k --) {
			Transform oldTile = grids.GetChild(k);
			if (oldTile.name.StartsWith("Floor_")) {
				oldTile.gameObject.SetActive(false);
				Destroy(oldTile.gameObject);
			}
		}

		// Tiles are named Floor_row_col, with i the row from the top (0 to 7) and j the column (0
		// to 3).
		for (int i = 0; i < 8; i ++) {
			for (int j = 0; j < 4; j ++) {
				GameObject brick = Instantiate(floorObject) as GameObject;

				brick.name = "Floor_" + i + "_" + j;
				UISprite sprite = brick.GetComponent<UISprite>();
				sprite.depth = 10;
				// Picks a random numbered floor sprite for variety.
				int random = Mathf.FloorToInt(Random.value * 8) + 1;
				sprite.spriteName = "floor" + random;

				// Each tile sets the cell size from its own sprite, and GetPositionByGrid just
				// below already uses it.
				gridWidth = sprite.GetAtlasSprite().width;
				gridHeight = sprite.GetAtlasSprite().height;

				brick.transform.parent = grids;
				brick.transform.localPosition = GetPositionByGrid(i, j);
				brick.transform.localScale = new Vector3(1, 1 ,1);

				UIButton button = brick.GetComponent<UIButton>();
				button.onClick = new List<EventDelegate>() { new EventDelegate( () => {
					// The name is parsed back into column and row, matching the Shadow_col_row and
					// controller x/y order: Floor_5_2 gives column 2, row 5, checks Shadow_2_5 and
					// calls CalculatePath(2, 5). A tile still under fog ignores the tap.
					string[] names = brick.name.Split(new char[] {'_'});
					int imageRow = int.Parse(names[2]);
					int imageCol = int.Parse(names[1]);

					if (objectsParent.FindChild("Shadow_" + imageRow + "_" + imageCol) == null) {
						List<TPathNode> result = controller.CalculatePath(imageRow, imageCol);
						AddMovePath(result);
					}
				} ) };
			}
		}
	}

	private void AddItems (TowerMapData map) {
		// grids is indexed [column, row] (4 by 8) here, so items are named Item_col_row and placed
		// with GetPositionByGrid(row, col).
		TowerGridType[,] grids = map.floorsData[map.floor.ToString()].grids;
		bool hasStart = false;
		int startX = 0, startY = 0;
		
		for (int i = 0; i < 4; i ++) {
			for (int j = 0; j < 8; j ++) {
				switch (grids[i, j]) {
					case TowerGridType.Treasure:
						GameObject treasure = Instantiate(treasureObject) as GameObject;
						treasure.name = "Item_" + i + "_" + j;
						treasure.transform.parent = objectsParent;
						treasure.transform.localScale = new Vector3(1, 1 ,1);
						treasure.transform.localPosition = GetPositionByGrid(j, i);

						UISprite sprite1 = treasure.GetComponent<UISprite>();
						// Within row r the depths are: floor 10 for all, stairs and treasure 11 +
						// 4r, monster and character 13 + 4r, horizontal walls 14 + 4r, fog 16 +
						// 4r. Fog covers everything in its row, and lower rows draw over upper
						// ones.
						sprite1.depth = 11 + j * 4;

						// Items start hidden; ShowItem turns them on when UncoverFog clears their
						// cell.
						treasure.SetActive(false);
						break;

					case TowerGridType.Monster:
						GameObject monster = Instantiate(monsterObject) as GameObject;
						monster.name = "Item_" + i + "_" + j;
						monster.transform.parent = objectsParent;
						monster.transform.localScale = new Vector3(1, 1 ,1);
						monster.transform.localPosition = GetPositionByGrid(j, i);

						UISprite sprite2 = monster.GetComponent<UISprite>();
						sprite2.depth = 13 + j * 4;

						monster.SetActive(false);
						break;
					
					case TowerGridType.DownStair:
						GameObject downStair = Instantiate(downstarisObject) as GameObject;
						downStair.transform.parent = objectsParent;
						downStair.transform.localScale = new Vector3(1, 1 ,1);
						downStair.transform.localPosition = GetPositionByGrid(j, i);

						UISprite sprite3 = downStair.GetComponent<UISprite>();
						sprite3.depth = 11 + j * 4;

						// When map.isUpStair is true the character starts on the DownStair cell,
						// otherwise on an UpStair or UpStairClear cell. Stair objects are not
						// named Item_, so fog handling never toggles them.
						if (map.isUpStair) {
							character.transform.localPosition = GetPositionByGrid(j, i);
							controller.currentX = i;
							controller.currentY = j;

							UISprite char1 = character.GetComponent<UISprite>();
							char1.depth = 13 + j * 4;

							hasStart = true;
						} 

						break;
					
					case TowerGridType.UpStair:
						GameObject upStair = Instantiate(upstairsObject) as GameObject;
						upStair.transform.parent = objectsParent;
						upStair.transform.localScale = new Vector3(1, 1 ,1);
						upStair.transform.localPosition = GetPositionByGrid(j, i);

						UISprite sprite4 = upStair.GetComponent<UISprite>();
						sprite4.depth = 11 + j * 4;
						
						if (!map.isUpStair) {
							character.transform.localPosition = GetPositionByGrid(j, i);
							controller.currentX = i;
							controller.currentY = j;

							UISprite char2 = character.GetComponent<UISprite>();
							char2.depth = 13 + j * 4;

							hasStart = true;
						} 
						
						break;
					
					case TowerGridType.UpStairClear:
						GameObject upStairClear = Instantiate(upstairsObject) as GameObject;
						upStairClear.transform.parent = objectsParent;
						upStairClear.transform.localScale = new Vector3(1, 1 ,1);
						upStairClear.transform.localPosition = GetPositionByGrid(j, i);
						
						UISprite sprite5 = upStairClear.GetComponent<UISprite>();
						sprite5.depth = 11 + j * 4;
						
						if (!map.isUpStair) {
							character.transform.localPosition = GetPositionByGrid(j, i);
							controller.currentX = i;
							controller.currentY = j;
							
							UISprite char3 = character.GetComponent<UISprite>();
							char3.depth = 13 + j * 4;
							
							hasStart = true;
						} 
						
						break;
						 
					case TowerGridType.Start:
						startX = i;
						startY = j;
						break;
					
					default:
						break;
				}
			}
		}

		// If no stair placed the character, the Start cell is used. With no Start cell either,
		// startX and startY stay 0 and the character begins at column 0, row 0. If several cells
		// match, the last in scan order wins.
		if (!hasStart) { // Not going to any stair place, start point in the floor
			character.transform.localPosition = GetPositionByGrid(startY, startX);
			controller.currentX = startX;
			controller.currentY = startY;

			UISprite char1 = character.GetComponent<UISprite>();
			char1.depth = 13 + startY * 4;
		}

		// Clears fog around the start cell so the character's surroundings show before any move.
		UncoverFog(controller.currentX, controller.currentY);
	}

	private void AddColWalls (TowerMapData map) {
		// wallcols is indexed [row, boundary]. A 1 at [i, j] puts a vertical wall at x = gridWidth
		// * (j - 1), the edge between columns j and j + 1 (column centres lie at gridWidth * (col
		// - 1.5)), at row i's height.
		int[,] cols = map.floorsData[map.floor.ToString()].wallcols;
		int rownum = cols.GetLength(0), colnum = cols.GetLength(1);

		for (int i = 0; i < rownum; i ++) {
			for (int j = 0; j < colnum; j ++) {
				if (cols[i, j] == 1) {
					
					GameObject wall = Instantiate(wallvertObject) as GameObject;
					wall.transform.parent = objectsParent;
					wall.transform.localScale = new Vector3(1, 1 ,1);
					wall.transform.localPosition = new Vector3(gridWidth * (j - 1), gridHeight * (3 - i), 0);

					UISprite sprite = wall.GetComponent<UISprite>();
					sprite.depth = 11 + i * 4;
				}
			}
		}
	}
	
	private void AddRowWalls (TowerMapData map) {
		// wallrows is indexed [column, row]. A 1 at [i, j] puts a horizontal wall at column i's
		// centre x and row j's y, with depth 14 + 4j: above that row's items and character but
		// under its fog.
		int[,] rows = map.floorsData[map.floor.ToString()].wallrows;
		int rownum = rows.GetLength(0), colnum = rows.GetLength(1);

		for (int i = 0; i < rownum; i ++) {
			for (int j = 0; j < colnum; j ++) {
				if (rows[i, j] == 1) {
					
					GameObject wall = Instantiate(wallhorzObject) as GameObject;
					wall.transform.parent = objectsParent;
					wall.transform.localScale = new Vector3(1, 1 ,1);
					wall.transform.localPosition = new Vector3(gridWidth * (i - 1.5f), gridHeight * (3 - j), 0);

					UISprite sprite = wall.GetComponent<UISprite>();
					sprite.depth = 14 + j * 4;
				}
			}
		}
	}

	/// <summary>
	/// Covers all 32 cells with a fog tile named Shadow_col_row; the floor tap handler and
	/// UncoverFog find fog by that name.
	/// </summary>
	private void AddFog () {
		for (int i = 0; i < 4; i ++) {
			for (int j = 0; j < 8; j ++) {
				GameObject shadow = Instantiate(shadowObject) as GameObject;
				
				shadow.name = "Shadow_" + i + "_" + j;
				shadow.transform.parent = objectsParent;
				shadow.transform.localScale = new Vector3(1, 1 ,1);
				shadow.transform.localPosition = GetPositionByGrid(j, i);
				
				UISprite sprite = shadow.GetComponent<UISprite>();
				sprite.depth = 16 + j * 4;
			}
		}
	}

	/// <summary>
	/// Directions passed to controller.HasWall are 0 for column - 1, 1 for column + 1, 2 for row -
	/// 1 and 3 for row + 1. The current cell is always uncovered, and a neighbour only when no wall
	/// lies between. A neighbour outside the grid has no fog tile to find.
	/// </summary>
	private void UncoverFog (int gridx, int gridy) {
		Transform shadow = objectsParent.FindChild("Shadow_" + gridx + "_" + gridy);
		if (shadow != null) {
			Destroy(shadow.gameObject);
			
			ShowItem(gridx, gridy);
		}

		if (!controller.HasWall(gridx, gridy, 0)) {
			shadow = objectsParent.FindChild("Shadow_" + (gridx - 1) + "_" + gridy);
			if (shadow != null) {
				Destroy(shadow.gameObject);
				
				ShowItem(gridx - 1, gridy);
			}
		}

		if (!controller.HasWall(gridx, gridy, 1)) {
			shadow = objectsParent.FindChild("Shadow_" + (gridx + 1) + "_" + gridy);
			if (shadow != null) {
				Destroy(shadow.gameObject);
				
				ShowItem(gridx + 1, gridy);
			}
		}

		if (!controller.HasWall(gridx, gridy, 2)) {
			shadow = objectsParent.FindChild("Shadow_" + gridx + "_" + (gridy - 1));
			if (shadow != null) {
				Destroy(shadow.gameObject);
				
				ShowItem(gridx, gridy - 1);
			}
		}

		if (!controller.HasWall(gridx, gridy, 3)) {
			shadow = objectsParent.FindChild("Shadow_" + gridx + "_" + (gridy + 1));
			if (shadow != null) {
				Destroy(shadow.gameObject);
				
				ShowItem(gridx, gridy + 1);
			}
		}
	}
	
	private void ShowItem (int gridx, int gridy) {
		Transform item = objectsParent.FindChild("Item_" + gridx + "_" + gridy);
		if (item != null) {
			item.gameObject.SetActive(true);
		} 
	}

	private void SetElementsValues (TowerMapData map) {
		// Shows the tower name, the current floor number and the number of floors in floorsData.
		towerNameLabel.text = string.Format(ConfigStrings.TOWER_FLOORNAME_FORMAT, map.towerName, map.floor, map.floorsData.Count);

		monsterTotal.text = "/" + map.floorsData[map.floor.ToString()].monsterCount.ToString();
		treasureTotal.text = "/" + map.floorsData[map.floor.ToString()].treasureCount.ToString();

		UpdateMonsterTreasureCount(map);
	}
	
	public void UpdateMonsterTreasureCount (TowerMapData map) {
		TowerFloorData floor = map.floorsData[map.floor.ToString()];
		
		int monstercount = 0, treasurecount = 0;
		for (int i = 0; i < 4; i ++) {
			for (int j = 0; j < 8; j ++) {
				// index flattens [column, row] as column * 8 + row. A monster or treasure cell
				// still listed in npcIDS counts as remaining, so the labels show how many are
				// cleared: with 5 monsters in total and 2 still listed, monsterCurrent reads 3
				// next to "/5".
				int index = i * 8 + j;
				if (floor.npcIDS.ContainsKey(index)) {

					switch (floor.grids[i, j]) {
						case TowerGridType.Monster:
							monstercount ++;
							break;
						case TowerGridType.Treasure:
							treasurecount ++;
							break;
						default:
							break;
					}
				}
			}
		}

		monsterCurrent.text = (map.floorsData[map.floor.ToString()].monsterCount - monstercount).ToString();
		treasureCurrent.text = (map.floorsData[map.floor.ToString()].treasureCount - treasurecount).ToString();
	}

	public void RemoveObjectOnGrid (TPathNode node) {
		// Uses the Item_x_y naming from AddItems, so node.x is the column and node.y the row.
		Transform item = objectsParent.FindChild("Item_" + node.x + "_" + node.y);
		if (item != null) {
			Destroy(item.gameObject);
		}
	}
	
	private Vector3 GetPositionByGrid (int i, int j) {
		// i is the row from the top and j the column. x centres the 4 columns at -1.5, -0.5, 0.5
		// and 1.5 cell widths, and y runs from 3 cell heights for row 0 down to -4 for row 7.
		return new Vector3(gridWidth * (j - 1.5f), gridHeight * (3 - i), 0);
	}

	private void BindButton () {
		cardPackButton.onPressDown = new List<EventDelegate>() { new EventDelegate (() => {
			cardPackButton.transform.FindChild("Sprite").gameObject.SetActive(true);
		} ) };
		cardPackButton.onPressUp = new List<EventDelegate>() { new EventDelegate (() => {
			cardPackButton.transform.FindChild("Sprite").gameObject.SetActive(false);
		} ) };
		// The controller's method is bound at this call, so controller must already be set, as
		// CreateMap does before BindButton.
		cardPackButton.onClick = new List<EventDelegate>() { new EventDelegate(controller.GoToCardPack) };
	}

	public void Exit () {
		// Removes the tower objects, restores the core menu UI hidden by SetEnvironment, then
		// destroys the view.
		CleanTower();
		ControllerManager.GetInstance().GetCoreMenuController().SetUIVisiable(true);
		Destroy(gameObject);
	}
}
