/*
 * Gives every living allied rock a one-turn attack bonus, scaled by level and doubled on a mega
 * proc, and shows the amount over each ally. Start plays the particle effect once. Each
 * StartParticleAnimation run keeps the inherited spellsPlaying counter raised until the particles
 * have fully stopped, and IsSpellPlaying reports that counter. The particle object follows the
 * rock at the offset taken in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EarthAbility : Abilities
{
    public int bonusDamageAmount;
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
        // Seconds StartParticleAnimation waits before stopping the particles.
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
        audioController.PlayCowAbilitySound();
    }
    IEnumerator StartParticleAnimation()
    {
        spellsPlaying++;
        procParticleEffect.Play();
        yield return new WaitForSeconds(playTime);
        procParticleEffect.Stop();
        while (procParticleEffect.isPlaying) yield return 0;
        // Waiting for isPlaying to go false lets lingering particles finish. The counter drops
        // only after the effect is fully gone, including when StopAbilityVisual cuts it short.
        spellsPlaying--;

    }
    void BuffAllAlliesAttack(List<RockControllerScript> allyRocks, bool isMegaProc, int level, int maxLevel)
    {
        // Visual and sound fire once per trigger, before the loop, even if no ally is alive.
        rockController.PlayVisual(true);
        rockController.PlaySound(true);
        for (int i = 0; i < allyRocks.Count; i++)
        {
            // Dead allies are skipped. The ability's own rock is not excluded, so it is buffed too
            // if it is in the list.
            if (allyRocks[i].isAlive())
            {
                int bonusDamage = 0;
                float tempDamage = 0;
                if (maxLevel == 30)
                {
                    // Example: bonusDamageAmount 10, level 30 and maxLevel 30 give (29 × 0.0125 +
                    // 0.5) × 10 = 8.625, truncated to 8; a mega proc makes it 16.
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
                if (isMegaProc)
                {
                    // Doubling happens after truncation, so a mega-proc result is always even.
                    bonusDamage *= 2;
                }
                allyRocks[i].IncreaseBonusDamageForOneTurn(bonusDamage, true);
                allyRocks[i].PlayAbilityText("Earth", bonusDamage.ToString(), true);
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
        BuffAllAlliesAttack(friendlyRocks, isMegaProc, level, maxLevel);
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
