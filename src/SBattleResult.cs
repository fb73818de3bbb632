// SBattleData.BattleResult (reply field "win"): 1 is a win (SBattleResultView.OnClose).
public static class SBattleResult
{
	public const int WIN = 1;
}
