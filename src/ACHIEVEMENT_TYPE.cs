/// <summary>
/// Achievements that AchievementController unlocks or increments.
/// </summary>
public enum ACHIEVEMENT_TYPE
{
	TUTORIAL,
	WARRIOR,
	VETERAN,
	HERO,
	HOARDER,
	LEGENDARY,
	TENPVP,
	GLADIATOR
}
