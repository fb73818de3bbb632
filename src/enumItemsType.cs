/// <summary>
/// Four item kinds with the implicit values 0 to 3, in the order they are declared.
/// </summary>
public enum enumItemsType
{
	card,
	equipment,
	summons,
	summonskill,
}
