// Stand-ins for the car-controller asset (RCC_CarControllerV3, RCC_Camera) and the camera rig's
// AutoCam: outside code that no registry serves; they keep what the game sets on them.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool repairNow;
    public float handbrakeInput;
}

public class RCC_Camera : MonoBehaviour
{
    public GameObject playerCar;

    public void SetPlayerCar(GameObject _player)
    {
        playerCar = _player;
    }
}

public class AutoCam : MonoBehaviour
{
}
