using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager staticscript;

    public AudioSource ma_inGameMusic;
    public AudioSource ma_levelFail;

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

    public void InGameMusic()
    {
        ma_inGameMusic.Play();
    }

    public void StopIngameSound()
    {
        ma_inGameMusic.Stop();
    }

    public void LevelFail()
    {
        ma_levelFail.Play();
    }
}
