/*
 * Asset that rewards the linked status with stats and coins, at most once per cooldown. It is
 * called from PetSecondaryStat when that stat fills up.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Unicorn
{
    [CreateAssetMenu(menuName = "Unicorn/Stats/Bonus")]
    public class PetStatBonus : ScriptableObject
    {
        [SerializeField]
        private UnicornStatus _unicorn;
        [SerializeField]
        private PrimaryStatsDifferential _statsEarned;
        [SerializeField]
        private int _coinsEarned;
        [SerializeField]
        private long _cooldownInSeconds;

        /// <summary>
        /// Not serialized; it holds the earliest tick when the next Earn may pay.
        /// </summary>
        private long _availableTimeInTicks;

        public void Earn()
        {
            
            var now = DateTime.UtcNow.Ticks;

            if (!NotInCooldown(now)) //Have not waited enough to earn again
            {
                return;
            }

            // The cooldown starts before paying. For example, 60 seconds puts the next payout 6E+8
            // ticks after now.
            _availableTimeInTicks = now + _cooldownInSeconds * TimeSpan.TicksPerSecond;

            _unicorn.Stats.AddDifferential(_statsEarned);

            _unicorn.Coins.Add(_coinsEarned);
        }

        /// <summary>
        /// Resets on each enable, so the first Earn after loading is never blocked.
        /// </summary>
        private void OnEnable()
        {
            _availableTimeInTicks = System.DateTime.UtcNow.Ticks;
        }

        protected bool NotInCooldown(long ticksNow)
        {
            return ticksNow >= _availableTimeInTicks;
        }
    }
}
