/// <summary>
/// Order codes of the battle reply ("opp"); codes above 10000 are skill ids. Fixed by the code:
/// 1001 call, 1002 command and 1021 reduce wait (test payload in SBattleRoundData), 1003-1006 card
/// moves, 1020 and 1040 (SCardActor.On_ActionBuff), 1007, 1016 and 1022 (SPlayerActor), 1030 the
/// attack (SCardActor attack key), 1012 the attack group (SCardActor.On_CardFromHandToBattle),
/// 1101-1107 the lasting buffs (DefaultDataManager). Nothing in src fixes the others; they take
/// free values.
/// </summary>
public enum enumOPCode
{
    Op_CardCall = 1001,
    Op_CommandCard = 1002,
    Op_CardFromBattleToCemetery = 1003,
    Op_CardFromCemeteryToHeap = 1004,
    Op_CardFromCemeteryToBattle = 1005,
    Op_CardFromBattleToHeap = 1006,
    Op_PlayerEnergyChange = 1007,
    Op_CardMoveBack = 1008,
    Op_TidyCard = 1009,
    Op_PlayerActionStart = 1010,
    Op_ActorActionEnd = 1011,
    Op_CardAttack = 1012,
    Op_CardEndAttack = 1013,
    Op_SummSkill = 1014,
    Op_ENDSummSkill = 1015,
    OP_CANNOT_SKILL = 1016,
    Op_BuffStart = 1017,
    Op_BuffEnd = 1018,
    Op_BuffOver = 1019,
    Op_CardATVary = 1020,
    Op_CardReduceWait = 1021,
    Op_HeroHPVary = 1022,
    Op_BuffCue = 1023,
    OP_BE_RECOVER_ENERGY = 1024,
    Op_MergeAttack = 1030,
    Op_CardHPVary = 1040,
    Op_Debug1 = 1099,
    Op_Trap = 1101,
    Op_Frozen = 1103,
    Op_Poison = 1104,
    Op_ContinueBlood = 1105,
    Op_Fire = 1106,
    Op_Confuse = 1107,
}
