/*
 * Runs the day/night clock. Update adds elapsed seconds, switches period when the current one runs
 * out, sets the low-time animator flag and turns the clock hand over the whole cycle. Period
 * lengths are set in minutes and multiplied by 60. Nightfall deselects every unit; dawn increments
 * the day count and spawns a unit. A coroutine started in Start tweens a black overlay darker at
 * night and back at dawn. The early execution order sets the static WorldTime in Awake before
 * other scripts' Awake.
 */
using System.Collections;
using System.Collections.Generic;
using JalroNex.Game.Units;
using JalroNex.Game.World;
using LitMotion;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[DefaultExecutionOrder(-9999)]
public class DayNightCycle : MonoBehaviour
{
    public static DayNightCycle Instance { get; private set; }
    /// <summary>
    /// Static so other classes can read the period without a reference. Awake resets it to Day.
    /// </summary>
    public static WorldTime WorldTime { get; private set; }
    public uint TotalDays { get; private set; } = 1;

    #region Settings

    [Header("Time settings")]
    [SerializeField] private float _dayTime;
    [SerializeField] private float _nightTime;
    [SerializeField] private Image _blackScreen;

    [Header("Unit spawning")]
    [SerializeField] private GameObject _unitPrefab;
    [SerializeField] private Transform _unitSpawnPoint;

    [Header("UI")]
    [SerializeField] private Image _clockHand;
    [SerializeField] private TMP_Text _totalDaysText;
    [SerializeField] private Animator _animator;
    [SerializeField] private Image _nightImage;

    private float _currentTime;

    // Either day or night based on current cycle
    private float _currentPeriodDuration;

    private readonly CompositeMotionHandle _motionHandles = new CompositeMotionHandle();

    private static readonly int LowTimeHash = Animator.StringToHash("LowTime");
    private static readonly int DayAnimHash = Animator.StringToHash("Day");

    #endregion

    #region Screen fade

    [Header("Screen fade")]
    [SerializeField] private float _alpha = 0.67f;

    #endregion

    /// <summary>
    /// Fraction of the current period elapsed; for example, 30 s into a 2-minute day gives 0.25.
    /// </summary>
    public float CurrentPeriodProgress => _currentTime / _currentPeriodDuration;

    // Progress for whole cycle
    public float TotalCycleProgress
    {
        // Night time is offset by the full day length, so progress runs from 0 to 1 across day
        // then night. Example: with a 2-minute day and 1-minute night, 30 s into night gives (120
        // + 30) / 180 ≈ 0.83.
        get
        {
            var totalDuration = (_dayTime + _nightTime) * 60f;
            var currentProgress = 0f;
            if (WorldTime == WorldTime.Day)
            {
                currentProgress = _currentTime;
            }
            else
            {
                currentProgress = _dayTime * 60f + _currentTime;
            }

            return currentProgress / totalDuration;
        }
    }

    /// <summary>
    /// Raised at the end of SwitchPeriod with the new period, after the deselect or spawn work is
    /// done.
    /// </summary>
    public System.Action<WorldTime> WorldTimeChanged;

    private void Awake()
    {
        Instance = this;

        WorldTime = WorldTime.Day;
    }

    private void Start()
    {
        // Always begins at the start of a day, matching the WorldTime set in Awake.
        _currentPeriodDuration = _dayTime * 60f;
        _currentTime = 0;

        StartCoroutine(CycleProcess());

        SetNightFillAmount();
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
        _motionHandles.Cancel();
    }

    private void Update()
    {
        _currentTime += Time.deltaTime;

        // At most one switch per frame. Time past the period end is dropped because SwitchPeriod
        // resets the timer to zero.
        if (_currentTime >= _currentPeriodDuration)
        {
            SwitchPeriod();
        }

        if (WorldTime == WorldTime.Day)
        {
            // The flag turns on after two thirds of the day; for example, a 3-minute day sets it
            // from 120 s on.
            _animator.SetBool(LowTimeHash, _currentTime >= (_dayTime * 60 / 1.5f));
        }
        else
        {
            _animator.SetBool(LowTimeHash, false);
        }

        UpdateClockHand();
    }

    private void SwitchPeriod()
    {
        if (WorldTime == WorldTime.Day)
        {
            WorldTime = WorldTime.Night;
            _currentPeriodDuration = _nightTime * 60f;

            // Deselect all units
            foreach (var unit in UnitManager.GetUnits())
            {
                unit.Selected = false;
            }
        }
        else
        {
            WorldTime = WorldTime.Day;
            _currentPeriodDuration = _dayTime * 60f;

            // The count rises only on night-to-day switches, so day 2 begins after the first
            // night.
            TotalDays += 1;
            _totalDaysText.text = $"Day: {TotalDays}";

            // The spawned unit is initialized, then MoveTo is called with the world origin.
            var unit = Instantiate(_unitPrefab, _unitSpawnPoint.position, Quaternion.identity).GetComponent<Unit>();

            unit.Initialize();
            unit.MoveTo(Vector2.zero);
        }

        // Reset before the event fires, so listeners see zero elapsed time in the new period.
        _currentTime = 0;
        WorldTimeChanged?.Invoke(WorldTime);
    }

    private void UpdateClockHand()
    {
        if (_clockHand == null) return;

        var angle = TotalCycleProgress * 360f;
        // A negative angle turns the hand clockwise, one full turn per day-night cycle.
        _clockHand.transform.rotation = Quaternion.Euler(0, 0, -angle);
    }

    private IEnumerator CycleProcess()
    {
        while (true)
        {
            // Each wait polls the static WorldTime every frame, so the fades follow SwitchPeriod
            // without subscribing to WorldTimeChanged.
            yield return new WaitUntil(() => WorldTime == WorldTime.Night);

            // Darkens to _alpha over 4 s. Handles are collected so OnDestroy can cancel tweens
            // still running.
            _motionHandles.Add(LMotion.Create(0f, _alpha, 4f).Bind(alpha =>
            {
                var color = _blackScreen.color;
                color.a = alpha;
                _blackScreen.color = color;
            }));

            // to 0 alpha
            yield return new WaitUntil(() => WorldTime == WorldTime.Day);

            // The fade back to transparent takes 2 s.
            _motionHandles.Add(LMotion.Create(_alpha, 0f, 2f).Bind(alpha =>
            {
                var color = _blackScreen.color;
                color.a = alpha;
                _blackScreen.color = color;
            }));
        }
    }

    private void SetNightFillAmount()
    {
        var nightDuration = _nightTime * 60f;
        var dayDuration = _dayTime * 60f;
        var totalDuration = nightDuration + dayDuration;

        // Both lengths at zero would give a zero divisor, so the dial is split evenly instead.
        if (totalDuration == 0f)
        {
            _nightImage.fillAmount = 0.5f;
            return;
        }

        // Example: a 2-minute day and 1-minute night fill one third of the dial with night.
        var nightFill = nightDuration / totalDuration;
        _nightImage.fillAmount = Mathf.Clamp01(nightFill);
    }
}
