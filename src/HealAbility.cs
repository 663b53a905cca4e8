/*
 * Heals every living allied rock except this ability's own rock by a level-scaled amount, doubled
 * on a mega proc, and shows the amount over each one. Visual and sound play once per trigger,
 * before the loop. The particle object tracks the rock at the offset taken in Start.
 * StartParticleAnimation keeps the inherited spellsPlaying counter raised while particles are
 * live, and IsSpellPlaying reports that counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HealAbility : Abilities
{
    public int healAmount;
    RockControllerScript rockController;
    private ParticleSystem procParticleEffect;
    private Vector3 initialDistance;
    private float playTime;
    // Use this for initialization
    void Start ()
    {
        //Set ability type
        this.abilityType = (int)AbilityType.TYPE_DAMAGE;

        rockController = transform.parent.GetComponentInChildren<RockControllerScript>();
        initialDistance = this.transform.position - rockController.transform.position;
        procParticleEffect = GetComponent<ParticleSystem>();
        // A zero wait means StartParticleAnimation stops the particles almost as soon as it starts
        // them.
        playTime = 0;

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
        audioController.PlayPigAbilitySound();
    }
    IEnumerator StartParticleAnimation()
    {
        // Raised before Play so IsSpellPlaying is true for the whole run.
        spellsPlaying++;
        procParticleEffect.Play();
        yield return new WaitForSeconds(playTime);
        procParticleEffect.Stop();
        while (procParticleEffect.isPlaying) yield return 0;
        spellsPlaying--;

    }
    void HealAllAllies(List<RockControllerScript> allyRocks, bool isMegaProc, int level, int maxLevel)
    {
        //Play visuals
        rockController.PlayVisual(true);
        rockController.PlaySound(true);
        for (int i = 0; i < allyRocks.Count; i++)
        {
            // Excludes the rock found in Start rather than the self argument; every other living
            // ally is healed.
            if (allyRocks[i].isAlive() && allyRocks[i] != this.rockController)
            {
                // This local shadows the healAmount field, which is read through this.healAmount
                // below.
                int healAmount = 0;
                float tempDamage = 0;
                if (maxLevel == 30)
                {
                    // Example: a healAmount field of 30 at level 1 with maxLevel 30 gives 0.5 × 30
                    // = 15. At level 30 it gives 0.8625 × 30 = 25.875, truncated to 25.
                    tempDamage = ((level - 1) * (12.5f / 1000.0f) + 0.5f) * this.healAmount;
                    healAmount = (int)tempDamage;
                }
                else if (maxLevel == 50)
                {
                    tempDamage = ((level - 1) * (0.73f / 100.0f) + 0.5f) * this.healAmount;
                    healAmount = (int)tempDamage;
                }
                else
                {
                    tempDamage = ((level - 1) * (51f / 10000.0f) + 0.5f) * this.healAmount;
                    healAmount = (int)tempDamage;
                }
                if (isMegaProc)
                {
                    // Doubled after truncation, so 25 becomes 50.
                    healAmount *= 2;
                }
                allyRocks[i].Heal(healAmount, true);
                allyRocks[i].PlayAbilityText("Heal", healAmount.ToString(), true);
            }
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
        // Only the friendly list is used; enemies, self and target are ignored.
        HealAllAllies(friendlyRocks, isMegaProc,level, maxLevel);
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
