/*
 * Turns on the selected level's object when enabled and, in Start, passes it to
 * GameManager.SetLevelData. sv_ilevelSelected is 1-based, so level 1 is element 0. Start runs
 * after the scene's Awake calls, so GameManager.staticscript is already set.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static LevelManager staticscript;

    public GameObject[] mg_levelDataArray;
    public int mi_levelSelected;
    public bool mb_istestLevel;

    private void OnEnable()
    {
        if (staticscript == null)
        {
            staticscript = this;
        }
        ActivateLevel();
    }

    void OnDisable()
    {
        if (staticscript != null)
        {
            staticscript = null;
        }
    }

    void ActivateLevel()
    {
        mg_levelDataArray[StaticVariables.sv_ilevelSelected - 1].SetActive(true);
    }

    void Start()
    {
        SendLevelData();
    }

    void SendLevelData()
    {
        GameManager.staticscript.SetLevelData(mg_levelDataArray[StaticVariables.sv_ilevelSelected - 1]);
    }
}
