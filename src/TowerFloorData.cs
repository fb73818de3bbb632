/*
 * Builds one tower floor from JSON. Flat arrays become the wall and cell grids, NPC placements go
 * into a dictionary keyed by cell index, and entries listed in npc_pass are removed. An absent
 * walls or items section leaves its array null.
 */
using LitJson;
using System.Collections.Generic;

public class TowerFloorData : VOData
{
	public TowerGridType[,] grids;
	public int[,] wallrows;
	public int[,] wallcols;
	public bool finished;
	public Dictionary<int, int> npcIDS;
	public int monsterCount;
	public int treasureCount;

	public int rows = 8;
	public int columns = 4;

	public override bool InitFromJson(JsonData data)
	{
		JsonData wr = data["wallrows"];
		if (wr != null && wr.IsArray)
		{
			// Flat index i fills [i / 7, i % 7] with the default 8 rows, so i = 9 lands at [1, 2],
			// the wall between cells (1, 2) and (1, 3).
			wallrows = new int[columns, rows - 1];
			int cou = wr.Count;
			for (int i = 0; i < cou; i++)
			{
				wallrows[i / (rows - 1), i % (rows - 1)] = int.Parse(wr[i].ToString());
			}
		}
		JsonData wc = data["wallcols"];
		if (wc != null && wc.IsArray)
		{
			wallcols = new int[rows, columns - 1];
			int cou = wc.Count;
			for (int i = 0; i < cou; i++)
			{
				wallcols[i / (columns - 1), i % (columns - 1)] = int.Parse(wc[i].ToString());
			}
		}
		JsonData griddata = data["items"];
		if (griddata != null && griddata.IsArray)
		{
			grids = new TowerGridType[columns, rows];
			int cou = griddata.Count;
			for (int i = 0; i < cou; i++)
			{
				// Cells run column by column, so flat index x * 8 + y is cell (x, y), the same key
				// form the NPC dictionary uses.
				grids[i / rows, i % rows] = (TowerGridType)int.Parse(griddata[i].ToString());
			}
		}
		npcIDS = new Dictionary<int, int>();
		JsonData npc = data["npc"];
		if (npc != null && npc.IsObject)
		{
			foreach (string key in npc.Keys)
			{
				npcIDS.Add(int.Parse(key), int.Parse(npc[key].ToString()));
			}
		}
		if (data.Keys.Contains("npc_pass") && data["npc_pass"].IsArray)
		{
			JsonData npcpass = data["npc_pass"];
			int cou = npcpass.Count;
			for (int i = 0; i < cou; i++)
			{
				int k = int.Parse(npcpass[i].ToString());
				if (npcIDS.ContainsKey(k))
				{
					npcIDS.Remove(k);
				}
			}
		}
		if (data.Keys.Contains("num") && data["num"].IsObject)
		{
			JsonData num = data["num"];
			monsterCount = int.Parse(num["normal"].ToString());
			treasureCount = int.Parse(num["box"].ToString());
		}
		return true;
	}
}
