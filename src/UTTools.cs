/*
 * Static helpers for UI and game code, grouped by topic. They cover transform and color utilities,
 * path builders that feed iTween flights, a convex polygon hit test, time scale and click
 * throttling, and file checks under persistentDataPath. They also cover a single floating tip,
 * Roman numerals, card experience and stat formulas, and an equipment check that walks recipe
 * trees against a copy of the owned inventory. The static fields for the tip, the click time and
 * the message boxes are shared by all callers.
 */
using UnityEngine;
using System;
using LitJson;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// UTTools
/// </summary>
public class UTTools 
{
	public UTTools()
    {
		
    }
    /// <summary>
    /// The index is the quality from 0 to 7 and the value is its color number; GetColorIntByQulity
    /// guards the range.
    /// </summary>
    private static readonly int[] qualityToColor = new int[] {1, 1, 2, 2, 3, 3, 3, 4};
    public static  Transform DeepChildSearch(Transform t, string s)
    {
        // Checks direct children first, then searches each child's subtree depth first in child
        // order, returning the first match or null.
        Transform target = t.FindChild(s);
        if (target != null)
        {
            return target;
        }

        foreach (Transform tt in t)
        {
            target = DeepChildSearch(tt, s);
            if (target != null)
            {
                return target;
            }
        }

        return null;
        
    }

    /// <summary>
    /// 获取一个带颜色的字符
    /// </summary>
    public static string GetColorString(string str,Color32 color)
    {
        // Builds NGUI color markup. Each channel becomes two lowercase hex digits, so (255, 0,
        // 128) with "A" gives "[ff0080]A[-]"; alpha is dropped.
        byte[] colordatas = new byte[3];
        colordatas[0] = color.r;
        colordatas[1] = color.g;
        colordatas[2] = color.b;

        string resurlt = "[";

        for (int i = 0; i < colordatas.Length; i++)
        {
            string cstr = Convert.ToString(colordatas[i], 16);
            if (cstr.Length == 1)
            {
                cstr = "0" + cstr;
            }

            resurlt += cstr;
        }

        resurlt += "]" + str + "[-]";
        return resurlt;
    }

    /// <summary>
    /// 按照品质来获取颜色
    /// </summary>
    public static Color32 GetColorByStar(int starValue)
    {
        Color32[] colordatas = new Color32[5]
        {
            (Color32) Color.gray, 
            (Color32) Color.green,
            (Color32) Color.blue, 
            (Color32) new Color(255, 0, 255),

            new Color32(255, 215, 0, 255)
        };
        // Star 1 to 5 picks an entry, so 2 gives green; anything else gives black.
        if (starValue > 0 && starValue < 6)
        {
            return colordatas[starValue - 1];
        }
        else
        {
            return (Color32) Color.black;
        }
    }

    /// <summary>
    /// 按照品质来获取颜色
    /// </summary>
    public static int GetColorIntByQulity(int quality)
    {
        // An out-of-range quality gives 0; quality 4 gives 3.
        if(quality<0||quality>7)
        {
            return 0;
        }
        return qualityToColor[quality];
    }
    /// <summary>
    /// 对于一些特殊品质需要添加数值的
    /// </summary>
    public static string GetNameAddInt(int quality)
    {
        if(quality==3||quality==5)
        {
            return "+1";
        }else if(quality == 6)
        {
            return "+2";
        }
        return string.Empty;
    }

    #region Value  num to K
    public static string NumberToKString( int value)
    {
        string result = value.ToString();
        // The test is on string length with the minus sign included. So 123456 gives "123K", 99999
        // stays as it is, and -12345 gives "-12K"; the division truncates.
        if (result.Length > 5)
        {
            result = (value / 1000).ToString() + "K";
        }
        return result;
    }
    #endregion

    #region add child to parent
    public static void AddChildToParent(GameObject child, GameObject parent)
    {
        if (child != null && parent != null)
        {
            Transform t = child.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;
        }
    }
    #endregion

