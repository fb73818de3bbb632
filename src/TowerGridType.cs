// Tower map tile digits: 2-5 end a path (TowerPageController.IterNode), Empty and Start do not;
// UpStairClear is only set by the client (TowerPageController.StartFight).
public enum TowerGridType
{
	Empty = 0,
	Start,
	Monster,
	Treasure,
	DownStair,
	UpStair,
	UpStairClear,
}
