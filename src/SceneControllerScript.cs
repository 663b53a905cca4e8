/*
 * Builds, tracks and tears down the battlefield for every kind of match, and answers turn and win
 * questions over the two rock lists it owns. Each Load method follows the same pattern. It spawns
 * a terrain prefab and the resource UI, then instantiates rock prefabs at the ten spawn points
 * found in Start. It numbers each rock by its list position through SetID, then hands redRocks and
 * blueRocks to the game controller and, outside multiplayer, to the AI controller. GameEnded
 * recognises survival, puzzle and all-random matches by marker values in currentSinglePlayerLevel
 * and can restart a wave in place by rebuilding the red list. Online tracers made by
 * InstantiateNetworkTracers are attached to rocks by index when LoadMultiplayerGame runs.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Handles Scene-Level Jobs
/// </summary>
public class SceneControllerScript : MonoBehaviour 
{
	//Constants
	private const int survivalMode = -100;
	/// <summary>
	/// Like survivalMode, these negative values are written into the game controller's
	/// currentSinglePlayerLevel in place of a stage number, and GameEnded compares against them to
	/// pick the follow-up for the mode.
	/// </summary>
	private const int puzzleMode = -101;
	private const int allRandomMode = -102;
	//Inspector Variables
	public GameObject[] rockPrefabs;
    public GameObject gridPrefab;
	/// <summary>
	/// Terrain choices are picked by index: index 0 for the debug and tutorial stages, 0 or 1 for
	/// the stage number or a random roll elsewhere.
	/// </summary>
	public GameObject[] terrainPrefab;
	/// <summary>
	/// Prefab for the resource display, instantiated once per Load call and parented to this
	/// object.
	/// </summary>
	public GameObject playerResource;
	/// <summary>
	/// One row per opponent rock: column 0 is the prefab index (-1 marks an empty slot) and column
	/// 1 is the rock level, read by LoadMultiplayerGame and counted by InstantiateNetworkTracers.
	/// </summary>
	public int[,] opponentRockData;

	/// <summary>
	/// Only the rotation is changed here, copied from cameraBlue or cameraRed at the end of each
	/// Load method.
	/// </summary>
	public GameObject mainCamera;
	public Transform cameraBlue;
	/// <summary>
	/// Used only in multiplayer when the local player ID is 0, because that player's rocks sit on
	/// the red side.
	/// </summary>
	public Transform cameraRed;
	
	// initialized variables
	private int comboCount;
	/// <summary>
	/// Shown name of the opponent, replaced when the god stage is loaded.
	/// </summary>
	public string opponentName = "No Name";
	/// <summary>
	/// Subtracted from the opponent row count when creating opponent tracers, and reset to 0 by
	/// DestroyScene.
	/// </summary>
	public int onlineOppEmptySlots;
	/// <summary>
	/// Index into terrainPrefab of the floor that is currently spawned.
	/// </summary>
	public int currentTerrain;
	
	// Summoned Objects
	private GameObject floor;
	/// <summary>
	/// Handle kept so DestroyScene can remove the resource UI made by a Load method.
	/// </summary>
	private GameObject playerResourceUI;
	// -------------------------------------------------------- Lists --------------------------------------------- //
	// Holders for Instantiated Rock
	private List<RockControllerScript> blueRocks;
	/// <summary>
	/// A rock's position in its list is the ID it receives through SetID, and GetTargetRock,
	/// SetActive and InitializeTracers index the lists by that number.
	/// </summary>
	private List<RockControllerScript> redRocks;
	/// <summary>
	/// Tracers for the local player's rocks; tracer i is linked to rock i of the local side.
	/// </summary>
	private List<NetworkTracerScript> myNetworkTracers;
	/// <summary>
	/// Tracers for the opponent's rocks, linked by index to the other side's list.
	/// </summary>
	private List<NetworkTracerScript> myOpponentTracers;
	// Utility Arrays
	private GameObject[] rockSpawnPoint;
	
	
	/// <summary>
	/// Spawn points 0 to 4 hold red rocks and 5 to 9 hold blue rocks; in multiplayer the offset is
	/// 5 times the owning player ID. The lists are created here, so Start must run before any Load
	/// or kill method touches them.
	/// </summary>
	void Start () 
	{
		// -------------------------------------------------------- Assign Empty Holder -------------//
		blueRocks = new List<RockControllerScript>();
		redRocks = new List<RockControllerScript>();
		myNetworkTracers = new List<NetworkTracerScript>();
		myOpponentTracers = new List<NetworkTracerScript>();
		// --------------------------------------------------------- Assing Rock Locations ----------------//
		rockSpawnPoint = new GameObject[10];
		for(int i = 0; i < 10; i++)
		{
			// GameObject.Find returns null for a missing name, so a scene without all ten
			// RockLocation objects fails later, when a rock is placed at that slot.
			rockSpawnPoint[i] = GameObject.Find("RockLocation_" + i);
		}
		comboCount = 0;
	}

	#region Debugging_Commands
	/// <summary>
	/// Redirects to debug commands
	/// </summary>
	void Update () 
	{
		// The debug keys work only while the game controller's DebugMode is on.
		if (Controllers.GetGameController().DebugMode)
		{
			// Shift must be held while E or F is pressed; the keypad keys need no modifier.
			if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.E))
			{
				KillAllEnemy();
			}
			if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.F))
			{
				KillAllFriendly();
			}
			if (Input.GetKeyDown(KeyCode.Keypad1))
			{
				KillEnemyNumber(1);
			}
			if (Input.GetKeyDown(KeyCode.Keypad2))
			{
				KillEnemyNumber(2);
			}
			if (Input.GetKeyDown(KeyCode.Keypad3))
			{
				KillEnemyNumber(3);
			}
			if (Input.GetKeyDown(KeyCode.Keypad4))
			{
				KillEnemyNumber(4);
			}
			if (Input.GetKeyDown(KeyCode.Keypad5))
			{
				KillEnemyNumber(5);
			}
			if (Input.GetKeyDown(KeyCode.L))
			{
				LoadDebugStage();
			}
		}
	}
	
	/// <summary>
	/// Debug setup with fixed rock sets. Rocks get the next free ID, blueRocks.Count or
	/// redRocks.Count, but keep the spawn point of their slot. For example, the enemy set below has
	/// slots 2 to 4 empty, so it yields two red rocks with IDs 0 and 1 at spawn points 0 and 1.
	/// </summary>
	public void LoadDebugStage()
	{
		Controllers.GetUIController().TurnOn("LoadingScreen");
		int i = 0;
		RockData[] rockData = new RockData[5];
        rockData[0] = new RockData(0, 70, false);
        rockData[1] = new RockData(1, 70, false);
        rockData[2] = new RockData(2, 70, false);
        rockData[3] = new RockData(1, 70, false);
        rockData[4] = new RockData(1, 70, false);
        RockData[] enemyRockData = new RockData[5];
        enemyRockData[0] = new RockData(3, 70, false);
        enemyRockData[1] = new RockData(4, 70, false);
        enemyRockData[2] = new RockData(-1, 70, false);
        enemyRockData[3] = new RockData(-1, 70, false);
        enemyRockData[4] = new RockData(-1, 70, false);
		
		// -1 is outside the mode markers and is only stored, so GameEnded reports the winner with
		// no mode follow-up.
		Controllers.GetGameController().currentSinglePlayerLevel = -1;
    	// ------------------------------------------------------- Instantiate Terrain Prefab ------- //
	GameObject terrainLocation = GameObject.Find("TerrainLocation");
	floor = Instantiate(terrainPrefab[0], terrainLocation.transform.position, terrainLocation.transform.rotation) as GameObject;
        currentTerrain = 0;
	// ------------------------------------------------------- Instantiate Player Resource ------- //
		playerResourceUI = Instantiate(playerResource) as GameObject;
		playerResourceUI.transform.parent = gameObject.transform;
		// The resource UI height is fixed; only the depth differs with the local player ID.
		if (Controllers.GetGameController().playerID ==  0)
			playerResourceUI.transform.position = new Vector3(0, 30, 120);
		else
			playerResourceUI.transform.position = new Vector3(0, 30, 37);
     // ------------------------------------------------------- Instantiate Player's Set --------- //
		for(i = 0; i < rockData.Length; i++)
		{
			if (rockData[i].rockIndex != -1) // -1 is the code for empty input
			{
			// Player rocks use the upper five spawn points, so slot i goes to point i + 5.
			GameObject rock = Instantiate(rockPrefabs[rockData[i].rockIndex], rockSpawnPoint[i + 5].transform.position, rockSpawnPoint[i + 5].transform.rotation) as GameObject;
			rock.GetComponentInChildren<RockControllerScript>().SetID(blueRocks.Count, 1, rockData[i]);
			blueRocks.Add(rock.GetComponentInChildren<RockControllerScript>());
			}
		}
    	// ------------------------------------------------------- Instantiate Enemies -------------- //
		for(i = 0; i < enemyRockData.Length; i++)
		{
			if (enemyRockData[i].rockIndex != -1) // -1 is the code for empty input
			{
			GameObject rock = Instantiate(rockPrefabs[enemyRockData[i].rockIndex], rockSpawnPoint[i].transform.position, rockSpawnPoint[i].transform.rotation) as GameObject;
            rock.GetComponentInChildren<RockControllerScript>().SetID(redRocks.Count, 0, enemyRockData[i]);
			redRocks.Add(rock.GetComponentInChildren<RockControllerScript>());
			}
		}
    	// Initialize the A.I. Controller
		Controllers.GetAIController().SetAIControl(redRocks, blueRocks, string.Empty);
		// Pass Rock Lists to Game Controller
		Controllers.GetGameController().SetRockLists(redRocks, blueRocks);
		// Single-player camera always takes the blue view.
		mainCamera.transform.rotation = cameraBlue.rotation;
	}
	
	
	

	
	/// <summary>
	/// Revives every blue rock and resets each living red rock. The game state becomes Game Start
	/// only after both loops finish, so the restart sees the reset rocks.
	/// </summary>
	public void ReviveAllBlue()
	{
		for (int i = 0; i < blueRocks.Count; i++)
		{
			blueRocks[i].Revive(true,false, false);
		}
		for (int i = 0; i < redRocks.Count; i++)
		{
			if (redRocks[i].isAlive())
				redRocks[i].ResetStone();
		}
		Controllers.GetGameController().SetState("Game Start");
	}
	
	public void KillEnemyNumber(int enemyNumber)
	{
		// Picks by local player ID, and takes a 1-based number: keypad 1 maps to index 0. A number
		// above the list count throws an out-of-range exception.
		if (Controllers.GetGameController().playerID == 1)
			redRocks[enemyNumber - 1].hitpoints = 0;
		else
			blueRocks[enemyNumber - 1].hitpoints = 0;
	}
	
	/// <summary>
	/// With player ID 1 this zeroes the blue list, otherwise the red list. Only hitpoints are set;
	/// the Move Taken state is left to act on the change.
	/// </summary>
	public void KillAllFriendly()
	{
		if (Controllers.GetGameController().playerID == 1)
		{
			for (int i = 0; i < blueRocks.Count; i++)
			{
				blueRocks[i].hitpoints = 0;
			}
		}
		else
		{	
			for (int i = 0; i< redRocks.Count ; i++)
			{
				redRocks[i].hitpoints = 0;
			}
		}
		Controllers.GetGameController().SetState("Move Taken");
	}
	
	public void KillAllEnemy()
	{
		// With player ID 0 this zeroes the blue list, otherwise the red list, then sets Move Taken
		// as KillAllFriendly does.
		if (Controllers.GetGameController().playerID == 0)
		{
			for (int i = 0; i < blueRocks.Count; i++)
			{
				blueRocks[i].hitpoints = 0;
			}
		}
		else
		{	
			for (int i = 0; i< redRocks.Count ; i++)
			{
				redRocks[i].hitpoints = 0;
			}
		}
		Controllers.GetGameController().SetState("Move Taken");
	}
	#endregion
	
	/// <summary>
	/// Finds next valid rock controlled by a specific player.
	/// </summary>
	/// <returns>The index of the next alive rock, or -1 if there is none.</returns>
	/// <param name="currentPlayerID">Player whose rocks are searched.</param>
	/// <param name="previousID">Index of the previously active rock.</param>
	public int GetNextID(int currentPlayerID, int previousID)
	{
	// if player is the first one
		if (currentPlayerID == 1)
		{
			// if this is the last rock in the holder
			if (previousID + 1 >= blueRocks.Count)
			{
				// previousID was the last index, so the search wraps to the start of the list.
				previousID = -1;
			}
			else
			{
				// Scans forward from the rock after previousID to see whether a living rock
				// remains before the end of the list.
				bool foundMatch = false;
				// check if the rest of stones are dead
				for (int i = previousID + 1; i < blueRocks.Count; i++)
				{
					if (blueRocks[i].isAlive())
					{
						foundMatch = true;
					}
				}
				// if there is no other ones left
				if (!foundMatch)
				{
					// No living rock after previousID, so the search wraps. For example, with
					// alive flags [true, false, true, false] and previousID 2, index 3 is dead, so
					// the result is 0.
					previousID = -1;
				}
			}
			// Returns the first living rock after previousID, which is now -1 on a wrap. With
			// flags [false, true, false] and previousID 1 the search wraps and returns 1, the same
			// rock, because it is the only one alive.
			for (int i = 0; i < blueRocks.Count; i++)
			{
				if (blueRocks[i].isAlive() && i > previousID)
				{
					return i;
				}
			}
		}
		else // if players second
		{
			// Same wrap-around search as above, run on redRocks for any player ID other than 1.
			if (previousID + 1 >= redRocks.Count)
			{
				previousID = -1;
			}
			else
			{
				bool foundMatch = false;
				// check if the rest of stones are dead
				for (int i = previousID + 1; i < redRocks.Count; i++)
				{
					if (redRocks[i].isAlive())
					{
						foundMatch = true;
					}
				}
				// if there is no other ones left
				if (!foundMatch)
				{
					previousID = -1;
				}
			}
			for (int i = 0; i < redRocks.Count; i++)
			{
				if (redRocks[i].isAlive() && i > previousID)
				{
					return i;
				}
			}
		}
		// Reached only when no rock in the chosen list is alive, or the list is empty.
		return -1;
	}
	
	/// <summary>
	/// Checks if the transition video between each turn can start
	/// </summary>
	/// <returns><c>true</c>, if for turn transition was readyed, <c>false</c> otherwise.</returns>
	public bool ReadyForTurnTransition()
	{
		// Any rock still in action on either side blocks the transition. Empty lists pass, so an
		// empty field returns true.
		for (int i = 0; i < blueRocks.Count; i++)
		{
			if (blueRocks[i].StillInAction())
			{
				return false;
			}
		}
		for (int i = 0; i < redRocks.Count; i++)
		{
			if (redRocks[i].StillInAction())
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Replaces the enemy rocks with the current survival stage and resets the player's rocks.
	/// </summary>
	public void SpawnAndResetRocksForNewSurvivalWave()
	{
		// Shows the popup first; the new wave is built below in the same call.
		Controllers.GetUIController().PopUpMenu.ShowGeneralPopup("Survival" , "Congratulations! \n\n You have defeated this wave. \n\n Starting Wave " + Controllers.GetSurvivalController().GetCurrWave());
		
	    // ------------------------------------------------------ Destory Redundant Stones ----------//
		for (int i = 0; i < redRocks.Count; i++)
	    {
			// The Unity object check is false for an already destroyed object, so rocks destroyed
			// earlier are skipped.
			if (redRocks[i].gameObject)
	        	redRocks[i].DestroyStone();
	    }
		// A new list replaces the old one, so the AI and game controllers are given it again
		// below.
		redRocks = new List<RockControllerScript>();
		int stage = Controllers.GetSurvivalController().GetCurrStage();
	    // ------------------------------------------------------- Instantiate Enemies ------------- //
		for(int x = 0; x < Controllers.GetStageController().GetStageEnemyCount(stage) ; x++)
	    {
			// Enemy x goes to spawn point x, so a stage with more enemies than spawn points would
			// overrun the array.
			GameObject rock = Instantiate(rockPrefabs[Controllers.GetStageController().GetStageEnemyList(stage)[x].rockIndex], rockSpawnPoint[x].transform.position, rockSpawnPoint[x].transform.rotation) as GameObject;
			// IDs run 0, 1, 2 in spawn order because redRocks grows by one each pass.
			rock.GetComponentInChildren<RockControllerScript>().SetID(redRocks.Count, 0, Controllers.GetStageController().GetStageEnemyList(stage)[x]);
			redRocks.Add(rock.GetComponentInChildren<RockControllerScript>());
	    }
	    // ------------------------------------------------------- Reset the Player's Rock's Stats ------- //
		for(int i = 0; i < blueRocks.Count; i++)
	    {
			// Player rocks are kept between waves and only have their stats reset.
			blueRocks[i].SurvivalReset();
	    }
		// Initialize the A.I. Controller
		Controllers.GetAIController().SetAIControl(redRocks, blueRocks, "Insane");
		// Pass Rock Lists to Game Controller
		Controllers.GetGameController().SetRockLists(redRocks, blueRocks);
		// The state is set after both lists are handed over, so the next turn starts on the new
		// wave.
		Controllers.GetGameController().SetState("Game Start");
	}
	
	/// <summary>
	/// Puzzle version of the survival wave rebuild. It differs only in the popup text, the puzzle
	/// controller's stage and PuzzleReset on the player rocks.
	/// </summary>
	public void SpawnAndResetRocksForNewPuzzleWave()
	{
		Controllers.GetUIController().PopUpMenu.ShowGeneralPopup("Puzzle" , "Stage " + Controllers.GetPuzzleController().GetCurrWave());
		
		// ------------------------------------------------------ Destory Redundant Stones ----------//
		for (int i = 0; i < redRocks.Count; i++)
	    {
			if (redRocks[i].gameObject)
	        	redRocks[i].DestroyStone();
	    }
		redRocks = new List<RockControllerScript>();
		int stage = Controllers.GetPuzzleController().GetCurrStage();
	    // ------------------------------------------------------- Instantiate Enemies ------------- //
		for(int x = 0; x < Controllers.GetStageController().GetStageEnemyCount(stage) ; x++)
	    {
			GameObject rock = Instantiate(rockPrefabs[Controllers.GetStageController().GetStageEnemyList(stage)[x].rockIndex], rockSpawnPoint[x].transform.position, rockSpawnPoint[x].transform.rotation) as GameObject;
			rock.GetComponentInChildren<RockControllerScript>().SetID(redRocks.Count, 0, Controllers.GetStageController().GetStageEnemyList(stage)[x]);
			redRocks.Add(rock.GetComponentInChildren<RockControllerScript>());
	    }
	    // ------------------------------------------------------- Reset the Player's Rock's Stats ------- //
		for(int i = 0; i < blueRocks.Count; i++)
	    {
			blueRocks[i].PuzzleReset();
	    }
		// Initialize the A.I. Controller
		Controllers.GetAIController().SetAIControl(redRocks, blueRocks, "Insane");
		// Pass Rock Lists to Game Controller
		Controllers.GetGameController().SetRockLists(redRocks, blueRocks);
		Controllers.GetGameController().SetState("Game Start");
	}
	
	/// <summary>
	/// returns 0 if blue won and 1 if red won
	/// </summary>
	/// <returns>The ended.</returns>
	public int GameEnded()
	{
		// Counts living rocks on each side.
		int redTeamRockCount = 0;
		int blueTeamRockCount = 0;
		// count of alive rocks per team
		for (int i = 0; i < redRocks.Count; i++)
		{
			if (redRocks[i].isAlive())
				redTeamRockCount += 1;
		}
		for (int i = 0; i < blueRocks.Count; i++)
		{
			if (blueRocks[i].isAlive())
				blueTeamRockCount += 1;
		}
		// 0-> blue, 1-> red, -1->no one
		int wonSide = -1;
		// When both sides have no rocks left, the active player decides which check runs first.
		// With activePlayer 1 the red count is tested first, giving 1; otherwise the blue count is
		// tested first, giving 0.
		if (Controllers.GetGameController().activePlayer == 1)
		{
			// wonSide 1 is returned when red has no living rocks, and 0 when blue has none.
			if (redTeamRockCount == 0)
			{
				wonSide = 1;
			}
			else if (blueTeamRockCount == 0)
			{
				wonSide = 0;
			}
		}
		else // if active player is red
		{
			if (blueTeamRockCount == 0)
			{
				wonSide = 0;
			}
			else if (redTeamRockCount == 0)
			{
				wonSide = 1;
			}
		}
		// if game has ended handle follow ups for it
		if (wonSide != -1)
		{
			// Normal stages, the tutorial (-10) and the debug stage (-1) match none of the markers
			// and fall through to the plain return.
			if(Controllers.GetGameController().currentSinglePlayerLevel == survivalMode)
			{
				// if blue won return 1
				if (wonSide == 1)
				{
					// if there is any stage left, move to next one
					if (Controllers.GetSurvivalController().IsThereNextStage())
					{
						// One full win is credited before the next wave is loaded and built.
						Controllers.GetSurvivalController().IncreaseWins(1);
						Controllers.GetSurvivalController().LoadNewWave();
						// reinitialize stage
						SpawnAndResetRocksForNewSurvivalWave();
						// -1 tells the caller the match goes on, because the red side has just
						// been rebuilt.
						return -1;
					}
					else // if no more stage left end the run against player
					{
						Controllers.GetSurvivalController().IncreaseWins(1);
						Controllers.GetSurvivalController().SurvivalRunEnded();
						return wonSide;
					}
				}
				else
				{
					// calculate bonus points for red team
					// calculate the ratio of destoryed rock in the last battle 
					int rocksDead = 0;
					// On a loss, the credit is the share of red rocks destroyed: 3 dead out of 5
					// gives 0.6.
					for (int i = 0; i < redRocks.Count; i++)
					{
						if (!redRocks[i].isAlive())
							rocksDead += 1;
					}
					float rocksDeadRatio = ((float)rocksDead / (float)redRocks.Count);
					Controllers.GetSurvivalController().IncreaseWins(rocksDeadRatio);
					// record the run
					Controllers.GetSurvivalController().SurvivalRunEnded();
					return wonSide;
				}
			}
			else if(Controllers.GetGameController().currentSinglePlayerLevel == puzzleMode)
			{
				// Same flow as survival, without win credits: clearing the last stage ends the run
				// with true, and a loss ends it with false.
				if (wonSide == 1)
				{
					// if there is any stage left, move to next one
					if (Controllers.GetPuzzleController().IsThereNextStage())
					{
						Controllers.GetPuzzleController().LoadNewWave();
						// reinitialize stage
						SpawnAndResetRocksForNewPuzzleWave();
						return -1;
					}
					else // if no more stage left end the run against player
					{
						Controllers.GetPuzzleController().PuzzleRunEnded(true);
						return wonSide;
					}
				}
				else
				{
					Controllers.GetPuzzleController().PuzzleRunEnded(false);
					return wonSide;
				}
			}
			else if(Controllers.GetGameController().currentSinglePlayerLevel == allRandomMode)
			{
				if (wonSide == 1)
				{	
					// All-random has no waves; its run ends at once and the result is passed as
					// true or false.
					Controllers.GetAllRandomController().AllRandomRunEnded(true);
					return wonSide;
				}
				else
				{
					Controllers.GetAllRandomController().AllRandomRunEnded(false);
					return wonSide;
				}
			}
		}
		return wonSide;
	}
	
	/// <summary>
	/// Gets the red rocks.
	/// </summary>
	/// <returns>The red rocks.</returns>
	public List<RockControllerScript> GetRedRocks()
	{
		// Returns the live list itself, so callers see later additions. After a wave reload or
		// DestroyStones, this field holds a new list.
		return redRocks;
	}
	
	/// <summary>
	/// Gets the blue rocks.
	/// </summary>
	/// <returns>The blue rocks.</returns>
	public List<RockControllerScript> GetBlueRocks()
	{
		return blueRocks;
	}
	
	/// <summary>
	/// Resets the list indexes.
	/// </summary>
	/// <param name="isRedList">If set to <c>true</c> is red list.</param>
	public void ResetListIndexes(bool isRedList)
	{
		// Renumbers each rock with its current position, so the IDs match list indexes again after
		// the list changes.
		if (isRedList)
		{
			for (int i = 0; i < redRocks.Count; i++)
			{
				redRocks[i].SetID(i, true);
			}
		}
		else // if blue list
		{
			for (int i = 0; i < blueRocks.Count; i++)
			{
				blueRocks[i].SetID(i, false);
			}
		}
	}
	
	/// <summary>
	/// Gets the target rock.
	/// </summary>
	/// <returns>The target rock.</returns>
	/// <param name="playerID">0 for the red list, otherwise the blue list.</param>
	/// <param name="indexInHolder">Index of the rock in its list.</param>
	public RockControllerScript GetTargetRock(int playerID, int indexInHolder)
	{
		// 0 selects red, and any other value selects blue.
		if (playerID == 0) // if id is red
			return redRocks[indexInHolder];
		else // if id is blue
			return blueRocks[indexInHolder];
	}
	
	/// <summary>
	/// Will display healthbar for all red rocks
	/// </summary>
	/// <param name="showRed">If set to <c>true</c> show red.</param>
	public void FadeStoneHealthDisplay(bool showRed)
	{
		// true shows the red rocks' health displays, and false shows the blue rocks'.
		if (showRed)
			for (int i = 0; i < redRocks.Count; i++)
			{
				redRocks[i].ShowHealthDisplay();
			}
		else 
			for (int i = 0; i < blueRocks.Count; i++)
			{
				blueRocks[i].ShowHealthDisplay();
			}
	}
	
	/// <summary>
	/// Tutorial setup: the player's equipped set against tutorialStage copies of one fixed enemy
	/// type at level 1. Enemy i uses spawn point i, so the stage number is also the enemy count and
	/// must not exceed the spawn points.
	/// </summary>
	public void LoadTutorialStage(int tutorialStage)
	{
		// -10 matches no mode marker, so GameEnded only reports the winner.
		Controllers.GetGameController().currentSinglePlayerLevel = -10; // -10 is tutorial
		// ------------------------------------------------------- Instantiate Terrain Prefab ------- //
		GameObject terrainLocation = GameObject.Find("TerrainLocation");
		floor = Instantiate(terrainPrefab[0], terrainLocation.transform.position, terrainLocation.transform.rotation) as GameObject;
        currentTerrain = 0;
		// ------------------------------------------------------- Instantiate Player Resource ------- //
		playerResourceUI = Instantiate(playerResource) as GameObject;
		playerResourceUI.transform.parent = gameObject.transform;
		if (Controllers.GetGameController().playerID ==  0)
			playerResourceUI.transform.position = new Vector3(0, 30, 120);
		else
			playerResourceUI.transform.position = new Vector3(0, 30, 37);
     // ------------------------------------------------------- Instantiate Player's Set --------- //
		List<RockData> playerSet = Controllers.GetSaveController().GetEquiped();
		// Empty equipped slots (-1) are skipped but keep their spawn point, as in LoadDebugStage.
		for(int i = 0; i < playerSet.Count; i++)
		{
			if (playerSet[i].rockIndex != -1)
			{
			GameObject rock = Instantiate(rockPrefabs[playerSet[i].rockIndex], rockSpawnPoint[i + 5].transform.position, rockSpawnPoint[i + 5].transform.rotation) as GameObject;
            rock.GetComponentInChildren<RockControllerScript>().SetID(blueRocks.Count, 1, playerSet[i]);
			blueRocks.Add(rock.GetComponentInChildren<RockControllerScript>());
			}
		}
    	// ------------------------------------------------------- Instantiate Enemies -------------- //
        RockData[] stageEnemies = new RockData[tutorialStage];
        for (int i = 0; i < stageEnemies.Length; i++)
        {
            stageEnemies[i] = new RockData(39, 1, false);
        }
		for(int i = 0; i < stageEnemies.Length ; i++)
		{
			GameObject rock = Instantiate(rockPrefabs[stageEnemies[i].rockIndex], rockSpawnPoint[i].transform.position, rockSpawnPoint[i].transform.rotation) as GameObject;
            rock.GetComponentInChildren<RockControllerScript>().SetID(redRocks.Count, 0, stageEnemies[i]);
			redRocks.Add(rock.GetComponentInChildren<RockControllerScript>());
		}
    	// Initialize the A.I. Controller
		Controllers.GetAIController().SetAIControl(redRocks, blueRocks, string.Empty);
		// Pass Rock Lists to Game Controller
		Controllers.GetGameController().SetRockLists(redRocks, blueRocks);
		// The tutorial always uses the blue camera view.
		mainCamera.transform.rotation = cameraBlue.rotation;
	}
	
	/// <summary>
	/// Prepares the battlefield for a player based on the stage they chose
	/// </summary>
	/// <param name="stage">Stage.</param>
	public void LoadSinglePlayerGame(int stage)
	{
		// The stage number itself is stored, unlike the marker values used by the special modes.
		Controllers.GetGameController().currentSinglePlayerLevel = stage;
    	// ------------------------------------------------------- Instantiate Terrain Prefab ------- //
		GameObject terrainLocation = GameObject.Find("TerrainLocation");
		int terrainNumber = 0;
		// Stages above 48 use the second terrain: stage 49 gets terrain 1 and stage 48 gets
		// terrain 0.
		if (stage > 48)
		terrainNumber = 1;
		floor = Instantiate(terrainPrefab[terrainNumber], terrainLocation.transform.position, terrainLocation.transform.rotation) as GameObject;
        currentTerrain = terrainNumber;
		// ------------------------------------------------------- Instantiate Player Resource ------- //
		playerResourceUI = Instantiate(playerResource) as GameObject;
		playerResourceUI.transform.parent = gameObject.transform;
		if (Controllers.GetGameController().playerID ==  0)
			playerResourceUI.transform.position = new Vector3(0, 30, 120);
		else
			playerResourceUI.transform.position = new Vector3(0, 30, 37);
     // ------------------------------------------------------- Instantiate Player's Set --------- //
		for(int i = 0; i < Controllers.GetSaveController().GetEquipCount( ) ; i++)
		{
			// GetEquiped is called again for each use, so the check, the prefab and the data all
			// come from the same index i.
			if (Controllers.GetSaveController().GetEquiped()[i].rockIndex != -1) // -1 is the code for empty input
			{
			GameObject rock = Instantiate(rockPrefabs[Controllers.GetSaveController().GetEquiped()[i].rockIndex], rockSpawnPoint[i + 5].transform.position, rockSpawnPoint[i + 5].transform.rotation) as GameObject;
			RockData currData = Controllers.GetSaveController().GetEquiped()[i];
            rock.GetComponentInChildren<RockControllerScript>().SetID(blueRocks.Count, 1, currData);
			blueRocks.Add(rock.GetComponentInChildren<RockControllerScript>());
			}
		}
    	// ------------------------------------------------------- Instantiate Enemies -------------- //
		for(int x = 0; x < Controllers.GetStageController().GetStageEnemyCount(stage) ; x++)
		{
			// The enemy list and count come from the stage controller for this stage number, and
			// the AI difficulty is taken from the same stage.
			GameObject rock = Instantiate(rockPrefabs[Controllers.GetStageController().GetStageEnemyList(stage)[x].rockIndex], rockSpawnPoint[x].transform.position, rockSpawnPoint[x].transform.rotation) as GameObject;
            rock.GetComponentInChildren<RockControllerScript>().SetID(redRocks.Count, 0, Controllers.GetStageController().GetStageEnemyList(stage)[x]);
			redRocks.Add(rock.GetComponentInChildren<RockControllerScript>());
		}
    	// Initialize the A.I. Controller
		Controllers.GetAIController().SetAIControl(redRocks, blueRocks, Controllers.GetStageController().GetStageDifficulty(stage));
		// Pass Rock Lists to Game Controller
		Controllers.GetGameController().SetRockLists(redRocks, blueRocks);
		mainCamera.transform.rotation = cameraBlue.rotation;
	}
	
	/// <summary>
	/// Initial setting up for Puzzle Mode
	/// </summary>
	public void LoadPuzzleGame()
	{
		// start and reset puzzle
		Controllers.GetPuzzleController().ResetPuzzleMode();
		// The puzzle controller is reset before the run is started, and the first stage is read
		// only after that.
		Controllers.GetPuzzleController().StartPuzzle();
		int initialStage = Controllers.GetPuzzleController().GetInitialStage();
		// An arbitrary number to mark the game mode
		Controllers.GetGameController().currentSinglePlayerLevel = puzzleMode;
    	// ------------------------------------------------------- Instantiate Terrain Prefab ------- //
		GameObject terrainLocation = GameObject.Find("TerrainLocation");
		// The integer Random.Range excludes its maximum, so this gives terrain 0 or 1.
		int terrainNumber = UnityEngine.Random.Range(0,2);
		floor = Instantiate(terrainPrefab[terrainNumber], terrainLocation.transform.position, terrainLocation.transform.rotation) as GameObject;
        currentTerrain = terrainNumber;
		// ------------------------------------------------------- Instantiate Player Resource ------- //
		playerResourceUI = Instantiate(playerResource) as GameObject;
		playerResourceUI.transform.parent = gameObject.transform;
		if (Controllers.GetGameController().playerID ==  0)
			playerResourceUI.transform.position = new Vector3(0, 30, 120);
		else
			playerResourceUI.transform.position = new Vector3(0, 30, 37);
     // ------------------------------------------------------- Instantiate Player's Set --------- //
		for(int i = 0; i < Controllers.GetSaveController().GetEquipCount( ) ; i++)
		{
			// Player setup is the same as in LoadSinglePlayerGame; the enemies come from the
			// puzzle run's initial stage and the AI is set to Insane.
			if (Controllers.GetSaveController().GetEquiped()[i].rockIndex != -1) // -1 is the code for empty input
			{
			GameObject rock = Instantiate(rockPrefabs[Controllers.GetSaveController().GetEquiped()[i].rockIndex], rockSpawnPoint[i + 5].transform.position, rockSpawnPoint[i + 5].transform.rotation) as GameObject;
			RockData currData = Controllers.GetSaveController().GetEquiped()[i];
			rock.GetComponentInChildren<RockControllerScript>().SetID(blueRocks.Count, 1, currData);
			blueRocks.Add(rock.GetComponentInChildren<RockControllerScript>());
			}
		}
    	// ------------------------------------------------------- Instantiate Enemies -------------- //
		for(int x = 0; x < Controllers.GetStageController().GetStageEnemyCount(initialStage) ; x++)
		{
			GameObject rock = Instantiate(rockPrefabs[Controllers.GetStageController().GetStageEnemyList(initialStage)[x].rockIndex], rockSpawnPoint[x].transform.position, rockSpawnPoint[x].transform.rotation) as GameObject;
            rock.GetComponentInChildren<RockControllerScript>().SetID(redRocks.Count, 0, Controllers.GetStageController().GetStageEnemyList(initialStage)[x]);
			redRocks.Add(rock.GetComponentInChildren<RockControllerScript>());
		}
    	// Initialize the A.I. Controller
		Controllers.GetAIController().SetAIControl(redRocks, blueRocks, "Insane");
		// Pass Rock Lists to Game Controller
		Controllers.GetGameController().SetRockLists(redRocks, blueRocks);
		mainCamera.transform.rotation = cameraBlue.rotation;
	}
	
	public void LoadAllRandomGame()
	{
		// The run is started first; this mode does not read the save controller's equipped set.
		Controllers.GetAllRandomController().StartAllRandom();
		// An arbitrary number to mark the game mode
		Controllers.GetGameController().currentSinglePlayerLevel = allRandomMode;
    	// ------------------------------------------------------- Instantiate Terrain Prefab ------- //
		GameObject terrainLocation = GameObject.Find("TerrainLocation");
		int terrainNumber = UnityEngine.Random.Range(0,2);
		floor = Instantiate(terrainPrefab[terrainNumber], terrainLocation.transform.position, terrainLocation.transform.rotation) as GameObject;
        currentTerrain = terrainNumber;
		// ------------------------------------------------------- Instantiate Player Resource ------- //
		playerResourceUI = Instantiate(playerResource) as GameObject;
		playerResourceUI.transform.parent = gameObject.transform;
		if (Controllers.GetGameController().playerID ==  0)
			playerResourceUI.transform.position = new Vector3(0, 30, 120);
		else
			playerResourceUI.transform.position = new Vector3(0, 30, 37);
     // ------------------------------------------------------- Instantiate Player's Set --------- //
		for(int  i = 0; i < 3; i++)
		{
			// The roll is 0 to 9, so the index is one of 2, 5, 8 and so on up to 29; a roll of 4
			// gives 14. Every rock gets level 70.
			int index = UnityEngine.Random.Range(0,10) * 3 + 2;
			GameObject rock = Instantiate(rockPrefabs[index], rockSpawnPoint[i + 5].transform.position, rockSpawnPoint[i + 5].transform.rotation) as GameObject;
			RockData currData = new RockData(index, 70, false);
            rock.GetComponentInChildren<RockControllerScript>().SetID(blueRocks.Count, 1, currData);
			blueRocks.Add(rock.GetComponentInChildren<RockControllerScript>());
		}
    	// ------------------------------------------------------- Instantiate Enemies -------------- //
		for(int x = 0; x < 5; x++)
		{
			// The same formula gives the five red rocks at spawn points 0 to 4.
			int index = UnityEngine.Random.Range(0,10) * 3 + 2;
			GameObject rock = Instantiate(rockPrefabs[index], rockSpawnPoint[x].transform.position, rockSpawnPoint[x].transform.rotation) as GameObject;
			RockData currData = new RockData(index, 70, false);
            rock.GetComponentInChildren<RockControllerScript>().SetID(redRocks.Count, 0, currData);
			redRocks.Add(rock.GetComponentInChildren<RockControllerScript>());
		}
    	// Initialize the A.I. Controller
		Controllers.GetAIController().SetAIControl(redRocks, blueRocks, "Insane");
		// Pass Rock Lists to Game Controller
		Controllers.GetGameController().SetRockLists(redRocks, blueRocks);
		mainCamera.transform.rotation = cameraBlue.rotation;
	}
	
	/// <summary>
	/// Initial setting up for Survival Mode
	/// </summary>
	public void LoadSurvivalGame()
	{
		// start and reset Survival
		Controllers.GetSurvivalController().ResetSurvivalMode();
		// Same order as puzzle setup: reset, start, then read the initial stage.
		Controllers.GetSurvivalController().StartSurvival();
		// Rebuilt waves later come from GetCurrStage in SpawnAndResetRocksForNewSurvivalWave; only
		// the first wave uses this value.
		int initialStage = Controllers.GetSurvivalController().GetInitialStage();
		// An arbitrary number to mark the game mode
		Controllers.GetGameController().currentSinglePlayerLevel = survivalMode;
    	// ------------------------------------------------------- Instantiate Terrain Prefab ------- //
		GameObject terrainLocation = GameObject.Find("TerrainLocation");
		int terrainNumber = UnityEngine.Random.Range(0,2);
		floor = Instantiate(terrainPrefab[terrainNumber], terrainLocation.transform.position, terrainLocation.transform.rotation) as GameObject;
        currentTerrain = terrainNumber;
		// ------------------------------------------------------- Instantiate Player Resource ------- //
		playerResourceUI = Instantiate(playerResource) as GameObject;
		playerResourceUI.transform.parent = gameObject.transform;
		if (Controllers.GetGameController().playerID ==  0)
			playerResourceUI.transform.position = new Vector3(0, 30, 120);
		else
			playerResourceUI.transform.position = new Vector3(0, 30, 37);
     // ------------------------------------------------------- Instantiate Player's Set --------- //
		for(int i = 0; i < Controllers.GetSaveController().GetEquipCount( ) ; i++)
		{
			if (Controllers.GetSaveController().GetEquiped()[i].rockIndex != -1) // -1 is the code for empty input
			{
			GameObject rock = Instantiate(rockPrefabs[Controllers.GetSaveController().GetEquiped()[i].rockIndex], rockSpawnPoint[i + 5].transform.position, rockSpawnPoint[i + 5].transform.rotation) as GameObject;
			RockData currData = Controllers.GetSaveController().GetEquiped()[i];
			rock.GetComponentInChildren<RockControllerScript>().SetID(blueRocks.Count, 1, currData);
			blueRocks.Add(rock.GetComponentInChildren<RockControllerScript>());
			}
		}
    	// ------------------------------------------------------- Instantiate Enemies -------------- //
		for(int x = 0; x < Controllers.GetStageController().GetStageEnemyCount(initialStage) ; x++)
		{
			GameObject rock = Instantiate(rockPrefabs[Controllers.GetStageController().GetStageEnemyList(initialStage)[x].rockIndex], rockSpawnPoint[x].transform.position, rockSpawnPoint[x].transform.rotation) as GameObject;
            rock.GetComponentInChildren<RockControllerScript>().SetID(redRocks.Count, 0, Controllers.GetStageController().GetStageEnemyList(initialStage)[x]);
			redRocks.Add(rock.GetComponentInChildren<RockControllerScript>());
		}
    	// Initialize the A.I. Controller
		Controllers.GetAIController().SetAIControl(redRocks, blueRocks, "Insane");
		// Pass Rock Lists to Game Controller
		Controllers.GetGameController().SetRockLists(redRocks, blueRocks);
		mainCamera.transform.rotation = cameraBlue.rotation;
	}
	
	/// <summary>
	/// Sets up the god stage.
	/// </summary>
	public void EngageMayanGod()
	{
    	// ------------------------------------------------------- Instantiate Terrain Prefab ------- //
		GameObject terrainLocation = GameObject.Find("TerrainLocation");
		// Builds the god stage, where the enemies' level follows the player's strongest equipped
		// rock.
		int terrainNumber = UnityEngine.Random.Range(0,2);
		floor = Instantiate(terrainPrefab[terrainNumber], terrainLocation.transform.position, terrainLocation.transform.rotation) as GameObject;
        currentTerrain = terrainNumber;
		// Stays 0 when every equipped slot is empty, which makes the enemies level 0.
		int maxRockLevelInStage = 0;
		// ------------------------------------------------------- Instantiate Player Resource ------- //
		playerResourceUI = Instantiate(playerResource) as GameObject;
		playerResourceUI.transform.parent = gameObject.transform;
		if (Controllers.GetGameController().playerID ==  0)
			playerResourceUI.transform.position = new Vector3(0, 30, 120);
		else
			playerResourceUI.transform.position = new Vector3(0, 30, 37);
     // ------------------------------------------------------- Instantiate Player's Set --------- //
		for(int i = 0; i < Controllers.GetSaveController().GetEquipCount( ) ; i++)
		{
			if (Controllers.GetSaveController().GetEquiped()[i].rockIndex != -1) // -1 is the code for empty input
			{
			GameObject rock = Instantiate(rockPrefabs[Controllers.GetSaveController().GetEquiped()[i].rockIndex], rockSpawnPoint[i + 5].transform.position, rockSpawnPoint[i + 5].transform.rotation) as GameObject;
			// Tracks the highest level among the equipped rocks that are actually spawned.
			if (Controllers.GetSaveController().GetEquiped()[i].rockLevel > maxRockLevelInStage)
				maxRockLevelInStage = Controllers.GetSaveController().GetEquiped()[i].rockLevel;
            rock.GetComponentInChildren<RockControllerScript>().SetID(blueRocks.Count, 1, Controllers.GetSaveController().GetEquiped()[i]);
			blueRocks.Add(rock.GetComponentInChildren<RockControllerScript>());
			}
		}
    	// ------------------------------------------------------- Instantiate Enemies -------------- //
		int phases = UnityEngine.Random.Range(3,6);
		// Random.Range(3,6) gives 3, 4 or 5 enemies, one per spawn point 0 to 4.
		int[] enemyIDs = new int[phases]; 
		for (int i = 0; i < enemyIDs.Length; i++)
		{
			// Each enemy is a random prefab index from 0 to 29.
			enemyIDs[i] = UnityEngine.Random.Range(0,30);
		}
		for(int x = 0; x < enemyIDs.Length ; x++)
		{
			GameObject rock = Instantiate(rockPrefabs[enemyIDs[x]], rockSpawnPoint[x].transform.position, rockSpawnPoint[x].transform.rotation) as GameObject;
            // Every enemy shares the level found above; for example, equipped levels 40 and 55
            // give five or fewer enemies at level 55.
            RockData tempData = new RockData(enemyIDs[x], maxRockLevelInStage, false);
            rock.GetComponentInChildren<RockControllerScript>().SetID(redRocks.Count, 0, tempData);
			redRocks.Add(rock.GetComponentInChildren<RockControllerScript>());
		}
    	// Initialize the A.I. Controller
		Controllers.GetAIController().SetAIControl(redRocks, blueRocks, string.Empty);
		// Pass Rock Lists to Game Controller
		Controllers.GetGameController().SetRockLists(redRocks, blueRocks);
		mainCamera.transform.rotation = cameraBlue.rotation;
		// The game controller's flag is set after both lists are handed over.
		Controllers.GetGameController().isFightingGod = true;
        opponentName = "Pandaro";
        // Turn off Choose Difficuly Menu and Start Match
        Controllers.GetUIController().PopUpMenu.Continue();
        Controllers.GetUIController().TurnOn("LoadingScreen");
	}

    /// <summary>
    /// Sets the active rock.
    /// </summary>
    /// <param name="yourTurn">If set to <c>true</c> your turn.</param>
    /// <param name="rockID">Rock I.</param>
    /// <param name="playerID">Player I.</param>
    public void SetActive(bool yourTurn, int rockID, int playerID)
    {
        // The combo count restarts with each newly active rock.
        ResetCombo();
        // Clears every marker and active flag first; doing it after activating the chosen rock
        // would switch that rock off again.
        TurnOffUnitMarkers();
        // 0 selects redRocks, and any other value selects blueRocks, indexed by rockID.
        if (playerID == 0)
        {
            redRocks[rockID].SetActive(true);
            redRocks[rockID].OpenMarker(yourTurn);
        }
        else
        {
            blueRocks[rockID].SetActive(true);
            blueRocks[rockID].OpenMarker(yourTurn);
        }
    }
	
	/// <summary>
	/// Destroys all objects, called after a round is complete
	/// </summary>
	public void DestroyScene()
	{
		// Menu music starts and the online slot count is cleared before the scene objects go.
		Controllers.GetAudioController().PlayMenuMusic();
		onlineOppEmptySlots = 0;
		// floor and playerResourceUI still hold the destroyed objects, so the next Load call
		// replaces them.
		Destroy(floor);
		Destroy(playerResourceUI);
		// Tracers are not removed here; the two tracer destroy methods handle them.
		DestroyStones();
	}
	
	/// <summary>
	/// Closes the marker and clears the active flag of every rock on both sides.
	/// </summary>
	public void TurnOffUnitMarkers()
	{
		for(int i = 0; i < redRocks.Count; i++)
		{
			redRocks[i].CloseMarker();
			redRocks[i].SetActive(false);
		}
		for(int i = 0; i < blueRocks.Count; i++)
		{
			blueRocks[i].CloseMarker();
			blueRocks[i].SetActive(false);
		}
	}
	
   /// <summary>
   /// Destroys all rocks in the scene.
   /// </summary>
	public void DestroyStones()
	{
		// Destroyed rocks are skipped through Unity's object check, then each list is swapped for
		// a new empty one.
		for (int i = 0; i < blueRocks.Count; i++)
		{
			if (blueRocks[i].gameObject)
				blueRocks[i].DestroyStone();
		}
		// Holders of the old list keep the old references until the next Load call passes the new
		// lists.
		blueRocks = new List<RockControllerScript>();
		for (int i = 0; i < redRocks.Count; i++)
		{
			if (redRocks[i].gameObject)
				redRocks[i].DestroyStone();
		}
		redRocks = new List<RockControllerScript>();
	}
	
	/// <summary>
	/// Will initiate every end of turn events for each rock
	/// </summary>
	public void PlayEndOfTurnEvents()
	{
		// Blue rocks run their end-of-turn event before red rocks.
		for (int i = 0; i < blueRocks.Count; i++)
		{
			blueRocks[i].EndOfTurnEvent();
		}
		for (int i = 0; i < redRocks.Count; i++)
		{
			redRocks[i].EndOfTurnEvent();
		}
	}
	
	/// <summary>
	/// Will increase combo count for the current attack chain
	/// </summary>
	public void AddCombo()
	{
		// Counts hits in the current chain until ResetCombo or SetActive resets it.
		comboCount += 1;
	}
	
	/// <summary>
	/// Resets the combo count.
	/// </summary>
	public void ResetCombo()
	{
		comboCount = 0;
	}
	
	/// <summary>
	/// Creates one networked tracer per filled equipped slot and one per filled opponent row. Each
	/// is given its owner's player ID and slot number as Photon instantiation data. For example, 5
	/// equipped slots with 2 empty give 3 local tracers.
	/// </summary>
	public void InstantiateNetworkTracers()
	{
		// The count is the equipped slots minus the empty ones, so it assumes the filled slots
		// come first, matching the order rocks were added.
		for (int myFiller = 0; myFiller < Controllers.GetSaveController().GetEquipCount() - Controllers.GetSaveController().GetEmptyEquipCount(); myFiller++)
		{
			GameObject tempTracer= PhotonNetwork.Instantiate("TracerPrefab",
	                                             Vector3.zero,
	                                             Quaternion.identity,
	                                             0,
	                                             new object[] {Controllers.GetGameController().GetPlayerID(), myFiller});
			myNetworkTracers.Add(tempTracer.GetComponent<NetworkTracerScript>());
		}

		// Rows of opponentRockData minus onlineOppEmptySlots: 5 rows with 1 empty slot give 4
		// opponent tracers.
		for (int oppFiller = 0; oppFiller < opponentRockData.GetLength(0) - onlineOppEmptySlots; oppFiller++)
		{
			GameObject tempOpponentTracer= PhotonNetwork.Instantiate("TracerPrefab",
	                                             Vector3.zero,
	                                             Quaternion.identity,
	                                             0,
	                                             new object[] {Controllers.GetGameController().GetOppID(), oppFiller});
			myOpponentTracers.Add(tempOpponentTracer.GetComponent<NetworkTracerScript>());
		}

		// Signals the network controller only after both tracer lists are filled.
		Controllers.GetNetworkController().SetTracersReady();
	}
	
	/// <summary>
	/// Links tracers to rocks by position. The local player's side is red when its ID is 0 and blue
	/// otherwise, and the opponent's tracers go to the other side. LoadMultiplayerGame calls this
	/// after both rock lists are built.
	/// </summary>
	public void InitializeTracers()
	{
		// first initialize local tracers
		for (int i = 0; i < myNetworkTracers.Count; i++)
		{
			// Each local tracer is given its owner ID and index before it sends its rock data.
			myNetworkTracers[i].InitializeNetworkTracer(Controllers.GetGameController().GetPlayerID(), i);
			myNetworkTracers[i].InitializeRockDataOverNetwork();
			// Local rock i takes tracer i; a local tracer count above the rock count throws here,
			// while opponent links are bounded by the checks below.
			if (Controllers.GetGameController().GetPlayerID() == 0)
			{
				redRocks[i].myTracer = myNetworkTracers[i];
			}
			else
			{
				blueRocks[i].myTracer = myNetworkTracers[i];
			}
		}
		// second initialize network tracers
		for (int i = 0; i < myOpponentTracers.Count; i++)
		{
			// Opponent tracers are only given their ID and index; their rock data is not sent from
			// this side.
			myOpponentTracers[i].InitializeNetworkTracer(Controllers.GetGameController().GetOppID(), i);
			if (Controllers.GetGameController().GetPlayerID() == 1)
			{
				if (i < redRocks.Count)
					redRocks[i].myTracer = myOpponentTracers[i];
			}
			else
			{
				if (i < blueRocks.Count)
					blueRocks[i].myTracer = myOpponentTracers[i];
			}
		}
	}
	
	public void SyncOnlineStones()
	{
		// Does nothing outside online play, so single-player code can call it freely.
		if (Controllers.GetGameController().isOnlinePlay)
		{
			for (int i = 0; i < myNetworkTracers.Count; i++)
			{
				myNetworkTracers[i].SyncNetworkStones();
			}

			for (int i = 0; i < myOpponentTracers.Count; i++)
			{
				myOpponentTracers[i].SyncNetworkStones();
			}
		}
	}
	
	/// <summary>
	/// Builds an online match with no AI setup. Local rocks come from the equipped set and opponent
	/// rocks from opponentRockData. Spawn points are offset by 5 times each player's ID, so player
	/// 0 fills points 0 to 4 and player 1 fills 5 to 9.
	/// </summary>
	public void LoadMultiplayerGame()
	{
    	// ------------------------------------------------------- Instantiate Terrain Prefab ------- //
		GameObject terrainLocation = GameObject.Find("TerrainLocation");
		int terrainNumber = UnityEngine.Random.Range(0,2);
		floor = Instantiate(terrainPrefab[terrainNumber], terrainLocation.transform.position, terrainLocation.transform.rotation) as GameObject;
        currentTerrain = terrainNumber;
		// ------------------------------------------------------- Instantiate Player Resource ------- //
		playerResourceUI = Instantiate(playerResource) as GameObject;
		playerResourceUI.transform.parent = gameObject.transform;
		if (Controllers.GetGameController().playerID ==  0)
			playerResourceUI.transform.position = new Vector3(0, 30, 120);
		else
			playerResourceUI.transform.position = new Vector3(0, 30, 37);
		// The local ID picks both the spawn offset and the list: 1 fills blueRocks, and any other
		// value fills redRocks.
		int myPlayerID = Controllers.GetGameController().GetPlayerID();
		// ------------------------------------------------------- Instantiate My Rocks --------- //
		for(int i = 0; i < Controllers.GetSaveController().GetEquipCount( ) ; i++)
		{
			if (Controllers.GetSaveController().GetEquiped()[i].rockIndex != -1) // -1 is the code for empty input
			{
				// With myPlayerID 1 and i = 2 the rock spawns at point 7; with ID 0 it spawns at
				// point 2.
				GameObject rock = Instantiate(rockPrefabs[Controllers.GetSaveController().GetEquiped()[i].rockIndex], rockSpawnPoint[i + 5 * myPlayerID].transform.position, rockSpawnPoint[i + 5 * myPlayerID].transform.rotation) as GameObject;
				if (myPlayerID == 1)
				{
					rock.GetComponentInChildren<RockControllerScript>().SetID(blueRocks.Count, Controllers.GetGameController().GetPlayerID(), Controllers.GetSaveController().GetEquiped()[i]);
					blueRocks.Add(rock.GetComponentInChildren<RockControllerScript>());
				}
				else
				{
					rock.GetComponentInChildren<RockControllerScript>().SetID(redRocks.Count, Controllers.GetGameController().GetPlayerID(), Controllers.GetSaveController().GetEquiped()[i]);
					redRocks.Add(rock.GetComponentInChildren<RockControllerScript>());
				}
			}
		}
    	// ------------------------------------------------------- Instantiate Opponent rocks -------------- //
		int secondPlayer = Controllers.GetGameController().GetOppID();

		// The column count is checked below, because the level is read from column 1.
		int opponentRockFields = opponentRockData.GetLength(1);
		for(int x = 0; x < opponentRockData.GetLength(0) ; x++)
		{
			// Column 0 holds the prefab index; -1 marks an empty opponent slot.
			int opponentRockIndex = opponentRockData[x,0];
			int opponentSpawnIndex = x + 5 * secondPlayer;
			// A rock is spawned only if the prefab index and spawn index are both in range and the
			// row has a level column; other rows are passed over without error.
			if (opponentRockIndex != -1 && opponentRockIndex >= 0 && opponentRockIndex < rockPrefabs.Length
			    && opponentSpawnIndex >= 0 && opponentSpawnIndex < rockSpawnPoint.Length && opponentRockFields > 1)
			{
				GameObject rock = Instantiate(rockPrefabs[opponentRockIndex], rockSpawnPoint[opponentSpawnIndex].transform.position, rockSpawnPoint[opponentSpawnIndex].transform.rotation) as GameObject;
				
					// The opponent rock is built from the received index and level.
					RockData tempData = new RockData(opponentRockData[x,0], opponentRockData[x,1], false);
				// Opponent ID 1 goes to blueRocks, and any other value goes to redRocks, with the
				// IDs numbered in order of arrival.
				if (secondPlayer == 1)
				{
					
					rock.GetComponentInChildren<RockControllerScript>().SetID(blueRocks.Count, Controllers.GetGameController().GetOppID(), tempData);
					blueRocks.Add(rock.GetComponentInChildren<RockControllerScript>());
				}
				else
				{
					rock.GetComponentInChildren<RockControllerScript>().SetID(redRocks.Count, Controllers.GetGameController().GetOppID(), tempData);
					redRocks.Add(rock.GetComponentInChildren<RockControllerScript>());
				}
			}
		}
        // Pass Rock Lists to Game Controller
		Controllers.GetGameController().SetRockLists(redRocks, blueRocks);
		// Runs after both lists are filled, because tracers are matched to rocks by index.
		InitializeTracers();
		// Player 0 owns the red side, so it looks through the red camera.
		if (myPlayerID == 0)
		{
			mainCamera.transform.rotation = cameraRed.rotation;
		}
		else
		{
			mainCamera.transform.rotation = cameraBlue.rotation;
		}
	}

	public void DestroyMyTracersOverNetwork()
	{
		for (int i = 0; i < myNetworkTracers.Count; i++)
		{
			// PhotonNetwork.Destroy removes each tracer across the network, including the opponent
			// tracers this client created.
			PhotonNetwork.Destroy(myNetworkTracers[i].gameObject);
		}

		for (int i = 0; i < myOpponentTracers.Count; i++)
		{
			PhotonNetwork.Destroy(myOpponentTracers[i].gameObject);
		}
		// Both lists are replaced so that later tracer loops see no tracers.
		myNetworkTracers = new List<NetworkTracerScript>();
		myOpponentTracers = new List<NetworkTracerScript>();
	}

	public void DestroyLeakedNetworkTracers()
	{
		// Removes every child of the network controller's object with a local Unity Destroy, not a
		// network destroy, and then empties both tracer lists.
		foreach(Transform child in Controllers.GetNetworkController().gameObject.transform) // networkobject contains tracers as children
		{
			Destroy(child.gameObject); // doesnt keep track of destroyed object so didnt used in other methods
		}
		myNetworkTracers = new List<NetworkTracerScript>();
		myOpponentTracers = new List<NetworkTracerScript>();
	}
	
}