    public static bool CheckValid(GameObject obj)
    {
        if (obj == null)
            return false;
        if (!obj.activeInHierarchy)
            return false;

        return true;
    }
    
    #region Path
    public static List<Vector3> GetPath_1(Vector3 pos0, Vector3 pos1)
    {
        List<Vector3> result = new List<Vector3>();
        // The middle point sits half the x gap to the right of pos0, whichever side pos1 is on, at
        // pos1's height and pos0's depth. For example, x from 0 to -4 puts it at x 2.
        Vector3 mid = new Vector3(pos0.x + 0.5f * Mathf.Abs(pos0.x - pos1.x), pos1.y, pos0.z);

        result.Add(pos0);
        result.Add(mid);
        result.Add(pos1);

        return result;
    }

    public static List<Vector3> GetPath_DirectLine(Vector3 pos0, Vector3 pos1)
    {
        List<Vector3> result = new List<Vector3>();
        result.Add(pos0);
        result.Add(pos1);

        return result;
    }

    /// <summary>
    /// 根据p0和p1来计算中垂线
    /// </summary>
    /// <param name="p0"></param>
    /// <param name="p1"></param>
    /// <returns></returns>
    public static List<Vector3> GetPath_Arc0(Vector3 p0, Vector3 p1)
    {
        Vector3 lineCenter = (0.5f) * (p0 + p1);

        // Orienting the line from the smaller x to the larger makes the perpendicular (-y, x)
        // point towards positive y, so the bend goes the same way whichever point comes first. For
        // example, (0,0) and (10,0) give (5,2,0).
        Vector3 pColine = (p0.x > p1.x) ? (p0 - p1) : (p1 - p0);

        Vector3 pMidVertical = new Vector3(-pColine.y, pColine.x, pColine.z);

        Vector3 xx = lineCenter + Vector3.Distance(p0, p1) * 0.2f * pMidVertical.normalized;

        Debug.Log("xx is:" + xx);

        List<Vector3> result = new List<Vector3>();
        result.Add(p0);
        result.Add(xx);
        result.Add(p1);

        return result;
    }

    public static List<Vector3> GetPath_Arc2(Vector3 p0, Vector3 p1)
    {
        // The peak is halfway across and above the higher endpoint by 0.3 of the x gap, so (0,0)
        // and (10,2) give (5,5,0).
        float yValue = (p0.y > p1.y) ? p0.y : p1.y;
        float xValue = (0.5f) * (p0.x + p1.x);

        Vector3 xx = new Vector3(xValue,yValue + 0.3f * Mathf.Abs(p0.x - p1.x), p0.z);               

        List<Vector3> result = new List<Vector3>();
        result.Add(p0);
        result.Add(xx);
        result.Add(p1);

        return result;
    }

    public static List<Vector3> GetPath_Arc1(Vector3 p0, Vector3 p1)
    {
        float x0, y0;
        // The middle point is a corner with the x of the lower endpoint and the y of the higher
        // one, using p1's x on a tie. For example, (0,0) and (4,3) give (0,3).
        y0 = (p1.y > p0.y) ? p0.x : p1.x;
        x0 = (p1.y > p0.y) ? p1.y : p0.y;

        Vector3 xx = new Vector3(y0, x0, p0.z);

        Debug.Log("Point is:" + xx);

        List<Vector3> result = new List<Vector3>();
        result.Add(p0);
        result.Add(xx);
        result.Add(p1);

        return result;
    }

    #endregion

    #region 飞行
    public static void On_Fly(GameObject obj, List<Vector3> path, float flytime)
    {
        if (path != null && path.Count > 0 && obj != null)
        {         
            // The object starts at the first point and is destroyed 0.05 seconds after the flight
            // should end; an empty path or a null object only logs a warning.
            obj.transform.position = path[0];
            obj.SetActive(true);
            iTween.MoveTo(obj, iTween.Hash(
               "path", path.ToArray(),
              "time", flytime, "easetype", iTween.EaseType.linear));

            GameObject.Destroy(obj, flytime + 0.05f);
        }
        else
        {
            Debug.LogWarning("On_Fly Failed!!!!");
        }
    }

