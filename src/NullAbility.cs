/*
 * A placeholder ability of the basic type that does nothing. Every override and helper is empty,
 * no particles or sound are used, and IsSpellPlaying always reports false, so callers can treat it
 * like any other ability without special cases.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NullAbility : Abilities
{
    

    // Use this for initialization
    void Start ()
    {
        //Set ability type
        this.abilityType = (int)AbilityType.TYPE_BASIC;

    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    private void SetCorrectLocationForParticles()
    {
    }
    void PlaySound()
    {
    }
    IEnumerator StartParticleAnimation()
    {
        // Yields once so the method is still a valid iterator.
        yield return 0;
    }
    #region Ability Handling

    void PutDotOnEnemy(RockControllerScript target)
    {
    }
    public override void TriggerSound()
    {
    }
    public override void TriggerAbilityVisual()
    {
    }

    public override void StopAbilityVisual()
    {
    }

    public override void TriggerAbilityEffect(List<RockControllerScript> friendlyRocks, List<RockControllerScript> enemyRocks, RockControllerScript self, RockControllerScript target, bool isMegaProc, int level, int maxLevel)
    {
    }

    public override void Reset()
    {
    }
    #endregion
    public override bool IsSpellPlaying()
    {
        // Fixed at false because no spellsPlaying counting happens here.
        return false;
    }

    public override int GetAbilityType()
    {
        return abilityType;
    }
}
