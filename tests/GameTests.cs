/*
 * Plays the game scene through scripted actions given to Scene.Act and checks the shared static
 * state, the PlayerPrefs and the scene objects the game leaves behind. Scene.Load builds a level
 * from StaticVariables, and each action is a string: "wait N" for seconds, "enter", "exit", "gear
 * N", or "click Object Method". The constructor clears the static and saved state before each
 * test. Gameplay begins between 1.5 and 1.8 seconds after a load, so most tests wait about two
 * seconds before acting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the host example's scene through the player's actions, frame by frame.</summary>
public class GameTests
{
    /// <summary>
    /// Read through the static each time, because a reload replaces the manager with a new
    /// instance.
    /// </summary>
    static GameManager Game => GameManager.staticscript;
    static UIHandler UI => UIHandler.staticscript;

    /// <summary>
    /// Static fields and PlayerPrefs outlive a test, so each one starts from no save, no game or
    /// menu state, normal time and unpaused audio.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        StaticVariables.enum_GameState = e_GameState.None;
        StaticVariables.enum_MenuState = e_MenuState.None;
        Time.timeScale = 1;
        AudioListener.pause = false;
    }

    /// <summary>
    /// Scene.Load reads the level and car from these statics, so they must be set first.
    /// </summary>
    static void Load(int _level = 1, int _car = 1)
    {
        StaticVariables.sv_ilevelSelected = _level;
        StaticVariables.sv_iselectedCar = _car;
        Scene.Load();
    }

    /// <summary>
    /// Every action must be accepted by Scene.Act; the action string is the failure message.
    /// </summary>
    static void Play(params string[] _actions)
    {
        foreach (string a in _actions)
        {
            Assert.True(Scene.Act(a), a);
        }
    }

    /// <summary>
    /// Parking needs the car inside the target when gear 1 is chosen. The theory below shows that
    /// gear 2, or gear 1 after leaving, completes nothing.
    /// </summary>
    static void Park(string _target)
    {
        Play("enter " + _target, "gear 1", "gear 4");
    }

    /// <summary>Plays a level to its last target, waiting there _wait seconds.</summary>
    static void Finish(int _level, float _wait)
    {
        // Level 1 has three targets in order and level 2 ends at CrashTarget. The time spent in
        // _wait before the last park sets the star count.
        Load(_level);
        Play("wait 2");
        if (_level == 1)
        {
            Park("Target1");
            Park("Target2");
        }
        Play("wait " + _wait);
        Park(_level == 1 ? "Target3" : "CrashTarget");
    }

    /// <summary>
    /// Counts the star objects the completion screen has switched on.
    /// </summary>
    static int StarsShown => UI.mg_stars.Count(s => s.activeSelf);

    /// <summary>
    /// Stars are saved under the prefix followed by the level number, so level 1 uses prefix + 1.
    /// </summary>
    static int StarsStored => PlayerPrefs.GetInt(StaticVariables._levelStarsData + StaticVariables.sv_ilevelSelected);

    [Fact]
    public void LevelStartPlacesTheCarAndStartsGameplayAfterTheFade()
    {
        Load(1, 2);
        Play("wait 1.5");
        GameObject _car = Game.mg_playerCarArray[1];
        // Car 2 is index 1, so only the second car of the array is shown.
        Assert.True(_car.activeSelf && !Game.mg_playerCarArray[0].activeSelf);
        Assert.Equal(-50, _car.transform.position.z);
        Assert.Same(_car, Object.FindObjectOfType<RCC_Camera>().playerCar);
        Assert.Equal(0, Game.fadeImage.color.a);
        Assert.Equal(ReachedPage.InGame, AdsManager.Instance.page);
        Assert.Equal(e_GameState.None, StaticVariables.enum_GameState);
        // The state is still None at 1.5 seconds and is Gameplay by 1.8.
        Play("wait 0.3");
        Assert.Equal(e_GameState.Gameplay, StaticVariables.enum_GameState);
        Assert.True(SoundManager.staticscript.ma_inGameMusic.isPlaying);
        Assert.Equal("0:40", Game.mtext_timer.text);
        // By about 5.1 seconds level 1 shows its help hand and has turned AutoCam off. Level 2
        // shows neither the help nor the timer panel.
        Play("wait 3.3");
        Assert.True(Game.helpImage.enabled && Game.handHelp.activeSelf);
        Assert.False(GameObject.Find("Car Camera Rig").GetComponent<AutoCam>().enabled);
        Load(2, 2);
        Play("wait 6");
        Assert.False(Game.helpImage.enabled || Game.handHelp.activeSelf);
        Assert.False(Game.mtext_timer.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void ClockCountsDownAndFailsAtZero()
    {
        Load();
        // A 76 second first target: shortly after gameplay starts the clock reads 1:15. Just under
        // a second is still left after 75 more seconds, and one further second fails the level.
        LevelManager.staticscript.mg_levelDataArray[0].GetComponent<LevelData>().mf_timer[0] = 76;
        Play("wait 2.2");
        Assert.Equal("1:15", Game.mtext_timer.text);
        Play("wait 75");
        Assert.Equal(e_GameState.Gameplay, StaticVariables.enum_GameState);
        Play("wait 1");
        Assert.Equal(e_GameState.LevelFail, StaticVariables.enum_GameState);
        Assert.True(UI.mg_levelFail.activeSelf);
    }

    [Fact]
    public void GearToggleTellsTheCarFromTwoSecondsOn()
    {
        Load();
        RCC_CarControllerV3 _car = Game.mg_playerCarArray[0].GetComponent<RCC_CarControllerV3>();
        // The handbrake stays at 0 before two seconds and is 1 after. Choosing gear 3 then
        // releases it.
        Play("wait 1.9");
        Assert.Equal(0, _car.handbrakeInput);
        Play("wait 0.2");
        Assert.Equal(1, _car.handbrakeInput);
        Play("gear 3");
        Assert.Equal(3, GearTogglesUI.Instance.Gearval);
        Assert.Equal(0, _car.handbrakeInput);
    }

    [Fact]
    public void ParkingInTheActiveTargetMovesToTheNextWithItsTime()
    {
        Load();
        GameObject[] _targets = LevelManager.staticscript.mg_levelDataArray[0].GetComponent<LevelData>().mg_parkingPathArray;
        Play("wait 5");
        Park("Target1");
        Assert.Equal(2, Game.mi_numberOfParkings);
        Assert.True(!_targets[0].activeSelf && _targets[1].activeSelf);
        // After Target1 the next target's 30 seconds are on the clock, and Target3 cannot be
        // entered until Target2 is done.
        Play("wait 0.1");
        Assert.Equal("0:30", Game.mtext_timer.text);
        Assert.False(Scene.Act("enter Target3"));
        Park("Target2");
        Park("Target3");
        Assert.Equal(e_GameState.LevelComplete, StaticVariables.enum_GameState);
    }

    [Theory]
    [InlineData("enter Target1", "gear 2")]
    [InlineData("enter Target1", "exit Target1", "gear 1")]
    public void ParkCheckOutsideTheTargetOrGearOneCompletesNothing(params string[] _actions)
    {
        Load();
        Play("wait 2");
        Play(_actions);
        // Level 1 starts with three parkings left; 2 after the first park shows that a failed
        // check consumed none.
        Assert.Equal(3, Game.mi_numberOfParkings);
    }

    [Fact]
    public void LevelCompleteStoresStarsAndUnlocksTheNextLevel()
    {
        // Parking straight through gives 3 stars, saves them and unlocks level 2 in both the level
        // count and its own key.
        Finish(1, 0);
        Assert.True(UI.mg_levelComplete.activeSelf);
        Assert.Equal(3, StarsShown);
        Assert.Equal(3, StarsStored);
        Assert.Equal(2, PlayerPrefs.GetInt(StaticVariables.sv_iprefLevels));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelUnlocked2"));
        Assert.Equal(ReachedPage.LevelComplete, AdsManager.Instance.page);
        // About four seconds later audio is paused and one share is asked for.
        Play("wait 4.1");
        Assert.True(AudioListener.pause);
        Assert.Equal(1, AdsManager.Instance.shareAsked);
    }

    [Theory]
    [InlineData(1, 18.5f, 1)]
    [InlineData(1, 10, 2)]
    [InlineData(2, 100, 3)]
    public void StarsComeFromTheShareOfTimeLeft(int _level, float _wait, int _stars)
    {
        Finish(_level, _wait);
        Assert.Equal(_stars, StarsShown);
        Assert.Equal(_stars, StarsStored);
    }

    [Fact]
    public void StoredStarsAndUnlockedLevelNeverGoDown()
    {
        // A saved 3 stars and level 5 are kept when a 2-star finish is shown.
        PlayerPrefs.SetInt(StaticVariables._levelStarsData + 1, 3);
        PlayerPrefs.SetInt(StaticVariables.sv_iprefLevels, 5);
        Finish(1, 10);
        Assert.Equal(2, StarsShown);
        Assert.Equal(3, StarsStored);
        Assert.Equal(5, PlayerPrefs.GetInt(StaticVariables.sv_iprefLevels));
    }

    [Theory]
    [InlineData(3, 0, "ThirdLevelComplete")]
    [InlineData(12, 0, "TwelveLevelsComplete")]
    [InlineData(24, 2, "GameComplete")]
    [InlineData(5, 3, "AllLevelsGoldMedal")]
    public void AchievementsAtTheirLevelsAndForAllGold(int _level, int _otherStars, string _achievement)
    {
        // Every level from 1 to 24 gets _otherStars. At 3 each, the run counts as gold on all
        // levels.
        for (int i = 1; i < 25; i++)
        {
            PlayerPrefs.SetInt(StaticVariables._levelStarsData + i, _otherStars);
        }
        Load(2);
        Play("wait 2");
        // Set after loading level 2, so the CrashTarget finish is credited to _level. Each case
        // expects exactly that one achievement.
        StaticVariables.sv_ilevelSelected = _level;
        Park("CrashTarget");
        Assert.Equal(new[] { _achievement }, AchievementHandler.staticscript.unlocked);
    }

    [Fact]
    public void PreFailPopupFailsTheLevelAfterFiveSeconds()
    {
        Load();
        Play("wait 2", "click GameManager PreLevelFail");
        Assert.True(Game.mg_preLevelFailUI.activeSelf);
        Assert.False(SoundManager.staticscript.ma_inGameMusic.isPlaying);
        Assert.True(SoundManager.staticscript.ma_levelFail.isPlaying);
        Play("wait 2", "click GameManager PreLevelFail", "wait 2.9");
        Assert.Equal(e_GameState.Gameplay, StaticVariables.enum_GameState);
        Play("wait 0.2");
        Assert.Equal(e_GameState.LevelFail, StaticVariables.enum_GameState);
    }

    [Fact]
    public void GuardsOutsideGameplay()
    {
        Load();
        Play("wait 1");
        // At one second gameplay has not begun, so completion saves nothing and shows no screen.
        Game.LevelComplete();
        Assert.Equal(0, StarsStored);
        Assert.False(UI.mg_levelComplete.activeSelf);
        // Five seconds after the popup the level has failed, so a later popup request shows
        // nothing.
        Play("wait 1", "click GameManager PreLevelFail", "wait 5.1", "click GameManager PreLevelFailUIOFF", "click GameManager PreLevelFail");
        Assert.False(Game.mg_preLevelFailUI.activeSelf);
    }

    [Fact]
    public void ResumeHoldsRepairsAndMovesTheCarToTheSavePoint()
    {
        Load(1, 2);
        Play("wait 2", "enter SavePoint1", "click GameManager PreLevelFail");
        RCC_CarControllerV3 _car = Game.mg_playerCarArray[1].GetComponent<RCC_CarControllerV3>();
        ConfigurableJoint _joint = Game.mg_playerCarArrayTrailer[1].GetComponent<ConfigurableJoint>();
        // The trailer's save point is the joint's own transform.
        SavePointHandler._instance.LastSavePointTransformTrailer = _joint.transform;
        // Without this flag the resume fails the level instead, as the next test shows.
        Game.checkLevelFailVideo = true;
        Game.RewardVideoAndGo();
        Assert.False(Game.mg_preLevelFailUI.activeSelf);
        Assert.True(Game.fadeImageRetry.enabled);
        // The car goes to the save point at z 20, held by a large handbrake, without gravity and
        // under repair. About 1.1 seconds later it drives again with gravity back.
        Assert.Equal(20, _car.transform.position.z);
        Assert.True(_car.repairNow && _car.handbrakeInput > 1 && !_car.GetComponent<Rigidbody>().useGravity);
        // The trailer joint is locked at first and loosened to Limited after 0.3 seconds.
        Assert.Equal(ConfigurableJointMotion.Locked, _joint.angularXMotion);
        Play("wait 0.3");
        Assert.Equal(ConfigurableJointMotion.Limited, _joint.angularYMotion);
        Play("wait 0.8");
        Assert.True(!_car.repairNow && _car.handbrakeInput == 0 && _car.GetComponent<Rigidbody>().useGravity);
        Play("wait 5");
        Assert.Equal(e_GameState.Gameplay, StaticVariables.enum_GameState);
    }

    [Fact]
    public void ResumeWithoutSavePointReloadsAndWithoutTheFlagFails()
    {
        Load();
        Play("wait 2", "click GameManager PreLevelFail");
        GameManager _first = Game;
        Game.checkLevelFailVideo = true;
        // With no save point entered, resuming reloads the scene, so a different manager instance
        // exists and the state is back to None.
        Play("click GameManager RewardVideoAndGo", "wait 0.1");
        Assert.NotSame(_first, Game);
        Assert.Equal(e_GameState.None, StaticVariables.enum_GameState);
        // The reloaded manager does not have the flag set, so resuming now fails the level.
        Play("wait 2", "click GameManager PreLevelFail", "click GameManager RewardVideoAndGo");
        Assert.Equal(e_GameState.LevelFail, StaticVariables.enum_GameState);
    }

    [Fact]
    public void LevelFailShowsTheFailScreen()
    {
        Load();
        Play("wait 2", "click GameManager LevelFail");
        Assert.False(SoundManager.staticscript.ma_inGameMusic.isPlaying);
        Assert.Equal(e_GameState.LevelFail, StaticVariables.enum_GameState);
        Assert.Equal(ReachedPage.LevelFail, AdsManager.Instance.page);
        Assert.Equal(e_MenuState.None, StaticVariables.enum_MenuState);
        // After three seconds the fail screen is fully shown, with retry in place, the fail sign
        // at full scale and the menu state set.
        Play("wait 3");
        LevelFailTween _fail = LevelFailTween.staticscript;
        Assert.Equal(1, UI.mg_levelFail.GetComponent<UnityEngine.UI.Image>().color.a);
        Assert.Equal(_fail.mv_retry.x, _fail.script_retry.transform.localPosition.x);
        Assert.Equal(1, _fail.mg_fail.transform.localScale.x);
        Assert.Equal(e_MenuState.LevelFail, StaticVariables.enum_MenuState);
    }

    [Fact]
    public void FailScreenButtons()
    {
        Load();
        // Watching the video asks for the resume reward and product 4 but writes no UnlockResumes
        // key.
        Play("wait 2", "click GameManager LevelFail", "click LevelFail ContinueButtonClicked", "click LevelFail WatchVideoFree");
        Assert.Equal(RewardType.WatchToResume, AdsManager.Instance.rewardAsked);
        Assert.Equal(4, Purchaser.Instance.productAsked);
        Assert.False(PlayerPrefs.HasKey("UnlockResumes"));
        // Cleared so that the next check proves Close sets LevelFail itself.
        StaticVariables.enum_GameState = e_GameState.None;
        Play("click LevelFail CloseButtonClicked");
        Assert.Equal(e_GameState.LevelFail, StaticVariables.enum_GameState);
    }

    [Fact]
    public void PauseStopsTheClockAndResumeRestartsIt()
    {
        Load();
        Play("wait 3", "click GameManager Pause");
        string _shown = Game.mtext_timer.text;
        Play("wait 3");
        Assert.Equal(_shown, Game.mtext_timer.text);
        Play("click GameManager Resume", "wait 3");
        Assert.NotEqual(_shown, Game.mtext_timer.text);
    }

    [Fact]
    public void SelectedVehicleIsPlacedAtTheNextLevelStart()
    {
        Load();
        Play("wait 0.1", "click GameManager SelectVehicle 2");
        // Scene.Load is called without the Load helper, which would reset the car to 1, so the
        // choice made in the last level must carry over.
        Scene.Load();
        Play("wait 0.1");
        Assert.True(Game.mg_playerCarArray[1].activeSelf && !Game.mg_playerCarArray[0].activeSelf);
    }
}
