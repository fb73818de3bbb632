/*
 * Holds the dungeon data objects built from LitJson replies: the player's current area and floor,
 * the area and floor tables, and the shop pages and items. Numeric fields are read by calling
 * int.Parse on ToString, so JSON numbers and numeric strings both work, and non-numeric text
 * throws a FormatException. SDungeonDefaultData pairs each area from "area_list" with its floors
 * from "dungeon_list". Shop items record their page number and their position in that page, and
 * later updates and purchases index them by both.
 */
using System.Collections.Generic;
using LitJson;

// 玩家副本个人数据
public class SDungeonData : VOData {
	/// <summary>
	/// Kept as text because it is the key into SDungeonDefaultData.areaDic; floor is the key into
	/// that area's gridDic.
	/// </summary>
	public string area;
	public int floor;
	
	public SDungeonData() {
	}
	
	public override bool InitFromJson (JsonData data)
	{
		area = data["curr_areaid"].ToString();
		floor = int.Parse(data["curr_dungeonid"].ToString());
		return true;
	}
}

// 默认数据
public class SDungeonDefaultData : VOData {
	public Dictionary<string, SDungeonAreaData> areaDic;
	/// <summary>
	/// Holds the same objects as areaDic, in the order the "dungeon_list" keys are enumerated.
	/// </summary>
	public List<SDungeonAreaData> areaList;
	
	public SDungeonDefaultData() {
		areaDic = new Dictionary<string, SDungeonAreaData>();
		areaList = new List<SDungeonAreaData>();
	}
	
	public override bool InitFromJson (JsonData data)
	{
		// Recreated here so that initializing again replaces the tables instead of adding to them.
		areaDic = new Dictionary<string, SDungeonAreaData>();
		areaList = new List<SDungeonAreaData>();
		
		JsonData rawDungeon = data["dungeon_list"];
		JsonData rawArea = data["area_list"];

		foreach (string key in rawDungeon.Keys) {
			string areaID = key;
			// Every key in "dungeon_list" must also be present in "area_list".
			JsonData a = rawArea[key];
			JsonData d = rawDungeon[key];
			SDungeonAreaData x = new SDungeonAreaData(areaID);
			x.InitFromJson(a);

			x.AddDungeonData(d);
			
			areaDic.Add(areaID, x);
			areaList.Add(x);
		}
		return true;
	}
}

public class SDungeonAreaData : VOData {
	public string areaID;
	public string areaName;
	public int x;
	public int y;
	public Dictionary<int, SDungeonGrid> gridDic;
	public List<SDungeonGrid> gridList;
	
	public SDungeonAreaData(string id) {
		areaID = id;
	}
	
	public void AddDungeonData(JsonData data) {
		gridDic = new Dictionary<int, SDungeonGrid>();
		gridList = new List<SDungeonGrid>();
		foreach (string key in data.Keys) {
			JsonData d = data[key];
			SDungeonGrid grid = new SDungeonGrid();
			grid.InitFromJson(d);
			// Keyed by each floor's own "dungeonid" value, not by the JSON key, so two entries
			// with the same dungeonid make Dictionary.Add throw an ArgumentException.
			gridDic.Add(grid.dungeonID, grid);
			gridList.Add(grid);
		}
	}
	
	public override bool InitFromJson (JsonData data)
	{
		areaName = data["dungeonname"].ToString();
		// Only the first two array elements are read; when "areapos" is not an array, x and y stay
		// 0.
		if (data["areapos"].IsArray)
		{
			JsonData pos = data["areapos"];
			x = int.Parse(pos[0].ToString());
			y = int.Parse(pos[1].ToString());
		}
		return true;
	}
}

public class SDungeonGrid : VOData {
	public int dungeonID;
	public int areaID;
	public int openLevel;
	public string dungeonName;
	public int npcID;
	public string fightBG;
	public string rewardIDs;
	public int x;
	public int y;
	
	public SDungeonGrid() {
	}
	
	public override bool InitFromJson (JsonData data)
	{
		dungeonID = int.Parse(data["dungeonid"].ToString());
		areaID = int.Parse(data["areaid"].ToString());
		openLevel = int.Parse(data["openlevel"].ToString());
		dungeonName = data["dungeonname"].ToString();
		npcID = int.Parse(data["npcid"].ToString());
		if (data["areapos"].IsArray)
		{
			JsonData pos = data["areapos"];
			x = int.Parse(pos[0].ToString());
			y = int.Parse(pos[1].ToString());
		}

		// Optional; when it is absent fightBG stays null, and that null is what StartDungeonBattle
		// receives as the background.
		if (data.Contains("fightbg"))
		{
			this.fightBG = data["fightbg"].ToString();
		}
		
		return true;
	}
}

public class SDungeonFloorData : VOData {
	public SCardPackData npcCardPack;
	
