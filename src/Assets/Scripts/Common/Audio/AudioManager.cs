/*
 * Audio access point: Awake publishes this instance through a static property, replacing any
 * earlier one. Sounds play as one-shots on the sound source, so they can overlap.
 */
using UnityEngine;

namespace Assets.Scripts.Common.Audio
{
    public class AudioManager : MonoBehaviour
    {
        public static AudioManager Instance { get; protected set; }

        [SerializeField]
        private AudioSource _music;

        [SerializeField]
        private AudioSource _sound;

        private void Awake()
        {
            Instance = this;
        }

        public void PlaySound(AudioClip clip)
        {
            _sound.PlayOneShot(clip);
        }

        public void PlaySound(AudioClip clip, float vol)
        {
            _sound.PlayOneShot(clip, vol);
        }
    }
}
