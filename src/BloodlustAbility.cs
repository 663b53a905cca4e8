/*
 * Gives its rock a lasting attack bonus while the rock's hitpoints are at or below
 * healthThreshold, and takes the bonus back once they rise above it. TriggerAbilityEffect makes
 * that decision. It uses the inherited spellsPlaying counter as an on/off flag:
 * StartParticleAnimation raises it when the buff goes on, and StopParticleAnimation lowers it when
 * the buff comes off. The particle object is kept at a fixed offset from the rock every frame, and
 * sound goes through the scene's AudioController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BloodlustAbility : Abilities
{
    public int healthThreshold;
    public int bonusDamageAmount;
    RockControllerScript rockController;
    private ParticleSystem procParticleEffect;
    private Vector3 initialDistance;

    // Use this for initialization
    void Start ()
    {
        //Set ability type
        this.abilityType = (int)AbilityType.TYPE_SPECIAL;

        rockController = transform.parent.GetComponentInChildren<RockControllerScript>();
        // The offset is captured once here and reapplied each frame by
        // SetCorrectLocationForParticles. It relies on rockController being found under the same
        // parent.
        initialDistance = this.transform.position - rockController.transform.position;
        procParticleEffect = GetComponent<ParticleSystem>();

        //So that we don't immediately render the particles
        StartCoroutine(StartInitialParticles());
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
        audioController.PlayOrcAbilitySound();
    }
    void StartParticleAnimation()
    {
        spellsPlaying++;
        procParticleEffect.Play();

    }
    void StopParticleAnimation()
    {
        procParticleEffect.Stop();
        spellsPlaying--;

    }

    /// <summary>
    /// Plays the effect for one second at start-up without touching spellsPlaying, so the buff
    /// state still reads as off afterwards.
    /// </summary>
    IEnumerator StartInitialParticles()
    {
        procParticleEffect.Play();
        yield return new WaitForSeconds(1);
        procParticleEffect.Stop();
    }

    void BuffOwnAttack(RockControllerScript self, int level, int maxLevel)
    {
        int bonusDamage = 0;
        float tempDamage = 0;
        if (maxLevel == 30)
        {
            // Scales bonusDamageAmount up from a factor of 0.5 at level 1, then truncates toward
            // zero. Example: bonusDamageAmount 20, level 11 and maxLevel 30 give (10 × 0.0125 +
            // 0.5) × 20 = 12.5, so 12.
            tempDamage = ((level - 1) * (12.5f / 1000.0f) + 0.5f) * bonusDamageAmount;
            bonusDamage = (int)tempDamage;
        }
        else if (maxLevel == 50)
        {
            tempDamage = ((level - 1) * (0.73f / 100.0f) + 0.5f) * bonusDamageAmount;
            bonusDamage = (int)tempDamage;
        }
        else
        {
            tempDamage = ((level - 1) * (51f / 10000.0f) + 0.5f) * bonusDamageAmount;
            bonusDamage = (int)tempDamage;
        }
        self.IncreaseBonusDamagePersistent(bonusDamage, false);
    }

    void DebuffOwnAttack(RockControllerScript self, int level, int maxLevel)
    {
        int bonusDamage = 0;
        float tempDamage = 0;
        if (maxLevel == 30)
        {
            tempDamage = ((level - 1) * (12.5f / 1000.0f) + 0.5f) * bonusDamageAmount;
            bonusDamage = (int)tempDamage;
        }
        else if (maxLevel == 50)
        {
            tempDamage = ((level - 1) * (0.73f / 100.0f) + 0.5f) * bonusDamageAmount;
            bonusDamage = (int)tempDamage;
        }
        else
        {
            tempDamage = ((level - 1) * (51f / 10000.0f) + 0.5f) * bonusDamageAmount;
            bonusDamage = (int)tempDamage;
        }
        // Uses the same formula as BuffOwnAttack with the sign flipped. The amount is recomputed
        // from this call's level and maxLevel rather than stored when the buff was applied.
        self.IncreaseBonusDamagePersistent(-bonusDamage, false);
    }
    #region Ability Handling

    public override void TriggerSound()
    {
        PlaySound();
    }
    public override void TriggerAbilityVisual()
    {
        StartParticleAnimation();
    }

    public override void StopAbilityVisual()
    {
        StopParticleAnimation();
    }

    public override void TriggerAbilityEffect(List<RockControllerScript> friendlyRocks, List<RockControllerScript> enemyRocks, RockControllerScript self, RockControllerScript target, bool isMegaProc, int level, int maxLevel)
    {
        if (self.hitpoints <= healthThreshold && self.isAlive())
        {
            // Guards against stacking: while the counter is non-zero the buff is already on, so
            // nothing is added again.
            if (IsSpellPlaying() == false)
            {
                self.PlayAbilityText("Bloodlust", "0", false);

                //Play visuals
                rockController.PlayVisual(false);
                rockController.PlaySound(false);

                //Apply ability effect
                BuffOwnAttack(self, level, maxLevel);
            }
        }
        else if (IsSpellPlaying() == true)
        {
            // Reached when the rock is above the threshold, or dead, while the buff is on.
            // Stopping the visual lowers the counter so the next low-health trigger can buff
            // again.
            StopAbilityVisual();
            DebuffOwnAttack(self, level, maxLevel);

        }
    }

    /// <summary>
    /// Reset only stops the visual and lowers the counter while the buff is active; it does not
    /// call DebuffOwnAttack.
    /// </summary>
    public override void Reset()
    {
        if (IsSpellPlaying())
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
