/*
 * Per-level settings read by GameManager.SetLevelData; mf_timer holds one time per parking target.
 */
using UnityEngine;

public class LevelData : MonoBehaviour
{
    public e_MissionType enum_missionType;
    public Transform mt_startPosition;
    public float[] mf_timer;
    public int mi_numberOfParkings;
    public GameObject[] mg_parkingPathArray;
    public GameObject LFColliderFastBtm;
}
