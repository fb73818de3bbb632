/*
 * Drives the tower map page. Enter loads the map view for the current tower, CalculatePath finds a
 * route across the current floor's 4 by 8 grid, and StartFight hands a cell's NPC to the tower
 * controller. A win runs the delegate StartFight prepared, which clears the cell on the shared
 * floor grid and resumes the view's movement, then checks every floor for Monster or Treasure
 * cells that still have an NPC. Floor data is looked up by currentTower.floor as a string, so a
 * floor change must land on a floor present in floorsData.
 */
using System.Collections.Generic;
using UnityEngine;

public class TowerPageController : SPageController
{
	TowerView towerMap;
	public TowerMapData currentTower;
	public int currentX;
	public int currentY;
	int targetX;
	int targetY;
	List<TPathNode> path;

	int[,] shadowMap;
	public EventDelegate onTowerFightWin;
	List<TPathNode> SList;

	public TowerPageController(int id) : base(id)
	{
	}

	public override void Enter(SUIController type)
	{
		base.Enter(type);
		TowerController ctr = ControllerManager.GetInstance().GetCurrentUIController() as TowerController;
		if (ctr != null)
		{
			currentTower = ctr.currentTowerMap;
		}
		GameObject board = GameObject.Find("Instance_Board");
		GameObject map = ResourceSystem.AddLoadLocalToParent("Instance/Tower/TowerPage", typeof(GameObject), board.transform);
		towerMap = map.GetComponent<TowerView>();
		towerMap.CreateMap(this, currentTower);
		SoundManager.Instance.playMusic("Audio/new Music/Maze 04-30", 0.6f);
	}

	public override void Exit(SUIController type)
	{
		base.Exit(type);
		towerMap.Exit();
		SoundManager.Instance.playMusic("Audio/new Music/Main 05-06", 0.6f);
	}

	#region UI事件
	public override void OnBtnClick(object obj)
	{
		GameObject trigger = obj as GameObject;
		string name = trigger.name;
		// Button names carry their numeric id after the Button prefix, e.g. Button200 gives 200.
		string idstr = name.Substring("Button".Length);
		int id = int.Parse(idstr);

		SUICommand cmd;

		switch (id)
		{ 
		case 200://返回
			cmd = ControllerManager.GetInstance().PopUICommand();
			if (cmd != null)
			{
				ControllerManager.GetInstance().ChangeToPageController(cmd.GetCommandPageID());
			}
			else
			{
				ControllerManager.GetInstance().ChangeToViewController((int)TabName.LOGIN);
			}
			break;
		}
	}
	#endregion

	public void StartFight(TPathNode node)
	{
		TowerGridType gridtype = GetNodeGridType(node);
		switch (gridtype)
		{ 
		case TowerGridType.Monster:
			// Monster and Treasure cells become Empty after a win, while an UpStair cell becomes
			// UpStairClear.
			onTowerFightWin = new EventDelegate(() => 
				{
					TowerGridType[,] grids = currentTower.floorsData[currentTower.floor.ToString()].grids;
					grids[node.x, node.y] = TowerGridType.Empty;
					towerMap.RemoveObjectOnGrid(node);
					towerMap.UpdateMonsterTreasureCount(currentTower);
					towerMap.PlayNextMovement();
				});
			break;
		case TowerGridType.Treasure:
			onTowerFightWin = new EventDelegate(() =>
				{
					TowerGridType[,] grids = currentTower.floorsData[currentTower.floor.ToString()].grids;
					grids[node.x, node.y] = TowerGridType.Empty;
					towerMap.RemoveObjectOnGrid(node);
					towerMap.UpdateMonsterTreasureCount(currentTower);
					towerMap.PlayNextMovement();
				});
			break;
		case TowerGridType.UpStair:
			onTowerFightWin = new EventDelegate(() =>
				{
					TowerGridType[,] grids = currentTower.floorsData[currentTower.floor.ToString()].grids;
					grids[node.x, node.y] = TowerGridType.UpStairClear;
					towerMap.RemoveObjectOnGrid(node);
					towerMap.UpdateMonsterTreasureCount(currentTower);
					towerMap.PlayNextMovement();
				});
			break;
		}

		Dictionary<int, int> npcDic = currentTower.floorsData[currentTower.floor.ToString()].npcIDS;
		// NPC keys are flat cell indices x * 8 + y, so (1, 2) is key 10; the cell must have an
		// entry, or the dictionary indexer throws.
		int idx = node.x * 8 + node.y;
		int npcID = npcDic[idx];
		TowerController ctr = ControllerManager.GetInstance().GetCurrentUIController() as TowerController;
		if (ctr != null)
		{
			ctr.StartTowerFight(currentTower, currentTower.floor, npcID, idx, OnBattleResult);
		}
	}

