/*
 * Invokes an inspector-configured UnityEvent when the animator leaves the attached state.
 */
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Events;

namespace Assets.Scripts.Utils.StateMachineBehaviours
{
    public class AnimatorStateOnExitExecute : StateMachineBehaviour
    {
        [SerializeField] private UnityEvent _action;

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller)
        {
            // The invoke is skipped unless at least one persistent listener is set in the
            // inspector; this count does not include listeners added from code at runtime.
            if (_action.GetPersistentEventCount() >= 1)
            {
                _action.Invoke();
            }
        }
    }

}
