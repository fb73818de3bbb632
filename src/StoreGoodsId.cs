// Store draw goods ids (Store_View0_main.InitButtons): 1 cash box, 7 magic tickets, 6 card tickets.
public static class StoreGoodsId
{
	public const int CASH = 1;
	public const int CARDTICKET = 6;
	public const int FRIENDSHIP = 7;
}