	private void OnBattleResult(object obj)
	{
		SBattleData battleData = obj as SBattleData;
		// Only a win runs the prepared delegate, and clearing it afterwards keeps a later result
		// from replaying it.
		if (battleData.BattleResult == SBattleResult.WIN)
		{
			if (onTowerFightWin != null)
			{
				onTowerFightWin.Execute();
				onTowerFightWin = null;
				CheckRemainMonster();
			}
		}
	}

	private void CheckRemainMonster()
	{
		bool remain = false;
		foreach (TowerFloorData tdata in currentTower.floorsData.Values)
		{
			// Scans the four columns and eight rows of each floor, counting a cell only if it is
			// still Monster or Treasure and still has an NPC entry; remain stops all three loops
			// at the first hit.
			for (int i = 0; i < 4 && !remain; i++)
			{
				for (int j = 0; j < 8 && !remain; j++)
				{
					int idx = i * 8 + j;
					if (tdata.npcIDS.ContainsKey(idx))
					{
						switch (tdata.grids[i, j])
						{ 
						case TowerGridType.Treasure:
						case TowerGridType.Monster:
							remain = true;
							break;
						default:
							break;
						}
					}
				}
			}
			if (remain)
			{
				break;
			}
		}
		if (!remain)
		{
			MessageBox.CreateMessageBox(MessageBox.Type.DOUBLE_BUTTON, ConfigStrings.TOWER_NO_MONSTER, new string[]{"继续", "取消"}, new MessageBox.ButtonOnclicked[]{(MessageBox box) => 
				{
					box.Finish();
				},
				(MessageBox box) => 
				{
					// Reuses the back-button path by passing a throwaway object named Button200 to
					// OnBtnClick.
					GameObject trigger = new GameObject("Button200");
					OnBtnClick(trigger);
					GameObject.Destroy(trigger);
					box.Finish();
				}});
			Debug.Log("没怪了");
		}
	}

	public void ToUpperFloor()
	{
		// The map view is rebuilt for the new floor; isUpStair records whether it was reached
		// going up.
		currentTower.floor ++;
		currentTower.isUpStair = true;
		towerMap.CreateMap(this, currentTower);
	}

	public void ToLowerFloor()
	{
		currentTower.floor --;
		currentTower.isUpStair = false;
		towerMap.CreateMap(this, currentTower);
	}

	public void GoToCardPack()
	{
		Debug.Log("cardpack");
		TowerController ctr = ControllerManager.GetInstance().GetCurrentUIController() as TowerController;
		if (ctr != null)
		{
			ctr.GoToCardPack();
		}
	}

	

