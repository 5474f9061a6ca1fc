/*
 * Waits for the length of the clip playing on animator layer 0 when it starts, then calls Dispose.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Minigames.Common.ClearPopup
{
    public class FloatingText : Spawned
    {
        Animator _animator;
        // Start is called before the first frame update
        void Start()
        {
            _animator = GetComponent<Animator>();
            StartCoroutine(DisposeCoroutine());
        }

        private IEnumerator DisposeCoroutine()
        {
            // Needs a clip playing on layer 0 at start, since indexing an empty clip info array
            // throws.
            yield return new WaitForSeconds(_animator.GetCurrentAnimatorClipInfo(0)[0].clip.length);
            Dispose();
        }
    }
}
