using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the stone abilities. RockControllerScript asks GetAbilityType() and triggers the
/// ability by that number.
/// </summary>
public abstract class Abilities : MonoBehaviour
{
	/// <summary>
	/// The trigger numbers: 0 when hit by an ally, 1 when hitting an enemy, 2 every frame while
	/// alive, 3 on death (4, on death and never mega, is set by ResourceAbility itself). Basic
	/// matches none of them.
	/// </summary>
	public enum AbilityType
	{
		TYPE_DAMAGE = 0,
		TYPE_HEAL = 1,
		TYPE_SPECIAL = 2,
		TYPE_RESURRECT = 3,
		TYPE_BASIC = 5
	}
	
	// Each ability sets its type in Start; until then it triggers on nothing.
	protected int abilityType = (int)AbilityType.TYPE_BASIC;
	// Count of visuals playing.
	protected int spellsPlaying;
	
	public abstract void TriggerSound();
	public abstract void TriggerAbilityVisual();
	public abstract void StopAbilityVisual();
	public abstract void TriggerAbilityEffect(List<RockControllerScript> friendlyRocks, List<RockControllerScript> enemyRocks, RockControllerScript self, RockControllerScript target, bool isMegaProc, int level, int maxLevel);
	public abstract void Reset();
	public abstract bool IsSpellPlaying();
	public abstract int GetAbilityType();
}
