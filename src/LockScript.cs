/*
 * Deactivates its own GameObject when SlotUnlocked is called.
 */
using UnityEngine;

public class LockScript : MonoBehaviour
{
    public void SlotUnlocked()
    {
        gameObject.SetActive(false);
    }
}
