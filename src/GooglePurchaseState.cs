/// <summary>
/// Purchase states: purchased 0, canceled 1, refunded 2, numbered from zero upward.
/// </summary>
public enum GooglePurchaseState
{
	PURCHASED,
	CANCELED,
	REFUNDED
}
