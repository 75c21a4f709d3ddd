// Plain stand-ins for services that are not rebuilt: the ad service (AdsManager), the store
// (Purchaser, which answers unpaid), the native toast plug-in (BigCodeLibHandler) and the
// platform's achievements (AchievementHandler). Each keeps and logs what it is asked.
using System.Collections.Generic;
using UnityEngine;

public enum ReachedPage { InGame, LevelComplete, LevelFail, Others }

public enum RewardType { WatchToResume }

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;
    public float levelFailAdDelay, levelCompleteAdDelay;
    public ReachedPage page;
    public RewardType? rewardAsked;
    public int rateAsked, shareAsked;

    void Awake()
    {
        Instance = this;
    }

    public void SetStatus(ReachedPage _page, float _delay)
    {
        page = _page;
        Debug.Log("Ads: page " + _page);
    }

    public void SetStatusWithDelay(ReachedPage _page, float _delay)
    {
        SetStatus(_page, _delay);
    }

    /// <summary>No ad can play here: nothing is rewarded.</summary>
    public void ShowRewardedVideo(RewardType _type)
    {
        rewardAsked = _type;
        Debug.Log("Ads: rewarded video " + _type + " asked; none plays here");
    }

    public void ShowRateDialog(int _level)
    {
        rateAsked = _level;
        Debug.Log("Ads: rate dialog");
    }

    public void ShowShareDialog(int _level)
    {
        shareAsked = _level;
        Debug.Log("Ads: share dialog");
    }
}

public class Purchaser : MonoBehaviour
{
    public static Purchaser Instance;
    public int productAsked;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>Answers unpaid: nothing is bought and no key is set.</summary>
    public void BuyProductID(int _product)
    {
        productAsked = _product;
        Debug.Log("Store: product " + _product + " not bought (unpaid)");
    }
}

public class BigCodeLibHandler : MonoBehaviour
{
    public static BigCodeLibHandler Instance;

    void Awake()
    {
        Instance = this;
    }

    public void ShowToast(string _text)
    {
        Debug.Log("Toast: " + _text);
    }
}

public class AchievementHandler : MonoBehaviour
{
    public static AchievementHandler staticscript;
    public List<string> unlocked = new List<string>();

    void OnEnable()
    {
        staticscript = this;
    }

    void Unlock(string _achievement)
    {
        unlocked.Add(_achievement);
        Debug.Log("Achievement: " + _achievement);
    }

    public void ThirdLevelComplete()
    {
        Unlock("ThirdLevelComplete");
    }

    public void TwelveLevelsComplete()
    {
        Unlock("TwelveLevelsComplete");
    }

    public void GameComplete()
    {
        Unlock("GameComplete");
    }

    public void AllLevelsGoldMedal()
    {
        Unlock("AllLevelsGoldMedal");
    }
}