    public static void On_Fly(GameObject obj, List<Vector3> path, float flytime,iTween.EaseType easetype)
    {
        if (path != null && path.Count > 0 && obj != null)
        {
            obj.transform.position = path[0];
            obj.SetActive(true);
            iTween.MoveTo(obj, iTween.Hash(
               "path", path.ToArray(),
              "time", flytime, "easetype", easetype));

            GameObject.Destroy(obj, flytime + 0.05f);
        }
        else
        {
            Debug.LogWarning("On_Fly Failed!!!!");
        }
    }

    #endregion

    #region 计算多边形，表情显示区域

    /// <summary>
    /// Sign pairs for the four corners, in the order bottom-left, bottom-right, top-right,
    /// top-left.
    /// </summary>
    static Vector2[] scalePram = new Vector2[4] { new Vector2(-1, -1), new Vector2(1, -1), new Vector2(1, 1), new Vector2(-1, 1) };
    public static Vector2[] ScaleLarge(Vector2[] grid, float factor)
    {
        // Moves each corner outward by factor on both axes, so (0,0) with factor 2 becomes
        // (-2,-2). Fewer than four points are fine; more than four return null.
        Vector2[] resulGridPts = new Vector2[grid.Length];       
        for(int i = 0;i < resulGridPts.Length;i++)
        {
            if (i < scalePram.Length)
            {
                resulGridPts[i] = grid[i] + scalePram[i] * factor;
            }
            else
            {
                return null;
            }
        }

        return resulGridPts;
    }


    //判断点是否在多边形内
    public static bool PointInPolygon(Vector2 point, Vector2[] polygon)
    {
        int i, j;
        bool result = false;
        int posFlag = 0;
        int negFlag = 0;
        int nCornerCount = polygon.Length;

        for (i = 0, j = nCornerCount - 1; i < nCornerCount; j = i++)
        {
            // Cross product of the edge from polygon[j] to polygon[i] with the vector to the
            // point; its sign tells which side of that edge the point lies on.
            double value = (point.x - polygon[j].x) * (polygon[i].y - polygon[j].y) - (point.y - polygon[j].y) * (polygon[i].x - polygon[j].x);
            if (value > 0)
                posFlag++;
            else if (value < 0)
                negFlag++;
        }

        // The point is inside when no two edges disagree in sign, which fits convex polygons of
        // either winding. Points on an edge count as inside, and an empty polygon gives true.
        if (posFlag == 0 || negFlag == 0)
            result = true;
        return result;
    }

    private static float clickTime = 0;
    public static bool IsClickWithStep(float stepTime)
    {
        // Every call overwrites the shared time, rejected calls included, so true needs a gap
        // longer than stepTime since the previous call from any caller.
        float curClick = Time.realtimeSinceStartup;
        float value = curClick - clickTime;
        clickTime = curClick;
        if (value > stepTime)
            return true;
        return false;

    }

    #endregion

    #region Time

    
    #region 暂停&倍速
    public static void TimePause(bool bpause)
    {
        // Pausing sets the time scale to 0 and resuming sets it to 1, so any other speed set
        // earlier is lost.
        int timeScale = bpause ? 0:1;
        SetTimeScale(timeScale);
    }


    /// <summary>
    ///true：暂停了 ,false: 没暂停
    /// </summary>
    public static bool IsPause()
    {
        return Time.timeScale <= 0 ? true : false;
    }

    public static void SetTimeScale(float scale)
    {
        Time.timeScale = scale;
    }
    #endregion
    #endregion

	#region Json convert
	public static JsonData JsonCovert(string jsonstring)
	{
		JsonData info = null;
		try
		{
			info = JsonMapper.ToObject(jsonstring);
		}
		catch(Exception ex)
		{
			Debug.LogWarning("JsonCovert Warning:" + ex.ToString());
		}
		
		return info;
	}
	#endregion

