using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Simple opponent: pushes its active rock toward the nearest live target.
/// </summary>
public class AIControllerScript : MonoBehaviour
{
	public GameControllerScript gameController;

    List<RockControllerScript> redRocks;
    List<RockControllerScript> blueRocks;

	int strikerIndex;

    string difficulty;

    
    AIFriendlyMoveCalculatorScript aiFriendlyMoveController;
    AIEnemyMoveCalculatorScript aiEnemyMoveController;
	// Use this for initialization
	void Start ()
	{
		strikerIndex = 0;

        aiFriendlyMoveController = GetComponent<AIFriendlyMoveCalculatorScript>();
        aiEnemyMoveController = GetComponent<AIEnemyMoveCalculatorScript>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

    void TestMoveCalculator()
    {
        aiFriendlyMoveController.CalculateDirectionOfBestMove(redRocks, 2);
        aiEnemyMoveController.CalculateDirectionOfBestMove(blueRocks, 2);
    }
	// function to make a move
	// based on force sent over
	void MakeMove(Vector3 force)
	{
		// move rock and let system update
		redRocks[strikerIndex].AddForce(force);

		// set gamestate back to processing move
		gameController.SetState("Processing Move");
	}
	
	// function that determines the force required for the ai to make an offensive move
	Vector3 CalculateBestMove()
	{
		// strikerIndex is the index of the rock the AI is moving, set by ActivateAI.
		Vector3 strikerPosition = redRocks[strikerIndex].transform.position;

		int blueRockCount = blueRocks.Count;
        int redRockCount = redRocks.Count;

		int targetIndex = 0;

		// Starting at max so any live rock is closer.
		float distance = float.MaxValue;

		bool useAIRocks = false; 

		// loop through all player can hit and find distance to each
		for(int i = 0; i < blueRockCount; i++)
		{
            if (blueRocks[i].isAlive())
            {
                float temp = (blueRocks[i].transform.position - strikerPosition).magnitude;
                if (temp < distance)
                {
                    distance = temp;
                    targetIndex = i;
                }
            }
		}

        for (int i = 0; i < redRockCount; i++)
        {
            // Red rocks compete with blue ones by distance; only living teammates with ability
            // type 0, other than the striker itself, count.
            if (redRocks[i].isAlive() && redRocks[strikerIndex] != redRocks[i] && redRocks[i].ability.GetAbilityType() == (int)Abilities.AbilityType.TYPE_DAMAGE)
            {
                float temp = (redRocks[i].transform.position - strikerPosition).magnitude;
                if (temp < distance)
                {
                    distance = temp;
                    targetIndex = i;
                    // Set on each closer red rock, so the nearest overall wins.
                    useAIRocks = true;
                }
            }
        }

		Vector3 direction;
        if (useAIRocks)
        {
            direction = (redRocks[targetIndex].transform.position - strikerPosition).normalized;
        }
        else
        {
            // If no live target exists, index 0 of blue rocks is aimed at.
            direction = (blueRocks[targetIndex].transform.position - strikerPosition).normalized;
        }
		// using AI's data find the direction between the target rock and its own
		// then normalize it and scale it to 50

        Vector3 force = direction * 50f;

		// return direction to move to
		return force;
	}

	/// <summary>
	/// Must be called before ActivateAI; the lists are held by reference.
	/// </summary>
	public void SetAIControl(List<RockControllerScript> _redRocks, List<RockControllerScript> _blueRocks, string _difficulty)
	{
		redRocks = _redRocks;
		blueRocks = _blueRocks;

        difficulty = _difficulty;
	}

	/// <summary>
	/// rockID is an index into the red rock list.
	/// </summary>
	public void ActivateAI(int rockID)
	{
		strikerIndex = rockID;
		MakeMove(CalculateBestMove());
	}
}
