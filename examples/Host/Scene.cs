// The host's part of Unity: the game's scene as its scene file would hold it, built through the
// engine stand-in, and the player's actions and the physics triggers brought to the scripts.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    public const float mf_frame = 0.02f;

    public static void Load()
    {
        Engine.Load(Build);
    }

    static GameObject Make(string _name, GameObject _parent = null, bool _active = true, string _tag = "Untagged")
    {
        GameObject _object = new GameObject(_name) { tag = _tag };
        _object.transform.parent = _parent ? _parent.transform : null;
        _object.SetActive(_active);
        return _object;
    }

    static GameObject Trigger(string _name, GameObject _parent, bool _active, string _tag)
    {
        GameObject _trigger = Make(_name, _parent, _active, _tag);
        _trigger.AddComponent<Collider>();
        return _trigger;
    }

    static GameObject Level(string _name, e_MissionType _type, float[] _timer, params string[] _targets)
    {
        GameObject _level = Make(_name, null, false);
        LevelData _data = _level.AddComponent<LevelData>();
        _data.enum_missionType = _type;
        _data.mt_startPosition = Make(_name + "Start", _level).transform;
        _data.mt_startPosition.position = new Vector3(0, 0, -50);
        _data.mf_timer = _timer;
        _data.mi_numberOfParkings = _targets.Length;
        _data.mg_parkingPathArray = _targets.Select((t, i) => Trigger(t, _level, i == 0, "Parking")).ToArray();
        return _level;
    }

    static GameObject Car(string _name)
    {
        GameObject _car = Make(_name, null, false);
        _car.AddComponent<RCC_CarControllerV3>();
        _car.AddComponent<Rigidbody>();
        _car.AddComponent<Collider>();
        _car.AddComponent<PlayerManager>();
        return _car;
    }

    static SlideUI Slide(string _name, GameObject _parent)
    {
        SlideUI _slide = Make(_name, _parent).AddComponent<SlideUI>();
        _slide.transform.localPosition = new Vector3(0, -800, 0);
        return _slide;
    }

    static void Build()
    {
        GameObject _level1 = Level("Level1", e_MissionType.TimerBased, new float[] { 40, 30, 20 }, "Target1", "Target2", "Target3");
        Trigger("SavePoint1", _level1, true, "SavePoint").transform.position = new Vector3(0, 0, 20);
        GameObject _level2 = Level("Level2", e_MissionType.Crash, new float[0], "CrashTarget");

        GameObject _car1 = Car("Car1"), _car2 = Car("Car2");
        GameObject _trailer = Make("Trailer", _car2);
        _trailer.AddComponent<ConfigurableJoint>();
        _trailer.AddComponent<Rigidbody>();

        GameObject _rig = Make("Car Camera Rig");
        _rig.AddComponent<AutoCam>();
        _rig.AddComponent<RCC_Camera>();

        GameManager _game = Make("GameManager").AddComponent<GameManager>();
        _game.mg_playerCarArray = new[] { _car1, _car2 };
        _game.mg_playerCarArrayTrailer = new[] { null, _trailer };
        _game.mtext_timer = Make("TimerText", Make("TimerPanel")).AddComponent<Text>();
        _game.fadeImage = Make("Fade").AddComponent<Image>();
        _game.helpImage = Make("Help").AddComponent<Image>();
        _game.fadeImageRetry = Make("RetryFade").AddComponent<Image>();
        _game.fadeImageRetry.enabled = false;
        _game.handHelp = Make("HandHelp", null, false);
        _game.mg_preLevelFailUI = Make("PreFailPopup", null, false);
        _game.Watch_Video = Make("Watch_Video", _game.mg_preLevelFailUI);
        _game.Unlock_Resume = Make("Unlock_Resume", _game.mg_preLevelFailUI);
        _game.Resume_Text = Make("Resume_Text", _game.mg_preLevelFailUI, false);

        UIHandler _ui = Make("UIHandler").AddComponent<UIHandler>();
        _ui.mg_levelComplete = Make("LevelComplete", null, false);
        _ui.mg_stars = new[] { "Star1", "Star2", "Star3" }.Select(s => Make(s, _ui.mg_levelComplete, false)).ToArray();
        _ui.mg_levelFail = Make("LevelFail", null, false);
        LevelFailTween _fail = _ui.mg_levelFail.AddComponent<LevelFailTween>();
        _ui.mg_levelFail.AddComponent<Image>().color = new Color(0, 0, 0, 0);
        _fail.mg_fail = Make("FbButton", _ui.mg_levelFail);
        _fail.mg_fail.transform.localScale = Vector3.zero;
        _fail.script_Panel = Slide("FailPanel", _ui.mg_levelFail);
        _fail.script_home = Slide("Home", _ui.mg_levelFail);
        _fail.script_more = Slide("More", _ui.mg_levelFail);
        _fail.script_retry = Slide("Retry", _ui.mg_levelFail);
        _fail.mv_home = new Vector2(-200, -300);
        _fail.mv_more = new Vector2(0, -300);
        _fail.mv_retry = new Vector2(200, -300);

        GearTogglesUI _gears = Make("GearToggles").AddComponent<GearTogglesUI>();
        _gears.GearToggles = _gears.gameObject.AddComponent<ToggleGroup>();
        foreach (int i in new[] { 1, 2, 3, 4 })
        {
            Toggle _toggle = Make(i.ToString(), _gears.gameObject).AddComponent<Toggle>();
            _toggle.group = _gears.GearToggles;
            _toggle.isOn = i == 1;
        }

        SoundManager _sound = Make("SoundManager").AddComponent<SoundManager>();
        _sound.ma_inGameMusic = _sound.gameObject.AddComponent<AudioSource>();
        _sound.ma_levelFail = _sound.gameObject.AddComponent<AudioSource>();
        Make("WatchVideoLSHandler").AddComponent<WatchVideoLSHandlerNew>();
        Make("SavePointHandler").AddComponent<SavePointHandler>();
        Make("AchievementHandler").AddComponent<AchievementHandler>();
        Make("AdsManager").AddComponent<AdsManager>();
        Make("Purchaser").AddComponent<Purchaser>();
        Make("BigCodeLibHandler").AddComponent<BigCodeLibHandler>();
        Make("LevelManager").AddComponent<LevelManager>().mg_levelDataArray = new[] { _level1, _level2 };
    }

    /// <summary>
    /// One player action: wait SECONDS, enter/exit TRIGGER, gear N, click OBJECT METHOD [NUMBER].
    /// False when the action or its object is unknown.
    /// </summary>
    public static bool Act(string _line)
    {
        string[] _words = _line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        GameObject _object = _words.Length > 1 ? GameObject.Find(_words[1]) : null;
        switch (_words[0])
        {
            case "wait" when float.TryParse(_words.ElementAtOrDefault(1), out float _seconds):
                for (int i = (int)Math.Round(_seconds / mf_frame); i > 0; i--)
                {
                    Engine.Frame(mf_frame);
                }
                return true;
            case "enter" or "exit" when _object?.GetComponent<Collider>() != null && PlayerManager.staticscript:
                PlayerManager.staticscript.gameObject.SendMessage(_words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", _object.GetComponent<Collider>());
                return true;
            case "gear" when _object?.GetComponent<Toggle>() is Toggle _toggle:
                foreach (Toggle t in _toggle.group.ActiveToggles().ToList())
                {
                    t.isOn = false;
                }
                _toggle.isOn = true;
                GearTogglesUI.Instance.GetActiveToggle(_toggle.group);
                return true;
            case "click" when _object && _words.Length > 2:
                _object.SendMessage(_words[2], _words.Length > 3 ? int.Parse(_words[3]) : null);
                return true;
        }
        return false;
    }

    public static string Status()
    {
        GameManager _game = GameManager.staticscript;
        UIHandler _ui = UIHandler.staticscript;
        return string.Format("[state {0} | menu {1} | timer {2} | parkings left {3} | stars {4} | unlocked {5} | popup {6} | complete {7} | fail {8}]",
            StaticVariables.enum_GameState, StaticVariables.enum_MenuState, _game.mtext_timer.text, _game.mi_numberOfParkings,
            PlayerPrefs.GetInt(StaticVariables._levelStarsData + StaticVariables.sv_ilevelSelected), PlayerPrefs.GetInt(StaticVariables.sv_iprefLevels),
            On(_game.mg_preLevelFailUI), On(_ui.mg_levelComplete), On(_ui.mg_levelFail));
    }

    static string On(GameObject _panel)
    {
        return _panel.activeSelf ? "up" : "-";
    }
}
