/*
 * When its animator state is exited, resets every trigger parameter on the animator so that no
 * trigger stays pending.
 */
using UnityEngine;

namespace Assets.Scripts.Utils.StateMachineBehaviours
{
    public class AnimatorStateClearTriggersOnExit : StateMachineBehaviour
    {
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            foreach (var param in animator.parameters)
            {
                // Only triggers are reset; bool, int and float parameters keep their values.
                if (param.type == AnimatorControllerParameterType.Trigger)
                {
                    animator.ResetTrigger(param.name);
                }
            }
        }
    }
}