	public List<TPathNode> CalculatePath(int toX, int toY)
	{
		targetX = toX;
		targetY = toY;
		int rows = currentTower.rows;
		int columns = currentTower.columns;
		TPathNode[,] searchMap = new TPathNode[columns, rows];//搜索路径的图，存储路径点信息
		int[,] detectedMap = new int[columns, rows];//地图信息
		TPathNode start = new TPathNode();
		start.x = currentX;
		start.y = currentY;
		start.g = 0;
		// h is the Manhattan distance to the target and g the steps taken, so f = g + h; from (0,
		// 0) to (2, 3) the start gets h = 5.
		start.h = Mathf.Abs(currentX - toX) + Mathf.Abs(currentY - toY);
		start.f = start.g + start.h;
		searchMap[currentX, currentY] = start;
		List<TPathNode> list = new List<TPathNode>();
		list.Add(start);
		IterNode(list, searchMap, detectedMap);
		return GetPath(searchMap);
	}

	private int SearchNextPath(TPathNode[,] searchMap, TPathNode currentNode)
	{
		int x = currentNode.x;
		int y = currentNode.y;
		return 0;
	}

	/// <summary>
	/// Expands one layer per call. Each node in the layer is marked as explored, and each passable
	/// neighbour is stored in searchMap when its cell is empty or the new f is lower. Recursion
	/// stops once a neighbour has h = 0, meaning the target was reached, or when a layer adds no
	/// nodes, which leaves the target cell null.
	/// </summary>
	private void IterNode(List<TPathNode> currentNodes, TPathNode[,] searchMap, int[,] detectedMap)
	{
		List<TPathNode> nextNodeList = new List<TPathNode>();
		bool find = false;
		int minF = -1;
		foreach (TPathNode node in currentNodes)
		{
			detectedMap[node.x, node.y] = 1;
			for (int i = 0; i < 4; i++)
			{
				if (CanPass(node.x, node.y, i, detectedMap))
				{
					TPathNode cnode = CreateNode(node, i);
					TPathNode sn = searchMap[cnode.x, cnode.y];
					if (sn == null || cnode.f < sn.f)
					{
						searchMap[cnode.x, cnode.y] = cnode;
						if (minF == -1)
						{
							minF = cnode.f;
						}
						nextNodeList.Add(cnode);
					}
					if (cnode.h == 0)
					{
						find = true;
					}
				}
			}
		}
		if (!find)
		{
			if (nextNodeList.Count > 0)
			{
				IterNode(nextNodeList, searchMap, detectedMap);
			}
			else
			{
				Debug.Log("no solution!");
			}
		}
	}

	bool CanPass(int fromx, int fromy, int direction, int[,] detectedMap)
	{
		// Directions are 0 = x - 1, 1 = x + 1, 2 = y - 1 and 3 = y + 1; these four checks stop
		// moves off the 4 by 8 grid.
		if (fromx == 0 && direction == 0)
		{
			return false;
		}
		if (fromx == 3 && direction == 1)
		{
			return false;
		}
		if (fromy == 0 && direction == 2)
		{
			return false;
		}
		if (fromy == 7 && direction == 3)
		{
			return false;
		}
		int[,] wallcols = currentTower.floorsData[currentTower.floor.ToString()].wallcols;
		int[,] wallrows = currentTower.floorsData[currentTower.floor.ToString()].wallrows;
		TowerGridType[,] grids = currentTower.floorsData[currentTower.floor.ToString()].grids;
		switch (direction)
		{
		case 0:
			// wallcols[y, x - 1] holds the wall between columns x - 1 and x in row y, and
			// wallrows[x, y - 1] holds the wall between rows y - 1 and y in column x.
			if (wallcols[fromy, fromx - 1] == 1)
			{
				return false;
			}
			break;
		case 1:
			if (wallcols[fromy, fromx] == 1)
			{
				return false;
			}
			break;
		case 2:
			if (wallrows[fromx, fromy - 1] == 1)
			{
				return false;
			}
			break;
		case 3:
			if (wallrows[fromx, fromy] == 1)
			{
				return false;
			}
			break;
		}
		int nx = fromx;
		int ny = fromy;
		switch (direction)
		{
		case 0:
			nx -= 1;
			break;
		case 1:
			nx += 1;
			break;
		case 2:
			ny -= 1;
			break;
		case 3:
			ny += 1;
			break;
		}
		int gridType = (int)grids[nx, ny];
		// Cells of type 2 to 5 may only be entered as the target, so a route can end on one but
		// never cross it.
		if (gridType > 1 && gridType < 6)//只能到障碍和补给点，然后停止
		{
			if (nx != targetX || ny != targetY)
			{
				return false;
			}
		}
		if (detectedMap[nx, ny] == 1)
		{
			return false;
		}
		return true;
	}

