/*
 * Reads a tower's id, name, current floor and optional fight background from the JSON's tower
 * object, and builds one TowerFloorData per entry of its map object. Floors are keyed by the JSON
 * key string, which the page controller looks up as floor.ToString().
 */
using LitJson;
using System.Collections.Generic;

public class TowerMapData : VOData
{
	public int towerID;
	public string towerName;
	public int floor;
	public int boxnum;
	public int remainboxnum;
	public int monsternum;
	public int remainmonsternum;
	public string fightBG;
	/// <summary>
	/// Starts true; the page controller sets it when changing floor to record the direction taken.
	/// </summary>
	public bool isUpStair = true;
	public int rows = 8;
	public int columns = 4;

	public Dictionary<string, TowerFloorData> floorsData;

	public int[,] wallrows;
	public int[,] wallcols;

	public bool finished;

	public override bool InitFromJson(JsonData data)
	{
		data = data["tower"];
		towerID = int.Parse(data["towerid"].ToString());
		towerName = data["towername"].ToString();
		floor = int.Parse(data["floor"].ToString());
		if (data.Contains("fightbg"))
		{
			fightBG = data["fightbg"].ToString();
		}
		if (data.Keys.Contains("map") && data["map"].IsObject)
		{
			JsonData floors = data["map"];
			floorsData = new Dictionary<string, TowerFloorData>();
			foreach (string s in floors.Keys)
			{
				TowerFloorData fdata = new TowerFloorData();
				fdata.InitFromJson(floors[s]);
				if (floorsData.ContainsKey(s))
				{
					floorsData.Add(s, fdata);
				}
				else
				{
					floorsData[s] = fdata;
				}
			}
		}
		return true;
	}
}
