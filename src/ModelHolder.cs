/*
 * Builds the game board on Awake and connects its events to the scene. When a move ends, it plays
 * a sound if any lines exist. When the game ends, it raises a GameEvent.
 */
using System.Collections.Generic;
using Assets.Scripts.Common.Audio;
using Assets.Scripts.Minigames.Common.Score;
using Assets.Scripts.Utils.Events;
using UnicornPet.Model.ThreeInLine;
using UnityEngine;
using UnityEngine.UI;

		public class ModelHolder : MonoBehaviour
		{
			[SerializeField] GameBoard _board;
			public GameBoard Board { get { return _board; } }
			public Color[] Colors;
            [SerializeField] GameEvent _gameEndEvent;
            [SerializeField] MinigameScore _score;
            [SerializeField] int _pointMultiplier;
            [SerializeField] int _bonusLimit;
            [SerializeField] List<GameLevel> _levels;
            [SerializeField] SoundEffectCommand _starline;
            void Awake()
            {
                // Creating the board in Awake, before any Start runs, lets the tile, next-tile and
                // score components subscribe to Board in their own Start.
                _board = new GameBoard(3, new Score(_score, _pointMultiplier, _bonusLimit), _levels);
                Board.Restart();
                Board.OnGameEnd += ShowGameMenu;
                Board.OnMoveEnd += OnMoveEnd;
                }

            private void OnMoveEnd()
            {
                // The sound plays only when Lines is not empty after the move.
                if (_board.Lines.Count > 0)
                {
                    _starline.Play();
                }
            }

            private void ShowGameMenu()
            {
                _gameEndEvent.Raise();
            }
        }
