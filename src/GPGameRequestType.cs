/// <summary>
/// Game request kinds, gift as 1 and wish as 2, none at zero.
/// </summary>
public enum GPGameRequestType
{
	TYPE_GIFT = 1,
	TYPE_WISH
}
