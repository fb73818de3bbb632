// Reward/item type: the server's and data tables' "type" int, also the sprite "type"+value.
// 0-10 in the order of the cases of RewardView.Init(List<SRewardData>); TICKET 7, CARD_TICKET 8,
// DUNGEON_ICON 12 are fixed by installItem(7/8/12) in SBattleResultView.UpdateWinItems; COIN 0 by its skip there.
public enum SItemType
{
	COIN = 0,
	CARD,
	EQUIPMENT,
	SUMMON,
	SUMMON_SKILL,
	CHIP,
	EXP,
	TICKET,
	CARD_TICKET,
	ACTION_POINT,
	CASH,
	ARENACASH,
	DUNGEON_ICON,
	NPC_SKILL,
	SKILL_BOOK,
}
