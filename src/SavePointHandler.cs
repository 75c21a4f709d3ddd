using UnityEngine;

/// <summary>
/// The last save points passed by the car and its trailer; null until one is passed.
/// </summary>
public class SavePointHandler : MonoBehaviour
{
    public static SavePointHandler _instance;

    public Transform LastSavePointTransform;
    public Transform LastSavePointTransformTrailer;

    void Awake()
    {
        _instance = this;
    }
}
