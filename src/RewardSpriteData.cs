/*
 * Once a UILabel exists on this object or a child, sets its text to "x" plus count and its depth
 * to 60, then stops, so later count changes are not shown.
 */
using UnityEngine;

public class RewardSpriteData : MonoBehaviour {
    public int count;
    private bool updated;
  
    private void Update()
    {
        if (!updated && GetComponentInChildren<UILabel>())
        {
            GetComponentInChildren<UILabel>().text = "x" + count;
            GetComponentInChildren<UILabel>().depth = 60;
            updated = true;
        }
    }
}
