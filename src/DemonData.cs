/*
 * Value objects that parse a demon list entry, a demon fight record and the players under either
 * from LitJson data. Each numeric field is turned into an int with int.Parse, so a value whose
 * text is not an integer throws FormatException. DemonData and DemonRecordData each build a fresh
 * DemonPlayerData list from the "demonplayers" array on every parse. DemonData also keeps a
 * countdown: lefttime is endTime minus the last time given to SetLeftTime, while remainTime is
 * written from outside as the live value shown on screen.
 */
using System.Collections.Generic;
using LitJson;

public class DemonData : VOData
{
	public int userdemonid;
	public int npcid;
	public string demonname;
	public int hp;
	public int maxhp;
	public int lefttime;
    public string finder;
	public int status;
	public int isRewarded;
	public List<DemonPlayerData> demonPlayers;
	/// <summary>
	/// Server end time, kept so SetLeftTime can recompute lefttime later.
	/// </summary>
	private int endTime;
	/// <summary>
	/// Zero until SetLeftTime is called, so a parse before that sets lefttime to the raw end time.
	/// </summary>
	private int updateTime;
	/// <summary>
	/// Not set in this class; the page view's timer writes the clamped countdown into it and the
	/// detail window reads it.
	/// </summary>
	public int remainTime;

	public DemonData()
	{
	}

	public override bool InitFromJson(JsonData data)
	{
		userdemonid = int.Parse(data["autodemonid"].ToString());
		npcid = int.Parse(data["npcid"].ToString());
		demonname = data["demonname"].ToString();
		hp = int.Parse(data["hp"].ToString());
		maxhp = int.Parse(data["maxhp"].ToString());
		endTime = int.Parse(data["endtime"].ToString());
		// Uses the time stored by an earlier SetLeftTime call, if there was one.
		lefttime = endTime - updateTime;
		finder = data["demonfinder"].ToString();
		status = int.Parse(data["demonstatus"].ToString());
		isRewarded = int.Parse(data["is_reward"].ToString());
		// A new list on each parse, so parsing again replaces the players rather than appending to
		// them.
		demonPlayers = new List<DemonPlayerData>();
		var players = data["demonplayers"];
		int playerCount = players.Count;
		for (int i = 0; i < playerCount; i++)
		{
			DemonPlayerData player = new DemonPlayerData();
			player.InitFromJson(players[i]);
			demonPlayers.Add(player);
		}
		
		return true;
	}

	public void SetLeftTime(int currentTime)
	{
        updateTime = currentTime;
		// Example: endTime 5000 and currentTime 4400 give lefttime 600. A time past endTime gives
		// a negative value, which the page view clamps to zero when it displays it.
		lefttime = endTime - updateTime;
	}
}

public class DemonRecordData : VOData
{
    public int demonID;
    public int userDemonID;
    public string demonName;
    public int hp;
    public int maxhp;
    public int level;
    public List<DemonPlayerData> players;

    public DemonRecordData()
    { 
    }

    public override bool InitFromJson(JsonData data)
    {
        userDemonID = int.Parse(data["ademonid"].ToString());
        demonName = data["demonname"].ToString();
        hp = int.Parse(data["hp"].ToString());
        maxhp = int.Parse(data["maxhp"].ToString());
        players = new List<DemonPlayerData>();
        var playersJson = data["demonplayers"];
        int playerCount = playersJson.Count;
        for (int i = 0; i < playerCount; i++)
        {
            DemonPlayerData player = new DemonPlayerData();
            player.InitFromJson(playersJson[i]);
            players.Add(player);
        }
        return true;
    }
}

public class DemonPlayerData : VOData
{
    public int userID;
    public string userName;
    public int userLevel;
    public string userIcon;
    public int damage;
    public int fightTimes;
    public bool isFriend;
    public int allFightTimes;
    public int allKillTimes;
    public List<int> friendList;

    public DemonPlayerData()
    { 
    }

    public override bool InitFromJson(JsonData data)
    {
        userID = int.Parse(data["userid"].ToString());
        userName = data["username"].ToString();
        userLevel = int.Parse(data["level"].ToString());
        userIcon = data["avatar"].ToString();
        damage = int.Parse(data["damage"].ToString());
        fightTimes = int.Parse(data["fighttimes"].ToString());
        // Only a parsed value of exactly 1 counts as a friend; 0, 2 or any other integer give
        // false.
        isFriend = (int.Parse(data["isfriend"].ToString()) == 1);
        return  true;
    }
}