	public int energy;
	public SDungeonFloorData() {

	}
}

public class SDungeonShopData : VOData {
	/// <summary>
	/// The outer index is a page's position among the "shop_list" keys, while tagOnShow holds the
	/// page numbers themselves. Code elsewhere uses page - 1 as the index, which relies on the keys
	/// being "1", "2", … in order.
	/// </summary>
	public List<List<SDungeonShopItem>> shopList;
	public List<int> tagOnShow;
	private int currentTime;
	private int refreshTime;
	public int refreshTimeLeft;
	public Dictionary<int, int> refreshTimeToday;
	public Dictionary<int, int> refreshFee;
	
	public SDungeonShopData () {
		shopList = new List<List<SDungeonShopItem>>();
		currentTime = 0;
		refreshTime = 0;
		refreshTimeLeft = 0;
		refreshTimeToday = new Dictionary<int, int>();
		refreshFee = new Dictionary<int, int>();

		tagOnShow = new List<int>();
	}

	public override bool InitFromJson (JsonData data) {
		JsonData a = data ["shop_list"];
		JsonData timesToday = data["refresh_count"];
		JsonData fee = data["refresh_fee"];

		// The remaining time is the difference of two server times: refresh_time 1000 and
		// curr_time 400 give refreshTimeLeft 600.
		this.currentTime = int.Parse (data ["curr_time"].ToString ());
		this.refreshTime = int.Parse (data ["refresh_time"].ToString ());
		this.refreshTimeLeft = refreshTime - currentTime;

		// These lists and dictionaries are appended to without being cleared, so each instance
		// should be initialized only once; a repeated key makes Dictionary.Add throw.
		foreach(string key in a.Keys) {
			List<SDungeonShopItem> itemList = new List<SDungeonShopItem> ();
			tagOnShow.Add(int.Parse(key));
			for (int i=0; i < a [key].Count; i++) {
				SDungeonShopItem item = new SDungeonShopItem();
				item.InitFromJson(a [key] [i]);
				// Page and position are recorded so that a purchase result can find the same entry
				// again as shopList[page - 1][idInPage].
				item.page = int.Parse (key);
				item.idInPage = i;
				itemList.Add(item);
			}
			this.shopList.Add(itemList);
		}

		foreach(string key in timesToday.Keys) {
			this.refreshTimeToday.Add(int.Parse(key), int.Parse(timesToday[key].ToString()));
		}

		foreach(string key in fee.Keys) {
			this.refreshFee.Add(int.Parse(key), int.Parse(fee[key].ToString()));
		}
		
		return true;
	}

	public bool UpdateFromJson (int page, JsonData data) {
		JsonData shopitems = data ["shop_list"];
		JsonData fee = data ["refresh_fee"];

		int index = 0;
		// Overwrites the existing items of this page in place, position by position, so the reply
		// must not hold more items than the page already has.
		foreach (string key in shopitems.Keys) {
			shopList[page - 1][index].dungeonShopID	= int.Parse(shopitems[key]["dungeonshopid"].ToString());
			shopList[page - 1][index].name 			= shopitems [key] ["name"].ToString();
			shopList[page - 1][index].desc 			= shopitems [key] ["desc"].ToString();
			shopList[page - 1][index].type 			= (SItemType)(int.Parse (shopitems [key] ["type"].ToString()));
			shopList[page - 1][index].typeID 		= int.Parse (shopitems [key] ["typeid"].ToString());
			shopList[page - 1][index].num 			= int.Parse (shopitems [key] ["num"].ToString());
			shopList[page - 1][index].price 		= int.Parse (shopitems [key] ["price"].ToString());
			shopList[page - 1][index].status 		= int.Parse (shopitems [key] ["status"].ToString());
			index++;
		}	

		// The fee is looked up by the page number as text and replaces only that page's entry.
		this.refreshFee [page] = int.Parse (fee [page.ToString ()].ToString ());
		return true;
	}
}

public class SDungeonShopItem : VOData {
	public int dungeonShopID;
	public string name;
	public string desc;
	public SItemType type;
	public int page;
	public int idInPage;

	public int typeID;
	public int num;
	public int price;
	public int status;
    
	public SDungeonShopItem () {
	}
	
	public override bool InitFromJson (JsonData data) {
		this.dungeonShopID = int.Parse (data ["dungeonshopid"].ToString ());
		this.name =	data ["name"].ToString();
		this.desc = data ["desc"].ToString();
		this.type = (SItemType)(int.Parse (data ["type"].ToString()));
		this.typeID = int.Parse (data ["typeid"].ToString());
		this.num = int.Parse (data ["num"].ToString());
		this.price = int.Parse (data ["price"].ToString());
		this.status = int.Parse (data ["status"].ToString());

		return true;
	}
}
