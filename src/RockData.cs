using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One stone: its id (rockIndex, -1 for an empty slot), level, exp and evolution. Damage, hit
/// points and weight are read from DescriptionScript's per-stone modifiers when asked for.
/// </summary>
public class RockData
{
	// Max level by evolution: 30, 50, 70 (the abilities scale on 30 / 50 / other).
	const int basicMaxLevel = 30;
	const int maxLevelPerEvolution = 20;
	// A Bronze Expstone (1000) is one level, a Silver 3, a Gold 10.
	const int expPerLevel = 1000;
	// Modifiers 0 and 1 are the base damage and hit points, 2 and 3 their growth per level.
	const int damagePerModifier = 5;
	const float damageGrowthPerLevel = 0.5f;
	const int hitpointsPerModifier = 25;
	const int hitpointsGrowthPerLevel = 2;
	// The player's own stones hit and last twice as hard as the enemies' (the tutorial's pandas
	// outclass a Dragonstone of the same level, and its third battle puts three against two).
	const int playerStoneStatMultiplier = 2;
	const float critChance = 0.1f;
	const float megaChance = 0.1f;
	// Every enemy drops minerals by its evolution; sometimes an Expstone of its evolution too.
	const int mineralsPerEvolution = 100;
	const float expstoneDropChance = 0.1f;
	static readonly OBJECTS[] expstoneDrops = { OBJECTS.BRONZEEXP, OBJECTS.SILVEREXP, OBJECTS.GOLDEXP };
	
	public int rockIndex;
	public int rockLevel;
	public int evolutionLevel;
	int exp;
	int statMultiplier;
	
	public RockData(int index, int level, bool playerStone)
	{
		SetModifiers(index, level, playerStone);
	}
	
	/// <summary>
	/// playerStone is true for the player's own stones: their level is fitted into 1 to the max
	/// level (the tutorial's Dragonstone comes at level 0) and their stats are raised; enemies,
	/// opponents and empty slots keep the level they are given. Families are three ids in a row,
	/// so the evolution is the id's place in its family.
	/// </summary>
	public void SetModifiers(int index, int level, bool playerStone)
	{
		rockIndex = index;
		evolutionLevel = index % 3 + 1;
		statMultiplier = playerStone ? playerStoneStatMultiplier : 1;
		rockLevel = playerStone ? Mathf.Clamp(level, 1, GetRockMaxLevel()) : level;
		exp = 0;
	}
	
	public int GetCurrentLevel()
	{
		return rockLevel;
	}
	
	public int GetRockMaxLevel()
	{
		return basicMaxLevel + (evolutionLevel - 1) * maxLevelPerEvolution;
	}
	
	public bool AtMaxLevel()
	{
		return rockLevel >= GetRockMaxLevel();
	}
	
	public int GetExpToNextLevel()
	{
		return expPerLevel - exp;
	}
	
	public void AddEXP(int amount)
	{
		exp += amount;
		while(exp >= expPerLevel && !AtMaxLevel())
		{
			exp -= expPerLevel;
			rockLevel++;
		}
		if(AtMaxLevel())
		{
			exp = 0;
		}
	}
	
	/// <summary>
	/// The next form of the family is the next id; the level is kept.
	/// </summary>
	public void AddEvolution()
	{
		rockIndex++;
		evolutionLevel++;
	}
	
	public int GetDamage()
	{
		int[] modifiers = Controllers.GetDescriptions().GetAllModifiers(rockIndex);
		return statMultiplier * (modifiers[0] * damagePerModifier + (int)(modifiers[2] * damageGrowthPerLevel * (rockLevel - 1)));
	}
	
	public int GetMaxHP()
	{
		int[] modifiers = Controllers.GetDescriptions().GetAllModifiers(rockIndex);
		return statMultiplier * (modifiers[1] * hitpointsPerModifier + modifiers[3] * hitpointsGrowthPerLevel * (rockLevel - 1));
	}
	
	/// <summary>
	/// An empty slot weighs nothing.
	/// </summary>
	public int GetWeight()
	{
		return (rockIndex == -1) ? 0 : Controllers.GetDescriptions().GetStoneWeight(rockIndex);
	}
	
	public bool GetCritProc()
	{
		return Random.Range(0f, 1f) < critChance;
	}
	
	public bool GetAbilityProc()
	{
		return Random.Range(0f, 1f) < megaChance;
	}
	
	/// <summary>
	/// Each drop is {resource type (OBJECTS), amount}; for minerals the amount is their worth.
	/// </summary>
	public List<int[]> GetDrops()
	{
		List<int[]> drops = new List<int[]>();
		drops.Add(new int[] { (int)OBJECTS.MINERAL, mineralsPerEvolution * evolutionLevel });
		if(Random.Range(0f, 1f) < expstoneDropChance)
		{
			drops.Add(new int[] { (int)expstoneDrops[evolutionLevel - 1], 1 });
		}
		return drops;
	}
}
