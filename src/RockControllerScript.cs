using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RockControllerScript : MonoBehaviour {

	//Properties
	private const float delayTimer = 1.0f; //Delay timer states how long until collision physics are applied to reset for turn end
	private const float maximumMovementTimer = 10.0f;
	private MarkerScript marker;
	private HealthDisplayController healthDisplay;
	private ItemDropController itemDropController;

	//Public
	public RockData rockData;
	public Abilities ability;
	public GameObject inGamePopUp;
	public GameObject portalPrefab;
	public GameObject stoneFreezePrefab;
	public GameObject stoneDeathPrefab;
	public NetworkTracerScript myTracer;
	public List<GameObject> currentTexts = new List<GameObject>();
	public int hitpoints;
	public bool isRed;
	
	//Private
	private Vector3 startPosition; //Keep track of original position When it's not his turn
	private Quaternion startRotation; //Keep track of original rotation When it's not his turn
	private float forceMultiplier;
	
	//Public
	public int rockID; //Identification a stone
	public int maxHealth; //Keeps track of starting HP
	public bool playingAnimation; //Tells us if we're playing a death or revival
	
	//Private
	private bool isDead;
	private bool activeTurn;
	private bool positionReset;
	private bool inPhysicsTimerDelay; //For preventing bad rigidbody settings changes while colliding
	private bool stoneHasMovedTooLong;
	private bool firstCollisionWithTerrain;
	private RockControllerScript lastAttacker;
	private float bonusSpeedPercentage;
	private int bonusDamageForOneRound;
	private int bonusDamagePersistent;
	private int dotCount; //For poison
	private int dotDamage; //Also for poison, tracks the highest source of dot
	private int diminishingReturnsCounter; //Tracks how many attack until diminishing returns needs to run
	private int specialDimishingReturnsDebuff; //A debuff that affects diminishing returns
	private int specialDiminishingReturnsBuff; //A debuff to all enemies that affects diminishing returns	
	private bool hasTakenAbilityTurn; //Separate with bonus turn, used for determining if ability should end when needed
	private bool hasAbilityProccedThisTurn;
	private Renderer[] colorRenderers;
	private Color[] originalMaterialColors;
	private List<Material> materialList;
	private Color redColor = new Color(255f/255f, 74f/255f, 74f/255f);
	private Color blueColor = new Color(33f/255f, 132f/255f, 225f/255f);
	private Color greenColor = new Color(33f/255f, 255f/255f, 115f/255f);
	
	//Initialization Functions
	void Awake()
	{
		itemDropController = Controllers.GetSceneController().GetComponent<ItemDropController>(); //Obtain the reference to the ItemDropController in the scene
		
		marker = gameObject.GetComponent<MarkerScript>();
		healthDisplay = gameObject.transform.parent.gameObject.GetComponentInChildren<HealthDisplayController>();
		healthDisplay.SetRockControllerReference(gameObject, Controllers.GetGameController().playerID);
		GetAllMaterialsAndColors();
	}
	
	void Start() 
	{		
		//Init properties
		activeTurn = true;
		startPosition = transform.position; //Keep track of original position When it's not his turn
		startRotation = transform.rotation; //Keep track of original rotation When it's not his turn
		positionReset = true;
		
		hitpoints = rockData.GetMaxHP();
		maxHealth = hitpoints;
		bonusSpeedPercentage = 0.0f;
		bonusDamageForOneRound = 0;
		bonusDamagePersistent = 0;
		isDead = false;
		inPhysicsTimerDelay = false;
		stoneHasMovedTooLong = false;
		forceMultiplier = 4.0f;
		
		gameObject.rigidbody.angularDrag = 0.5f;
		gameObject.rigidbody.drag = 1.0f;
		firstCollisionWithTerrain = false;
		
		dotCount = 0;
		dotDamage = 0;
		diminishingReturnsCounter = 0;
		specialDiminishingReturnsBuff = 0;
		specialDimishingReturnsDebuff = 0;
		
		playingAnimation = false;
	}
	
	//Main function, has all that a rock needs to complete
	void Update () 
	{	
		// isDead keeps the death coroutine from starting again on later frames while hitpoints
		// stay at or below zero.
		if(!isDead && !isAlive()) //Check to see if I just died, plays death animation if needed.
		{
			StartCoroutine(SetDeath());
		}
		
		CheckAbility();
		
		//Update all my information
		if(isAlive())
		{		
			healthDisplay.DisplayHealth(hitpoints, maxHealth, rockData.GetCurrentLevel());
		}
		
		if(Input.GetKeyDown(KeyCode.Space))
		{
		}
	}
	
	private void CheckAbility()
	{
		switch(ability.GetAbilityType())
		{
		//Melee
		case (int)Abilities.AbilityType.TYPE_DAMAGE:
			break;
			
		//Instant
		case 4:
			break;
			
		//Versus Melee
		case (int)Abilities.AbilityType.TYPE_HEAL:
			break;
			
		//On Death Melee
		case (int)Abilities.AbilityType.TYPE_RESURRECT:
			break;
			
		//Alive Passive
		case (int)Abilities.AbilityType.TYPE_SPECIAL:
			ability.TriggerAbilityEffect(GetFriendlyRocks(), GetEnemyRocks(), this, null, false, rockData.GetCurrentLevel(), rockData.GetRockMaxLevel());
			break;
		default:
			break;
		}
	}
	
	//Rigidbody
	void SetRigidbodySettings(bool isActive)
	{
		//Reset constraints, changing mass will cause constraints to rearrange, messing up future results
		gameObject.rigidbody.constraints = RigidbodyConstraints.None;
		
		if(isActive)
		{
			TurnRockMovable();
			
			gameObject.rigidbody.mass = 1.0f;
			gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionY;			
		}
		else
		{
			TurnRockUnmovable();
			
			gameObject.rigidbody.mass = 10.0f;
			gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;	
		}
	}
	
	public void AddForce(Vector3 dir)
	{
		if(activeTurn)
		{
			StartCoroutine(StartPhysicsDelayTimer()); //Starts timer for physics delay after colliding
			// Stopping by name before restarting keeps only one movement timer running, so a
			// second flick gets the full ten seconds instead of being cut short by the earlier
			// timer.
			StopCoroutine("StartMaximumStoneMovingTimer"); //Restart to not cut off
			StartCoroutine("StartMaximumStoneMovingTimer");
			
			Vector3 localForce = dir * forceMultiplier * (1 + bonusSpeedPercentage);
		 	// Force scales with forceMultiplier and the speed bonus; a 0.25 bonus gives 4 times
		 	// 1.25, which is 5 times the flick direction. It is applied 0.15 above the stone's
		 	// center.
		 	rigidbody.AddForceAtPosition(localForce, collider.transform.position+new Vector3(0.0f, 0.15f, 0.0f), ForceMode.Impulse);
		}
	}
	
	void OnCollisionEnter(Collision col)
	{
		//Check if that objct was another stone
		if((col.gameObject.name.Length > 5) && col.gameObject.name.Substring(2, 4) == "Rock")
		{	
			//Prevent rock to rock collision sounds from playing when surrounded by a single rock
			if(IsActive() && isAlive())
			{
				PlayStoneHitParticleEffect(col.contacts[0].point, true);
			}
			
			//Check if I'm the active player and the lighter object
			if(rigidbody.mass < col.gameObject.rigidbody.mass && IsActive())
			{	
				//Make sure that both the objects are on a different team
				if(col.gameObject.GetComponent<RockControllerScript>().isRed != isRed)
				{
					if(!rockData.GetCritProc())
					{
						//Apply damage to attacked stone
						int dmg = rockData.GetDamage() + bonusDamagePersistent + bonusDamageForOneRound;
						// In the tutorial during the ability step, the blue player's hits deal no
						// damage.
						if(Controllers.GetTutorialController().IsTutorial() 
						   && !isRed && Controllers.GetTutorialController().AbilityObjective())
						{
							dmg = 0;
						}
						
						col.gameObject.GetComponent<RockControllerScript>().TakeDamage(dmg, true, this);
						
						//Check Tutorial for dmg
						if(Controllers.GetTutorialController().IsTutorial() 
						   && !isRed && Controllers.GetTutorialController().DamageObjective())
						{
							Controllers.GetTutorialController().DamageDealt();
							CloseMarker();
						}
					}
					else
					{
						// A critical hit deals one and a half times the full damage, rounded.
						// Example: 7 base damage plus 1 bonus gives 8 times 1.5, which is 12.
						int dmg = Mathf.RoundToInt((rockData.GetDamage() + bonusDamagePersistent + bonusDamageForOneRound) * 1.5f);
						//Apply damage to attacked stone
						if(Controllers.GetTutorialController().IsTutorial() 
						   && !isRed && Controllers.GetTutorialController().AbilityObjective())
						{
							dmg = 0;
						}
						
						col.gameObject.GetComponent<RockControllerScript>().TakeDamage(dmg, true, this);
						
						//Check Tutorial for dmg
						if(Controllers.GetTutorialController().IsTutorial() 
						   && !isRed && Controllers.GetTutorialController().DamageObjective())
						{
							Controllers.GetTutorialController().DamageDealt();
							CloseMarker();
						}
					}
					
					//TriggerAbility
					if(ability.GetAbilityType() == (int)Abilities.AbilityType.TYPE_HEAL && !hasAbilityProccedThisTurn)
					{
						if(rockData.GetAbilityProc())
						{
							ability.TriggerAbilityEffect(
								GetFriendlyRocks(), 
								GetEnemyRocks(), 
								this, 
								col.gameObject.GetComponent<RockControllerScript>(),
								true, rockData.GetCurrentLevel(), rockData.GetRockMaxLevel());
							
							PlayAbilityText("Mega", "0", true);
						}
						else
						{
							ability.TriggerAbilityEffect(
								GetFriendlyRocks(), 
								GetEnemyRocks(), 
								this, 
								col.gameObject.GetComponent<RockControllerScript>(),
								false, rockData.GetCurrentLevel(), rockData.GetRockMaxLevel());
						}
						
						hasAbilityProccedThisTurn = true;
					}
				}
			}
			else if(col.gameObject.GetComponent<RockControllerScript>().IsActive()) //If I recieved a collision while I wasn't the active stone
			{
				//Make sure that both the objects are on a different team
				if(col.gameObject.GetComponent<RockControllerScript>().isRed != isRed)
				{
					
				}
				else
				{
					//Check Tutorial for dmg
					if(Controllers.GetTutorialController().IsTutorial() 
					   && Controllers.GetTutorialController().DamageObjective())
					{
						hasAbilityProccedThisTurn = true;
					}
					
					if(ability.GetAbilityType() == (int)Abilities.AbilityType.TYPE_DAMAGE && !hasAbilityProccedThisTurn)
					{
						if(rockData.GetAbilityProc())
						{
							ability.TriggerAbilityEffect(
								GetFriendlyRocks(), 
								GetEnemyRocks(), 
								this, 
								null,
								true, rockData.GetCurrentLevel(), rockData.GetRockMaxLevel());
							
							PlayAbilityText("Mega", "0", true);
						}
						else
						{
							ability.TriggerAbilityEffect(
								GetFriendlyRocks(), 
								GetEnemyRocks(), 
								this, 
								null,
								false, rockData.GetCurrentLevel(), rockData.GetRockMaxLevel());
						}
						
						hasAbilityProccedThisTurn = true;
						
						//Check if we should close the marker
						if(Controllers.GetTutorialController().IsTutorial() 
						   && Controllers.GetTutorialController().AbilityObjective())
						{
							col.gameObject.GetComponent<RockControllerScript>().CloseMarker();
							Controllers.GetTutorialController().AbilityTriggered();
						}
					}
				}
			}
		}
			
		//See if we should play stone hit sound (in case we ran into terrain or somthing)
		if(isAlive() && IsActive() && col.gameObject.tag != "Floor")
		{
			PlayStoneHitSoundEffect(true);
		}
	}
	
	//For collisions and physics timing
	IEnumerator StartPhysicsDelayTimer() 
	{
		// While this one-second flag is set, the stone counts as still in action even if it has
		// barely moved.
		inPhysicsTimerDelay = true;
		yield return new WaitForSeconds(delayTimer);
		inPhysicsTimerDelay = false;
	}
	
	//For preventing the game from prolonging match times
	IEnumerator StartMaximumStoneMovingTimer()
	{
		stoneHasMovedTooLong = false;	
		yield return new WaitForSeconds(maximumMovementTimer);
		stoneHasMovedTooLong = true;
	}
	
	List<RockControllerScript> GetFriendlyRocks()
	{
		if(isRed)
		{
			return Controllers.GetGameController().GetRedRocks();
		}
		else
		{
			return Controllers.GetGameController().GetBlueRocks();
		}
	}
	
	List<RockControllerScript> GetEnemyRocks()
	{
		if(isRed)
		{
			return Controllers.GetGameController().GetBlueRocks();
		}
		else
		{
			return Controllers.GetGameController().GetRedRocks();
		}
	}
	
	//Check if stone is alive, returns yes or no
	public bool isAlive()
	{
		if(hitpoints <= 0)
		{
			return false;
		}
		
		return true;
	}
	
	//Check if stone is still moving or animating
	public bool StillInAction()
	{
		if(!stoneHasMovedTooLong)
		{
			// A stone counts as busy while the post-flick delay runs, while a living stone still
			// moves faster than 0.7, or while a death or revive animation plays.
			if(inPhysicsTimerDelay || (isAlive() && rigidbody.velocity.magnitude > 0.7f) || playingAnimation)
			{
				return true;
			}
			
			return false;
		}
		
		//Stone moved too long, stop it unless an animation is playing
		if(!playingAnimation)
		{
			rigidbody.velocity = Vector3.zero;
			return false;
		}
		
		return true;
	}
	
	//Animate Death of Stone
	IEnumerator SetDeath()
	{
		// Setting playingAnimation keeps StillInAction true, so the turn waits while the stone
		// fades out.
		playingAnimation = true;
		
		gameObject.rigidbody.mass = 10.0f; //Set mass to 10/10
		gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
		
		// The collider is turned off so living stones no longer hit the dead one.
		collider.enabled = false;
		
		marker.SetDead(); 
		
		isDead = true;
		
		healthDisplay.gameObject.SetActive(false);
		
		for(int i = 0; i < materialList.Count; i++)
		{
			StartCoroutine(FadeMaterialBlack(i));
		}
		
		yield return new WaitForSeconds(0.75f);

		Controllers.GetAudioController().PlayStoneDeathSound();
		GameObject deathSmoke = Instantiate(stoneDeathPrefab) as GameObject;
		deathSmoke.transform.position = gameObject.transform.position;
		
		//disable all renderers of this stone && children
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		for (int i = 0; i < renderers.Length; i++) {
			renderers[i].enabled = false;
		}
		
		//If we're online, then the host player has authority over the items
		if(Controllers.GetGameController().isOnlinePlay)
		{
			if(Controllers.GetGameController().playerID == 0)
			{
				//Only run if I'm a spawned blue rock
				if(!isRed)
				{
					DropItems();
				}
			}
			else
			{
				//Only run if I'm a spawned red rock
				if(isRed)
				{
					DropItems();
				}
			}
		}
		else
		{
			//Only run if I'm a spawned red rock
			if(isRed && Controllers.GetGameController().currentSinglePlayerLevel > -100)
			{
				DropItems();
			}
		}
		
		//Trigger Ability if necessary of types 3(death) or 4(instant)
		if(ability.GetAbilityType() == (int)Abilities.AbilityType.TYPE_RESURRECT && !hasAbilityProccedThisTurn)
		{
			if(rockData.GetAbilityProc())
			{
				ability.TriggerAbilityEffect(
					GetFriendlyRocks(), 
					GetEnemyRocks(), 
					this, 
					lastAttacker,
					true, rockData.GetCurrentLevel(), rockData.GetRockMaxLevel());
				
				PlayAbilityText("Mega", "0", true);
			}
			else
			{
				ability.TriggerAbilityEffect(
					GetFriendlyRocks(), 
					GetEnemyRocks(), 
					this, 
					lastAttacker,
					false, rockData.GetCurrentLevel(), rockData.GetRockMaxLevel());
			}
			
			hasAbilityProccedThisTurn = true;
		}
		if(ability.GetAbilityType() == 4 && !hasAbilityProccedThisTurn)
		{
			ability.TriggerAbilityEffect(
				GetFriendlyRocks(), 
				GetEnemyRocks(), 
				this, 
				null,
				false, rockData.GetCurrentLevel(), rockData.GetRockMaxLevel());
						
			hasAbilityProccedThisTurn = true;
		}
		
		//Check for tutorial
		if(Controllers.GetTutorialController().IsTutorial() && Controllers.GetTutorialController().DeathObjective())
		{
			Controllers.GetTutorialController().DeathDealt();
		}
		
		// For rock indexes 27 through 29 playingAnimation is left true here, so StillInAction
		// keeps reporting the stone as busy.
		if(rockData.rockIndex < 27 || rockData.rockIndex > 29)
		{
			playingAnimation = false;
		}
	}
	
	//Called when Rock is set to Active
	void TurnRockMovable()
	{	
		// hasTakenAbilityTurn marks that this stone had a turn, so TurnRockUnmovable clears the
		// temporary buffs only once per turn.
		if(!hasTakenAbilityTurn) hasTakenAbilityTurn = true;
		
		for(int i = 0; i < materialList.Count; i++)
		{
			// Stopping by a new enumerator stops nothing, so a running fade-in keeps going; a
			// fade-out, started by name, is stopped so it cannot cancel the fade-in.
			StopCoroutine(FadeMaterialIn(i));
			StopCoroutine("FadeMaterialOut");

			StartCoroutine(FadeMaterialIn(i));
		}
		
		SetAllEnemyDebuff();
	}
	
	//Called when Rocks is set to Inactive
	void TurnRockUnmovable()
	{	
		if(hasTakenAbilityTurn) 
		{
			ResetAbilities();
			hasTakenAbilityTurn = false;
		}
		
		//Create Sleeping Particle Effect
		GameObject iceEffect = Instantiate(stoneFreezePrefab) as GameObject;
		iceEffect.transform.position = gameObject.transform.position;
		
		for(int i = 0; i < materialList.Count; i++)
		{
			StartCoroutine("FadeMaterialOut", i);
		}
		
		Controllers.GetAudioController().PlayStoneFreeze();
		CheckDot();
	}
	
	IEnumerator FadeMaterialIn(int index)
	{	
		// The fade speed is half the original red value per second, so a stone dims to half of its
		// original red over about one second and brightens back at the same speed.
		float fadePercentage = originalMaterialColors[index].r * 0.5f;
			
		// The loop checks only the red channel; green and blue move by the same step and stop on
		// the same frame.
		while(materialList[index].color.r < originalMaterialColors[index].r)
		{
			Color currentColor = materialList[index].color;
				
			currentColor.r += Time.deltaTime * fadePercentage;
			currentColor.g += Time.deltaTime * fadePercentage;
			currentColor.b += Time.deltaTime * fadePercentage;
				
			if(currentColor.r > 1.0f)
			{
				currentColor.r = 1.0f;
			}
			if(currentColor.g > 1.0f)
			{
				currentColor.g = 1.0f;
			}
			if(currentColor.b > 1.0f)
			{
				currentColor.b = 1.0f;
			}
				
			materialList[index].color = currentColor;
			yield return 0;
		}
	}
	
	IEnumerator FadeMaterialOut(int index)
	{
		float fadePercentage = originalMaterialColors[index].r * 0.5f;
		
		while(materialList[index].color.r > (originalMaterialColors[index].r - fadePercentage))
		{
			Color currentColor = materialList[index].color;
			
			currentColor.r -= Time.deltaTime * fadePercentage;
			currentColor.g -= Time.deltaTime * fadePercentage;
			currentColor.b -= Time.deltaTime * fadePercentage;
			
			if(currentColor.r < 0.0f)
			{
				currentColor.r = 0.0f;
			}
			if(currentColor.g < 0.0f)
			{
				currentColor.g = 0.0f;
			}
			if(currentColor.b < 0.0f)
			{
				currentColor.b = 0.0f;
			}
			materialList[index].color = currentColor;
			yield return 0;			
		}
	}
	
	IEnumerator FadeMaterialBlack(int index)
	{
		float fadePercentage = 1.0f;
		
		// Death fades all channels by one per second until red is at most 0.05.
		while(materialList[index].color.r > 0.05f)
		{
			Color currentColor = materialList[index].color;
			
			currentColor.r -= Time.deltaTime * fadePercentage;
			currentColor.g -= Time.deltaTime * fadePercentage;
			currentColor.b -= Time.deltaTime * fadePercentage;
			
			if(currentColor.r < 0.0f)
			{
				currentColor.r = 0.0f;
			}
			if(currentColor.g < 0.0f)
			{
				currentColor.g = 0.0f;
			}
			if(currentColor.b < 0.0f)
			{
				currentColor.b = 0.0f;
			}
			materialList[index].color = currentColor;
			yield return 0;			
		}
	}

	/// <summary>
	/// Each entry of the materials list pairs with originalMaterialColors by index, so the fade
	/// coroutines and Revive rely on both lists staying in the same order.
	/// </summary>
	void GetAllMaterialsAndColors()
	{
		colorRenderers = GetComponentsInChildren<Renderer>();
		
		//Create Materil List
		materialList = new List<Material>();
		for(int i=0; i<colorRenderers.Length; i++)
		{
			// Renderer.materials gives per-renderer instances, so changing their colors affects
			// only this stone.
			Material[] tempMats = colorRenderers[i].materials;
			for(int j=0; j<tempMats.Length; j++)
			{
				materialList.Add(tempMats[j]);
			}
		}
		
		//Create color list
		originalMaterialColors = new Color[materialList.Count];
		for(int i=0; i<originalMaterialColors.Length; i++)
		{
			originalMaterialColors[i] = materialList[i].color;
		}
	}
	
	void SetAllEnemyDebuff()
	{
		// An active stone carrying a DR buff spreads it to every living enemy as a debuff when its
		// turn begins.
		if(specialDiminishingReturnsBuff > 0)
		{
			List<RockControllerScript> enemyRocks = GetEnemyRocks();
			
			for(int i=0; i<enemyRocks.Count; i++)
			{
				if(enemyRocks[i].isAlive())
				{
					enemyRocks[i].SetDiminishingReturnsDebuff(specialDiminishingReturnsBuff, true);
					enemyRocks[i].PlayAbilityText("DebuffDR", specialDiminishingReturnsBuff.ToString(), true);
				}
			}
		}
	}
	
	void DropItems()
	{
		List<int[]> drops = rockData.GetDrops();
		
		for(int i=0; i<drops.Count; i++)
		{
			int[] drop = drops[i];
			// Each drop is a pair: element 0 and element 1 are passed through in that order.
			itemDropController.ThrowResourcesAround(drop[0], drop[1], transform.position);
		}
	}
	
	void CheckDot()
	{
		// Poison ticks once each time this stone is made inactive, as ability damage so
		// diminishing returns are skipped. Damage resets to 0 when the last tick is used, letting
		// any later poison take over.
		if(dotCount >= 1)
		{
			PlayAbilityText("PoisonTrigger", dotDamage.ToString(), false);
			TakeDamage(dotDamage, false, null, true);
			
			dotCount--;
			
			if(dotCount == 0)
			{
				dotDamage = 0;
			}
		}
	}
	
	//Reset Rock in case stone left table in 3D Mode
	public void ResetStone()
	{
		rigidbody.velocity = new Vector3(0.0f,0.0f,0.0f);
		gameObject.rigidbody.constraints = RigidbodyConstraints.None;
		transform.position = startPosition;
		transform.rotation = startRotation;
		activeTurn = true;
	}
	
	//Reset Rock in case it's a puzzle game
	public void PuzzleReset()
	{
		float resetAmount = 1.0f;
		
		if(isAlive())
		{
			ResetStone();
			// A puzzle reset restores full health to living stones; a dead stone is revived and
			// then given full health.
			hitpoints += (int)(maxHealth * resetAmount);
			
			if(hitpoints > maxHealth)
			{
				hitpoints = maxHealth;
			}
		}
		else
		{
			Revive(true, false, false);
			// The health set here overrides whatever Revive set.
			hitpoints = (int)(maxHealth * resetAmount);
		}
	}
	
	//Reset Rock in case it's a survival game
	public void SurvivalReset()
	{
		float resetAmount = 0.5f;
		
		if(isAlive())
		{
			ResetStone();
			// A survival reset heals half of max health, capped at max; a dead stone comes back
			// with half of max health.
			hitpoints += (int)(maxHealth * resetAmount);
			
			if(hitpoints > maxHealth)
			{
				hitpoints = maxHealth;
			}
		}
		else
		{			
			Revive(true, false, false);
			hitpoints = (int)(maxHealth * resetAmount);
		}
	}
	
	//Assings Stone ID
	public void SetID(int id, bool redRock)
	{	
		rockID = id;
		isRed = redRock;
		
		if(isRed)
		{
			gameObject.name = "0_Rock";
		}
		else
		{
			gameObject.name = "1_Rock";
		}
		
		healthDisplay.SetRockControllerReference(gameObject, Controllers.GetGameController().playerID);
	}
	
	//Assings Stone ID
	public void SetID(int id, int playerNumber, RockData data)
	{
		rockID = id;
		
		if(playerNumber == 0)
		{
			isRed = true;
		}
		else
		{
			isRed = false;
		}
		
		if(isRed)
		{
			gameObject.name = "0_Rock";
		}
		else
		{
			gameObject.name = "1_Rock";
		}
		
		rockData = data;
		healthDisplay.SetRockControllerReference(gameObject, Controllers.GetGameController().playerID);
		// The marker size comes from the rock index modulo 3, so it is always 0, 1 or 2.
		marker.SetSize(rockData.rockIndex % 3);
	}
	
	//Set RockData
	public void SetRockData(int _index, int _level)
	{
		rockData.SetModifiers(_index, _level, false);
		hitpoints = rockData.GetMaxHP();
		maxHealth = hitpoints;
	}
	
	//Getter for stones ID
	public int GetID()
	{
		return rockID;
	}
	
	//Destroys the Stone
	public void DestroyStone()
	{
		Destroy(transform.parent.gameObject);
	}
	
	//Opens Active Marker
	public void OpenMarker(bool openBlue)
	{
		if(openBlue)
		{
			marker.OpenBlueMarker();
		}
		else
		{
			marker.OpenRedMarker();
		}
	}
	
	//Closes Active Marker
	public void CloseMarker()
	{
		marker.CloseMarker();
	}
	
	//Updates Rock for activation
	public void SetActive(bool active)
	{	
		// Rigidbody and fade changes run only when the state really changes, so repeated calls do
		// not restart fades or the freeze effect.
		if(activeTurn != active)
		{
			activeTurn = active;
			SetRigidbodySettings(active);
		}
	}
	
	//Tell Stone that turn is over
	public void EndOfTurnEvent()
	{
		// Clears the per-turn ability flag and diminishing returns. The debuff lasts one turn, and
		// SetAllEnemyDebuff sets it again at the start of the buffing stone's turn.
		hasAbilityProccedThisTurn = false; //Reset turn ability
		diminishingReturnsCounter = 0;
		specialDimishingReturnsDebuff = 0;
	}
	
	//Getter for Rocks Is Active state
	public bool IsActive()
	{	
		return activeTurn;
	}
	
	//Getter for total damage
	public int GetTotalDamageValue()
	{	
		return rockData.GetDamage() + bonusDamageForOneRound + bonusDamagePersistent;
	}
	
	//Resets all temporary abilities states
	public void ResetAbilities(bool sendToRPC = false)
	{
		// Only one-round effects are cleared; persistent bonus damage and poison stay.
		bonusDamageForOneRound = 0;
		bonusSpeedPercentage = 0.0f;
		specialDiminishingReturnsBuff = 0;
	}
	
	//Used for delay in singletons for the rock gen scene when rocks are destroyed
	public IEnumerator SetPlayingAnimation()
	{
		playingAnimation = true;
		print("Playing Animation");
		
		float timer = 0.0f;
		
		while(timer < 2.0f)
		{
			timer += Time.deltaTime;	
			yield return 0;
		}
		
		print("Animation Ended - playing Animation false");
		playingAnimation = false;
	}
	
	public void PlayStoneHitParticleEffect(Vector3 position, bool sendToRPC)
	{
		//Play locally
		Controllers.GetParticleController().SpawnStoneHitEffect(position);
		
		//Play over network
		if(Controllers.GetGameController().isOnlinePlay && sendToRPC)
		{
			myTracer.PlayParticleEffectOverNetwork(position);
		}
	}
	
	public void PlayStoneHitSoundEffect(bool sendToRPC)
	{
		//Play locally
		Controllers.GetAudioController().PlayStoneHitSound();
		
		//Play over network
		if(Controllers.GetGameController().isOnlinePlay && sendToRPC)
		{
			myTracer.PlayStoneHitSoundOverNetwork();
		}
	}
	
	public void PlayAbilityText(string abilityName, string abilityValue, bool sendToRPC)
	{
		Color abilityColor = Color.black;
		string text = string.Empty;
		
		if(string.Equals(abilityName, "Heal"))
		{
			abilityColor = greenColor;
			text = "+" + abilityValue + " Health";
		}
		else if(string.Equals(abilityName, "Fire") || string.Equals(abilityName, "Lightning") || string.Equals(abilityName, "Damage"))
		{
			abilityColor = redColor;
			text = "-" + abilityValue + " Health";
		}
		else if(string.Equals(abilityName, "Critical"))
		{
			abilityColor = redColor;
			text = "Critical!";
		}
		else if(string.Equals(abilityName, "Water"))
		{
			abilityColor = greenColor;
			text = "+" + abilityValue + "DR Buff";
		}
		else if(string.Equals(abilityName, "Earth"))
		{
			abilityColor = greenColor;
			text = "+" + abilityValue + " Attack";
		}
		else if(string.Equals(abilityName, "Bloodlust"))
		{
			abilityColor = blueColor;
			text = "Bloodlust!";
		}
		else if(string.Equals(abilityName, "Poison"))
		{
			abilityColor = redColor;
			text = "Poisoned!";
		}
		else if(string.Equals(abilityName, "PoisonTrigger"))
		{
			abilityColor = redColor;
			text = "Poison Trigger!";
		}
		else if(string.Equals(abilityName, "Resurrect"))
		{
			abilityColor = redColor;
			text = "-" + abilityValue + " Health";
		}
		else if(string.Equals(abilityName, "Copy"))
		{
			abilityColor = blueColor;
			text = "Copied!";
		}
		else if(string.Equals(abilityName, "Failed"))
		{
			abilityColor = redColor;
			text = "Ability Failed!";
		}
		else if(string.Equals(abilityName, "Mega"))
		{
			abilityColor = blueColor;
			text = "Mega Ability!";
		}
		else if(string.Equals(abilityName, "DebuffDR"))
		{
			abilityColor = redColor;
			text = "Affected by DR Aura!";
		}
		else
		{
			abilityColor = blueColor;
			text = "Ability not handled";
		}
		
		GameObject g = Instantiate(inGamePopUp, transform.position, Quaternion.identity) as GameObject;
		g.transform.parent = transform.parent.transform;
		g.GetComponent<GUITextController>().DisplayText(text, abilityColor);
		
		// When the newest popup sits less than 1.65 above the stone, every earlier popup is pushed
		// up by 1.65 so the texts do not overlap.
		if(currentTexts.Count > 0 && currentTexts[currentTexts.Count - 1] != null)
		{
			float height = currentTexts[currentTexts.Count - 1].transform.position.z - transform.position.z;
			if(height < 1.65f)
			{
				Vector3 moveVec = new Vector3(0.0f, 0.0f, 1.65f);
				
				for(int i=0; i<currentTexts.Count; i++)
				{
					if(currentTexts[i] != null)
					{
						currentTexts[i].transform.position += moveVec;
					}
				}
			}
		}
		
		currentTexts.Add(g);
		
		if(Controllers.GetGameController().isOnlinePlay && sendToRPC)
		{
			myTracer.PlayTextOverNetwork(abilityName, abilityValue);
		}
	}
	
	//Stats/Abilities Change Functions
	//Used for attacks and DOT
	public void TakeDamage(int dmg, bool sendToRPC, RockControllerScript attacker, bool isAbility = false)
	{
		int damageProvided = dmg;
		
		//Implement Diminishing returns
		if(!isAbility)
		{
			// Diminishing returns: the first hits in a turn pass at full damage; each later hit
			// beyond the debuff count halves it again. Example: counter 3, debuff 1 gives exponent
			// 2, so 20 damage becomes 5. Ability damage skips this and does not advance the
			// counter.
			if(diminishingReturnsCounter > specialDimishingReturnsDebuff)
			{
				int diminishingReturnsExp = diminishingReturnsCounter - specialDimishingReturnsDebuff;
				
				float damagef = damageProvided;
				for(int i=0; i<diminishingReturnsExp; i++)
				{	
					damagef = damagef * 0.5f;
				}
				
				// Truncates toward zero, so enough halvings drive small hits to 0 (for example 3
				// halved twice is 0.75, stored as 0).
				damageProvided = (int)damagef;
			}
			
			diminishingReturnsCounter++;
		}
		
		PlayAbilityText("Damage", damageProvided.ToString(), false);
		hitpoints = hitpoints - damageProvided;
		
		if(ability.GetAbilityType() == (int)Abilities.AbilityType.TYPE_RESURRECT && attacker != null)
		{
			lastAttacker = attacker;
		}
		
		if(Controllers.GetGameController().isOnlinePlay && sendToRPC)
		{
			// Sends the raw damage, not the reduced value, so the receiving side applies its own
			// diminishing returns to it.
			myTracer.TakeDamageOverNetwork(dmg);
		}
	}
	
	//Used for Abilities to Heal Rocks
	public void Heal(int health, bool sendToRPC)
	{
		hitpoints = hitpoints + health;
		// Healing is capped at max health; overheal is lost.
		if(hitpoints > maxHealth)
		{
			hitpoints = maxHealth;
		}
		
		if(Controllers.GetGameController().isOnlinePlay && sendToRPC)
		{
			myTracer.HealOverNetwork(health);
		}
	}
	
/* Used for Abilities to Increase damage temp stat for One Round*/
	public void IncreaseBonusDamageForOneTurn(int dmg, bool sendToRPC)
	{
		bonusDamageForOneRound = bonusDamageForOneRound + dmg;
		
		if(Controllers.GetGameController().isOnlinePlay && sendToRPC)
		{
			myTracer.IncreaseBonusDamageForOneTurnOverNetwork(dmg);
		}
	}
	
	//Used for Abilities to increase damage stat
	public void IncreaseBonusDamagePersistent(int dmg, bool sendToRPC)
	{
		bonusDamagePersistent = bonusDamagePersistent + dmg;
		
		if(Controllers.GetGameController().isOnlinePlay && sendToRPC)
		{
			myTracer.IncreaseBonusDamagePersistentOverNetwork(dmg);
		}
	}
	
	//Used for Abilities to increase speed
	public void IncreaseBonusSpeed(float speed, bool sendToRPC)
	{
		bonusSpeedPercentage = bonusSpeedPercentage + speed;
		
		if(Controllers.GetGameController().isOnlinePlay && sendToRPC)
		{
			myTracer.IncreaseBonusSpeedOverNetwork(speed);
		}
	}
	
	/* Used for Abilities to set count of damage over time for x number of turns with highest damage overriding damage over time*/
	public void SetDot(int count, int tempDotDamage, bool sendToRPC)
	{
		// Only a stronger poison replaces the current one, and its count replaces the old count;
		// an equal or weaker poison leaves both count and damage unchanged.
		if(tempDotDamage > dotDamage)
		{
			dotDamage = tempDotDamage;
			dotCount = count;
		}
		
		if(Controllers.GetGameController().isOnlinePlay && sendToRPC)
		{
			myTracer.SetDotOverNetwork(count, tempDotDamage);
		}
	}
	
	public void SetDimishingReturnsBuff(int count, bool sendToRPC)
	{
		specialDiminishingReturnsBuff = count;
		
		if(Controllers.GetGameController().isOnlinePlay && sendToRPC)
		{
			myTracer.SetDimishingReturnsBuffOverNetwork(count);
		}		
	}
	
	public void SetDiminishingReturnsDebuff(int count, bool sendToRPC)
	{
		specialDimishingReturnsDebuff = count;
		
		if(Controllers.GetGameController().isOnlinePlay && sendToRPC)
		{
			myTracer.SetDiminishingReturnsDebuffOverNetwork(count);
		}
	}
	
	//For Reviving with Powers like Survival/Resurrection
	public void Revive(bool reviveAtOriginalPosition, bool halfHealthRevive, bool sendToRPC)
	{
		//Reset position if needed
		if(reviveAtOriginalPosition)
		{
			transform.position = startPosition;
		}
		
		//Reset Rotation
		transform.rotation = startRotation;
		
		//Reset properties
		positionReset = true;
		
		// Revive refreshes maxHealth from the rock data, then halves the current hitpoints if
		// asked, using integer division (for example 15 becomes 7).
		hitpoints = rockData.GetMaxHP();
		maxHealth = hitpoints;
		if(halfHealthRevive)
		{
			hitpoints = hitpoints/2;
		}
		activeTurn = true;
		bonusSpeedPercentage = 0.0f;
		bonusDamageForOneRound = 0;
		bonusDamagePersistent = 0;
		isDead = false;
		inPhysicsTimerDelay = false;
		stoneHasMovedTooLong = false;
		
		gameObject.rigidbody.angularDrag = 0.5f;
		gameObject.rigidbody.drag = 1.0f;
		firstCollisionWithTerrain = false;
		
		//enable all renderers of this stone && children
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		for (int i = 0; i < renderers.Length; i++) {
			renderers[i].enabled = true;
		}
		collider.enabled = true;
		
		marker.SetAlive();
		
		dotCount = 0;
		dotDamage = 0;
		diminishingReturnsCounter = 0;
		specialDiminishingReturnsBuff = 0;
		specialDimishingReturnsDebuff = 0;
		
		healthDisplay.gameObject.SetActive(true);
		
		// Constraints are cleared without setting mass, so the stone stays at the mass it had when
		// it died until SetRigidbodySettings runs again.
		gameObject.rigidbody.constraints = RigidbodyConstraints.None;
		
		// Restoring the saved colors undoes the death fade right away.
		for(int i = 0; i < originalMaterialColors.Length; i++)
		{
			materialList[i].color = originalMaterialColors[i];
		}
		
		//Send to RPC
		if(Controllers.GetGameController().isOnlinePlay && sendToRPC)
		{
			myTracer.ReviveOverNetwork(reviveAtOriginalPosition, halfHealthRevive);
		}
	}
	
	//For Abilities to play sound
	public void PlaySound(bool sendToRPC)
	{
		ability.TriggerSound();
		
		if(Controllers.GetGameController().isOnlinePlay && sendToRPC)
		{
			myTracer.PlaySoundOverNetwork();
		}
	}
	
	//For Abilities to play visual effect
	public void PlayVisual(bool sendToRPC)
	{	
		ability.TriggerAbilityVisual();
		
		if(Controllers.GetGameController().isOnlinePlay && sendToRPC)
		{
			myTracer.PlayVisualOverNetwork();
		}
	}
	
	public void popDictionaryUp()
	{
		Controllers.GetUIController().dictionaryPopup.PopThisStoneData(rockData.rockIndex);
	}
	
	public void ShowHealthDisplay()
	{
		healthDisplay.FadeInForShow();
	}
}
