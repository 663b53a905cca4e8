/*
 * Hits one randomly chosen living enemy rock for level-scaled damage, doubled on a mega proc. When
 * no enemy is alive it does nothing at all, not even the visual or sound. DamageRandomEnemy first
 * scans for any living enemy, and only then draws random indices until it lands on one. The
 * particle object follows the rock at the offset taken in Start. StartParticleAnimation keeps the
 * inherited spellsPlaying counter up until the particles finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LightningAbility : Abilities
{
    public int damageDealthAmount;
    RockControllerScript rockController;
    private ParticleSystem procParticleEffect;
    private Vector3 initialDistance;
    private float playTime;


    // Use this for initialization
    void Start()
    {
        //Set ability type
        this.abilityType = (int)AbilityType.TYPE_DAMAGE;

        rockController = transform.parent.GetComponentInChildren<RockControllerScript>();
        initialDistance = this.transform.position - rockController.transform.position;
        procParticleEffect = GetComponent<ParticleSystem>();
        // Seconds of emission before StartParticleAnimation stops the particles.
        playTime = 0.75f;

        //Start Ability
        TriggerAbilityVisual();
    }

    // Update is called once per frame
    void Update()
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
        audioController.PlayPantherAbilitySound();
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

    void DamageRandomEnemy(List<RockControllerScript> enemyRocks, bool isMegaProc, int level, int maxLevel)
    {

        bool isThereAnEnemyAlive = false;
        bool hasFoundAliveRandomEnemy = false;
        int randomRock = 0;
        //Find if there is atleast alive one enemy to attack
        for (int i = 0; i < enemyRocks.Count; i++)
        {
            // This pre-check is what lets the random loop below end; without a living enemy that
            // loop would draw forever. An empty list also skips everything.
            if (enemyRocks[i].isAlive())
            {
                isThereAnEnemyAlive = true;
                break;
            }
        }

        if (isThereAnEnemyAlive == true)
        {
            //Generate random alive enemy to attack
            while (!hasFoundAliveRandomEnemy)
            {
                // The int overload excludes the upper bound, so indices run from 0 to Count − 1.
                // Draws repeat on dead rocks; with one living enemy out of four, each draw hits it
                // with probability 1/4.
                randomRock = Random.Range(0, enemyRocks.Count);
                if (enemyRocks[randomRock].isAlive())
                {
                    hasFoundAliveRandomEnemy = true;
                }
            }

            //Play visuals
            rockController.PlayVisual(true);
            rockController.PlaySound(true);

            //Do Damage on random enemy
            int damageDealt = 0;
            float tempDamage = 0;
            if (maxLevel == 30)
            {
                // Example: damageDealthAmount 50, level 5 and maxLevel 30 give (4 × 0.0125 + 0.5)
                // × 50 = 27.5, truncated to 27, or 54 on a mega proc.
                tempDamage = ((level - 1) * (12.5f / 1000.0f) + 0.5f) * this.damageDealthAmount;
                damageDealt = (int)tempDamage;
            }
            else if (maxLevel == 50)
            {
                tempDamage = ((level - 1) * (0.73f / 100.0f) + 0.5f) * this.damageDealthAmount;
                damageDealt = (int)tempDamage;
            }
            else
            {
                tempDamage = ((level - 1) * (51f / 10000.0f) + 0.5f) * this.damageDealthAmount;
                damageDealt = (int)tempDamage;
            }
            if (isMegaProc)
            {
                damageDealt *= 2;
            }
            // Only the drawn rock is hit, and this ability's rock is passed along to TakeDamage.
            enemyRocks[randomRock].TakeDamage(damageDealt, true, rockController, true);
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
        // Only the enemy list matters; self, target and friendly rocks are ignored.
        DamageRandomEnemy(enemyRocks, isMegaProc, level, maxLevel);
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
