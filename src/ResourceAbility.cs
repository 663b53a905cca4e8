using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Ability that scatters numOfSpawns copies of one prefab around the rock when triggered.
/// </summary>
public class ResourceAbility : Abilities
{
    // amount of resources the ability spawns
    public int numOfSpawns;

    // the prefab to spawn
    [SerializeField]
    GameObject resourcePrefab;

    // references to control
    SceneControllerScript sceneController;
    RockControllerScript rockController;

    // used to make the particle system follow the rock
    Vector3 initialDistance;

    float playTime;

    #region Abilities Required Methods
	// Use this for initialization
    void Start()
    {
        // Type 4 marks this as a resource ability; other code compares against these type numbers.
        abilityType = 4;

        // get references to controllers
        rockController = transform.parent.GetComponentInChildren<RockControllerScript>();
        sceneController = GameObject.Find("SceneController").GetComponent<SceneControllerScript>();

        // store the initial distance from the rock controller to the particle system
        initialDistance = transform.position - rockController.transform.position;

        TriggerAbilityVisual();
    }
	
	// Update is called once per frame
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
		GameObject.Find("AudioController").GetComponent<AudioControllerScript>().PlayResourceAbilitySound();
    }
    #endregion

	// function that generates the resources on the field and gives them all an initial push in a random direction
	void ThrowResourcesAround()
	{
        // Uses the rock's sound rather than this ability's PlaySound.
        rockController.PlaySound(false);

		// Zero or negative numOfSpawns spawns nothing.
		for(int i = 0; i < numOfSpawns; i++)
		{
			// vary the angle the energy sphere goes
			float tempX = Random.Range(-1f, 1f);
			float tempY = Random.Range(0f, 1f);
			float tempZ = Random.Range(-1f, 1f);
			Vector3 tempVector = new Vector3(tempX, tempY, tempZ);
			tempVector.Normalize();

			// spawn obejct and parent it
			GameObject tempObject = Instantiate(resourcePrefab, transform.position, Quaternion.identity) as GameObject;
			// Parented to the scene controller so loot stays in the scene independent of the rock.
			tempObject.transform.parent = sceneController.transform;

			// custimize force based on type
			float forceAmount = 100f;
			tempObject.rigidbody.AddForce(tempVector * forceAmount, ForceMode.Impulse);
		}
	}

    #region implemented abstract members of Abilties

	public override void TriggerSound ()
	{
		PlaySound();
	}

	public override void TriggerAbilityVisual ()
	{
	}

	public override void StopAbilityVisual ()
	{
	}

	public override void TriggerAbilityEffect (List<RockControllerScript> friendlyRocks, List<RockControllerScript> enemyRocks, RockControllerScript self, RockControllerScript target, bool isMegaProc, int level, int maxLevel)
	{
		ThrowResourcesAround();
	}

	public override void Reset ()
	{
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
