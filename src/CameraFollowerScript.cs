using UnityEngine;

public class CameraFollowerScript : MonoBehaviour
{
    void Update()
    {
        if (Controllers.GetGameController().playerID == 0)
        {
            Quaternion changeQuat = this.gameObject.transform.rotation;
            changeQuat.y = 180;
            this.gameObject.transform.rotation = changeQuat;
        }
    }
}
