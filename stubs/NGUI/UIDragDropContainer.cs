// Stand-in for the NGUI UI toolkit: marks a drop target; dropped items go under reparentTarget or this.
using UnityEngine;

public class UIDragDropContainer : MonoBehaviour
{
	public Transform reparentTarget;
}
