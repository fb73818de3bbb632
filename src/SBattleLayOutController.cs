/*
 * Holds plain battle data classes (buffs, actions, rounds, order groups) and a MonoBehaviour that
 * maps a two-sided battle field onto grid cells. The controller loads cell polygons and stand
 * points from a JSON text resource. Left cells get keys 0, 1, 2… and right cells 100, 101, 102….
 * It places actor objects at those points and converts the points to world positions. It also
 * tracks an occupancy state for each cell on each side: cards take one cell, and summons take two
 * and block the empty cells beneath them. InitLayOut must run before any lookup because it builds
 * the dictionaries the other methods read, and die balls are collected per side and flown to that
 * side's player by ClearDieBall.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class SBattleBuff
{
    public int index;
    public int buffType;
    public int buffValue;
    public SBattleActor bufferSender;
    public List<SBattleActor> buffTargetlist;
    
    public SBattleBuff()
    {
        
    }

    /// <summary>
    /// Returns false when the target list is null or empty, true otherwise.
    /// </summary>
    public bool CheckTargetValid()
    {
        if(buffTargetlist == null || buffTargetlist.Count <= 0)
        {
            return false;
        }
        return true;
    }
}

public class SBattleAction
{
    public int index;
    public int actionType;
    public int actionValue;
    public SBattleActor actionSender;
    public List<SBattleActor> actionTargetList;

    public SBattleAction()
    {
        
    }

    /// <summary>
    /// Same rule as SBattleBuff.CheckTargetValid, applied to actionTargetList.
    /// </summary>
    public bool CheckTargetValid()
    {
        if(actionTargetList == null || actionTargetList.Count <= 0)
        {
            return false;
        }
        return true;
    }
}

public class SBattleRound
{
    public int roundIndex;
    public List<SBattleRoleOrderGroup> ordergroupList;
    
    /// <summary>
    /// Starts with an empty group list so callers can add groups without a null check.
    /// </summary>
    public SBattleRound()
    {
        this.ordergroupList = new List<SBattleRoleOrderGroup>();
    }
}


public class SBattleRoleOrderGroup
{
    public string sender;
    public int orderCode;
    public List<SBattleOrderData> orderdatalist;
    
    public SBattleRoleOrderGroup()
    {
        this.orderdatalist = new List<SBattleOrderData>();
    }
}

public class SBattleLayOutController : MonoBehaviour
{
	Transform roleParent;
	UITexture bgTex;
	
    #region GridInfo
    /// <summary>
    /// Cell polygons keyed by cell id: left cells use their position in LeftGrids (0, 1, …), right
    /// cells add 100, so right cell 2 is key 102.
    /// </summary>
    Dictionary<int, Vector2[]> layoutVectorDic;

	/// <summary>
	/// Stand point of each cell, keyed the same way as layoutVectorDic.
	/// </summary>
	Dictionary<int, Vector2> layoutPointDic;
	
	/// <summary>
	/// Index 0 is the left player's stand point, index 1 the right player's.
	/// </summary>
	Vector2[] playerStandVec;
	
	/// <summary>
	/// Summon appearance points: index 0 for the left side, 1 for the right.
	/// </summary>
	Vector2[] summonOutVec;

	/// <summary>
	/// Occupancy state per cell index, without the +100 offset. Entries are also added lazily by
	/// GetGridStateByIndex and UpdateGridStateByIndex, so Count can exceed the eight cells
	/// registered in InitLayOut.
	/// </summary>
	Dictionary<int, enumBGridState> leftgridstateDic = new Dictionary<int, enumBGridState>();
    Dictionary<int, enumBGridState> rightgridstateDic = new Dictionary<int, enumBGridState>();
	
	/// <summary>
	/// Die balls waiting to be collected, keyed by actor string; GetSideByString picks the
	/// dictionary.
	/// </summary>
	Dictionary<string, GameObject> leftDieBallDic = new Dictionary<string, GameObject>();
    Dictionary<string, GameObject> rightDieBallDic = new Dictionary<string, GameObject>();
	#endregion
	
	Color32[] GridColor = new Color32[]{new Color32(29,82,37,255), new Color32(128, 115, 87, 255)};
	
	/// <summary>
	/// Highlight sprites found as LSprite0..LSprite7, keyed by that number.
	/// </summary>
	Dictionary<int, UISprite> gridSpriteDic = new Dictionary<int, UISprite>();

	/// <summary>
	/// Turns a JSON array of point objects into polygon vertices through GetPoint; a non-array
	/// yields null, which GetGridDicFromJson stores as it is.
	/// </summary>
	Vector2[] GetGridVector(JsonData data)
	{
		if(data == null || data.IsArray == false)
		{
			Debug.LogError("GetGridVector wrong!~!");
			return null;
		}
		Vector2[] arr = new Vector2[data.Count];
		for(int i = 0; i < data.Count; ++i)
		{
			arr[i] = GetPoint(data[i]);
		}
		return arr;
	}
	
	Vector2 GetPoint(JsonData data)
	{
		if(data == null || data.Contains("x") == false || data.Contains("y") == false)
		{
			Debug.LogError("Point Json Data is Wrong!!!");
			return Vector2.zero;
		}
		// A value that does not parse as an int, such as a decimal, leaves 0 for that coordinate.
		int xval;
		int.TryParse(data["x"].ToString(),out xval);
		int yval;
		int.TryParse(data["y"].ToString(),out yval);
		// Flips the vertical axis about 568: a JSON point (100, 200) becomes (100, 368).
		return new Vector2(xval, -yval + 568f);
	}
	
	/// <summary>
	/// The resource path is fixed, so every map name yields the same data; a missing asset logs and
	/// returns null.
	/// </summary>
	JsonData GetMapJsonData(string mapName)
	{
		string jsonpath = "Txt/mapPoint0";
		TextAsset binObj = Resources.Load(jsonpath) as TextAsset;
		if(binObj == null)
		{
			Debug.LogError("can not find map point info by:" + jsonpath);
			return null;
		}
		JsonData data = UTTools.JsonCovert(binObj.text);
		return data;
	}
	
	/// <summary>
	/// Requires both LeftGrids and RightGrids, otherwise logs and returns null. Left polygons get
	/// keys 0..n-1 and right ones 100+i, so a left array of 100 or more entries would collide with
	/// right keys and Dictionary.Add would throw.
	/// </summary>
	Dictionary<int, Vector2[]> GetGridDicFromJson(JsonData data)
	{
		if(data == null || data.Contains("LeftGrids") == false || data.Contains("RightGrids") == false)
		{
			Debug.LogError("gridDic Wrong!!!!");
			return null;
		}
		Dictionary<int, Vector2[]> tgrids = new Dictionary<int, Vector2[]>();
		JsonData leftdata = data["LeftGrids"];
		if( leftdata != null && leftdata.IsArray)
		{
			for(int i = 0; i < leftdata.Count; ++i)
			{
				Vector2[] arr = GetGridVector(leftdata[i]);
				tgrids.Add(i, arr);
			}
		}
		JsonData rightdata = data["RightGrids"];
		if( rightdata != null && rightdata.IsArray)
		{
			for(int i = 0; i < rightdata.Count; ++i)
			{
				Vector2[] arr = GetGridVector(rightdata[i]);
				tgrids.Add(i + 100, arr);
			}
		}
		return tgrids;
	}
	
	/// <summary>
	/// Returns null when PlayerStands is missing or not an array; GetPlayerLocalPosBySide needs at
	/// least two entries here.
	/// </summary>
	Vector2[] GetPlayerStandPointFromJson(JsonData data)
	{
		if(data == null || data.Contains("PlayerStands") == false)
		{
			return null;
		}
		JsonData leftdata = data["PlayerStands"];
		if( leftdata != null && leftdata.IsArray)
		{
			Vector2[] tgrids = new Vector2[leftdata.Count];
			for(int i = 0; i < leftdata.Count; ++i)
			{
				tgrids[i] = GetPoint(leftdata[i]);
			}
			return tgrids;
		}
		return null;
	}
	
	/// <summary>
	/// Same shape as GetPlayerStandPointFromJson, reading SummonStands.
	/// </summary>
	Vector2[] GetSummonPointFromJson(JsonData data)
	{
		if(data == null || data.Contains("SummonStands") == false)
		{
			return null;
		}
		JsonData leftdata = data["SummonStands"];
		if( leftdata != null && leftdata.IsArray)
		{
			Vector2[] tgrids = new Vector2[leftdata.Count];
			for(int i = 0; i < leftdata.Count; ++i)
			{
				tgrids[i] = GetPoint(leftdata[i]);
			}
			return tgrids;
		}
		return null;
	}
	
	/// <summary>
	/// Stand points keyed like the grid polygons: left i, right 100+i; returns null unless both
	/// LeftStands and RightStands exist.
	/// </summary>
	Dictionary<int, Vector2> GetStandPointDicFromJson(JsonData data)
	{
		if(data == null || data.Contains("LeftStands") == false || data.Contains("RightStands") == false)
		{
			return null;
		}
		Dictionary<int, Vector2> tgrids = new Dictionary<int, Vector2>();
		JsonData leftdata = data["LeftStands"];
		if( leftdata != null && leftdata.IsArray)
		{
			for(int i = 0; i < leftdata.Count; ++i)
			{
				Vector2 arr = GetPoint(leftdata[i]);
				tgrids.Add(i, arr);
			}
		}
		JsonData rightdata = data["RightStands"];
		if( rightdata != null && rightdata.IsArray)
		{
			for(int i = 0; i < rightdata.Count; ++i)
			{
				Vector2 arr = GetPoint(rightdata[i]);
				tgrids.Add(i + 100, arr);
			}
		}
		return tgrids;
	}
    /// <summary>
    /// All four tables come from the same parsed document; each is null when its keys are missing.
    /// </summary>
    void InitGrid()
    {
        JsonData data = GetMapJsonData(string.Empty);
        layoutPointDic = GetStandPointDicFromJson(data);
        layoutVectorDic = GetGridDicFromJson(data);
		playerStandVec = GetPlayerStandPointFromJson(data);
		summonOutVec = GetSummonPointFromJson(data);
    }

    /// <summary>
    /// Registers cells 0–7 on both sides as Empty, caches the role parent, and hides and records
    /// the highlight sprites. Only after that does it load the layout data. A second call logs
    /// duplicate-grid warnings, and gridSpriteDic.Add throws on the repeated keys if the sprites
    /// exist.
    /// </summary>
    public void InitLayOut()
    {
        bgTex = UTTools.DeepChildSearch(transform, "BGTexture").GetComponent<UITexture>();

        for(int i = 0; i < 8; ++i)
        {
            AddNewGrid(enumBSide.B_Left, i, enumBGridState.BGS_Empty);
            AddNewGrid(enumBSide.B_Right, i, enumBGridState.BGS_Empty);
        }

        // Keeps an already assigned role parent; searches only when unset.
        if (roleParent == null)
        {
            roleParent = UTTools.DeepChildSearch(transform,"RoleLayOut");
        }
        Transform obj = UTTools.DeepChildSearch(transform, "GridLayOut");
        if (obj != null)
        {
            for(int i = 0; i < 8; ++i)
            {
                Transform spriteTrans = obj.FindChild("LSprite"+ i);
                if(spriteTrans != null)
                {
                    UISprite sp = spriteTrans.GetComponent<UISprite>();
                    sp.gameObject.SetActive(false);
                    gridSpriteDic.Add(i, sp);
                }
            }
        }
        InitGrid();
    }
    /// <summary>
    /// Needs bgTex from InitLayOut; before that the texture is loaded but not applied.
    /// MakePixelPerfect sizes the widget to the texture.
    /// </summary>
    public void UpdateBGTexutre(string mapstr)
    {
        Texture tex = Resources.Load("BackGround/" + mapstr) as Texture;
        if (tex == null)
        {
            Debug.LogError("can not find battleBGTexture:" + mapstr);
            return;
        }
        if (bgTex != null)
        {
            bgTex.mainTexture = tex;
            bgTex.MakePixelPerfect();
        }
    }
    /// <summary>
    /// Returns the key (left 0.., right 100..) of the first polygon containing the point, in
    /// dictionary enumeration order, or -1 when none does.
    /// </summary>
    public int GetIndexByPoint(Vector3 point)
    {
        int index = -1;
        foreach (KeyValuePair<int, Vector2[]> tGrids in layoutVectorDic)
		{
			if(UTTools.PointInPolygon(point, tGrids.Value))
			{
				index = tGrids.Key;
				break;
			}
		}
        return index;
    }
    /// <summary>
    /// Uses the same +100 key scheme; an unknown index returns null.
    /// </summary>
    public Vector2[] GetIndexPolygon(int index)
    {
        if (layoutVectorDic.ContainsKey(index))
        {
            return layoutVectorDic[index];
        }
        return null;
    }
    /// <summary>
    /// Counts tracked states, including cells added lazily.
    /// </summary>
    int GetGridCount(enumBSide side)
    {
        Dictionary<int, enumBGridState> dic = GetSideGridDic(side);
        return dic.Count;
    }
    Dictionary<int, enumBGridState> GetSideGridDic(enumBSide side)
    {
        return (side == enumBSide.B_Left) ? leftgridstateDic : rightgridstateDic;
    }
    /// <summary>
    /// An existing index keeps its state; only a warning is logged.
    /// </summary>
    void AddNewGrid(enumBSide side, int index, enumBGridState state)
    {
        Dictionary<int, enumBGridState> dic = GetSideGridDic(side);
        if (!dic.ContainsKey(index))
        {
            dic.Add(index, state);
        }
        else
        {
            Debug.LogWarning("duplicate Add New Grid:" + index);
        }
    }
    
	/// <summary>
	/// Card actors stand on the cell point for index with a per-index scale. Player actors use the
	/// side's player stand with GetScale(0). Any other type stays at the origin with scale 1; types
	/// are compared exactly, so subclasses count as other types.
	/// </summary>
	public void AddRole(SBattleActor actor, enumBSide side, int index)
	{
		GameObject actorGo = actor.GetSpineRole().gameObject;
		if(actorGo == null)
		{
			Debug.LogWarning("can not add Empty!!!");
			return;
		}
        Vector3 pos = Vector3.zero;
		System.Type typevalue = actor.GetType();
		float scalevalue = 1;
		if (typevalue == typeof(SCardActor))
		{
		    pos = GetLocalPosByIndex(side, index);
			scalevalue = actor.GetScale(index);
		}
		else if(typevalue == typeof(SPlayerActor))
		{
			pos = GetPlayerLocalPosBySide(side);
			scalevalue = actor.GetScale(0);
		}
		
		// Parenting under roleParent makes localPosition use the layout coordinates.
		actorGo.transform.parent = roleParent.transform;
		actorGo.transform.localPosition = pos;
		actorGo.transform.localScale = Vector3.one * scalevalue;
		// Left-side actors are turned 180 degrees about Y, which mirrors them horizontally.
		if (side == enumBSide.B_Left)
		{
			actorGo.transform.localEulerAngles = new Vector3(0, 180, 0);
		}
		else
		{
			actorGo.transform.localEulerAngles = new Vector3(0, 0, 0);
		}
		// Sets layer 10 on this controller's object; NGUITools.SetLayer also applies it to
		// children, including the actor just parented below it.
		NGUITools.SetLayer(transform.gameObject, 10);
	}
	
	/// <summary>
	/// Summons appear at the side's summon point rather than at a cell; placement otherwise matches
	/// AddRole.
	/// </summary>
	public void AddSkillSummon(SSummonActor actor, enumBSide side)
	{
		GameObject actorGo = actor.GetSpineRole().gameObject;
		if(actorGo == null)
		{
			Debug.LogWarning("can not add Empty!!!");
			return;
		}
		actorGo.transform.parent = roleParent.transform;
		actorGo.transform.localPosition = GetSummonOutLocalPosBySide(side);
		actorGo.transform.localScale = Vector3.one * actor.GetScale(0);
		if (side == enumBSide.B_Left)
		{
			actorGo.transform.localEulerAngles = new Vector3(0, 180, 0);
		}
		else
		{
			actorGo.transform.localEulerAngles = new Vector3(0, 0, 0);
		}
		NGUITools.SetLayer(transform.gameObject, 10);
	}

    /// <summary>
    /// Left index 3 maps to key 3, right index 3 to key 103; the Vector2 becomes a Vector3 with z =
    /// 0. A missing key logs and returns the origin.
    /// </summary>
    public Vector3 GetLocalPosByIndex(enumBSide side, int index)
    {
		int correctIndex = (side == enumBSide.B_Left) ? index : index + 100;
		if(layoutPointDic.ContainsKey(correctIndex))
		{
			return layoutPointDic[correctIndex];
		}
		Debug.LogError("can not find :" + index + "Localposition!!!");
		return Vector3.zero;
    }
    
	/// <summary>
	/// Converts the cell's local stand point to world space: a temporary child of this transform is
	/// placed at it and its position read, then destroyed (Unity defers Destroy to the end of the
	/// frame).
	/// </summary>
	public Vector3 GetWorldPosByIndex(enumBSide side, int index)
    {
		int correctIndex = (side == enumBSide.B_Left) ? index : index + 100;
		if(layoutPointDic.ContainsKey(correctIndex))
		{
			GameObject temp = new GameObject("temp");
			temp.transform.parent = transform;
			temp.transform.localPosition = layoutPointDic[correctIndex];
			temp.transform.localScale = Vector3.one;
			Vector3 ret = temp.transform.position;
			UnityEngine.Object.Destroy(temp);
			return ret;
		}
		Debug.LogError("can not find :" + correctIndex + "worldPos!!!");
		return Vector3.zero;
    }
	
	/// <summary>
	/// Gives the same result as GetWorldPosByIndex for the same arguments.
	/// </summary>
	public Vector3 GetWorldPosCenterByIndex(enumBSide side, int index)
    {
		int correctIndex = (side == enumBSide.B_Left) ? index : index + 100;
		if(layoutPointDic.ContainsKey(correctIndex))
		{
			GameObject temp = new GameObject("temp");
			temp.transform.parent = transform;
			temp.transform.localPosition = layoutPointDic[correctIndex];
			temp.transform.localScale = Vector3.one;
			Vector3 ret = temp.transform.position;
			UnityEngine.Object.Destroy(temp);
			return ret;
		}
		Debug.LogError("can not find :" + correctIndex + "worldPos!!!");
		return Vector3.zero;
    }
	
	/// <summary>
	/// Local midpoint of cells index and index+1; points (0,0) and (100,40) give (50,20).
	/// </summary>
	public Vector3 GetTwoGridCenterByIndex(enumBSide side, int index)
	{
		Vector3 leftPos = GetLocalPosByIndex(side,index);
		Vector3 rightPos =GetLocalPosByIndex(side,index + 1);
		return 0.5f * (leftPos + rightPos);
	}
	
	/// <summary>
	/// World midpoint of cells index and index+3, the first and last of a four-cell run starting at
	/// index.
	/// </summary>
	public Vector3 GetFourGridWorldCenterByIndex(enumBSide side, int index)
	{
		Vector3 leftPos = GetWorldPosByIndex(side,index);
		Vector3 rightPos =GetWorldPosByIndex(side,index + 3);
		return 0.5f * (leftPos + rightPos);
	}
	
	/// <summary>
	/// Requires playerStandVec to hold at least two points.
	/// </summary>
	public Vector3 GetPlayerLocalPosBySide(enumBSide side)
	{
		return (side == enumBSide.B_Left) ? playerStandVec[0] : playerStandVec[1];
	}
	
	public Vector3 GetSummonOutLocalPosBySide(enumBSide side)
	{
		return (side == enumBSide.B_Left) ? summonOutVec[0] : summonOutVec[1];
	}
	
	/// <summary>
	/// The side comes from the actor string; a repeated actor string keeps the first ball and logs
	/// a warning.
	/// </summary>
	public void AddDieBall(string actorStr ,GameObject ball)
    {
		enumBSide side = GetSideByString(actorStr);
		Dictionary<string, GameObject> ballDic = (side == enumBSide.B_Left) ? leftDieBallDic : rightDieBallDic;
        if (!ballDic.ContainsKey(actorStr))
        {
            ballDic.Add(actorStr, ball);
        }
        else
        {
			Debug.LogWarning("duplicate Add DieBall:" + actorStr);
        }
    }
	
	/// <summary>
	/// Returns 0 with no animation when the side has no balls. Otherwise the side's player plays
	/// its collect action, the balls fly to the player's world position, and the returned duration
	/// lets the caller wait for them. Balls are not destroyed here.
	/// </summary>
	public float ClearDieBall(enumBSide side)
	{
		float flytime = 0;
		Dictionary<string, GameObject> ballDic = (side == enumBSide.B_Left) ? leftDieBallDic : rightDieBallDic;
		if(ballDic.Count == 0)
        {
			return flytime;
        }
		SBattleController battlecontroller = Singleton<SNormalBattleController>.GetInstance().GetBattleController();
        SPlayerActor player = battlecontroller.GetCurrentActorManager().GetPlayerActor(side);
		player.GetSpineRole().DoCollectAction();
        flytime = On_FlyDieBall(ballDic, player.GetSpineRole().GetRoleWorldPos());
		
		return flytime;
	}
	
	/// <summary>
	/// The action queued with delay 0.2 moves every ball to the EffectFront layer. It then flies
	/// each ball in a straight line to target over flytime - 0.2 = 0.8 seconds, so the sequence
	/// spans 1 second in total. The dictionary is emptied only inside that action.
	/// </summary>
	float On_FlyDieBall(Dictionary<string, GameObject> balldic, Vector3 target)
    {
		float flytime = 0;
        if (balldic != null && balldic.Count > 0)
        {
			flytime = 1;
            SDelayList delaylist = new GameObject("delay").AddComponent<SDelayList>();
            delaylist.AddDelayAction(0.2f, delegate {
                foreach (GameObject ballItem in balldic.Values)
                {
                    NGUITools.SetLayer(ballItem, LayerMask.NameToLayer("EffectFront"));

                    List<Vector3> lstPathPoint = UTTools.GetPath_DirectLine(ballItem.transform.position,target);
                    UTTools.On_Fly(ballItem, lstPathPoint, flytime - 0.2f, iTween.EaseType.easeOutQuint);

                }

                balldic.Clear();
            });
            delaylist.DoAll();
		}
		return flytime;
    }

    /// <summary>
    /// Reading an unknown index registers it as Empty, which grows the side's dictionary and the
    /// gridDic.Count bounds used by the reset methods.
    /// </summary>
    public enumBGridState GetGridStateByIndex(enumBSide side,int index)
    {
        Dictionary<int, enumBGridState> dic = GetSideGridDic(side);
        if (dic.ContainsKey(index))
        {
            return dic[index];
        }
        AddNewGrid(side, index, enumBGridState.BGS_Empty);
        return enumBGridState.BGS_Empty;
    }
    /// <summary>
    /// Negative indices are ignored; unknown non-negative indices are added with the given state.
    /// </summary>
    public void UpdateGridStateByIndex(enumBSide side, int index, enumBGridState state)
    {
        if (index < 0)
        {
            return;
        }
        Dictionary<int, enumBGridState> dic = GetSideGridDic(side);
        if (dic.ContainsKey(index))
        {
            dic[index] = state;
        }
        else
        {
            dic.Add(index, state);
        }
    }

    /// <summary>
    /// Any actor string containing "atk" (case-sensitive) is on the left; every other string is on
    /// the right.
    /// </summary>
    enumBSide GetSideByString(string actorstr)
    {
        return (actorstr.Contains("atk")) ? enumBSide.B_Left : enumBSide.B_Right;
    }
    /// <summary>
    /// A card fills one cell. A summon marks its index as main and index+1 as its second cell, then
    /// blocks every still-empty cell below index. A summon at 4 with cards at 0 and 2 leaves cells
    /// 1 and 3 blocked.
    /// </summary>
    public void FillGridByRole(SBattleActor role)
    {
        enumBSide side = GetSideByString(role.battleActorID);
        int index = role.GetIndexPos();
        if (role.GetType() == typeof(SCardActor))
        {
            UpdateGridStateByIndex(side, index, enumBGridState.BGS_FillOne);
        }
        else if (role.GetType() == typeof(SSummonActor))
        {
            UpdateGridStateByIndex(side, index, enumBGridState.BGS_FillTwoMain);
            // Runs once, for i = 1.
            for (int i = 1; i < 2; ++i)
            {
                UpdateGridStateByIndex(side, index + i, enumBGridState.BGS_FillTwoEmpty);
            }
            for (int j = 0; j < index; ++j)
            {
                if (GetGridStateByIndex(side, j) == enumBGridState.BGS_Empty)
                {
                    UpdateGridStateByIndex(side, j, enumBGridState.BGS_FillWithBlock);
                }
            }
        }
    }
    /// <summary>
    /// Undoes FillGridByRole at the role's current index. Blocked cells below a summon all go back
    /// to Empty, since nothing records which summon blocked them.
    /// </summary>
    public void EmptyGridByRole(SBattleActor role)
    {
        int index = role.GetIndexPos();
        enumBSide side = GetSideByString(role.battleActorID);
        if (role.GetType() == typeof(SCardActor))
        {
            UpdateGridStateByIndex(side, index, enumBGridState.BGS_Empty);
        }
        else if (role.GetType() == typeof(SSummonActor))
        {
            UpdateGridStateByIndex(side, index, enumBGridState.BGS_Empty);
            for (int i = 1; i < 2; ++i)
            {
                UpdateGridStateByIndex(side, index + i, enumBGridState.BGS_Empty);
            }
            for (int j = 0; j < index; ++j)
            {
                if (GetGridStateByIndex(side, j) == enumBGridState.BGS_FillWithBlock)
                {
                    UpdateGridStateByIndex(side, j, enumBGridState.BGS_Empty);
                }
            }
        }
    }
    /// <summary>
    /// Same marking as FillGridByRole, but at the role's prepare index.
    /// </summary>
    public void FillGridByLocalPrepare(SBattleActor role)
    {
        int index = role.GetPrepareIndex();
        enumBSide side = GetSideByString(role.battleActorID);
        if (typeof(SCardActor) == (role.GetType()))
        {
            UpdateGridStateByIndex(side, index, enumBGridState.BGS_FillOne);
        }
        else if (typeof(SSummonActor) == (role.GetType()))
        {
            UpdateGridStateByIndex(side, index, enumBGridState.BGS_FillTwoMain);
            for (int i = 1; i < 2; ++i)
            {
                UpdateGridStateByIndex(side, index + i, enumBGridState.BGS_FillTwoEmpty);
            }
            for (int j = 0; j < index; ++j)
            {
                if (GetGridStateByIndex(side, j) == enumBGridState.BGS_Empty)
                {
                    UpdateGridStateByIndex(side, j, enumBGridState.BGS_FillWithBlock);
                }
            }
        }
    }
    /// <summary>
    /// Reverses FillGridByLocalPrepare at the prepare index, clearing blocks below it the same way
    /// EmptyGridByRole does.
    /// </summary>
    public void EmptyGridByLocalPrepare(SBattleActor role)
    {
        int index = role.GetPrepareIndex();
        enumBSide side = GetSideByString(role.battleActorID);
        if (typeof(SCardActor) == (role.GetType()))
        {
            UpdateGridStateByIndex(side, index, enumBGridState.BGS_Empty);
        }
        else if (typeof(SSummonActor) == (role.GetType()))
        {
            UpdateGridStateByIndex(side, index, enumBGridState.BGS_Empty);
            for (int i = 1; i < 2; ++i)
            {
                UpdateGridStateByIndex(side, index + i, enumBGridState.BGS_Empty);
            }
            for (int j = 0; j < index; ++j)
            {
                if (GetGridStateByIndex(side, j) == enumBGridState.BGS_FillWithBlock)
                {
                    UpdateGridStateByIndex(side, j, enumBGridState.BGS_Empty);
                }
            }
        }
    }
    /// <summary>
    /// True only for an even index whose cells index..index+3 are all Empty; an odd index fails at
    /// once. Checking stops at the first non-empty cell, and each unknown cell checked is
    /// registered as Empty.
    /// </summary>
    bool CheckFourGridEmpty(enumBSide side, int index)
    {
        bool result = true;
        if (index % 2 != 0)
        {
            return false;
        }
        for (int i = index; i < index + 4; ++i)
        {
            result &= GetGridStateByIndex(side, i) == enumBGridState.BGS_Empty;
            if (!result)
            {
                break;
            }
        }
        return result;
    }
    /// <summary>
    /// Two-cell form: an even index whose cells index and index+1 are both Empty.
    /// </summary>
    bool CheckTwoGridEmpty(enumBSide side, int index)
    {
        bool result = true;
        if (index % 2 != 0)
        {
            return false;
        }
        for (int i = index; i < index + 2; ++i)
        {
            result &= GetGridStateByIndex(side, i) == enumBGridState.BGS_Empty;
            if (!result)
            {
                break;

            }
        }
        return result;
    }
    /// <summary>
    /// Checks the left side only; an unknown index counts as Empty and is registered.
    /// </summary>
    public bool CheckPrepareIndex(int index)
    {
        if (GetGridStateByIndex(enumBSide.B_Left, index) != enumBGridState.BGS_Empty)
        {
            return false;
        }
        return true;
    }
    public int GetPrepareIndex(SBattleActor role)
    {
        int index = -1;
        return index;
    }
    /// <summary>
    /// A null role resolves to -1 without being dereferenced.
    /// </summary>
    public int GetResetIndex(SBattleActor role)
    {
        return GetResetIndex(role, role == null ? -1 : role.GetIndexPos());
    }
    /// <summary>
    /// For a card, scans lower cells with the same parity as index and returns the first Empty one:
    /// index 5 checks 1 then 3, and index 0 or 1 never moves. For a summon, scans even cells below
    /// index for a pair i, i+1 whose states have underlying values 0 or 1. Returns -1 when nothing
    /// qualifies or the type is neither.
    /// </summary>
    int GetResetIndex(SBattleActor role, int index)
    {
        if (role == null)
        {
            return -1;
        }
        enumBSide side = GetSideByString(role.battleActorID);
        if (typeof(SCardActor) == (role.GetType()))
        {
            for (int i = index % 2; i < index; i += 2)
            {
                if (GetGridStateByIndex(side, i) == enumBGridState.BGS_Empty)
                {
                    return i;
                }
            }
        }
        else if (typeof(SSummonActor) == (role.GetType()))
        {
            for (int i = 0; i < index; i += 2)
            {
                if ((int)GetGridStateByIndex(side, i) <= 1 && (int)GetGridStateByIndex(side, i + 1) <= 1)
                {
                    return i;
                }
            }
        }
        return -1;
    }
    /// <summary>
    /// Returns the first key, in enumeration order, holding a summon's main cell, or int.MaxValue
    /// when there is none.
    /// </summary>
    public int GetSummonIndexInBattle(enumBSide side)
    {
        Dictionary<int, enumBGridState> dic = GetSideGridDic(side);
        foreach (int key in dic.Keys)
        {
            if (dic[key] == enumBGridState.BGS_FillTwoMain)
            {
                return key;
            }
        }
        return int.MaxValue;
    }
    /// <summary>
    /// Order matters: the old cells are emptied while the role still reports its old index. Then
    /// the index is updated and the new cells filled, and only then is the move started.
    /// </summary>
    void ResetRoleInBattle(SBattleActor role, int index)
    {
        EmptyGridByRole(role);
        role.UpdateIndexPos(index);
        FillGridByRole(role);
        Debug.LogWarning(role.battleActorID + "move to pos:" + index);
        role.MoveToPos(index);
    }
    /// <summary>
    /// Same sequence as ResetRoleInBattle, using the prepare index.
    /// </summary>
    void ResetRoleInPrepare(SBattleActor role, int index)
    {
        EmptyGridByLocalPrepare(role);
        role.UpdatePrepareIndex(index);
        FillGridByLocalPrepare(role);
        role.MoveToPos(index);
    }
    /// <summary>
    /// Walks cell indices upward and moves each actor to the lower slot GetResetIndex finds, so
    /// gaps near index 0 are filled first. The loop bound is re-read each pass, and
    /// GetGridStateByIndex may add cells while it runs.
    /// </summary>
    public void ResetRolePositionInBattle(SPlayerActor player)
    {
        Dictionary<int, SBattleActor> dic = player.GetActorsDicByIndexPos();
        enumBSide side = GetSideByString(player.battleActorID);
        Dictionary<int, enumBGridState> gridDic = GetSideGridDic(side);
        SBattleActor battleActor = null;
        for (int i = 0; i < gridDic.Count; ++i)
        {
            if (dic.ContainsKey(i))
            {
                battleActor = dic[i];
                int index = GetResetIndex(battleActor);
                if (index > -1)
                {
                    ResetRoleInBattle(battleActor, index);
                }
                else if (battleActor.GetType() == typeof(SSummonActor))
                {
                    for (int j = 0; j < battleActor.GetIndexPos(); ++j)
                    {
                        if (GetGridStateByIndex(side, j) == enumBGridState.BGS_Empty)
                        {
                            UpdateGridStateByIndex(side, j, enumBGridState.BGS_FillWithBlock);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same compaction on the left side only, using each actor's prepare index; roledic is keyed by
    /// slot.
    /// </summary>
    public void ResetRolePositionInPrepare(Dictionary<int, SBattleActor> roledic)
    {
        Dictionary<int, enumBGridState> gridDic = GetSideGridDic(enumBSide.B_Left);
        SBattleActor battleActor = null;
        for (int i = 0; i < gridDic.Count; ++i)
        {
            if (roledic.ContainsKey(i))
            {
                battleActor = roledic[i];
                int index = GetResetIndex(battleActor, battleActor.GetPrepareIndex());
                if (index > -1)
                {
                    ResetRoleInPrepare(battleActor, index);
                }
                else if (battleActor.GetType() == typeof(SSummonActor))
                {
                    for (int j = 0; j < battleActor.GetPrepareIndex(); ++j)
                    {
                        if (GetGridStateByIndex(enumBSide.B_Left, j) == enumBGridState.BGS_Empty)
                        {
                            UpdateGridStateByIndex(enumBSide.B_Left, j, enumBGridState.BGS_FillWithBlock);
                        }
                    }
                }
            }
        }
    }
	
	/// <summary>
	/// Destroys every die ball on both sides and empties both dictionaries; grid states and sprites
	/// are left as they are.
	/// </summary>
	public void Clear()
	{
		if(leftDieBallDic.Count > 0)
		{
			foreach(GameObject obj in leftDieBallDic.Values)
			{
				GameObject.Destroy(obj);
			}
		}
		leftDieBallDic.Clear();
		if(rightDieBallDic.Count >0 )
		{
			foreach(GameObject obj in rightDieBallDic.Values)
			{
				GameObject.Destroy(obj);
			}
		}
		rightDieBallDic.Clear();
	}
	
	/// <summary>
	/// Keys of left cells in the Empty state, in enumeration order, including cells added lazily.
	/// </summary>
	public List<int> GetLeftEmptyGrids()
	{
		Dictionary<int, enumBGridState> gridDic = GetSideGridDic(enumBSide.B_Left);
		List<int> idList = new List<int>();
		foreach(KeyValuePair<int, enumBGridState> kvp in gridDic)
		{
			if(kvp.Value == enumBGridState.BGS_Empty)
			{
				idList.Add(kvp.Key);
			}
		}
		return idList;
	}

    /// <summary>
    /// Shows or hides sprite LSprite plus index; indices without a sprite are ignored.
    /// </summary>
    public void ShowGrid(int index , bool bactive)
    {
        if(gridSpriteDic.ContainsKey(index))
        {
            UISprite sp = gridSpriteDic[index];
            sp.gameObject.SetActive(bactive);
        }
    }
}
