/*
 * Copies a damage-type ability from the target rock. When the target's ability reports
 * TYPE_DAMAGE, its TriggerAbilityEffect runs with this call's lists, self, mega flag and level,
 * followed by the Copy text and sound. Any other ability type leaves only the visual. The particle
 * object tracks the rock at the offset taken in Start, and StartParticleAnimation keeps the
 * inherited spellsPlaying counter raised while particles play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShadowcopyAbility : Abilities
{
    RockControllerScript rockController;
    private ParticleSystem procParticleEffect;
    private Vector3 initialDistance;
    private float playTime;

    // Use this for initialization
    void Start ()
    {
        //Set ability type
        this.abilityType = (int)AbilityType.TYPE_HEAL;

        rockController = transform.parent.GetComponentInChildren<RockControllerScript>();
        initialDistance = this.transform.position - rockController.transform.position;
        procParticleEffect = GetComponent<ParticleSystem>();
        playTime = 2.0f; 

        //Start Ability
        TriggerAbilityVisual();
    }
	
	// Update is called once per frame
	void Update ()
    {
        SetCorrectLocationForParticles();
    }

    private void SetCorrectLocationForParticles()
    {
        this.transform.position = rockController.transform.position + initialDistance;
    }
    void PlaySound()
    {
        AudioControllerScript audioController = GameObject.Find("AudioController").GetComponent<AudioControllerScript>();
        audioController.PlayGhostAbilitySound();
    }
    IEnumerator StartParticleAnimation()
    {
        spellsPlaying++;
        procParticleEffect.Play();
        yield return new WaitForSeconds(playTime);
        procParticleEffect.Stop();
        while (procParticleEffect.isPlaying) yield return 0;
        spellsPlaying--;

    }

    void TryCopyTargetAbility(List<RockControllerScript> friendlyRocks, List<RockControllerScript> enemyRocks, RockControllerScript self, RockControllerScript target, bool isMegaProc, int level, int maxLevel)
    {
        // The visual plays on every trigger, whether or not anything is copied; sound and text
        // play only on a copy.
        rockController.PlayVisual(true);
        //No need to check for self as a target, we should not be able to target ourselves
        if (target.ability.GetAbilityType() == (int)AbilityType.TYPE_DAMAGE)
        {
            // Runs on the target's component, so that ability's own fields apply, such as its
            // damage amount and the rock it found in Start, which it uses for visuals and passes
            // to TakeDamage. For a FireAbility, the enemies hit are this call's enemyRocks.
            target.ability.TriggerAbilityEffect(friendlyRocks, enemyRocks, self, target, isMegaProc, level, maxLevel);
            self.PlayAbilityText("Copy", "0", true);
            rockController.PlaySound(true);
        }

    }
    #region Ability Handling

    public override void TriggerSound()
    {
        PlaySound();
    }
    public override void TriggerAbilityVisual()
    {
        StartCoroutine(StartParticleAnimation());
    }

    public override void StopAbilityVisual()
    {
        procParticleEffect.Stop();
    }

    public override void TriggerAbilityEffect(List<RockControllerScript> friendlyRocks, List<RockControllerScript> enemyRocks, RockControllerScript self, RockControllerScript target, bool isMegaProc, int level, int maxLevel)
    {
        TryCopyTargetAbility(friendlyRocks, enemyRocks, self, target, isMegaProc, level, maxLevel);
    }

    public override void Reset()
    {
        StopAbilityVisual();
    }
    #endregion
    public override bool IsSpellPlaying()
    {
        return (spellsPlaying != 0);
    }

    public override int GetAbilityType()
    {
        // Returns the type set in Start; a copier compares this value against TYPE_DAMAGE.
        return abilityType;
    }
}
