/*
 * Orders Transforms keyed in a dictionary of user summon data for use as a comparison delegate.
 * Stars are read from default summon records built in the constructor, while Level and Date are
 * read from the user records. The constructor picks a criterion priority list from the chosen
 * SortType, and Sort returns the first nonzero result in that order.
 */
using System.Collections.Generic;

public class SummonSorter : SCompare
{
	public enum SortType
	{
		Stars = 0,
		Level = 1,
		Date = 2
	}
	
	// 按照星级排序
	List<SortType> mode1 = new List<SortType> { SortType.Stars, SortType.Level, SortType.Date };
	// 按照等级排序
	List<SortType> mode2 = new List<SortType> { SortType.Level, SortType.Stars, SortType.Date };
	// 按照获得时间排序
	List<SortType> mode3 = new List<SortType> { SortType.Date, SortType.Stars, SortType.Level };
	
	Dictionary<UnityEngine.Transform, SUserSummonData> userDic;
	Dictionary<UnityEngine.Transform, SSummonDefaultData> defaultDic;
	SortType type;
	bool isAsc = true;
	List<SortType> sortWeightList;
	
	public SummonSorter (Dictionary<UnityEngine.Transform, SUserSummonData> dic, SortType type)
	{
		userDic = dic;
		defaultDic = new Dictionary<UnityEngine.Transform, SSummonDefaultData>();
		
		foreach (var t in dic.Keys)
		{
			// Each SummonID is resolved once at construction, so later keys have no default
			// record.
			defaultDic.Add(t, DefaultDataManager.Instance.GetDefaultSummon(dic[t].SummonID));
		}
		
		this.type = type;
		
		switch (type)
		{
		case SortType.Stars:
			sortWeightList = mode1;
			break;
		case SortType.Level:
			sortWeightList = mode2;
			break;
		case SortType.Date:
			sortWeightList = mode3;
			break;
		}
	}
	
	public void SetDirection (bool isAsc)
	{
		this.isAsc = isAsc;
	}
	
	public int Sort(UnityEngine.Transform a, UnityEngine.Transform b)
	{
		foreach (SortType st in sortWeightList)
		{
			int result = Compair(a, b, st);
			if (result != 0)
			{
				// SetDirection affects only the primary criterion. With type Stars and isAsc
				// false, stars 2 and 4 give 1, negated to -1, so the 2-star summon comes first;
				// equal stars use Level unreversed.
				if (st == type && !isAsc)
				{
					return -result;
				}
				else
				{
					return result;
				}
			}
		}
		return 0;
	}	
	
	int Compair(UnityEngine.Transform a, UnityEngine.Transform b, SortType weight)
	{
		switch (weight)
		{
		case SortType.Stars:
			{
				int s1 = defaultDic[a].Star;
				int s2 = defaultDic[b].Star;
				if (s1 > s2)
				{
					return -1;
				}
				else if (s1 < s2)
				{
					return 1;
				}
			}
			break;
		case SortType.Level:
			{
				int s1 = userDic[a].Level;
				int s2 = userDic[b].Level;
				if (s1 > s2)
				{
					return -1;
				}
				else if (s1 < s2)
				{
					return 1;
				}
			}
			break;
		case SortType.Date:
			{
				// Date compares UserSummonID values rather than any timestamp, and as with the
				// other criteria, the larger id sorts first.
				int s1 = userDic[a].UserSummonID;
				int s2 = userDic[b].UserSummonID;
				if (s1 > s2)
				{
					return -1;
				}
				else if (s1 < s2)
				{
					return 1;
				}
			}
			break;
		}
		return 0;
	}
}