    #region File Save to Local
    /// <summary>
    /// Determines whether a file with the specified name is saved on the device.
    /// </summary>
    public static bool IsExists (string fileName)
    {
        // Without NGUI file access, both file helpers return false; paths are relative to
        // persistentDataPath.
        if (!NGUITools.fileAccess) return false;
        string path = Application.persistentDataPath + '/' + fileName;
        return System.IO.File.Exists(path);
    }

    /// <summary>
    /// Delete a file saved on the device with the specified name.
    /// </summary>

    public static bool Delete (string fileName)
    {
        if (!NGUITools.fileAccess) return false;
        string path = Application.persistentDataPath + '/' + fileName;

        if (System.IO.File.Exists(path))
        {
            System.IO.File.Delete(path);
            return true;
        }
        return false;
    }

	
	public static bool DebugSave (string fileName, string content)
	{
		return false;

	}

	public static List<string> DebugLoad (string folderName, string fileName)
	{
		return null;
	}
    #endregion

    #region TipsModel

    static GameObject tippl = null;
	public static void TipsModel(string content)
    {
        // Only one tip exists at a time, so a new one destroys the previous panel.
        if (tippl != null)
        {
            GameObject.Destroy(tippl);
        }

        UILabel lb;
        UISprite sp;
        GameObject gco = GameObject.Find("UIEffectCamera");
        // The panel goes under UIEffectCamera when it exists, otherwise under Anchor_Message, each
        // with its own layer.
        if(gco != null)
		{
			Debug.Log("the name is: "+ gco.name);
			tippl = (GameObject)ResourceSystem.AddLoadLocalToParent("TipsPanel", typeof(GameObject),gco.transform);
			tippl.layer = 13;
		}
		
		if(gco == null)
		{
			gco = GameObject.Find("Anchor_Message");
		
			tippl = (GameObject)ResourceSystem.AddLoadLocalToParent("TipsPanel", typeof(GameObject),gco.transform);
			tippl.layer = 8;
		}
		
		GameObject tips = tippl.transform.FindChild("Tips").gameObject;
        lb = tips.GetComponent<UILabel>();
        lb.text = content;

        // The target is offset by -50 and then +100, so the label tweens from its resting position
        // to 50 units above it over 0.8 seconds.
        Vector3 currentP = tips.transform.localPosition + new Vector3(0, -50, 0);

        Vector3 upP = currentP + new Vector3(0, 100, 0);
        TweenPosition.Begin(tips, 0.8f, upP);

        GameObject backGrounds = DeepChildSearch(tips.transform, "Background").gameObject;
        sp = backGrounds.GetComponent<UISprite>();
        // The background width is 30 per character plus 100, capped at 470. So 5 characters give
        // 250, and 13 would give 490 and are cut to 470.
        sp.width = content.Length * 30 + 100;
        if (sp.width > 470)
        {
            sp.width = 470;
        }
		
        sp.height = lb.height + 30;

        GameObject.Destroy(tippl, 3.0f);

    }

    public static void CreatTips()
    {
        string content = "功能暂未完成，敬请期待";
        TipsModel(content);
    }

    public static void CreatTips(string content)
    {
        TipsModel(content);
    }

    #endregion
    /// <summary>
    /// 递归移除父节点所有的子节点,目前只用在移除ListView数据时调用
    /// </summary>
    public static void CleanChildren(Transform parent)
    {
        int childCount = parent.childCount;
        // All children are collected before any is destroyed, because detaching one shifts the
        // indices of the rest. Each is hidden and detached so it is gone at once, since Destroy
        // only runs at frame end.
        List<GameObject> destroyList = new List<GameObject>();

        for (int i = 0; i < childCount; i++)
        {
            Transform child = parent.GetChild(i);
            destroyList.Add(child.gameObject);
        }

        foreach (GameObject go in destroyList)
        {
            if(go != null)
            {
                go.SetActive(false);
                go.transform.parent = null;
                GameObject.Destroy(go);
            }
           
        }
    }

