/*
 * Orders Transforms keyed in a dictionary of user skill data, for use as a comparison delegate.
 * The constructor pairs each key with its default skill record and picks a list of criteria in
 * priority order from the chosen SortType. Sort then tries those criteria in turn and returns the
 * first nonzero Compair result.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillSorter : SCompare
{
	public enum SortType
	{
		Race = 0,
		Level = 1,
		Date = 2
	}
	
	// 按照种族排序
	List<SortType> mode1 = new List<SortType> { SortType.Race, SortType.Level, SortType.Date };
	// 按照等级排序
	List<SortType> mode2 = new List<SortType> { SortType.Level,SortType.Race,SortType.Date};
	// 按照获得时间排序
	List<SortType> mode3 = new List<SortType> { SortType.Date, SortType.Race,SortType.Level };
	
	Dictionary<Transform, SUserNPCSkillData> userDic;
	Dictionary<Transform, SDefaultNPCSkillData> defaultDic;
	SortType type;
	bool isAsc = true;
	List<SortType> sortWeightList;
	
	public SkillSorter (Dictionary<Transform, SUserNPCSkillData> dic, SortType type)
	{
		userDic = dic;
		// Default records are fetched once, here, so a key added to the user dictionary later has
		// no entry, and a Race comparison on it throws KeyNotFoundException.
		defaultDic = new Dictionary<Transform, SDefaultNPCSkillData>();
		
		foreach (var t in dic.Keys)
		{
			defaultDic.Add(t, DefaultDataManager.Instance.GetDefaultNPCSkill(dic[t].npcSkillid));
		}
		
		this.type = type;
		
		switch (type)
		{
		case SortType.Race:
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
	
	public int Sort(Transform a, Transform b)
	{
		foreach (SortType st in sortWeightList)
		{
			int result = Compair(a, b, st);
			if (result != 0)
			{
				// Only the primary criterion is reversed. With type Level and isAsc false, levels
				// 3 and 5 give Compair 1, which is negated to -1, so level 3 comes first; equal
				// levels fall through to Race without reversal.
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
	
	int Compair(Transform a, Transform b, SortType weight)
	{
		switch (weight)
		{
		case SortType.Race:
			{
				int s1 = defaultDic[a].race;
				int s2 = defaultDic[b].race;
				if (s1 > s2)
				{
					// Returning -1 when a's value is larger puts larger values first unless the
					// direction is reversed.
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
				int s1 = userDic[a].level;
				int s2 = userDic[b].level;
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
				int s1 = userDic[a].userNPCSkillid;
				int s2 = userDic[b].userNPCSkillid;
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
