/*
 * Raises the assigned GameEvent each time the animator enters the state this behaviour is attached
 * to.
 */
using Assets.Scripts.Utils.Events;
using UnityEngine;

namespace Assets.Scripts.Utils.StateMachineBehaviours
{
    public class AnimatorStateEnterGameEventTrigger : StateMachineBehaviour
    {
        [SerializeField] private GameEvent _event;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // _event has to be assigned in the inspector.
            _event.Raise();
        }
    }

}
