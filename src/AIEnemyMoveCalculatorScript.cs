using UnityEngine;
using System.Collections.Generic;

// depth first search of rock move order
// hypothetically move rocks for the human to maximize the final position
public class AIEnemyMoveCalculatorScript : MonoBehaviour
{
	/// <summary>
	/// Depth limited search over orders of rock moves, scoring each path by random weights.
	/// </summary>
	List<int> bestRockSequence = new List<int>();
	TreeNode root = new TreeNode();
    TreeNode bestNode = new TreeNode();

	int treeHeight;

	List<Rock> aliveRocks = new List<Rock>();
	List<TreeNode> leafNodes = new List<TreeNode>();

	void CreateAliveListAndSetWeights(List<RockControllerScript> enemyRocks)
	{
		// loop through rocks and check for alive then
		for(int i = 0; i < enemyRocks.Count; i++)
		{
			if(enemyRocks[i].isAlive())
			{
                Rock tempRock = new Rock();
                tempRock.rockID = enemyRocks[i].GetID();

				// assign the weight of things here
                tempRock.individualValue = Random.Range(0, 10);

                Debug.Log(tempRock.rockID + " was given weight of: " + tempRock.individualValue);
				aliveRocks.Add(tempRock);

			}
		}
	}

	void CreateTreeRoot()
	{
		// create a copy of the rock list
		// for modification
		List<Rock> rocksNotUsed = new List<Rock>(aliveRocks);
		CreateTree(root, null, rocksNotUsed, -1, 0, 0, 0);
	}

    void CreateTree(TreeNode node, TreeNode parent, List<Rock> rocksNotUsed, int id, int individualValue, int parentValue, int currHeight)
    {
		// set node data
		node.parent = parent;
		node.rockID = id;
		node.individualValue = individualValue;
		// Parent value arrives already times ten, so each level is a digit: weights 3 then 7 give
		// 37, 7 then 3 give 73.
		node.totalPathValue = parentValue + individualValue;

		// check if there are even more nodes down the line
		// from rocks that havent been used
		bool hasChild = false;
		if(currHeight < treeHeight)
		{
			// cycle through every rock that hasnt been used
			// take it out of the list and create node for it
			// in children
			for(int i = 0; i < rocksNotUsed.Count; i++)
			{
				// confirmed child node next
				hasChild = true;

				Rock tempRock = rocksNotUsed[i];

				// remove it from a copy for the next node
				List<Rock> tempList = new List<Rock>(rocksNotUsed);
				tempList.RemoveAt(i);

				TreeNode tempNode = new TreeNode();
				node.children.Add(tempNode);

				// recurse
				CreateTree(tempNode, node, tempList, 
						   tempRock.rockID,
						   tempRock.individualValue,
						   node.totalPathValue * 10,// add individual to shift detail otherwise 10 / 1 = 10 and 10 + 1 = 11 and 1 + 10 = 11
						   currHeight + 1);
			}
		}

        // if true, leaf node has no more children, add to list for post creation search
		if(!hasChild)
		{
			leafNodes.Add(node);
		}
    }

	// replace node with better one if alternative
	void FindBestLeafNode()
	{
		// A leaf scoring zero never beats this, so an all-zero tree leaves the empty node best.
		bestNode.totalPathValue = 0;
        for (int i = 0; i < leafNodes.Count; i++)
		{
			if(leafNodes[i].totalPathValue > bestNode.totalPathValue)
			{
				bestNode = leafNodes[i];
			}
		}

		Debug.Log("BestNode Value: " + bestNode.totalPathValue);
	}

	// from the best node 
	// see its family and make the best move sequence
	void FindFamilyOfBestNode()
	{
		TreeNode tempNode = bestNode;
		while(tempNode != null)
		{
			bestRockSequence.Add(tempNode.rockID);
			// Stops below the root, whose id is -1, so it is not in the sequence.
			if(tempNode.parent != null && tempNode.parent.rockID != -1)
			{
				tempNode = tempNode.parent;
			}
			else
			{
				break;
			}
		}

		// Built leaf to root, reversed to give move order.
		bestRockSequence.Reverse();
	}

	void ResetLists()
	{
		bestRockSequence = new List<int>();
		aliveRocks = new List<Rock>();
		leafNodes = new List<TreeNode>();
		root = new TreeNode();
		bestNode = new TreeNode();

		treeHeight = 0;
	}

	void PrintBestSequence()
	{
		Debug.Log("Best Sequence: ");
		for(int i = 0; i < bestRockSequence.Count; i++)
		{
			Debug.Log(bestRockSequence[i]);
		}
		Debug.Log("End Best Sequence.");
	}

    void PrintAllLeafNodes()
    {
        Debug.Log("Printing all leaf nodes");
        for (int i = 0; i < leafNodes.Count; i++)
        {
            Debug.Log("ID: " + leafNodes[i].rockID + " Value: " + leafNodes[i].totalPathValue);
        }
    }
	
	public Vector3 CalculateDirectionOfBestMove(List<RockControllerScript> rocks, int depth)
	{
        Debug.Log("In AI Enemy Move Calculator");
		// Reset first because lists and nodes build up across calls.
		ResetLists();
		treeHeight = depth;

		CreateAliveListAndSetWeights(rocks);
		CreateTreeRoot();

        PrintAllLeafNodes();
		FindBestLeafNode();
		FindFamilyOfBestNode();

		PrintBestSequence();

        // Only the sequence is computed and logged; the returned direction is always zero.
        return new Vector3(0, 0, 0);
	}
}
