public enum e_MissionType { None, TimerBased, Crash }

public enum e_GameState { None, Gameplay, LevelComplete, LevelFail }

public enum e_MenuState { None, LevelFail }

/// <summary>
/// Values shared across scenes. sv_ilevelSelected and sv_iselectedCar are 1-based and are set by
/// the level and car menus before a level loads.
/// </summary>
public class StaticVariables
{
    public static int sv_ilevelSelected = 1;
    public static int sv_iselectedCar = 1;

    // PlayerPrefs keys; a level's stored stars are under _levelStarsData followed by its number.
    public static string sv_helpShow = "HelpShow";
    public static string sv_iprefLevels = "PrefLevels";
    public static string _levelStarsData = "LevelStars";

    public static e_GameState enum_GameState;
    public static e_MenuState enum_MenuState;
}
