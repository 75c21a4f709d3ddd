/*
 * Runs a single parking level: it places the chosen car at the level's start, counts a per-target
 * timer down (or play time up), moves through the parking targets, and grades completion with
 * stars or ends in failure. LevelManager passes the level in through SetLevelData. Play begins
 * only when DelayInGameStart sets the shared StaticVariables game state to Gameplay, and Update,
 * LevelComplete and PreLevelFail all check that state. A failure first opens a pre-fail popup
 * whose one-second counter calls LevelFail after five ticks, unless RewardVideoAndGo resumes the
 * car at the last save point. Progress, stars and the first-run help flag are kept in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public Text mtext_timer;
    public GameObject[] mg_playerCarArray;
    public int mi_carSelected;
    /// <summary>
    /// Seconds left for the current target in timer missions; DeductionOfTime counts it down and it
    /// is refilled for each target.
    /// </summary>
    private float mf_remainingTime;
    /// <summary>
    /// Seconds played in crash missions; CalculationGameTime adds to it and SetLevelData resets it
    /// to zero.
    /// </summary>
    private float mf_playTime;
    [HideInInspector]
    public int mi_numberOfParkings;
    private GameObject[] mg_parkingSpots;
    /// <summary>
    /// Full time given for the current target, used as the denominator of the star percentage in
    /// LevelComplete.
    /// </summary>
    private float mf_timeSetInitial;
    /// <summary>
    /// Shared instance, set in Awake and cleared in OnDisable, through which other scripts call
    /// this manager.
    /// </summary>
    public static GameManager staticscript = null;
    public Image fadeImage;
    public Image helpImage;
    public Image fadeImageRetry;
    public GameObject checkPointText;
    public GameObject handHelp;
    /// <summary>
    /// When true, RewardVideoAndGo resumes play instead of failing the level.
    /// </summary>
    public bool checkLevelFailVideo;
    public Transform mainCamera;
    public GameObject mg_preLevelFailUI;
    public GameObject Watch_Video;
    public GameObject Unlock_Resume;
    public GameObject Resume_Text;
    public GameObject Watch_Video_InGame;
    public GameObject[] mg_playerCarArrayTrailer;

    private Rigidbody RCCCUrrentTrailerRigidBody;
    #region privateVar
    LevelData script_levelData;
    RCC_CarControllerV3 RCCCUrrentCar;
    private ConfigurableJoint RCCCUrrentTrailer;
    public static bool suddenCTRActivated;
    #endregion

    /// <summary>
    /// Shows the pre-fail popup and starts its countdown. If the UnlockResumes preference key
    /// exists, play resumes automatically one second later through RewardVideoAndGo, and the video
    /// buttons are swapped for the resume text.
    /// </summary>
    public void PreLevelFailUI()
    {
        mg_preLevelFailUI.SetActive(true);
        StartCoroutine("ClosePrefailPopUpAutomatic");

        if ((PlayerPrefs.HasKey("UnlockResumes")))
        {
            BigCodeLibHandler.Instance.ShowToast("Regenerating player");
            checkLevelFailVideo = true;
            Invoke("RewardVideoAndGo", 1);
            Watch_Video.SetActive(false);
            Unlock_Resume.SetActive(false);
            Resume_Text.SetActive(true);
        }

        SoundManager.staticscript.StopIngameSound();

        if (AdsManager.Instance)
        {
			AdsManager.Instance.SetStatusWithDelay(ReachedPage.Others, 1f);
        }
    }
    public Image closeBtn;
    /// <summary>
    /// Ticks of the pre-fail countdown, set back to zero whenever the countdown stops.
    /// </summary>
    private int cnt;
    public RCC_CarControllerV3[] selectableVehicles;
    private int selectedCarIndex;
    public void PreLevelFailUIOFF()
    {
        Debug.Log("prelevefailui off");
        mg_preLevelFailUI.SetActive(false);
    }

    void Awake()
    {
         

        fadeImage.GetComponent<Image>().enabled = true;
        StartCoroutine("ImageFadeOne");
        StartCoroutine("AutoCamDeactivate");

        // The help image shows only on the first run: the preference reads 0 until it is set here,
        // so later runs hide the image at once.
        if (PlayerPrefs.GetInt(StaticVariables.sv_helpShow) == 0)
        {
            PlayerPrefs.SetInt(StaticVariables.sv_helpShow, 1);
            StartCoroutine("fadeInHelpImage");
        }
        else
        {
            helpImage.GetComponent<Image>().enabled = false;
        }

        // Only the first instance registers itself.
        if (staticscript == null)
        {
            staticscript = this;
        }

        // Holding the state at None keeps Update idle until DelayInGameStart switches it to
        // Gameplay.
        StaticVariables.enum_GameState = e_GameState.None;
    }

    /// <summary>
    /// The help image appears after 2 s and fades in over 0.5 s. fadeOutHelpImage fades it out 3 s
    /// later, and then the hand hint shows for 5 s.
    /// </summary>
    IEnumerator fadeInHelpImage()
    {
        yield return new WaitForSeconds(2f);
        helpImage.GetComponent<Image>().enabled = true;
        helpImage.CrossFadeAlpha(1f, 0.5f, false);
        StartCoroutine("fadeOutHelpImage");
    }

    IEnumerator fadeOutHelpImage()
    {
        yield return new WaitForSeconds(3f);
        helpImage.CrossFadeAlpha(0, 0.5f, false);

        ShowHandHelp();
    }

    void ShowHandHelp()
    {
        handHelp.SetActive(true);
        Invoke("HideHandHelp", 5f);
    }

    void HideHandHelp()
    {
        handHelp.SetActive(false);
    }

    IEnumerator AutoCamDeactivate()
    {
        yield return new WaitForSeconds(5f);
        GameObject.Find("Car Camera Rig").GetComponent<AutoCam>().enabled = false;
    }

    /// <summary>
    /// The fade image goes to full alpha over 0.5 s; ImageFadeZero then waits 0.6 s and fades it
    /// out over 1 s.
    /// </summary>
    public IEnumerator ImageFadeOne()
    {
        yield return new WaitForSeconds(0);
        fadeImage.CrossFadeAlpha(1, 0.5f, false);
        StartCoroutine("ImageFadeZero");
    }

    IEnumerator ImageFadeZero()
    {
        yield return new WaitForSeconds(0.6f);
        fadeImage.CrossFadeAlpha(0, 1.0f, false);
    }

    void OnDisable()
    {
        if (staticscript != null)
        {
            staticscript = null;
        }
    }

    private void Start()
    {
        if (AdsManager.Instance)
        {
			AdsManager.Instance.SetStatus(ReachedPage.InGame, 0);
        }
        // Gameplay begins once the opening fade (0.6 s, then 1.0 s) is over.
        StartCoroutine(DelayInGameStart(1.6f));
    }


    /// <summary>
    /// Timers advance only during Gameplay, so they stand still in the None, LevelComplete and
    /// LevelFail states. SetLevelData has set script_levelData before the state first becomes
    /// Gameplay.
    /// </summary>
    void Update()
    {
        if (StaticVariables.enum_GameState == e_GameState.Gameplay)
        {
            if (script_levelData.enum_missionType == e_MissionType.TimerBased)
            {
                DeductionOfTime();
            }
            else if (script_levelData.enum_missionType == e_MissionType.Crash)
            {
                CalculationGameTime();
            }
        }
    }

    public void SetLevelData(GameObject _levelDataGameObject)
    {
        // sv_iselectedCar is 1-based, so car 1 is array element 0. The trailer array uses the same
        // index and holds null for cars that have no trailer.
        GameObject _carSelectedInScene = mg_playerCarArray[StaticVariables.sv_iselectedCar - 1];
        Object.FindObjectOfType<RCC_Camera>().SetPlayerCar(_carSelectedInScene);

        mf_remainingTime = mf_playTime = 0;

        script_levelData = _levelDataGameObject.GetComponent<LevelData>();

        mg_playerCarArray[StaticVariables.sv_iselectedCar - 1].SetActive(true);
        mg_playerCarArray[StaticVariables.sv_iselectedCar - 1].transform.position = script_levelData.mt_startPosition.position;
        mg_playerCarArray[StaticVariables.sv_iselectedCar - 1].transform.rotation = script_levelData.mt_startPosition.rotation;

        mi_numberOfParkings = script_levelData.mi_numberOfParkings;
        // Copies the level's parking path objects so StartNextPath can switch them on and off by
        // index.
        mg_parkingSpots = new GameObject[script_levelData.mg_parkingPathArray.Length];

        for (int i = 0; i < mg_parkingSpots.Length; i++)
        {
            mg_parkingSpots[i] = script_levelData.mg_parkingPathArray[i];
        }

        if (script_levelData.enum_missionType == e_MissionType.TimerBased)
        {
            // The first target's time comes from mf_timer[0]; later targets read later entries.
            mf_timeSetInitial = mf_remainingTime = script_levelData.mf_timer[0];
        }
        else if (script_levelData.enum_missionType == e_MissionType.Crash)
        {
            // Crash missions show no countdown, so the parent panel of the timer text is hidden.
            mtext_timer.gameObject.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            Debug.LogError("Mission Type Not Set");
        }

        RCCCUrrentCar = mg_playerCarArray[StaticVariables.sv_iselectedCar - 1].GetComponent<RCC_CarControllerV3>();
        if (mg_playerCarArrayTrailer[StaticVariables.sv_iselectedCar - 1] != null)
        {
            RCCCUrrentTrailer = mg_playerCarArrayTrailer[StaticVariables.sv_iselectedCar - 1].GetComponent<ConfigurableJoint>();
            RCCCUrrentTrailerRigidBody = mg_playerCarArrayTrailer[StaticVariables.sv_iselectedCar - 1].GetComponent<Rigidbody>();
        }
    }
    private void ShowLCAd()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.SetStatusWithDelay(ReachedPage.LevelComplete, AdsManager.Instance.levelCompleteAdDelay);
            Invoke("ShowRateAndShare", AdsManager.Instance.levelCompleteAdDelay + 0.5f);
        }
    }

    public void ShowRateAndShare()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowRateDialog(StaticVariables.sv_ilevelSelected);
            AdsManager.Instance.ShowShareDialog(StaticVariables.sv_ilevelSelected);
        }
    }

    /// <summary>
    /// The ad and the delayed audio pause are set up before the state check, so they run on every
    /// call. Only a call made during Gameplay grades the level and saves progress.
    /// </summary>
    public void LevelComplete()
    {
        ShowLCAd();
        Invoke("OffSoundInUI", 4f);
        if (StaticVariables.enum_GameState != e_GameState.Gameplay)
            return;

        StaticVariables.enum_GameState = e_GameState.LevelComplete;

        // In crash missions each time band awards three stars, which are written straight to
        // preferences.
        if (script_levelData.enum_missionType == e_MissionType.Crash)
        {
            if (mf_playTime <= 45)
            {
                UIHandler.staticscript.LevelCompleteUI(3);
                PlayerPrefs.SetInt(StaticVariables._levelStarsData + StaticVariables.sv_ilevelSelected.ToString(), 3);
                StarCheck(3);
            }
            else if (mf_playTime > 45 && mf_playTime <= 90)
            {
                UIHandler.staticscript.LevelCompleteUI(3);
                PlayerPrefs.SetInt(StaticVariables._levelStarsData + StaticVariables.sv_ilevelSelected.ToString(), 3);
                StarCheck(3);
            }
            else if (mf_playTime > 90)
            {
                UIHandler.staticscript.LevelCompleteUI(3);
                PlayerPrefs.SetInt(StaticVariables._levelStarsData + StaticVariables.sv_ilevelSelected.ToString(), 3);
                StarCheck(3);
            }
        }
        else if (script_levelData.enum_missionType == e_MissionType.TimerBased)
        {
            // Stars come from the whole-number percentage of time left. With 60 s given: 30 s left
            // gives 50 and two stars, 5 s left gives 8 and one star, and 40 s left gives 66 and
            // three stars.
            if (((int)(mf_remainingTime / mf_timeSetInitial * 100)) <= 10)
            {
                UIHandler.staticscript.LevelCompleteUI(1);
                StarCheck(1);
            }
            else if (((int)(mf_remainingTime / mf_timeSetInitial * 100)) > 10 && ((int)(mf_remainingTime / mf_timeSetInitial * 100)) <= 60)
            {
                UIHandler.staticscript.LevelCompleteUI(2);
                StarCheck(2);
            }
            else if (((int)(mf_remainingTime / mf_timeSetInitial * 100)) > 60)
            {
                UIHandler.staticscript.LevelCompleteUI(3);
                StarCheck(3);
            }
        }

        // Unlocks the next level by raising the stored count to selected+1. Finishing level 5 with
        // 5 stored writes 6; a higher stored value is kept.
        if (PlayerPrefs.GetInt(StaticVariables.sv_iprefLevels) <= StaticVariables.sv_ilevelSelected + 1)
        {
            PlayerPrefs.SetInt(StaticVariables.sv_iprefLevels, StaticVariables.sv_ilevelSelected + 1);
        }

        WatchVideoLSHandlerNew._instance.UpdateStatusOfUnlock(StaticVariables.sv_ilevelSelected + 1);

        if (StaticVariables.sv_ilevelSelected == 3)
        {
            AchievementHandler.staticscript.ThirdLevelComplete();
        }
        else if (StaticVariables.sv_ilevelSelected == 12)
        {
            AchievementHandler.staticscript.TwelveLevelsComplete();
        }
        else if (StaticVariables.sv_ilevelSelected == 24)
        {
            AchievementHandler.staticscript.GameComplete();
        }

        // The gold-medal achievement needs three stars saved for every level from 1 to 24.
        bool _iallMedals = true;
        for (int i = 1; i < 25; i++)
        {
            if (PlayerPrefs.GetInt(StaticVariables._levelStarsData + i) != 3)
            {
                _iallMedals = false;
            }
        }
        if (_iallMedals)
        {
            AchievementHandler.staticscript.AllLevelsGoldMedal();
        }

    }

    public void OffSoundInUI()
    {
        AudioListener.pause = true;
    }

    /// <summary>
    /// Keeps the best result: StarCheck only raises a level's stored stars and never lowers them.
    /// </summary>
    public void StarCheck(int _star)
    {
        if (PlayerPrefs.GetInt(StaticVariables._levelStarsData + StaticVariables.sv_ilevelSelected.ToString()) < _star)
        {
            PlayerPrefs.SetInt(StaticVariables._levelStarsData + StaticVariables.sv_ilevelSelected.ToString(), _star);
        }
    }

    public void PreLevelFail()
    {
        // Ignores calls outside Gameplay or while the popup is already open, so repeated triggers
        // do not start extra countdowns. The game state itself is left unchanged here.
        if (StaticVariables.enum_GameState != e_GameState.Gameplay || mg_preLevelFailUI.activeSelf)
            return;

        Debug.Log("pre game fail");

        PreLevelFailUI();

        // The fail sound plays only when no automatic resume is pending.
        if (!PlayerPrefs.HasKey("UnlockResumes"))
        {
            Debug.Log("this also..? UnlockResumes LevelFail"); 
            SoundManager.staticscript.LevelFail();
        }
    }
    /// <summary>
    /// Each tick restarts this coroutine before checking the count. On the fifth tick,
    /// StopCountCoroutine stops the restarted copy by name, so a single LevelFail follows about 5 s
    /// after the popup opened.
    /// </summary>
    public IEnumerator ClosePrefailPopUpAutomatic()
    {
        yield return new WaitForSeconds(1f);
        cnt++;
        StartCoroutine("ClosePrefailPopUpAutomatic");
        if (cnt >= 5)
        {
            cnt = 0;
            StopCountCoroutine();
            staticscript.LevelFail();
        }
    }

    /// <summary>
    /// RewardVideoAndGo also calls this to cancel the countdown when play resumes.
    /// </summary>
    public void StopCountCoroutine()
    {
        cnt = 0;
        StopCoroutine("ClosePrefailPopUpAutomatic");
    }


    public void LevelFail()
    {  
        SoundManager.staticscript.StopIngameSound();

        // Leaving Gameplay stops Update's timers and makes later LevelComplete and PreLevelFail
        // calls return early.
        StaticVariables.enum_GameState = e_GameState.LevelFail;
        UIHandler.staticscript.LevelFailUI();
        ShowLFAd();
    }

    private void ShowLFAd()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.SetStatusWithDelay(ReachedPage.LevelFail, AdsManager.Instance.levelFailAdDelay);
        }
    }
    
    /// <summary>
    /// Resume and Pause work through Time.timeScale; Invoke delays, WaitForSeconds and
    /// deltaTime-based timers all halt while it is 0.
    /// </summary>
    public void Resume()
    {
        Time.timeScale = 1;
    }

    public void Pause()
    {
        Time.timeScale = 0;
    }

    /// <summary>
    /// Calls LevelFail when time runs out; the state check blocks repeats because LevelFail leaves
    /// Gameplay. For example, 75.4 s splits into minutes 1 and seconds 15.4, which displays as
    /// "1:15".
    /// </summary>
    void DeductionOfTime()
    {
        mf_remainingTime -= Time.deltaTime;

        if (mf_remainingTime <= 0)
        {
            if (StaticVariables.enum_GameState == e_GameState.Gameplay)
                LevelFail();
        }
        else
        {
            float minutes = Mathf.Floor(mf_remainingTime / 60);
            float seconds = mf_remainingTime % 60;
            
            mtext_timer.text = string.Format("{0:0}:{1:00}", minutes, seconds);
        }
    }

    void CalculationGameTime()
    {
        mf_playTime += Time.deltaTime;
    }

    /// <summary>
    /// Returns true only when no targets remain. Otherwise it advances to the next target unless
    /// the state is None, as it is before play starts; StartNextPath sets the state back to
    /// Gameplay.
    /// </summary>
    public bool CheckIfParkingComplete()
    {
        if (mi_numberOfParkings > 0)
        {
            Debug.Log("Park number: " + mi_numberOfParkings);
            if (StaticVariables.enum_GameState != e_GameState.None)
            {
                StaticVariables.enum_GameState = e_GameState.None;
                StartNextPath();
                Debug.Log("Next Target");
            }
            return false;
        }
        else
            return true;
    }

    /// <summary>
    /// Let N be the level's total and r the remaining count. With N = 3 and r = 2, spot 0 is
    /// hidden, spot 1 is shown and mf_timer[1] becomes the new time. r must already be below N, or
    /// the first index drops below zero.
    /// </summary>
    private void StartNextPath()
    {
        Debug.Log("StartNextPath");
        PlayerManager.staticscript.ResetParkingFlags();
        mg_parkingSpots[script_levelData.mi_numberOfParkings - (mi_numberOfParkings + 1)].SetActive(false);
        if (script_levelData.enum_missionType == e_MissionType.TimerBased)
        {
            mf_timeSetInitial = mf_remainingTime = script_levelData.mf_timer[script_levelData.mi_numberOfParkings - mi_numberOfParkings];
        }
        mg_parkingSpots[script_levelData.mi_numberOfParkings - mi_numberOfParkings].SetActive(true);
        StaticVariables.enum_GameState = e_GameState.Gameplay;
    }

    /// <summary>
    /// Sets Gameplay after the delay and starts the in-game music if a sound manager exists.
    /// </summary>
    public IEnumerator DelayInGameStart(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        StaticVariables.enum_GameState = e_GameState.Gameplay;
        if (SoundManager.staticscript != null)
        {
            SoundManager.staticscript.InGameMusic();
        }
    }

    /// <summary>
    /// The retry fade stays visible for 1.2 s, then fades out over 1 s, and is disabled 2 s after
    /// the fade starts.
    /// </summary>
    public void FadeRetryImageOn()
    {
        print("change cam values");
      
        
        fadeImageRetry.GetComponent<Image>().enabled = true;
        Invoke("FadeRetryImageOff",1.2f);
    }

    public void FadeRetryImageOff()
    {
        fadeImageRetry.CrossFadeAlpha(0, 1.0f, false);
        Invoke("DeactivateRetryFadeImage",2f);
    }

    void DeactivateRetryFadeImage()
    {
        fadeImageRetry.GetComponent<Image>().enabled = false;
    }

    /// <summary>
    /// With no save point recorded, this reloads the current scene; otherwise the car is moved to
    /// the save point.
    /// </summary>
    public void WatchVideoToResumePreFail()
    {
        FadeRetryImageOn();

        if (SavePointHandler._instance.LastSavePointTransform == null)
        {
            Application.LoadLevel(Application.loadedLevel);
        }
        else
        {
            // The repair flag, full handbrake, zero velocity and disabled gravity hold the car
            // still at the save point; UndoingResets restores them after 1 s.
            RCCCUrrentCar.repairNow = true;
            RCCCUrrentCar.handbrakeInput = 1000000f;      
            RCCCUrrentCar.GetComponent<Rigidbody>().velocity = Vector3.zero;
            Invoke("UndoingResets", 1f);
            RCCCUrrentCar.transform.position = SavePointHandler._instance.LastSavePointTransform.position;
            RCCCUrrentCar.transform.rotation = SavePointHandler._instance.LastSavePointTransform.rotation;
            RCCCUrrentCar.GetComponent<Rigidbody>().useGravity = false;          
        }

        // The trailer's swing is locked and its motion and gravity stopped so it settles with the
        // car. ResettingTrailers sets both axes to Limited and turns gravity back on after 0.2 s.
        if (RCCCUrrentTrailer && RCCCUrrentTrailer.gameObject != null)
        {
            RCCCUrrentTrailer.angularXMotion = ConfigurableJointMotion.Locked;
            RCCCUrrentTrailer.angularYMotion = ConfigurableJointMotion.Locked;
            RCCCUrrentTrailerRigidBody.velocity = Vector3.zero;
            RCCCUrrentTrailerRigidBody.angularVelocity = Vector3.zero;
            RCCCUrrentTrailerRigidBody.useGravity = false;
            Invoke("ResettingTrailers", .2f);
        }
    }

    private void ResettingTrailers()
    {
        RCCCUrrentTrailer.angularXMotion = ConfigurableJointMotion.Limited;
        RCCCUrrentTrailer.angularYMotion = ConfigurableJointMotion.Limited;
        RCCCUrrentTrailerRigidBody.useGravity = true;
    }
    void UndoingResets()
    {
        RCCCUrrentCar.repairNow = false;
        RCCCUrrentCar.handbrakeInput = 0f;
        RCCCUrrentCar.GetComponent<Rigidbody>().useGravity = true;
    }

    /// <summary>
    /// The index is stored 1-based, to match how SetLevelData reads sv_iselectedCar.
    /// </summary>
    public void SelectVehicle(int index)
    {
        selectedCarIndex = index;
        StaticVariables.sv_iselectedCar = index;
    }

    /// <summary>
    /// Runs after the pre-fail popup. If checkLevelFailVideo is true, it stops the countdown,
    /// closes the popup and restores the car; otherwise it ends the level.
    /// </summary>
    public void RewardVideoAndGo()
    {
        if (checkLevelFailVideo)
        {
            StopCountCoroutine();
            Debug.Log("Game continued");
            PreLevelFailUIOFF();
            WatchVideoToResumePreFail();
        }
        else
        {
            Debug.Log("game fail");
            LevelFail();
        }
    }
}
