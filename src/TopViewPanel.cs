public class TopViewPanel
{
	// Used as a panel start depth: the EquipCompound view's depth (EquipCompoundControl.EquipCompoundEnter).
	public enum ViewActionType
	{
		GoEquipCompoundView = 50,
	}
}
