/*
 * When the animator enters a sub-state machine, reads the unicorn's happiness percentage and
 * writes a level from 0 to 3 into the animator's "happiness" integer, so transitions can pick an
 * expression. The thresholds are checked from highest down. With the defaults 80, 40 and 20, a
 * percentage of 50 fails the first test and passes the second, which gives 2.
 */
using Assets.Scripts.Unicorn;
using UnityEngine;

namespace Assets.Scripts.Home
{
    public class AnimatorStateEnterExpressionPicker : StateMachineBehaviour
    {
        [SerializeField] private UnicornStatus _unicorn;

        /// <summary>
        /// The thresholds must stay in descending order (happy, then glad, then sad), because the
        /// checks stop at the first one that is met.
        /// </summary>
        [SerializeField] private float _hapinessPercentageToHappy = 80;
        [SerializeField] private float _hapinessPercentageToGlad = 40;
        [SerializeField] private float _hapinessPercentageToSad = 20;

        public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
        {
            float percentage = _unicorn.Stats.Happiness.Percent();
            if (percentage >= _hapinessPercentageToHappy)
            {
                animator.SetInteger("happiness", 3);
            }
            else if (percentage >= _hapinessPercentageToGlad)
            {
                animator.SetInteger("happiness", 2);
            }
            else if (percentage >= _hapinessPercentageToSad)
            {
                animator.SetInteger("happiness", 1);
            }
            else if (percentage < _hapinessPercentageToSad)
            {
                animator.SetInteger("happiness", 0);
            }
        }
    }
}
