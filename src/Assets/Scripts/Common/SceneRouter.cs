/*
 * Scene transition controller. LoadScene plays a leave animation, waits out its length in unscaled
 * time, then loads the scene, and every scene load resets timeScale and plays the enter animation.
 * A flag ignores new requests while a transition runs, and an empty name reloads the scene this
 * object is in.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Scripts.Utils;

namespace Assets.Scripts.Common
{
    [RequireComponent(typeof(Canvas))]
    [RequireComponent(typeof(Animator))]
    public class SceneRouter : Singleton<SceneRouter>
    {
        [SerializeField]
        private string _triggerEnter = "SceneTransitionEnter";

        [SerializeField]
        private string _triggerLeave = "SceneTransitionLeave";

        private Animator _animator;
        private bool _transitioning;

        private void OnEnable()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        private void OnDisable()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            // timeScale is reset, so a scene left while paused starts at normal speed.
            Time.timeScale = 1;
            _animator.SetTrigger(_triggerEnter);
        }

        protected override void OnAwake()
        {
            _animator = GetComponent<Animator>();
        }

        public void ReloadScene()
        {
            LoadScene(null);
        }

        public void LoadScene(string scene)
        {
            if (!_transitioning)
            {
                StartCoroutine(LoadSceneCoroutine(scene));
            }
        }

        private IEnumerator LoadSceneCoroutine(string scene)
        {
            _transitioning = true;
            _animator.SetTrigger(_triggerLeave);
            // Reads the length of the state current on layer 0 right after the trigger is set.
            var length = _animator.GetCurrentAnimatorStateInfo(0).length;

            while (length > 0)
            {
                // Unscaled time keeps the wait running even when timeScale is 0.
                length -= Time.unscaledDeltaTime;
                yield return null;
            }

            SceneManager.LoadScene(string.IsNullOrEmpty(scene) ? gameObject.scene.name : scene);

            _transitioning = false;
        }
    }
}
