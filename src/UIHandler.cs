using UnityEngine;

public class UIHandler : MonoBehaviour
{
    public static UIHandler staticscript;

    public GameObject mg_levelComplete;
    public GameObject[] mg_stars;
    public GameObject mg_levelFail;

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

    public void LevelCompleteUI(int _stars)
    {
        mg_levelComplete.SetActive(true);
        for (int i = 0; i < mg_stars.Length; i++)
        {
            mg_stars[i].SetActive(i < _stars);
        }
    }

    /// <summary>
    /// The fail panel holds LevelFailTween; turning it on lets it claim staticscript first.
    /// </summary>
    public void LevelFailUI()
    {
        mg_levelFail.SetActive(true);
        LevelFailTween.staticscript.Fade(0, 1);
        LevelFailTween.staticscript.StartCoroutine(LevelFailTween.staticscript.SlideInPanel(0.5f));
    }
}