    private static MessageBox equipsPack = null;
    private static MessageBox currequip = null;
    private static MessageBox skillsPack = null;
    private static MessageBox currskill = null;
    private static CallBackWithObj eqpReturn = null;
    private static CallBackWithObj sklReturn = null;

    public static void CloseMBoxGoToDetail()
    {
        // Each pair of boxes is closed only when both are open, and its return callback runs once
        // and is then cleared.
        if (equipsPack != null && currequip != null)
        {
            equipsPack.Finish();
            equipsPack = null;
            currequip.Finish();
            currequip = null;
            if (RtnE != null)
            {
                RtnE();
                RtnE = null;
            }
        }

        if (skillsPack != null&&currskill != null)
        {
            skillsPack.Finish();
            skillsPack = null;
            currskill.Finish();
            currskill = null;
            if (RtnS != null)
            {
                RtnS();
                RtnS = null;
            }
        }
    }
    private static CallBack RtnE = null;
    private static CallBack RtnS = null;


    public static string GetLoumaNumber(int n)
    {
        // Builds Roman numerals greedily by taking the largest value that fits each time. So 1994
        // gives M, CM, XC, IV, that is "MCMXCIV", and zero or a negative gives an empty string.
        int[] number = new int[13];
        string[] number_Array = new string[13];
        int sum = 0;
        string result = string.Empty;
        number[0] = 1000;
        number[1] = 900;
        number[2] = 500;
        number[3] = 400;
        number[4] = 100;
        number[5] = 90;
        number[6] = 50;
        number[7] = 40;
        number[8] = 10;
        number[9] = 9;
        number[10] = 5;
        number[11] = 4;
        number[12] = 1;

        number_Array[0] = "M";
        number_Array[1] = "CM";
        number_Array[2] = "D";
        number_Array[3] = "CD";
        number_Array[4] = "C";
        number_Array[5] = "XC";
        number_Array[6] = "L";
        number_Array[7] = "XL";
        number_Array[8] = "X";
        number_Array[9] = "IX";
        number_Array[10] = "V";
        number_Array[11] = "IV";
        number_Array[12] = "I";
        while (n > 0)
        {
            while (n >= number[sum])
            {
                n -= number[sum];
                result += number_Array[sum];
            }
            sum++;
        }
        return result;
    }

    //产物经验值=当前总经验值*0.7+25*（3+I/2）
    public static int CardOutputExp(int star, int curExp = 0)
    {
        // star / 2.0 keeps halves and the result is truncated, so star 3 with 100 experience gives
        // 70 + 112.5, truncated to 182.
        float value = curExp * 0.7f + 25 * (3 + star / 2.0f);
        return (int)value;
    }

    //下一级需求经验=ceil（下一级等级/10）*25*（3+I/2）
    public static int CardNextLevelNeedExp(int nextLevel, int star)
    {
        // The cost rises every ten levels, so level 15 at star 2 needs 100 × 2 = 200.
        float value = 25 * (3 + star / 2.0f) * Mathf.CeilToInt(nextLevel / 10.0f);
        return (int)value;
    }

    //目标等级所需经验=（ceil（目标等级/10）*（目标等级+5-5*ceil（目标等级/10））-1）*25*（3+I/2）
    public static int CardTargetLevelNeedExp(int targetLevel, int star)
    {
        // Equals the sum of CardNextLevelNeedExp for levels 2 up to the target. At star 2, level
        // 10 gives 9 × 100 = 900 and level 15 adds 5 × 200 for 1900; level 1 gives 0.
        float value = 25 * (3 + star / 2.0f) * ((Mathf.CeilToInt(targetLevel / 10.0f) * (targetLevel + 5 - 5*Mathf.CeilToInt(targetLevel / 10.0f)) - 1));
        return (int)value;
    }
    

    //算钱消耗=2乘以消耗的总经验值
    public static int CardNeedGold(int totalInputExp)
    {
        return totalInputExp * 2;
    }

