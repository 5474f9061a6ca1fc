/*
 * Holds the pat and hygiene stats and charges both their per-minigame costs together, without
 * raising any event.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Unicorn
{
    [Serializable]
    public class SecondaryStats
    {
        [SerializeField]
        private PetSecondaryStat _pat;
        [SerializeField]
        private PetSecondaryStat _hygiene;
        
        public PetSecondaryStat Pat => _pat;

        public PetSecondaryStat Hygiene => _hygiene;
        
        public void ApplyDifferentialPerMinigame()
        {
            _pat.ApplyDifferentialPerMinigame();
            _hygiene.ApplyDifferentialPerMinigame();
        }
    }
}
