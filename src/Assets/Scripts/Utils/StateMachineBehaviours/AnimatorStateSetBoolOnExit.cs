/*
 * Sets the animator bool parameter named by _name to _value whenever the attached state is exited.
 */
using UnityEngine;

namespace Assets.Scripts.Utils.StateMachineBehaviours
{
    public class AnimatorStateSetBoolOnExit : StateMachineBehaviour
    {
        [SerializeField] private string _name;
        [SerializeField] private bool _value;

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // The same value is written on every exit and overwrites whatever the parameter held.
            animator.SetBool(_name, _value);
        }
    }

}
