/*
 * Runs a tetris tower round. Three seconds after Start it spawns a random prefab from
 * _tetrisPieces at _spawnPosition and hands the piece to the SwipeController and the
 * AreaUnderTetrisPiece. NextPiece lifts MaxHeight and the spawn point together when the current
 * piece ends higher than any before, then spawns again. ReduceLives counts down lives: it raises
 * the GameEventRaiser's event when lives reach zero, and otherwise spawns a replacement only if
 * the current piece was lost.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Minigames.TetrisTower { 
    [RequireComponent(typeof(SwipeController))]
    [RequireComponent(typeof(Assets.Scripts.Utils.Events.GameEventRaiser))]
    public class GameManager : MonoBehaviour
    {
        [SerializeField]
        private Vector2 _spawnPosition;

        [SerializeField]
        private GameObject[] _tetrisPieces;

        [SerializeField]
        private AreaUnderTetrisPiece _areaUnderTetrisPiece;

        [SerializeField]
        private int _maxLives;
        private int _currentLives;

        private TetrisPiece _currentPiece;
        private SwipeController _controller;

        /// <summary>
        /// Starts at 0 and only grows; FollowTowerHeightCamera reads it every frame.
        /// </summary>
        public float MaxHeight { get; protected set; }

        private Assets.Scripts.Utils.Events.GameEventRaiser _event;

        void Start()
        {
            _event = GetComponent<Assets.Scripts.Utils.Events.GameEventRaiser>();
            _controller = GetComponent<SwipeController>();
            _currentLives = _maxLives;
            StartCoroutine(StartSequence());
        }

        IEnumerator StartSequence()
        {
            yield return new WaitForSeconds(3);

            SpawnPiece();
        }

        private void SpawnPiece()
        {
            // The int overload of Random.Range excludes the upper bound, so any index from 0 to
            // Length - 1 can be chosen.
            int index = Random.Range(0, _tetrisPieces.Length);
            _currentPiece = Instantiate(_tetrisPieces[index]).GetComponent<TetrisPiece>();
            _currentPiece.transform.position = _spawnPosition;
            _controller.SetTetrisPiece(_currentPiece);
            _areaUnderTetrisPiece.TetrisPiece = _currentPiece;
        }

        public void NextPiece()
        {
            // Keep track of the maximum height of the tower so camera and spawn position are adjusted accordingly
            if (MaxHeight < _currentPiece.transform.position.y)
            {
                // For example, with MaxHeight 4 and the piece at 6.5, the difference is 2.5.
                // MaxHeight becomes 6.5 and the spawn point rises 2.5, so the gap between them
                // stays the same.
                float difference = _currentPiece.transform.position.y - MaxHeight;
                MaxHeight = _currentPiece.transform.position.y;
                _spawnPosition += new Vector2(0, difference);
            }

            SpawnPiece();
        }

        public void ReduceLives()
        {
            _currentLives--;
            // The event fires only when lives reach exactly zero.
            if(_currentLives == 0)
            {
                _event.RaiseEvent();
            }
            else if (_currentPiece.Lost)
            {
                // A piece that is not lost is still in play, so the lost check keeps a second
                // piece from spawning next to it.
                SpawnPiece();
            }
        }
    }
}
