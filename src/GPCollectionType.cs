/// <summary>
/// Selects a global or friends-only collection, with global as the zero value.
/// </summary>
public enum GPCollectionType
{
	GLOBAL,
	FRIENDS
}
