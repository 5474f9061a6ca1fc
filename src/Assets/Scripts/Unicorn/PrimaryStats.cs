/*
 * Groups the three primary stats and raises one change event per batch of updates.
 * PrimaryStatsDifferential carries the per-stat amounts that AddDifferential applies, for example
 * from PetStatBonus.
 */
using System;
using Assets.Scripts.Utils.Events;
using UnityEngine;

namespace Assets.Scripts.Unicorn
{
    [Serializable]
    public class PrimaryStats
    {
        [SerializeField]
        private PetStat _food;
        [SerializeField]
        private PetStat _happiness;
        [SerializeField]
        private PetStat _energy;
        [SerializeField]
        private GameEvent _onStatsChanged;
        
        public PetStat Food => _food;

        public PetStat Happiness => _happiness;

        public PetStat Energy => _energy;

        /// <summary>
        /// All three additions happen before the single Raise, so listeners see every stat updated
        /// at once.
        /// </summary>
        public void AddDifferential(PrimaryStatsDifferential differential)
        {
            _food.Add(differential.Food);
            _happiness.Add(differential.Happiness);
            _energy.Add(differential.Energy);

            _onStatsChanged.Raise();
        }
        /// <summary>
        /// Each stat subtracts its own configured per-minigame amount; the event fires once
        /// afterwards.
        /// </summary>
        public void ApplyDifferentialPerMinigame()
        {
            _food.ApplyDifferentialPerMinigame();
            _happiness.ApplyDifferentialPerMinigame();
            _energy.ApplyDifferentialPerMinigame();
            
            _onStatsChanged.Raise();
        }
        
        /// <summary>
        /// Raises the event without changing anything, for callers that set stat values directly.
        /// </summary>
        public void Notify()
        {
            _onStatsChanged.Raise();
        }
    }

    /// <summary>
    /// Immutable amounts per stat. A negative entry lowers that stat through Add, still clamped by
    /// PetStat.
    /// </summary>
    [Serializable]
    public struct PrimaryStatsDifferential
    {
        [SerializeField]
        private float _food;
        [SerializeField]
        private float _happiness;
        [SerializeField]
        private float _energy;
        
        public float Food => _food;

        public float Happiness => _happiness;

        public float Energy => _energy;

        public PrimaryStatsDifferential(float food, float hapiness, float energy)
        {
            _food = food;
            _happiness = hapiness;
            _energy = energy;
        }
    }
}