    //攻击＝　原基础攻击力  +  原基础每次成长值 * （卡牌当前等级-1）
    public static int CardAtkByCurLv(int level, int Atk, int atkGrowUp)
    {
        // Level 1 gives the base value, and each further level adds one growth step.
        return Atk + atkGrowUp * (level -1);
    }
    //血量 = 原基础血量 + 原基础血量每次成长值 * （卡牌当前等级-1）
    public static int CardHpByCurLv(int level, int Hp, int hpGrowUp)
    {
        return Hp + hpGrowUp * (level - 1);
    }
    /// <summary>
    /// 装备状态检查:0代表两者都不满足、1代表碎片不足、2只需要合成
    /// </summary>
    public static int EquipStatusCheck(int equipID, List<SUserCardEquipData> equipList)
    {
        Dictionary<int, SUserCardEquipData> test1 = new Dictionary<int, SUserCardEquipData>();
        Dictionary<int, int> test = new Dictionary<int, int>();
        // Owning at least one of the wanted equipment returns 2 at once; a repeated EquipmentID
        // reached before that point makes Dictionary.Add throw.
        foreach (var e in equipList)
        {
            test.Add(e.EquipmentID, e.Num);
            if (equipID == e.EquipmentID)
            {
                if (e.Num >= 1)
                {
                    return 2;
                }
            }
        }
        var expected = DefaultDataManager.Instance.GetDefaultCardEquip(equipID);
        // Otherwise 1 means one unit can be built from owned pieces through the recipe tree, and 0
        // means it cannot.
        if (CanFindPart(expected, 1, test))
        {
            return 1;
        }
        else
        {
            return 0;
        }

    }
    /// <summary>
    /// Recursive recipe check that consumes from the shared inventory, so pieces used for one
    /// ingredient are not counted again for another.
    /// </summary>
    private static bool CanFindPart(SCardEquipDefaultData equip, int count, Dictionary<int, int> inventory)
    {
        bool found = true;
        int key = equip.EquipmentID;
        int num = 0;
        if (inventory.ContainsKey(key))
        {
            num = inventory[key];
        }
        else
        {
            inventory[key] = 0;
        }

        if (num >= count)
        {
            inventory[key] -= count;
            return true;
        }
        else
        {
            // Owned copies are used up and the shortfall is asked of each ingredient, scaled by
            // its count. For example, needing 1 with none owned and a recipe of 2 Y takes 2 from
            // Y, recursing if Y runs short; an item with no recipe fails.
            int left = count - num;
            inventory[key] -= num;
            var combineInfo = equip.CombineTarget;
            if (combineInfo.Count == 0)
            {
                return false;
            }
            foreach (var cmb in combineInfo)
            {
                var requestEquip = DefaultDataManager.Instance.GetDefaultCardEquip(cmb.itemID);
                // The first ingredient that cannot be met fails the whole check; deductions
                // already made stay in the dictionary, which EquipStatusCheck discards.
                if (!CanFindPart(requestEquip, left * cmb.itemNum, inventory))
                {
                    return false;
                }              
            }
        }
        return true;
    }

    /// <summary>
    /// 有没有提示,左上角小加号的显示
    /// </summary>
    public static bool CardHasNotice(SUserCardData card, List<SUserCardEquipData> allEquips)
    {
        // A slot value of 0 counts as empty, and x holds the equipment ids the card's default data
        // gives for its current quality, one per slot.
        List<int> eqp = new List<int>{ card.equipment1, card.equipment2, card.equipment3 };
        var x = DefaultDataManager.Instance.GetNewDefaultCard(card.CardID).GetCurrentLvEquipmentID(card.quality);
        for (int i = 0; i < 3; i++)
        {
            // A notice shows when any empty slot's equipment is owned or can be built.
            if (eqp[i] == 0 && EquipStatusCheck(x[i], allEquips) > 0) 
            {
                return true;
            }
        }
        return false;
    }
}
