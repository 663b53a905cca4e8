/// <summary>
/// Resource types of the loot objects; equal to the type constants of ItemDropController and
/// InGameResourceController.
/// </summary>
public enum OBJECTS
{
	MINERAL = 0,
	BRONZEEXP = 1,
	SILVEREXP = 2,
	GOLDEXP = 3,
	SILVEREVO = 4,
	GOLDEVO = 5,
	BRONZEKEY = 6,
	SILVERKEY = 7,
	GOLDKEY = 8,
	ENERGY = 9,
	RUBY = 10
}
