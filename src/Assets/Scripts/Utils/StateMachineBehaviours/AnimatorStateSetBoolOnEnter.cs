/*
 * Sets the animator bool parameter named by _name to _value whenever the attached state is
 * entered.
 */
using UnityEngine;

namespace Assets.Scripts.Utils.StateMachineBehaviours
{
    public class AnimatorStateSetBoolOnEnter : StateMachineBehaviour
    {
        [SerializeField] private string _name;
        [SerializeField] private bool _value;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // The same value is written on every entry and overwrites whatever the parameter held.
            animator.SetBool(_name, _value);
        }
    }

}
