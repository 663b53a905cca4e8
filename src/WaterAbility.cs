/*
 * An ability that, when triggered, gives every alive friendly rock a diminishing-returns buff and
 * plays its own sound and visual. Its particle object sits at a fixed offset from the sibling
 * rock; the offset is recorded in Start and reapplied every frame in Update. The visual runs as a
 * coroutine that keeps spellsPlaying above zero until the particles die out, and that count is
 * what IsSpellPlaying reports.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class WaterAbility : Abilities
{

    RockControllerScript rockController;
    ParticleSystem procParticleEffect;
    Vector3 initialDistance;
    float playTime;
	public int diminishingReturnsCount;
	
 	void Start()
    {
        this.abilityType = (int)AbilityType.TYPE_DAMAGE;
        rockController = transform.parent.GetComponentInChildren<RockControllerScript>();
        initialDistance = transform.position - rockController.transform.position;


        procParticleEffect = GetComponent<ParticleSystem>();
        // The particles emit for half a second, after which StartParticleAnimation waits for the
        // remaining ones to finish.
        playTime = .5f;
		TriggerAbilityVisual();
    }

    void Update()
    {
        SetCorrectLocationForParticles();
    }

    void SetCorrectLocationForParticles()
    {
        transform.position = rockController.transform.position + initialDistance;
    }

    void PlaySound()
    {
		GameObject.Find("AudioController").GetComponent<AudioControllerScript>().PlayPenguinAbilitySound();
    }

	private IEnumerator StartParticleAnimation()
	{
        spellsPlaying++;
		procParticleEffect.Play();
		yield return new WaitForSeconds(playTime);
		procParticleEffect.Stop();

		// Stop only ends emission, so this loop waits until existing particles are gone before
		// spellsPlaying is lowered.
		while(procParticleEffect.isPlaying)  
		{
			yield return 0;
		}

        spellsPlaying--;
	}

	void BuffAllAlliesDiminishingReturns(List<RockControllerScript> allyRocks, bool isMegaProc, int level, int maxLevel)
	{
        rockController.PlayVisual(true);
        rockController.PlaySound(true);
		for(int i = 0; i < allyRocks.Count; i++)
		{
            if(allyRocks[i].isAlive())
            {
    			int tempDimishingReturns = diminishingReturnsCount;

                // A mega proc doubles the buff: a diminishingReturnsCount of 3 becomes 6, and that
                // number is also the floating text shown.
                if (isMegaProc)
                {
                    tempDimishingReturns *= 2;
                }

    			allyRocks[i].SetDimishingReturnsBuff(tempDimishingReturns, true);
                allyRocks[i].PlayAbilityText("Water", tempDimishingReturns.ToString(), true);
            }
		}
	}

	#region implemented abstract members of Abilties

	public override void TriggerSound ()
	{
		PlaySound();
	}

	public override void TriggerAbilityVisual ()
	{
		StartCoroutine(StartParticleAnimation());
	}

    public override void StopAbilityVisual()
    {
        procParticleEffect.Stop();
    }

	public override void TriggerAbilityEffect (List<RockControllerScript> friendlyRocks, List<RockControllerScript> enemyRocks, RockControllerScript self, RockControllerScript target, bool isMegaProc, int level, int maxLevel)
	{
		BuffAllAlliesDiminishingReturns(friendlyRocks, isMegaProc, level, maxLevel);
	}

	public override void Reset ()
	{
        StopAbilityVisual();
	}

    public override bool IsSpellPlaying ()
    {
        return spellsPlaying != 0;
    }

    public override int GetAbilityType()
    {
        return abilityType;
    }

	#endregion

}
