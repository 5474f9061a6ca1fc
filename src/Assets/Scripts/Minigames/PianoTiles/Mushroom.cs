/*
 * Plays the clip assigned to a Note and fires the singing animation. Each new note stops whatever
 * this mushroom's AudioSource was playing.
 */
using UnityEngine;

namespace Assets.Scripts.Minigames.PianoTiles
{
    [RequireComponent(typeof(Animator))]
    [RequireComponent(typeof(AudioSource))]
    public class Mushroom : MonoBehaviour
    {
        /// <summary>
        /// Both are fetched in Start, so Sing and Shut must not run before it.
        /// </summary>
        private AudioSource _audio;
        private Animator _animator;

        [SerializeField]
        private AudioClip _si;

        [SerializeField]
        private AudioClip _la;

        [SerializeField]
        private AudioClip _sol;

        [SerializeField]
        private AudioClip _fa;

        [SerializeField]
        private AudioClip _mi;

        [SerializeField]
        private AudioClip _re;

        [SerializeField]
        private AudioClip _do;

        void Start()
        {
            _audio = GetComponent<AudioSource>();
            _animator = GetComponent<Animator>();
        }

        public void Shut()
        {
            _audio.Stop();
        }

        /// <summary>
        /// Stop before PlayOneShot cuts the previous note, so quick presses don't stack sounds on
        /// one mushroom.
        /// </summary>
        public void Sing(Note note)
        {
            var clip = GetNote(note);
            _audio.Stop();
            _audio.PlayOneShot(clip);

            _animator.SetTrigger("MushroomSing");
        }

        /// <summary>
        /// A Note value with no case here returns null.
        /// </summary>
        protected AudioClip GetNote(Note note)
        {
            switch (note)
            {
                case Note.SI:
                    return _si;
                case Note.LA:
                    return _la;
                case Note.SOL:
                    return _sol;
                case Note.FA:
                    return _fa;
                case Note.MI:
                    return _mi;
                case Note.RE:
                    return _re;
                case Note.DO:
                    return _do;
            }
            return null;
        }

    }


}
