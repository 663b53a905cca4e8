using UnityEngine;
using System.Collections.Generic;

public class AIFriendlyMoveCalculatorScript : MonoBehaviour {
	// total number of leaf nodes = 2^treeHeight
	// could also be total number of alive rocks left
	private int treeHeight;

	// best sequence of rock ids
	// ex: 1 2 3    3 rocks are alive with values 0 1 2
	private List<int> bestRockSequence = new List<int> ();

	// if the rock dies, we will remove it from alive rocks
	// used to calc new rock weights for the child nodes
	private List<Rock> aliveRocks = new List<Rock> ();

	// if we create a leaf node
	// all the leaf nodes will be here with the best sequence of rocks
	private List<TreeNode> leafNodes = new List<TreeNode> ();

	// can initialize this elsewhere
	// or check to see if it is equal to something
	private TreeNode root = new TreeNode ();

	// after going through all the leaf nodes, we see which is the best
	// this will be used to calculate the family tree of the best node
	// example: once we knw the best node, we can find the move that made it happen 
	// we then tell the AI controller that the first rock were are moving is bestNode.firstRockMoved
	private TreeNode bestNode = new TreeNode ();



	// make list of rocks with id and positive or negative weight
	// could make alive rocks a list of rock objects
	private void CreateAliveListAndSetWeights(List<RockControllerScript> friendlyRocks) {
		// Dead rocks get no Rock entry, so they never appear in the tree; with no alive rocks the
		// root becomes the only leaf.
		for (int i = 0; i < friendlyRocks.Count; i++) {
			if (friendlyRocks [i].isAlive ()) {
				Rock r = new Rock ();
				r.rockID = friendlyRocks [i].GetID ();
				// Unity's integer Random.Range excludes the max, so weights are 0 through 9 and a
				// fresh set is drawn on every call.
				r.individualValue = Random.Range (0,10);
				Debug.Log (r.rockID + " was given weight of: " + r.individualValue);
				aliveRocks.Add (r);
			}
		}
	}

	// make the tree
	// lets start everything at 0
	// it will let me print everything out in debug mode!
	private void CreateTreeRoot() {
		// tmp list will be created in create tree
		List<Rock> tmp = new List<Rock> (aliveRocks);
		// The root uses rockID -1 as its marker; FindFamilyOfBestNode stops climbing when it
		// reaches that id.
		CreateTree(root, null, tmp, -1, 0, 0, 0);
	}
	
	// recursive tree creation
	// each node will hold the id of the rock it is moving, the individual value, the total path value, and a pointer to its parent
	// we use the parent to find the path sequence
	private void CreateTree(TreeNode node, TreeNode parent, List<Rock> rocksNotUsed, int id, int individualValue, int parentValue, int currHeight) {
		// setup the node and the values
		// individual value might not need to be saved...will keep for now
		node.parent = parent;
		node.rockID = id;
		node.individualValue = individualValue;
		node.totalPathValue = parentValue + individualValue; // parent + (current node weight)

		// check to see if we need to create a child node
		bool createdChild = false;
		// Depth is capped by treeHeight, and also by running out of rocks, since each level
		// removes one rock from its copy.
		if (currHeight < treeHeight) {
			// go through the list of rocks not used and create children
			for (int i = 0; i < rocksNotUsed.Count; i++) {
				createdChild = true;

				// rock we want to use
				Rock r = rocksNotUsed[i];

				// must create a new tmp here to pass to the create child
				// we know that this is a difference list because the last one has been removed
				List<Rock> child = new List<Rock> (rocksNotUsed);
				// Each child gets its own copy minus the chosen rock, so sibling branches never
				// share or alter each other's remaining rocks.
				child.RemoveAt(i);

				// make a child for the node passing the alive rocks list 
				TreeNode newNode = new TreeNode ();
				node.children.Add (newNode);
				// make the current height increment by one
				// earlier moves weigh more, so the parent path value is scaled up
				CreateTree (newNode, node, child, r.rockID, r.individualValue, node.totalPathValue * 10, currHeight + 1);
			}

		}

		// if we didnt create a child, we are in a leaf node
		// add the leaf node
		if (!createdChild) {
			// A node is a leaf whenever it made no children, either at full height or because no
			// rocks remained.
			leafNodes.Add (node);
		}
	}

