/*
 * A stat that stops accepting additions once it is full and pays a one-time bonus at that moment.
 * It reopens only when its value is set to zero.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Unicorn
{
    [Serializable]
    public class PetSecondaryStat : PetStat
    {
        [SerializeField]
        private PetStatBonus _fullStatBonus;
        /// <summary>
        /// Starts false and is not serialized, so Add does nothing until a Value assignment lands
        /// on zero.
        /// </summary>
        private bool _statEnabled;
        
        public bool Enabled => _statEnabled;

        public override float Value
        {
            get => base.Value;
            set
            {
                base.Value = value;
                
                if (_value == 0)
                {
                    _statEnabled = true;
                }
            }
        }

        /// <summary>
        /// While disabled, calls are ignored. Filling the stat with a bonus assigned disables it
        /// and calls Earn, which may itself do nothing during its cooldown.
        /// </summary>
        public override void Add(float value)
        {
            if (_statEnabled)
            {
                base.Add(value);
                if (IsComplete && _fullStatBonus)
                {
                    _statEnabled = false;
                    _fullStatBonus.Earn();
                }
            }
        }
    }
}
