/*
 * Runs an ad-backed TV that flips between on and off on timers read from a comma-separated ad
 * status string. OnEnable requests the status, and JudgeCallback parses it and, if the level gate
 * passes, loads an ad whose LoadCallback may switch the TV on. Update flips Switch whenever the
 * shared TVTimer passes On or Off seconds, and TouchTV switches off and shows the ad. Each change
 * through the Switch setter resets TVTimer and runs the on or off event.
 */
using UnityEngine;
using System;
using System.Globalization;
using UnityEngine.Events;
using Cross.Android.Ad;
using static Cross.AdTable;

/// <summary>
/// TV。
/// </summary>
public class TVManager : MonoBehaviour
{
    private const double SwitchMinTime = 3.0;
    private static bool _switch = false;
    /// <summary>
    /// Set in the past so that the first switch-on normally clears the gap check.
    /// </summary>
    private static DateTime _switchTime = DateTime.Now.AddSeconds(-SwitchMinTime);

    [SerializeField]
    private AdController _adController = null;
    [SerializeField]
    private UnityEvent _onCallback = null;
    [SerializeField]
    private UnityEvent _offCallback = null;
    private Status _adStatus = null;
    private bool _initializeSwitch = false;
    private int _touchCount = 0;
    private static int _level = 0;
    /// <summary>
    /// ON。
    /// </summary>
    public bool Switch {
        get { return _switch; }
        // Each real change resets TVTimer and fires one event; a refused switch-on still fires the
        // off event.
        private set {
            if (_switch == value) {
                return;
            }
            TVTimer.Reset();
            _switch = (!IsActive) || (!_adController.IsLoaded) ? false : value;
            if (_switch) {
                // _switchTime moves even when the gap check refuses: attempts at 10 s and 12 s
                // differ by 2, which is at most 3, so the one at 12 s is refused, and one at 14 s
                // is refused too.
                TimeSpan timeSpan = DateTime.Now - _switchTime;
                _switchTime = DateTime.Now;
                if (timeSpan.TotalSeconds <= SwitchMinTime) {
                    _switch = false;
                }
            }
            if (_switch) {
                if (_onCallback != null) {
                    _onCallback.Invoke();
                }
            } else {
                if (_offCallback != null) {
                    _offCallback.Invoke();
                }
            }
        }
    }
    /// <summary>
    /// ON時間。
    /// </summary>
    public float On { get; private set; }
    /// <summary>
    /// OFF時間。
    /// </summary>
    public float Off { get; private set; }

    /// <summary>
    /// 有効か。
    /// </summary>
    public bool IsActive {
        get { return (Application.internetReachability != NetworkReachability.NotReachable) && (_adStatus != null) && (!string.IsNullOrEmpty(_adStatus.string01)); }
    }
    /// <summary>
    /// レベル制限か。
    /// </summary>
    public static bool IsLevelLimit {
        get {
            if (SaveData.instance == null) {
                return false;
            }
            int num = SaveData.instance.GetCurrentLevelNum();
            // With _level 3, current level 3 passes, while level 2 or level 0 fails.
            return (0 < num) && (!(_level > num));
        }
    }
    /// <summary>
    /// TV時間制限。
    /// </summary>
    public float TimeLimit {
        get { return Switch ? On : Off; }
    }

    /// <summary>
    /// 起動時関数。
    /// </summary>
    private void OnEnable()
    {
        // 広告ロード判定。
        AdManager.Judge(_adController.adSetting, JudgeCallback);
    }

    /// <summary>
    /// 終了時関数。
    /// </summary>
    private void OnDisable()
    {
        if (_adController != null) {
            _adController.Close();
        }
    }

    /// <summary>
    /// Expects four comma-separated fields: start flag, on seconds, off seconds, minimum level;
    /// "1,30,60,3" gives _initializeSwitch true, On 30, Off 60 and _level 3.
    /// </summary>
    private void JudgeCallback(int state, Status status)
    {
        _adStatus = status;
        if (!IsActive) {
            Switch = false;
            return;
        }
        string[] strs = _adStatus.string01.Split(new char[] { ',' });
        int initializeSwitch = 0;
        float on = 0f;
        float off = 0f;
        int level = 0;
        try {
            initializeSwitch = int.Parse(strs[0]);
            on = float.Parse(strs[1], CultureInfo.InvariantCulture);
            off = float.Parse(strs[2], CultureInfo.InvariantCulture);
            level = int.Parse(strs[3]);
        } catch {
            _adStatus = null;
            return;
        }
        _initializeSwitch = initializeSwitch == 1;
        On = on;
        Off = off;
        _level = level;
        Switch = false;
        if (IsLevelLimit) {
            _adController.Load(LoadCallback);
        }
    }

    /// <summary>
    /// TVタッチ処理。
    /// </summary>
    public void TouchTV()
    {
        if (Switch) {
            Switch = false;
            ++_touchCount;
            _adController.Show();
        }
    }

    private void LoadCallback(bool result)
    {
        if (result) {
            if (Off <= TVTimer.Time) {
                // Turns on only after the off period has passed, and only once the TV has been
                // touched before or the start flag was 1.
                if ((0 < _touchCount) || (_initializeSwitch)) {
                    Switch = true;
                }
            }
        } else {
            // Each failed load requests another, with no limit.
            _adController.Load(LoadCallback);
        }
    }

    private void Update()
    {
        if (IsActive) {
            if (Switch) {
                if (On <= TVTimer.Time) {
                    Switch = false;
                }
            } else {
                if (Off <= TVTimer.Time) {
                    Switch = true;
                }
            }
        } else {
            if (Switch) {
                Switch = false;
            }
        }
    }
}
