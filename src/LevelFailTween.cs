/*
 * Animates the level-fail screen. SlideInPanel slides in the panel and then the buttons, and
 * PopFbBtn scales up the fail object, setting the menu state to LevelFail when the tween ends.
 * Fade tweens the image's alpha, and the buttons lead either to a rewarded video or to
 * GameManager.LevelFail.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;

public class LevelFailTween : MonoBehaviour
{
    [Header("Fail GameObjects")]
    public GameObject mg_fail;

    [Header("Slide UI")]
    public SlideUI script_Panel;
    public SlideUI script_more;
    public SlideUI script_home;
    public SlideUI script_retry;

    [Header("Slide Position")]
    public Vector2 mv_Panel;
    public Vector2 mv_more;
    public Vector2 mv_home;
    public Vector2 mv_retry;


    Image mImg_alpha;

    /// <summary>
    /// Set in OnEnable if empty and cleared in OnDisable.
    /// </summary>
    public static LevelFailTween staticscript;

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
        mImg_alpha = gameObject.GetComponent<Image>();
    }

    public void PopFbBtn()
    {
        // After a 0.15 s delay and the 1 s elastic scale, iTween calls StateChange on this object.
        iTween.ScaleTo(mg_fail, iTween.Hash("Scale", Vector3.one, "time", 1, "delay", 0.15f, "Easetype", iTween.EaseType.easeOutElastic, "OnComplete", "StateChange", "OnCompleteTarget", gameObject));
    }

    void StateChange()
    {
        StaticVariables.enum_MenuState = e_MenuState.LevelFail;
    }

    /// <summary>
    /// The panel slides first. After _delay the home, more and retry buttons follow 0.15 s apart,
    /// and the fail object pops 0.85 s later.
    /// </summary>
    public IEnumerator SlideInPanel(float _delay)
    {
        script_Panel.SetSlideValue(1f, 0.15f, mv_Panel);
        yield return new WaitForSeconds(_delay);
        script_home.SetSlideValue(1f, 0.15f, mv_home);
        script_more.SetSlideValue(1f, 0.30f, mv_more);
        script_retry.SetSlideValue(1f, 0.45f, mv_retry);
        Invoke("PopFbBtn", .85f);
    }

    public void Fade(float _fromvalue, float _toValue)
    {
        // iTween passes each value to FadeValue, which keeps the colour and changes only alpha.
        // mImg_alpha is read in Start, so Fade is expected to be called after Start.
        iTween.ValueTo(gameObject, iTween.Hash("from", _fromvalue, "to", _toValue, "time", 0.35f, "delay", 0.12f, "onupdatetarget", gameObject, "onupdate", "FadeValue", "easeType", iTween.EaseType.linear));
    }

    void FadeValue(float _value)
    {
        mImg_alpha.color = new Color(mImg_alpha.color.r, mImg_alpha.color.g, mImg_alpha.color.b, _value);
    }
    public void ContinueButtonClicked()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowRewardedVideo(RewardType.WatchToResume);
        }   
        Debug.Log("continue button clicked");
    }
    public void CloseButtonClicked()
    {
        Debug.Log("close button clicked");
        // Closing skips the resume offer and fails the level at once.
        GameManager.staticscript.LevelFail();
    }
    private void ShowLFAd()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.SetStatusWithDelay(ReachedPage.LevelFail, AdsManager.Instance.levelFailAdDelay);
        }
    }

    public void WatchVideoFree()
    {
        if (Purchaser.Instance)
        {
            Purchaser.Instance.BuyProductID(4);
        }        
    }
}
