using UnityEngine;

/// <summary>
/// On each player car. Only the car that GameManager.SetLevelData turns on claims staticscript.
/// </summary>
public class PlayerManager : MonoBehaviour
{
    public static PlayerManager staticscript;

    RCC_CarControllerV3 script_carController;
    bool mb_inParking;

    void OnEnable()
    {
        if (staticscript == null)
        {
            staticscript = this;
        }
    }

    void OnDisable()
    {
        if (staticscript != null)
        {
            staticscript = null;
        }
    }

    void Start()
    {
        script_carController = GetComponent<RCC_CarControllerV3>();
        GearTogglesUI.Instance.ReferenceToGear(ApplyGear);
    }

    /// <summary>
    /// Gear 1 is park: the handbrake holds the car; any other gear lets it go.
    /// </summary>
    void ApplyGear()
    {
        script_carController.handbrakeInput = (GearTogglesUI.Instance.Gearval == 1) ? 1 : 0;
    }

    void OnTriggerEnter(Collider _other)
    {
        if (_other.CompareTag("Parking"))
        {
            mb_inParking = true;
        }
        else if (_other.CompareTag("SavePoint"))
        {
            SavePointHandler._instance.LastSavePointTransform = _other.transform;
        }
    }

    void OnTriggerExit(Collider _other)
    {
        if (_other.CompareTag("Parking"))
        {
            mb_inParking = false;
        }
    }

    /// <summary>
    /// Inside the active target during gameplay, the target is done. The count is lowered here, as
    /// GameManager.StartNextPath expects.
    /// </summary>
    public void ParkCheck()
    {
        if (mb_inParking && StaticVariables.enum_GameState == e_GameState.Gameplay)
        {
            GameManager.staticscript.mi_numberOfParkings--;
            if (GameManager.staticscript.CheckIfParkingComplete())
            {
                GameManager.staticscript.LevelComplete();
            }
        }
    }

    public void ResetParkingFlags()
    {
        mb_inParking = false;
    }
}
