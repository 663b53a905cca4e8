/*
 * Attaches an equipment slot number to a GameObject, editable in the Inspector.
 */
using UnityEngine;

public class GridValueIndicator : MonoBehaviour
{
	public int EquipmentSlotNumber;
}
