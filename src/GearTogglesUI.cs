/*
 * Reads the gear chosen in a toggle group two seconds after start by parsing the first active
 * toggle's name as a number. Gear 1 triggers a park check, and then the registered callback runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GearTogglesUI : MonoBehaviour
{

    public static GearTogglesUI Instance;

    public ToggleGroup GearToggles;
    
    public int Gearval;

    GearReference gearCall;

    public delegate void GearReference();
    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        Invoke("Call_after_Delay", 2f);

    }
    private void Call_after_Delay() {

        GetActiveToggle(GearToggles);

    }
    public void GetActiveToggle(ToggleGroup group)
    {
        foreach (Toggle toggle in group.ActiveToggles())
        {
            // A name that is not a number leaves Gearval at 0.
            int.TryParse(toggle.name, out Gearval);
            
            if ((Gearval == 1)&&(PlayerManager.staticscript!=null))
            {
                PlayerManager.staticscript.ParkCheck();
            }
            // ReferenceToGear must set this callback before the toggle is read.
            gearCall();
            break;
        }
    }

    public void ReferenceToGear(GearReference callBack)
    {
        this.gearCall = callBack;
    }
    
}
