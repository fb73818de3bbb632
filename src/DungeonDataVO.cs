/*
 * Parses dungeon responses into value objects: achievement tasks with their refresh cost and
 * timing, one floor's card packs, item bag and clear rewards, the player and card lists nested
 * under a floor, and the static config of dungeon items. Each parser that holds lists builds new
 * ones on every call, so parsing again replaces the earlier contents instead of appending to them.
 */
using System.Collections.Generic;
using LitJson;


public class SDungeonAchievementDataVO : VOData
{
        public class TaskData
        {
            public string desc;
            public int dungeonTargetId;
            public int curr_progress;
            public int full_progress;
            //0进行中。1完成
            public int state
            {
                get
                {
                    // A task counts as done only on exact equality: 5 of 5 gives 1, while 4 of 5
                    // or 6 of 5 gives 0.
                    if (curr_progress == full_progress)
                    {
                        return 1;
                    }
                    return 0;
                }
            }
        }

    
        public int rewardID;
        public int rewardNum;
        public int resetTime;
        public string title;
        public int refreshFee;
        public uint refreshTime;
        public List<TaskData> tasks = new List<TaskData>();
        public override bool InitFromJson(JsonData data)
        {
            // rewardid is optional; without it rewardID keeps whatever value it held, which is 0
            // on a new object.
            if (data.Keys.Contains("rewardid"))
            {
                rewardID = int.Parse(data["rewardid"].ToString());
            }
            refreshFee = int.Parse(data["refresh_fee"].ToString());
            // resetTime is read from refresh_count, not from refresh_time.
            resetTime = int.Parse(data["refresh_count"].ToString());
            // uint.Parse rejects a negative value with an OverflowException.
            refreshTime = uint.Parse(data["refresh_time"].ToString());
            JsonData taskList = data["list"];
            tasks = new List<TaskData>();
            // list is a JSON object; its keys are dropped and each value becomes one TaskData.
            foreach (string key in taskList.Keys)
            {
                JsonData taskData = taskList[key];

                TaskData sdata = new TaskData();
                sdata.desc = taskData["desc"].ToString();
                sdata.dungeonTargetId = int.Parse(taskData["dungeontargetid"].ToString());
                sdata.curr_progress = int.Parse(taskData["curr_progress"].ToString());
                sdata.full_progress = int.Parse(taskData["full_progress"].ToString());
                tasks.Add(sdata);

            }
            return true;
        }

}




//副本道具数据
public class SDungeonItemVO : VOData
{
    public int itemId;
    public int itemNum;
}


/// <summary>
/// 副本某一层详细数据,也包括了牌库
/// </summary>
public class SDungeonOneFloorDetailVO : VOData
{
    public int FloorId;
    public int dungeonId;
    public List<int> myPackList;              //牌库
    public int currentPackId;        //当前牌库数据,看成牌库数据
    public List<SDungeonItemVO> items;               //背包元素!!
    public int energy;
    public List<SRewardData> reward;      //通关后的奖励数据

    public override bool InitFromJson(JsonData data)
    {
        // dungeonId comes from areaid and FloorId comes from dungeonid; keep this mapping when
        // adding fields.
        dungeonId = int.Parse(data["areaid"].ToString());
        FloorId = data["dungeonid"].GetType<int>();
        // The ypc_cardpack object must exist and hold both dungeon_pack_id and pack_list, or the
        // indexers throw.
        currentPackId = int.Parse(data["ypc_cardpack"]["dungeon_pack_id"].ToString());
        myPackList = new List<int>();
        for (int i = 0; i < data["ypc_cardpack"]["pack_list"].Count; i++)
        {
            myPackList.Add(data["ypc_cardpack"]["pack_list"][i].GetType<int>());
        }

        items = new List<SDungeonItemVO>();
        JsonData itemPack = data["ypc_itempack"];
        // The bag is read only when it is an object that maps item id text to a count, e.g.
        // {"3":2} gives item 3 with count 2; any other shape leaves items empty.
        if (itemPack.IsObject)
        {
            foreach (string key in itemPack.Keys)
            {
                SDungeonItemVO item = new SDungeonItemVO();
                item.itemId = int.Parse(key);
                item.itemNum = itemPack[key].GetType<int>();
                items.Add(item);
            }
        }

        energy = data["energy"].GetType<int>();
        reward = new List<SRewardData>();
        // reward is a JSON array here and is read by index, unlike the keyed object used for
        // achievement tasks.
        for (int i = 0; i < data["reward"].Count; i++)
        {
            SRewardData vData = new SRewardData();
            vData.InitFromJson(data["reward"][i]);
            reward.Add(vData);
        }
        return true;
    }