	TPathNode CreateNode(TPathNode currentNode, int direction)
	{
		TPathNode node = new TPathNode();
		node.x = currentNode.x;
		node.y = currentNode.y;
		switch (direction)
		{
		case 0:
			node.x = currentNode.x - 1;
			break;
		case 1:
			node.x = currentNode.x + 1;
			break;
		case 2:
			node.y = currentNode.y - 1;
			break;
		case 3:
			node.y = currentNode.y + 1;
			break;
		}
		node.g = currentNode.g + 1;
		node.h = Mathf.Abs(node.x - targetX) + Mathf.Abs(node.y - targetY);
		node.f = node.g + node.h;
		node.originDirection = direction;
		return node;
	}

	List<TPathNode> GetPath(TPathNode[,] searchMap)
	{
		List<TPathNode> list = new List<TPathNode>();
		TPathNode tnode = searchMap[targetX, targetY];
		if (tnode == null)
		{
			return list;
		}
		// Walks back from the target against each node's originDirection until it reaches the
		// current position, then reverses. From (0, 0) to (0, 2) over open cells this gives (0,
		// 1), (0, 2), without the start. A target equal to the current position gives an empty
		// list.
		while (tnode.x != currentX || tnode.y != currentY)
		{
			list.Add(tnode);
			switch (tnode.originDirection)
			{ 
			case 0://left
				tnode = searchMap[tnode.x + 1, tnode.y];
				break;
			case 1://right
				tnode = searchMap[tnode.x - 1, tnode.y]; 
				break;
			case 2://up
				tnode = searchMap[tnode.x, tnode.y + 1];
				break;
			case 3://down
				tnode = searchMap[tnode.x, tnode.y - 1];
				break;
			}
		}
		list.Reverse();
		return list;
	}

	bool IsAbleToMove(int fromX, int fromY, int direction)
	{
		bool ret = true;
		return ret;
	}

	/// <summary>
	/// 判断是否有墙
	/// </summary>
	public bool HasWall(int gridx, int gridy, int direction)
	{
		// Unlike CanPass, treats the grid edge itself as a wall and ignores cell types and
		// explored cells.
		int[,] wallcols = currentTower.floorsData[currentTower.floor.ToString()].wallcols;
		int[,] wallrows = currentTower.floorsData[currentTower.floor.ToString()].wallrows;
		switch (direction)
		{
		case 0:
			if (gridx == 0 || wallcols[gridy, gridx - 1] == 1)
			{
				return true;
			}
			break;
		case 1:
			if (gridx == 3 || wallcols[gridy, gridx] == 1)
			{
				return true;
			}
			break;
		case 2:
			if (gridy == 0 || wallrows[gridx, gridy - 1] == 1)
			{
				return true;
			}
			break;
		case 3:
			if (gridy == 7 || wallrows[gridx, gridy] == 1)
			{
				return true;
			}
			break;
		}
		return false;
	}

	public TowerGridType GetNodeGridType(TPathNode node)
	{
		TowerGridType[,] grids = currentTower.floorsData[currentTower.floor.ToString()].grids;
		return (TowerGridType)grids[node.x, node.y];
	}

}

/// <summary>
/// One search step: cell x, y; steps g from the start; Manhattan distance h to the target; their
/// sum f; and originDirection, the move that led into this cell.
/// </summary>
public class TPathNode
{
	public int x;
	public int y;
	public int f;
	public int g;
	public int h;
	public int originDirection;
}
