/*
 * Sound effect asset that plays its clip through AudioManager, throttled by a cooldown measured in
 * real time, which ignores timeScale.
 */
using UnityEngine;

namespace Assets.Scripts.Common.Audio
{
    [CreateAssetMenu(menuName = "Audio/Sound Effect")]
    public class SoundEffectCommand : ScriptableObject
    {
        [SerializeField]
        public AudioClip _clip;

        [SerializeField]
        private float _cooldownInSeconds = .5f;

        private float _lastTimePlayed;

        private void OnEnable()
        {
            _lastTimePlayed = 0;
        }

        public void Play()
        {
            var time = Time.realtimeSinceStartup;

            // A cooldown of 0 always plays. With 0.5 s and a play at 10.0, a call at 10.3 is
            // ignored and one at 10.6 plays.
            if (_cooldownInSeconds == 0 || _cooldownInSeconds > 0 && (time - _lastTimePlayed) > _cooldownInSeconds)
            {
                _lastTimePlayed = time;
                AudioManager.Instance.PlaySound(_clip);
            }
        }
    }
}
