/*
 * A clamped float stat between 0 and _max. It decays with elapsed ticks or by a fixed amount per
 * minigame, and every change goes through the Value setter, so subclasses overriding Value also
 * see each Add and Take.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Unicorn
{
    [Serializable]
    public class PetStat
    {
        [SerializeField]
        protected float _value = 0;

        [SerializeField]
        protected float _max;

        [SerializeField]
        protected float _differentialPerMinute = 0;
        [SerializeField]
        protected float _differentialPerMinigame = 0;

        public virtual float Value
        {
            get => _value;
            set => _value = Clamp(value, 0, _max);
        }
        public virtual float Max => _max;

        /// <summary>
        /// The check is "at least", so a stat exactly equal to the per-minigame cost still
        /// qualifies.
        /// </summary>
        public bool HasEnoughForMinigame => _value >= _differentialPerMinigame;

        public virtual void Add(float value)
        {
            Value = _value + value;
        }

        public virtual void Take(float value)
        {
            Value = _value - value;
        }

        public virtual void SetFull()
        {
            Value = _max;
        }

        /// <summary>
        /// For example, a value of 25 with a max of 50 gives 50 here and 0.5 from Fraction.
        /// </summary>
        public virtual float Percent()
        {
            return _value * 100 / _max;
        }

        public virtual float Fraction()
        {
            return _value / _max;
        }

        public virtual bool IsComplete => _value == _max;
        public virtual bool IsEmpty => _value == 0;

        /// <summary>
        /// 6E+8 ticks is one minute, since a tick is 100 ns. For example, a rate of 2 over 1.8E+9
        /// ticks (three minutes) gives 6.
        /// </summary>
        protected float StatDiff(float statPerMinute, long ticks)
        {
            return statPerMinute / (float)6E+8 * ticks;
        }

        /// <summary>
        /// Decay only: the rate is subtracted, so a positive _differentialPerMinute lowers the stat
        /// over time.
        /// </summary>
        public virtual void ApplyRates(long ticks)
        {
            Value = Clamp(_value - StatDiff(_differentialPerMinute, ticks), 0, _max);
        }

        public virtual void ApplyDifferentialPerMinigame()
        {
            Value = Clamp(_value - _differentialPerMinigame, 0, _max);
        }

        protected float Clamp(float stat, float min, float max)
        {
            if (stat > max)
            {
                return max;
            } 
            
            if (stat < min)
            {
                return min;
            }

            return stat;
        }
    }
}
