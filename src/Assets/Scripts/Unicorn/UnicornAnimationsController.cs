/*
 * Drives the pet's Animator. Eye state is set through a bool, sleep and wake through triggers, and
 * several idle animations fire at random intervals. Each RandomAnimation runs its own coroutine on
 * this component, started in Start and by WakeUp, and stopped by Sleep and OnDestroy.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Unicorn
{
    [RequireComponent(typeof(Animator))]
    public class UnicornAnimationsController : MonoBehaviour
    {
        [SerializeField]
        private UnicornStatus _status;
        [SerializeField]
        private RandomAnimation[] _animations;

        private Animator _animator;

        private void Awake()
        {
            // RequireComponent guarantees an Animator on this object, so the lookup is not
            // checked.
            _animator = GetComponent<Animator>();
        }

        private void OnDestroy()
        {
            StopIdleAnimations();
        }

        private void Start()
        {
            StartIdleAnimations();
        }
        
        public void CloseEyes()
        {
            _animator.SetBool("CloseEyes", true);
        }
        public void OpenEyes()
        {
            _animator.SetBool("CloseEyes", false);
        }

        /// <summary>
        /// Idle triggers are stopped first so none can fire over the sleep animation.
        /// </summary>
        public void Sleep()
        {
            StopIdleAnimations();
            _animator.SetTrigger("Sleep");
        }

        /// <summary>
        /// The wake trigger is set before the idle coroutines restart, and their first trigger
        /// comes only after a random wait.
        /// </summary>
        public void WakeUp()
        {
            _animator.SetTrigger("Wakeup");
            StartIdleAnimations();
        }

        public void StopIdleAnimations()
        {
            for (int i = 0; i < _animations.Length; i++)
            {
                _animations[i].Stop();
            }
        }

        public void StartIdleAnimations()
        {
            for (int i = 0; i < _animations.Length; i++)
            {
                _animations[i].Start(this, _animator);
            }
        }

        [Serializable]
        public class RandomAnimation
        {
            [SerializeField]
            private string _trigger;
            [Header("Time window")]
            [SerializeField]
            private int _randomMin;
            [SerializeField]
            private int _randomMax;

            private bool _active = false;
            private MonoBehaviour _mono;
            private Coroutine _coroutine;

            public IEnumerator RandomAnimationCoroutine(Animator animator)
            {
                while (_active)
                {
                    // The integer Range overload excludes the max: with a window of 3 to 6 it
                    // waits 3, 4 or 5 seconds, and it returns the min when both are equal.
                    yield return new WaitForSeconds(UnityEngine.Random.Range(_randomMin, _randomMax));

                    //It could be disabled during the wait end
                    if(_active)
                        animator.SetTrigger(_trigger);
                }
            }

            /// <summary>
            /// The _active guard makes repeated calls start only one coroutine; the host is kept so
            /// Stop can halt it.
            /// </summary>
            public void Start(MonoBehaviour mono, Animator animator)
            {
                if (!_active)
                {
                    _active = true;
                    _mono = mono;
                    _coroutine = mono.StartCoroutine(RandomAnimationCoroutine(animator));
                }
            }

            /// <summary>
            /// Clears the flag and stops the running coroutine, so a Start during its wait does not
            /// leave two running.
            /// </summary>
            public void Stop()
            {
                _active = false;
                if (_coroutine != null) _mono.StopCoroutine(_coroutine);
            }
        }    
    }
}
