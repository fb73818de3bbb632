/*
 * Reads a tower's saved progress from JSON. isNewProgress starts true and turns false as soon as
 * any floor in the map object has a non-empty npc_pass array; the detail window greys its reset
 * button while it stays true.
 */
using LitJson;

public class TowerProgressData : VOData
{
	public int towerID;
	public string towerName;
	public string description;
	public int open;
	public int floor;
	public bool isNewProgress = true;

	public override bool InitFromJson(JsonData data)
	{
		towerID = int.Parse(data["towerid"].ToString());
		towerName = data["towername"].ToString();
		description = data["towerdesc"].ToString();
		open = int.Parse(data["open"].ToString());
		floor = int.Parse(data["floor"].ToString());

		JsonData map = data["map"];
		if (map != null && map.IsObject)
		{
			foreach (string l in map.Keys)
			{
				JsonData floorData = map[l];
				if (floorData["npc_pass"].IsArray && floorData["npc_pass"].Count > 0)
				{
					isNewProgress = false;
				}
			}
		}
		return true;
	}
}
