/*
 * Deals level-scaled damage to every living enemy rock in one trigger, doubled on a mega proc, and
 * passes this ability's rock along with each hit. The particle effect follows the rock at the
 * offset captured in Start and is played once there. StartParticleAnimation holds the inherited
 * spellsPlaying counter up until the particles finish, and IsSpellPlaying reads that counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireAbility : Abilities
{
    public int damageDealtAmount;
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
        // One second of emission before StartParticleAnimation stops the particles.
        playTime = 1f;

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
        audioController.PlayDragonAbilitySound();
    }
    IEnumerator StartParticleAnimation()
    {
        spellsPlaying++;
        procParticleEffect.Play();
        yield return new WaitForSeconds(playTime);
        procParticleEffect.Stop();
        while (procParticleEffect.isPlaying) yield return 0;
        // Lowered only after isPlaying turns false. Overlapping runs each add and remove one, so
        // the count returns to zero once all have ended.
        spellsPlaying--;

    }

    void DamageAllEnemies(List<RockControllerScript> enemyRocks, bool isMegaProc, int level, int maxLevel)
    {
        //Play visuals
        rockController.PlayVisual(true);
        rockController.PlaySound(true);
        for (int i = 0; i < enemyRocks.Count; i++)
        {
            // Dead enemies are skipped. An empty or all-dead list still plays the visual and sound
            // above.
            if (enemyRocks[i].isAlive())
            {
                int damageDealt = 0;
                float tempDamage = 0;
                if(maxLevel == 30)
                {
                    tempDamage = ((level - 1) * (12.5f / 1000.0f) + 0.5f) * this.damageDealtAmount;
                    damageDealt = (int)tempDamage;
                }
                else if (maxLevel == 50)
                {
                    // Example: damageDealtAmount 40, level 21 and maxLevel 50 give (20 × 0.0073 +
                    // 0.5) × 40 = 25.84, truncated to 25, or 50 on a mega proc.
                    tempDamage = ((level - 1) * (0.73f / 100.0f) + 0.5f) * this.damageDealtAmount;
                    damageDealt = (int)tempDamage;
                }
                else
                {
                    tempDamage = ((level - 1) * (51f / 10000.0f) + 0.5f) * this.damageDealtAmount;
                    damageDealt = (int)tempDamage;
                }
                if (isMegaProc)
                {
                    damageDealt *= 2;
                }
                // This ability's rock is passed to TakeDamage together with the amount.
                enemyRocks[i].TakeDamage(damageDealt, true, rockController, true);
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
        // Only stops emission. A running StartParticleAnimation then sees isPlaying go false and
        // lowers the counter.
        procParticleEffect.Stop();
    }

    public override void TriggerAbilityEffect(List<RockControllerScript> friendlyRocks, List<RockControllerScript> enemyRocks, RockControllerScript self, RockControllerScript target, bool isMegaProc, int level, int maxLevel)
    {
        DamageAllEnemies(enemyRocks, isMegaProc, level, maxLevel);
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
