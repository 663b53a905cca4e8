/*
 * Applies a damage-over-time effect to the given target rock. The per-turn damage is
 * poisonDamagePerTurn scaled by level and doubled on a mega proc, and it lasts numOfTurnsPoisoned
 * turns. The effect runs as a coroutine so the Poison text can appear half a second after the
 * effect is set. The particle object tracks the rock at the offset captured in Start, and
 * StartParticleAnimation keeps the inherited spellsPlaying counter raised until the particles end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoisonAbility : Abilities
{
    public int numOfTurnsPoisoned;
    public int poisonDamagePerTurn;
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
        audioController.PlayMummyAbilitySound();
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
    /// <summary>
    /// Runs as a coroutine started from TriggerAbilityEffect, so the caller returns before the text
    /// appears.
    /// </summary>
    IEnumerator PutDotOnEnemy(RockControllerScript target, bool isMegaProc, int level, int maxLevel)
    {
        rockController.PlayVisual(true);
        rockController.PlaySound(true);
        int damageToDeal = 0;
        float tempDamage = 0;
        if (maxLevel == 30)
        {
            tempDamage = ((level - 1) * (12.5f / 1000.0f) + 0.5f) * poisonDamagePerTurn;
            damageToDeal = (int)tempDamage;
        }
        else if (maxLevel == 50)
        {
            // Example: poisonDamagePerTurn 8, level 50 and maxLevel 50 give (49 × 0.0073 + 0.5) ×
            // 8 ≈ 6.86, truncated to 6, or 12 on a mega proc.
            tempDamage = ((level - 1) * (0.73f / 100.0f) + 0.5f) * poisonDamagePerTurn;
            damageToDeal = (int)tempDamage;
        }
        else
        {
            tempDamage = ((level - 1) * (51f / 10000.0f) + 0.5f) * poisonDamagePerTurn;
            damageToDeal = (int)tempDamage;
        }
        if (isMegaProc)
        {
            damageToDeal *= 2;
        }
        // Duration and per-turn damage are handed over in full; how the ticks happen is up to the
        // target.
        target.SetDot(numOfTurnsPoisoned, damageToDeal, true);
        yield return new WaitForSeconds(0.5f);
        // Shown after the half-second pause, with its value fixed at "0".
        target.PlayAbilityText("Poison", "0", true);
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
        // Only the target is used; the friendly and enemy lists and self are ignored.
        StartCoroutine(PutDotOnEnemy(target,isMegaProc, level, maxLevel));
        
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
