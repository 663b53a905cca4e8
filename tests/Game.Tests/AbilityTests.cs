using System;
using System.Collections.Generic;
using Xunit;

// Each ability class as the battle triggers it. The strengths are the world prefabs' (fire 20, water 2, earth 10,
// heal 30, lightning 40, bloodlust 20 at 30 hit points, lifesteal 0.3, poison 10 for 3 turns, death pulse 60),
// scaled by level: a level 1 stone gives half.
public class AbilityTests : BattleTest
{
	static List<RockControllerScript> Blue
	{
		get { return Game.blueRocks; }
	}

	static List<RockControllerScript> Red
	{
		get { return Game.redRocks; }
	}

	static void Trigger(RockControllerScript stone, RockControllerScript target, bool mega = false, int level = 1, int maxLevel = 30)
	{
		stone.ability.TriggerAbilityEffect(Blue, Red, stone, target, mega, level, maxLevel);
	}

	// How the hit points of the stones change while act runs
	static int[] Change(List<RockControllerScript> stones, Action act)
	{
		int[] before = stones.ConvertAll(s => s.hitpoints).ToArray();
		act();
		return stones.ConvertAll(s => s.hitpoints - before[stones.IndexOf(s)]).ToArray();
	}

	[Fact]
	public void HitAnAllyToTriggerItsAbilityExceptAStoneWithNone()
	{
		// The Pandastone has none (were it missed, the Pigletstone behind it would heal).
		Battle("Penguin Training Grounds", 0, 5, 39, 1, 9, 1);
		Assert.DoesNotContain("texts:", Swipe("blue2"));

		WaitForTurn();
		Assert.Contains("texts: +15 Health, +15 Health", Swipe("blue3"));
	}

	[Fact]
	public void AllyHitAbilitiesDamageHealAndBuff()
	{
		Battle("Pig Training Grounds", 0, 1, 3, 1, 6, 1, 9, 1, 12, 1);

		// Fire: every enemy, twice on a Mega proc
		Assert.Equal(new int[] { -10, -10 }, Change(Red, () => Trigger(Blue[0], null)));
		Assert.Equal(new int[] { -20, -20 }, Change(Red, () => Trigger(Blue[0], null, true)));

		// Heal: the other allies, up to their max; the strength grows with level by the stone's max level (30, 50, other)
		Blue[0].hitpoints = 1;
		Blue[1].hitpoints = 49;
		Blue[3].hitpoints = 1;
		Assert.Equal(new int[] { 15, 1, 0, 0, 0 }, Change(Blue, () => Trigger(Blue[3], null)));
		Assert.Equal(new int[] { 18 + 17 + 16, 0, 0, 0, 0 }, Change(Blue, () =>
		{
			Trigger(Blue[3], null, false, 11, 30);
			Trigger(Blue[3], null, false, 11, 50);
			Trigger(Blue[3], null, false, 11, 70);
		}));

		// Earth: more attack for the allies until their turn ends
		int damage = Blue[0].GetTotalDamageValue();
		Trigger(Blue[2], null);
		Assert.Equal(damage + 5, Blue[0].GetTotalDamageValue());
		Blue[0].ResetAbilities();
		Assert.Equal(damage, Blue[0].GetTotalDamageValue());

		// Water: a buffed ally's turn debuffs the enemies, whose next two hits in a turn do not diminish
		Trigger(Blue[1], null);
		Blue[1].SetActive(true);
		Assert.Contains("Affected by DR Aura!", Run("show"));
		Assert.Equal(new int[] { -7, 0 }, Change(Red, () =>
		{
			for(int i = 0; i < 4; i++)
			{
				Red[0].TakeDamage(2, false, null);
			}
		}));

		// Lightning: one enemy
		Assert.Equal(new int[] { -20 }, Array.FindAll(Change(Red, () => Trigger(Blue[4], null)), d => d != 0));
	}

	[Fact]
	public void HitPassiveAndDeathAbilities()
	{
		Battle("Penguin Training Grounds", 15, 1, 18, 1, 21, 1, 24, 1, 27, 1);

		// Bloodlust: more attack while at or under 30 hit points, checked every frame
		int damage = Blue[0].GetTotalDamageValue();
		Blue[0].hitpoints = 30;
		Assert.Contains("Bloodlust!", Run("wait 0.1", "show"));
		Assert.Equal(damage + 10, Blue[0].GetTotalDamageValue());
		Blue[0].Heal(20, false);
		Run("wait 0.1");
		Assert.Equal(damage, Blue[0].GetTotalDamageValue());

		// Lifesteal: heals itself by a part of its damage (0.3 of 40, halved)
		Blue[1].hitpoints = 1;
		Assert.Equal(new int[] { 0, 6, 0, 0, 0 }, Change(Blue, () => Trigger(Blue[1], Red[0])));

		// Shadowcopy: runs the ability of the stone it hits if that one acts when hit by an ally
		Trigger(Blue[2], Blue[1]);
		Assert.DoesNotContain("Copied!", Run("show"));
		Trigger(Blue[2], Red[0]);
		string copied = Run("show");
		Assert.Contains("Copied!", copied);
		Assert.Contains("+2DR Buff", copied);

		// Poison: the stone loses 5 each time its turn ends, three times
		Trigger(Blue[3], Red[1]);
		Assert.Contains("Poisoned!", Run("wait 1", "show"));
		Assert.Equal(new int[] { 0, -15 }, Change(Red, () =>
		{
			for(int i = 0; i < 4; i++)
			{
				Red[1].SetActive(true);
				Red[1].SetActive(false);
			}
		}));

		// Resurrection: 1.5 s after it dies its killer takes 30
		Blue[4].TakeDamage(Blue[4].hitpoints, false, Red[1]);
		Assert.Equal(new int[] { 0, -30 }, Change(Red, () => Run("wait 3")));
	}
}
