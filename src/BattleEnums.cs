/// <summary>
/// Battle side. B_Left is the attacker (actor ids with "atk"), B_Right the defender; the code
/// casts 0 and 1 to it (SBattleActor.On_SkillAttackFly) and tests (int)GetSide() == 0 for the
/// player's side.
/// </summary>
public enum enumBSide
{
    B_Left = 0,
    B_Right = 1,
}

/// <summary>
/// State of one grid cell: a card fills one cell, a summon fills two (its main cell and the one
/// after) and blocks the empty cells below it.
/// </summary>
public enum enumBGridState
{
    BGS_Empty,
    BGS_FillOne,
    BGS_FillTwoMain,
    BGS_FillTwoEmpty,
    BGS_FillWithBlock,
}

/// <summary>
/// Where a card is: the server's "pack" value. The code also sets the raw values 0 (heap) and
/// 3 (cemetery) and 1 for the hand (SCardActor), so the field takes the free 2; PP_InPrepare is
/// the client's own state of a card dragged onto a grid before the turn is sent.
/// </summary>
public enum enumPackPos
{
    PP_InHand = 1,
    PP_InBattle = 2,
    PP_InPrepare = 4,
}

/// <summary>
/// The bottom bar's buttons, as indexes of its arrays: Button0 sets the cards, Button1 speeds up,
/// Button2 is auto.
/// </summary>
public enum enumBattleBtn
{
    BB_SetCards = 0,
    BB_Accelerate = 1,
    BB_Auto = 2,
}

public enum SBattleState
{
    SBS_INVALID,
    SBS_Normal,
    SBS_WaitPlayerChoose,
}

public enum enumPosType
{
    PT_FrontOne,
}
