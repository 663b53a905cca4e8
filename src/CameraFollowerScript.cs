/*
 * Each frame, while the game controller's playerID is 0, sets this object's yaw to 180 degrees and
 * keeps its current pitch and roll.
 */
using UnityEngine;

public class CameraFollowerScript : MonoBehaviour
{
    void Update()
    {
        if (Controllers.GetGameController().playerID == 0)
        {
            Quaternion changeQuat = this.gameObject.transform.rotation;
            changeQuat = Quaternion.Euler(changeQuat.eulerAngles.x, 180, changeQuat.eulerAngles.z);
            this.gameObject.transform.rotation = changeQuat;
        }
    }
}
