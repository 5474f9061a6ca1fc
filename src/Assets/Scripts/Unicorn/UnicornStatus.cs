/*
 * Asset holding the unicorn's stats, coins and sleep state, advanced in real time from UTC tick
 * stamps. StartUpdateCycle first catches up on all the time since LastUpdateTime. After that,
 * every _timeInSecondsToApplyRates seconds, it checks the sleep rule and applies the rates again.
 * Each pass measures the ticks since LastUpdateTime and then moves that stamp to now, so no
 * interval is counted twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Unicorn
{
  [CreateAssetMenu(menuName = "Unicorn/Unicorn Status")]
  public class UnicornStatus : ScriptableObject
  {
    [SerializeField]
    PrimaryStats _primaryStats;

    [SerializeField]
    SecondaryStats _secondaryStats;

    [SerializeField]
    [Tooltip("Time in seconds to apply rates")]
    long _timeInSecondsToApplyRates;

    [SerializeField]
    [Tooltip("Time in seconds to restore energy while sleeping")]
    long _timeInSecondsToRestoreEnergyWhileSleeping;

    [SerializeField]
    [Tooltip("Energy restored per second while sleeping")]
    float _energyRestoredPerSecond;

    [SerializeField]
    Coins _coins;

    public PrimaryStats Stats
    {
      get { return _primaryStats; }
    }

    public SecondaryStats SecondaryStats
    {
      get { return _secondaryStats; }
    }

    public Coins Coins {
      get { return _coins; }
    }

    public long TimeWhenFellAsleep { get; set; }
    public long LastTimeWakeUp { get; set; }
    /// <summary>
    /// Defaults to now, so an asset with no stored time starts with zero elapsed.
    /// </summary>
    public long LastUpdateTime { get; set; } = System.DateTime.UtcNow.Ticks;

    public bool IsAsleep { get; set; }

    public bool HasEnoughEnergyForMinigame {
      get { return _primaryStats.Energy.HasEnoughForMinigame; }
    }

    /// <summary>
    /// Adds the consumable's stat changes, then removes one unit of it.
    /// </summary>
    public void Consume(Consumable consumable)
    {
      _primaryStats.AddDifferential(consumable.Stats);
      consumable.Take(1);
    }

    public void Sleep() {
      IsAsleep = true;
      TimeWhenFellAsleep = DateTime.UtcNow.Ticks;
    }

    public void WakeUp() {
      IsAsleep = false;
      TimeWhenFellAsleep = 0;
      LastTimeWakeUp = DateTime.UtcNow.Ticks;
    }

    public void ApplyRatesSinceLastUpdate()
    {
      long currentTime = System.DateTime.UtcNow.Ticks;
      // The result is in ticks of 100 ns, so 10,000,000 ticks make one second.
      long timeSinceLastUpdate = currentTime - LastUpdateTime;

      _primaryStats.Food.ApplyRates(timeSinceLastUpdate);
      _primaryStats.Happiness.ApplyRates(timeSinceLastUpdate);

      // While awake, energy decays only from the later of the wake-up time and the last update, so
      // sleep inside the interval isn't charged. For example, with the last update at 0 s, waking
      // at 60 s and now at 100 s, energy decays for 40 s.
      if (!IsAsleep) {
        _primaryStats.Energy.ApplyRates(currentTime - System.Math.Max(LastTimeWakeUp, LastUpdateTime));
      } else {
        // Asleep, energy rises by elapsed seconds times the rate, and dividing by 1e7 turns ticks
        // into seconds. For example, 30 s (300,000,000 ticks) at 0.5 per second adds 15.
        _primaryStats.Energy.Add(
          ((timeSinceLastUpdate * _energyRestoredPerSecond) / 1e7f));
      }

      _secondaryStats.Hygiene.ApplyRates(timeSinceLastUpdate);
      _secondaryStats.Pat.ApplyRates(timeSinceLastUpdate);
      LastUpdateTime = currentTime;

      _primaryStats.Notify();
    }

    protected void CheckAndApplySleepEnergyRestore() {
      long currentTime = System.DateTime.UtcNow.Ticks;
      // Integer division truncates, so 9.9 s counts as 9.
      long timeSinceFellAsleepInSeconds = (currentTime - TimeWhenFellAsleep) / 10000000;
      
      // A zero TimeWhenFellAsleep means there is no sleep stamp, since WakeUp clears it. Once
      // sleep has lasted the threshold, energy is set full.
      if(IsAsleep && TimeWhenFellAsleep != 0 && timeSinceFellAsleepInSeconds >= _timeInSecondsToRestoreEnergyWhileSleeping) {
        _primaryStats.Energy.SetFull();
      }
    }

    public void ApplyDifferentialPerMinigame()
    {
      _primaryStats.ApplyDifferentialPerMinigame();
      _secondaryStats.ApplyDifferentialPerMinigame();
      _primaryStats.Notify();
    }

    /// <summary>
    /// Loops forever, so it runs as long as the object hosting the coroutine is alive; one
    /// WaitForSeconds instance is reused for every wait.
    /// </summary>
    public IEnumerator StartUpdateCycle() {
      ApplyRatesSinceLastUpdate();

      WaitForSeconds updateTime =
        new WaitForSeconds(_timeInSecondsToApplyRates);

      while (true)
      {
        yield return updateTime;

        // The full-energy check runs before the pass that also adds sleep energy and moves
        // LastUpdateTime forward.
        CheckAndApplySleepEnergyRestore();
        ApplyRatesSinceLastUpdate();
      }
    }
  }
}
