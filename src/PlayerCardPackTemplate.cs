using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A player's card deck unfolded under his row of a boss fight record (DemonRecordView): the deck's
/// cards and its summon skill as icons in a grid.
/// </summary>
public class PlayerCardPackTemplate : MonoBehaviour
{
	public UIGrid grid;

	public void Init(SCardPackData pack)
	{
		foreach (SUserCardData card in pack.UserCardDataList)
		{
			GameObject icon = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size76, 20, grid.transform);
			icon.name = "Card_" + card.UserCardID;
			icon.GetComponent<ItemIconViewLogic>().installUserCard(card);
		}
		if (pack.userSkillData != null)
		{
			GameObject skill = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size76, 20, grid.transform);
			skill.name = "Skill";
			skill.GetComponent<ItemIconViewLogic>().installNpcSkill(pack.userSkillData);
		}
		grid.Reposition();

		// Unfolds downward from zero height, like the player rows.
		transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
		TweenScale.Begin(gameObject, 0.1f, Vector3.one);
	}

	/// <summary>
	/// Folds the deck up and destroys it once the tween has finished.
	/// </summary>
	public void Close()
	{
		TweenScale scale = TweenScale.Begin(gameObject, 0.1f, new Vector3(1.0f, 0.0f, 1.0f));
		scale.onFinished = new List<EventDelegate>{new EventDelegate(()=>{
			Destroy(gameObject);
		})};
	}
}
