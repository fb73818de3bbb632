/*
 * Keeps per-card selection state and offers four static comparers for sorting those entries. Each
 * comparer looks up each card's default data by CardID and ranks first by one key: star, level,
 * UserCardID or race. The direction of that key comes from the shared flag m_bUpOrdown, and the
 * remaining keys break ties. An entry with no card data sorts after one that has it.
 */
using UnityEngine;

public class EachCardLogicData{
	public SUserCard m_uCardData=null;
	public bool m_bInCardGroup=false;
	public bool m_bMainCardSel=false;
	public bool m_bEatCardSel=false;
	public bool m_bVisBaffle=false;
}

public class CardEnhanceNewSort : MonoBehaviour {

	/// <summary>
	/// Shared by every comparer and every caller. True makes convId -1, which puts larger primary
	/// values first.
	/// </summary>
	public static bool m_bUpOrdown=true;
	
	public enum SortType
	{
			star = 1,
			level = 2,
			time = 3,
			race= 4,
	};
	/// <summary>
	/// Ranks by star, then level, then race, all in the flag's direction, then by UserCardID
	/// ascending. With the flag true, stars 5 vs 3 give (5-3)*-1=-2, so the 5-star card comes
	/// first.
	/// </summary>
	static public int CardCompair0(object a, object b)
	{
		EachCardLogicData aa = a as EachCardLogicData;
		EachCardLogicData bb = b as EachCardLogicData;
		
		// The null check on a comes first, so two entries without data compare as 1.
		if (aa.m_uCardData == null)
		{
			return 1;
		}
		if (bb.m_uCardData == null)
		{
			return -1;
		}
		SNewCardDefaultData adata = DefaultDataManager.Instance.GetNewDefaultCard(aa.m_uCardData.CardID);
		SNewCardDefaultData bdata = DefaultDataManager.Instance.GetNewDefaultCard(bb.m_uCardData.CardID);
		int index=0;
		int convId=m_bUpOrdown?-1:1;
		index = (adata.star - bdata.star) * convId;
		if (index == 0)
		{
			index =(aa.m_uCardData.Level - bb.m_uCardData.Level) * convId;
		}		
		if (index == 0)
		{
			index =(adata.race - bdata.race) * convId;
		}		
		if (index == 0)
		{
			// Not multiplied by convId, so ties always end in ascending UserCardID order whatever
			// the direction.
			index =(aa.m_uCardData.UserCardID - bb.m_uCardData.UserCardID);
		}
		return index;
	}
	/// <summary>
	/// Same scheme as CardCompair0, but level is checked before star.
	/// </summary>
	static public int CardCompair1(object a, object b)
	{
		EachCardLogicData aa = a as EachCardLogicData;
		EachCardLogicData bb = b as EachCardLogicData;
		
		if (aa.m_uCardData == null)
		{
			return 1;
		}
		if (bb.m_uCardData == null)
		{
			return -1;
		}
		SNewCardDefaultData adata = DefaultDataManager.Instance.GetNewDefaultCard(aa.m_uCardData.CardID);
		SNewCardDefaultData bdata = DefaultDataManager.Instance.GetNewDefaultCard(bb.m_uCardData.CardID);
		int index=0;
		int convId=m_bUpOrdown?-1:1;
		index = (aa.m_uCardData.Level - bb.m_uCardData.Level) *convId;
		if (index == 0)
		{
			index = (adata.star - bdata.star) * convId;
		}
		
		if (index == 0)
		{
			index = (adata.race - bdata.race) * convId;
		}
		
		if (index == 0)
		{
			index = (aa.m_uCardData.UserCardID - bb.m_uCardData.UserCardID) ;
		}
		return index;
	}
	/// <summary>
	/// The primary key is UserCardID in the flag's direction. The tie-breakers are fixed to
	/// descending.
	/// </summary>
	static public int CardCompair2(object a, object b)
	{
		EachCardLogicData aa = a as EachCardLogicData;
		EachCardLogicData bb = b as EachCardLogicData;
		
		if (aa.m_uCardData == null)
		{
			return 1;
		}
		if (bb.m_uCardData == null)
		{
			return -1;
		}
		SNewCardDefaultData adata = DefaultDataManager.Instance.GetNewDefaultCard(aa.m_uCardData.CardID);
		SNewCardDefaultData bdata = DefaultDataManager.Instance.GetNewDefaultCard(bb.m_uCardData.CardID);
		int index=0;
		int convId=m_bUpOrdown?-1:1;
		index = (aa.m_uCardData.UserCardID - bb.m_uCardData.UserCardID) *convId;
		if (index == 0)
		{
			// Uses a constant -1 instead of convId, so this key ignores m_bUpOrdown.
			index = (adata.star - bdata.star) *-1;
		}
		
		if (index == 0)
		{
			index = (aa.m_uCardData.Level - bb.m_uCardData.Level) * -1;
		}
		
		if (index == 0)
		{
			index = (adata.race - bdata.race) * -1;
		}
		return index;
	}
	
	/// <summary>
	/// The primary key is race in the flag's direction. Star and level are then always descending,
	/// and UserCardID ascending.
	/// </summary>
	static public int CardCompair3(object a, object b)
	{
		EachCardLogicData aa = a as EachCardLogicData;
		EachCardLogicData bb = b as EachCardLogicData;
		
		if (aa.m_uCardData == null)
		{
			return 1;
		}
		if (bb.m_uCardData == null)
		{
			return -1;
		}
		SNewCardDefaultData adata = DefaultDataManager.Instance.GetNewDefaultCard(aa.m_uCardData.CardID);
		SNewCardDefaultData bdata = DefaultDataManager.Instance.GetNewDefaultCard(bb.m_uCardData.CardID);
		int index=0;
		int convId=m_bUpOrdown?-1:1;
		index = (adata.race - bdata.race) *convId;
		if (index == 0)
		{
			index = (adata.star - bdata.star) * -1;
		}
		
		if (index == 0)
		{
			index = (aa.m_uCardData.Level - bb.m_uCardData.Level) * -1;
		}
		
		if (index == 0)
		{
			index = (aa.m_uCardData.UserCardID - bb.m_uCardData.UserCardID);
		}
		return index;
	}
}