	// find the leaf nodes with the greatest weights
	private void FindBestLeafNode() {
		// This writes into the fresh TreeNode from ResetLists, not into a leaf, because bestNode
		// is reassigned only below.
		bestNode.totalPathValue = 0;
		for (int i = 0; i < leafNodes.Count; i++) {
			// once we find a value greater than the best, replace it
			if (leafNodes[i].totalPathValue > bestNode.totalPathValue) {
				bestNode = leafNodes[i];
			}
		}
		Debug.Log ("BestNode Value: " + bestNode.totalPathValue);
	}

	// loop up the tree
	// in bestRockSequence, we will get the sequence of moves for the rocks
	// bestRockSequence[0] = index

	// results are backwards
	private void FindFamilyOfBestNode() {
		TreeNode curNode = bestNode;
		// loop up the tree until we find the root
		while(curNode != null) {
			// The root's -1 is never added, because the loop breaks before stepping onto a node
			// whose parent is the root.
			bestRockSequence.Add (curNode.rockID);
			// if the parent of the node is not -1...meaning that it doesnt have a parent
			// other wise, we save this value to the rock sequence
			// bestRockSequence[0] is this one
			// root node is not inclucded in this! better because we start index at 0
			if (curNode.parent != null && curNode.parent.rockID != -1) {
				curNode = curNode.parent;
			} else {
				break;
			}
		}

		// results are backwards
		// flip
		bestRockSequence.Reverse ();
	}

	// use as a list constructor
	private void ResetLists () {
		// Everything is replaced, not cleared, so lists from the previous call are dropped, not
		// shared.
		bestRockSequence = new List<int> ();
		aliveRocks = new List<Rock> ();
		leafNodes = new List<TreeNode> ();
		root = new TreeNode ();
		bestNode = new TreeNode ();
		treeHeight = 0;
	}

	// DEBUG
	// PRINT EVERYTHING
	private void PrintBestSequence(){
		Debug.Log ("Best Sequence: ");
		for (int i = 0; i < bestRockSequence.Count; i++) {
			Debug.Log (bestRockSequence [i]);
		}
		Debug.Log ("End Best Sequence.");
	}

	private void PrintAllLeafNodes(){
		Debug.Log ("Printing all leaf nodes");
		for (int i = 0; i < leafNodes.Count; i++) {
			Debug.Log ("ID: " + leafNodes[i].rockID + " Value: " + leafNodes[i].totalPathValue);
		}
	}

	/// <summary>
	/// The sequence is only computed and logged; the returned direction is always zero.
	/// </summary>
	public Vector3 CalculateDirectionOfBestMove(List<RockControllerScript> rocks, int depth){
		// places to start
		Debug.Log ("In AI Friendly Move Calculator");
		// Must run first, because the tree builders append to the lists and would otherwise mix in
		// the last call's nodes.
		ResetLists ();
		treeHeight = depth;
		CreateAliveListAndSetWeights (rocks);
		CreateTreeRoot ();
		PrintAllLeafNodes ();
		FindBestLeafNode ();
		FindFamilyOfBestNode ();
		PrintBestSequence ();

		return Vector3.zero;
	}
}

public class TreeNode {
	// rock id -1 is root node
	public int rockID;
	public int individualValue;
	public int totalPathValue;

	public TreeNode parent;
	// could allow for different sized trees
	public List<TreeNode> children = new List<TreeNode> ();
}

public class Rock{
	public int rockID;
	public int individualValue;
}
