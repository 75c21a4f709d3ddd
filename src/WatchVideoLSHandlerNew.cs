using UnityEngine;

public class WatchVideoLSHandlerNew : MonoBehaviour
{
    public static WatchVideoLSHandlerNew _instance;

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Records that the level is unlocked, so the level select no longer offers a video for it.
    /// </summary>
    public void UpdateStatusOfUnlock(int _level)
    {
        PlayerPrefs.SetInt("LevelUnlocked" + _level, 1);
    }
}
