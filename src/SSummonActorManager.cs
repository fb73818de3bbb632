/// <summary>
/// Summons keep their pack position in the same field as cards (SBattleActor.UpdatePackPos), so
/// their places off the field take the card values of the same places: out like the heap (0), the
/// grave like the cemetery (3).
/// </summary>
public class SSummonActorManager
{
    public enum enumSummonPackType
    {
        SPT_OUT = 0,
        SPT_GRAVE = 3,
    }
}
