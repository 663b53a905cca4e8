/*
 * Heals its own rock by a share of that rock's total damage, scaled by level and doubled on a mega
 * proc. It then shows the amount and plays the rock's visual and sound. The particle effect
 * follows the rock at the offset captured in Start. StartParticleAnimation keeps the inherited
 * spellsPlaying counter raised until the particles stop, and IsSpellPlaying returns that counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LifestealAbility : Abilities
{
    /// <summary>
    /// Fraction of the rock's total damage value taken as the base heal, for example 0.25 for a
    /// quarter.
    /// </summary>
    public float lifestealPercent;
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

        //So that we don't immediately render the particles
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
        audioController.PlayVampireAbilitySound();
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

    void HealSelf(RockControllerScript self, bool isMegaProc, int level, int maxLevel)
    {
        // Truncation happens twice: here and after level scaling. Example: total damage 40 and
        // lifestealPercent 0.25 give 10. Level 1 with maxLevel 30 then gives 0.5 × 10 = 5, and a
        // mega proc makes it 10.
        int healAmount = (int)(self.GetTotalDamageValue() * lifestealPercent);
        float tempDamage = 0;
        if (maxLevel == 30)
        {
            tempDamage = ((level - 1) * (12.5f / 1000.0f) + 0.5f) * healAmount;
            healAmount = (int)tempDamage;
        }
        else if (maxLevel == 50)
        {
            tempDamage = ((level - 1) * (0.73f / 100.0f) + 0.5f) * healAmount;
            healAmount = (int)tempDamage;
        }
        else
        {
            // Any maxLevel other than 30 or 50 adds 0.0051 per level above 1.
            tempDamage = ((level - 1) * (51f / 10000.0f) + 0.5f) * healAmount;
            healAmount = (int)tempDamage;
        }
        if (isMegaProc)
        {
            healAmount *= 2;
        }
        // Heals the self argument, while the visual and sound below go through the rock found in
        // Start.
        self.Heal(healAmount, true);
        self.PlayAbilityText("Heal", healAmount.ToString(), true);
        rockController.PlayVisual(true);
        rockController.PlaySound(true);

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
        // Friendly, enemy and target arguments are ignored.
        HealSelf(self, isMegaProc, level, maxLevel);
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
        return abilityType;
    }
}