    public class PlayerCardPack : VOData {
        public int userID;
        public string name;
        public int avatar;
        public int hp;
        public int level;
        public List<PlayerCardData> cardList;             
        public override bool InitFromJson(JsonData data)
        {
            // Only uid, nickname and avatar come from playerinfo; cards is a separate array at the
            // top level.
            JsonData jsonPlayerInfo = data["playerinfo"];
            this.userID = int.Parse(jsonPlayerInfo["uid"].ToString());
            this.name = jsonPlayerInfo["nickname"].ToString();
            this.avatar = int.Parse(jsonPlayerInfo["avatar"].ToString());
            cardList = new List<PlayerCardData>();
            JsonData cards = data["cards"];
            int len = cards.Count;
            for (int i = 0; i < len; i++)
            {
                PlayerCardData vData = new PlayerCardData();
                vData.InitFromJson(cards[i]);
                cardList.Add(vData);
            }
            return true;
        }
    }

    public class PlayerCardData : VOData {
        public int monsterID;
        public string monsterName;
        public int atk;
        public int hp;
        public int cardID;
        public int position;
        public int target;
        public int wait;
        public string desc;
        public int race;
        public List<int> skillList;

        public int userCardID;
        public int level;		

        public override bool InitFromJson(JsonData data)
        {
            // monsterid takes priority over usercardid for monsterID, and monstername over
            // cardname for monsterName; with neither key, the field keeps its prior value.
            if(data.Keys.Contains("monsterid")){
                this.monsterID = int.Parse(data["monsterid"].ToString());
            }else if(data.Keys.Contains("usercardid")){
                this.monsterID = int.Parse(data["usercardid"].ToString());
            }
            if(data.Keys.Contains("monstername")){
			    this.monsterName =data["monstername"].ToString();
            }else if(data.Keys.Contains("cardname")){
                this.monsterName = data["cardname"].ToString();
            }
			this.atk = int.Parse(data["atk"].ToString());
			this.hp = int.Parse(data["hp"].ToString());
			this.cardID =int.Parse(data["cardid"].ToString());
			this.position = int.Parse(data["position"].ToString());
			this.target = int.Parse(data["target"].ToString());
			this.wait = int.Parse(data["wait"].ToString());
            if (data.Keys.Contains("desc"))
            {
                this.desc = data["desc"].ToString();
            }
			this.race = int.Parse(data["race"].ToString());
			this.skillList=new List<int>();
			JsonData skills=data["skill"];
			int len=skills.Count;
			for(int i=0;i<len;i++){
				// Skill ids go through ToString and int.Parse, so both numeric elements and
				// numeric-string elements are accepted.
				skillList.Add(int.Parse(skills[i].ToString()));
			}
            // usercardid is required here even when monsterid was present, so every card entry
            // needs it.
            this.userCardID = int.Parse(data["usercardid"].ToString());
            this.level = int.Parse(data["level"].ToString());
            return true;
        }
    }
}



/// <summary>
/// 副本道具数据
/// </summary>
public class SDungeonItemDefaultData : VOData
{    
    //道具ID
    public int itemId;
    //道具类型
    public int itemType;
    //道具名
    public string itemName;
    //道具说明
    public string itemDesc;
    //道具效果数值
    public int buffValue;

    public override bool InitFromJson(JsonData data)
    {
        // Unlike the other parsers here, values are read with GetType<T>() rather than parsed from
        // their text.
        itemId = data["itemid"].GetType<int>();
        itemType = data["itemtype"].GetType<int>();
        itemName = data["itemname"].GetType<string>();
        itemDesc = data["itemdesc"].GetType<string>();
        buffValue = data["buffvalue"].GetType<int>();
        return true;
    }
}
