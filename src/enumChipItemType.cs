// The chip table's chiptype (DefaultDataManager.GetChipsIconAtlas, SevenDaySignIn.ChipsType); 4 = skill chip.
public enum enumChipItemType
{
	CIT_None = 0,
	CIT_Card = 1,
	CIT_Equipment = 2,
	CIT_Skill = 4,
}
