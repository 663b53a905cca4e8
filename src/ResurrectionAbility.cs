/*
 * On trigger, deals level-scaled damage, doubled on a mega proc, either to the given target or,
 * when the target is null, to a random living enemy. DeathPulse runs as a coroutine: it works out
 * the damage first, plays the rock's visual and sound, and lands the hit 1.5 seconds later. Half a
 * second after that, or half a second after starting when no one can be hit, it clears
 * playingAnimation on the rock found in Start. The particle object follows that rock at a fixed
 * offset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResurrectionAbility : Abilities
{
    public int deathPulseDamage;
    RockControllerScript rockController;
    private ParticleSystem procParticleEffect;
    private Vector3 initialDistance;
    private float playTime;

    // Use this for initialization
    void Start ()
    {
        //Set ability type
        this.abilityType = (int)AbilityType.TYPE_RESURRECT;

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
        audioController.PlaySkeletonAbilitySound();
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
    IEnumerator DeathPulse(RockControllerScript target, List<RockControllerScript> enemyRocks, bool isMegaProc, int level, int maxLevel)
    {

        int damageToTake = 0;
        float tempDamage = 0;
        if (maxLevel == 30)
        {
            // Example: deathPulseDamage 60, level 11 and maxLevel 30 give (10 × 0.0125 + 0.5) × 60
            // = 37.5, truncated to 37, or 74 on a mega proc.
            tempDamage = ((level - 1) * (12.5f / 1000.0f) + 0.5f) * this.deathPulseDamage;
            damageToTake = (int)tempDamage;
        }
        else if (maxLevel == 50)
        {
            tempDamage = ((level - 1) * (0.73f / 100.0f) + 0.5f) * this.deathPulseDamage;
            damageToTake = (int)tempDamage;
        }
        else
        {
            tempDamage = ((level - 1) * (51f / 10000.0f) + 0.5f) * this.deathPulseDamage;
            damageToTake = (int)tempDamage;
        }
        if (isMegaProc)
        {
            damageToTake *= 2;
        }

        //We have found a rock to resurrect in the death order
        if(target != null)
        {
            rockController.PlayVisual(true);
            rockController.PlaySound(true);
            // The pause between the visual starting and the damage landing.
            yield return new WaitForSeconds(1.5f);
            target.TakeDamage(damageToTake, true, rockController, true);
        }
        //We need to deal pure damage to some other enemy because we have not found a unit to resurrect
        else
        {
            bool isThereAnEnemyAlive = false;
            bool hasFoundAliveRandomEnemy = false;
            int randomRock = 0;
            //Find if there is atleast alive one enemy to attack
            for (int i = 0; i < enemyRocks.Count; i++)
            {
                // Pre-check so the random draw below always has a living rock to land on. With
                // none alive, no visual, sound or damage happens.
                if (enemyRocks[i].isAlive())
                {
                    isThereAnEnemyAlive = true;
                    break;
                }
            }

            if(isThereAnEnemyAlive == true)
            {
                //Generate random alive enemy to attack
                while (!hasFoundAliveRandomEnemy)
                {
                    // Integer Range excludes Count, so every index drawn is valid; draws repeat
                    // until a living rock comes up.
                    randomRock = Random.Range(0, enemyRocks.Count);
                    if (enemyRocks[randomRock].isAlive())
                    {
                        hasFoundAliveRandomEnemy = true;
                    }
                }
                //Play visuals
                rockController.PlayVisual(true);
                rockController.PlaySound(true);
                yield return new WaitForSeconds(1.5f);
                enemyRocks[randomRock].TakeDamage(damageToTake, true, rockController, true);
            }
        }

        // Reached on every path. playingAnimation is cleared 2 seconds after the trigger when
        // something was hit, and 0.5 seconds after it otherwise.
        yield return new WaitForSeconds(0.5f);
        // Set on the rock found in Start, not on the target.
        rockController.playingAnimation = false;
        // Waits one more frame before the coroutine ends.
        yield return 0;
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
        // The friendly list and self are not used.
        StartCoroutine(DeathPulse(target, enemyRocks, isMegaProc, level, maxLevel));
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
