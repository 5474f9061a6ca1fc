/*
 * Runs an endless two-column climb. A tap on either side of world x 0 starts a unicorn jump. When
 * the jump ends, the unicorn raises OnMoveLeft or OnMoveRight, and this manager checks that side
 * of the level at _currentHeight. A good landing adds a point and may recycle the oldest level to
 * the top of the window. A gap or a bomb stops input and stops the camera, then starts a fall
 * whose end raises the minigame's end event. Each level in _levels keeps its own platform and bomb
 * objects, taken from the pool and the spawner.
 */
using Assets.Scripts.Minigames.Common;
using Assets.Scripts.Minigames.Common.Score;
using Assets.Scripts.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Minigames.InfiniteClimber
{
    [RequireComponent(typeof(MinigameController))]
    public class InfiniteClimberGameManager : MonoBehaviour
    {
        /// <summary>
        /// Probabilities that Randomize uses to place platforms and bombs on each level.
        /// </summary>
        [SerializeField]
        private PlatformChances _chances;

        /// <summary>
        /// Vertical distance between levels; a level at position p sits at local y p *
        /// _levelHeight.
        /// </summary>
        [SerializeField]
        public int _levelHeight;
        
        public PlatformPool _platformPool;
        
        [SerializeField]
        private UnicornController _unicorn;

        [SerializeField]
        private MinigameScore _score;

        /// <summary>
        /// Added to a level's height so a bomb rests above the platform it shares a column with.
        /// </summary>
        [SerializeField]
        private float _bombOffset = 0.85f;

        /// <summary>
        /// Number of levels kept at once; Start builds this many and recycling keeps the count.
        /// </summary>
        [SerializeField]
        private int _levelsAhead;

        /// <summary>
        /// How many levels a level may lag behind _currentHeight before it is recycled to the top.
        /// </summary>
        [SerializeField]
        private int _levelDifferenceForDispose;

        private MinigameController _minigame;

        /// <summary>
        /// Position of the level being landed on; it starts at 0 and rises by exactly one per
        /// successful move.
        /// </summary>
        private int _currentHeight;
        
        /// <summary>
        /// Levels ordered by Position, oldest first; OnMoveSuccess relies on that order when it
        /// takes index 0.
        /// </summary>
        private List<PlatformLevel> _levels;

        /// <summary>
        /// Set once a move fails, so no new jump starts during the fall.
        /// </summary>
        private bool _loose;

        [SerializeField]
        private FollowCameraBehaviour _followCamera;

        [SerializeField]
        private Spawner _bombSpawner;

        [SerializeField]
        private Animator _explosionAnimation;

        #region Lifecycle
        /// <summary>
        /// Each subscription is undone in OnDisable, so a disabled manager receives no jump
        /// results.
        /// </summary>
        void OnEnable()
        {
            _unicorn.OnMoveLeft += OnMoveLeft;
            _unicorn.OnMoveRight += OnMoveRight;
            _unicorn.OnFallEnd += OnFallEnd;
        }

        void OnDisable()
        {
            _unicorn.OnMoveLeft -= OnMoveLeft;
            _unicorn.OnMoveRight -= OnMoveRight;
            _unicorn.OnFallEnd -= OnFallEnd;
        }

        void Awake()
        {
            _score.Reset();
            _minigame = GetComponent<MinigameController>();
        }

        void Start()
        {
            // The window starts at position 0, and CreateNextLevelsPlatforms fills positions 0 to
            // _levelsAhead - 1.
            _currentHeight = 0;
            _levels = new List<PlatformLevel>(_levelsAhead);

            CreateNextLevelsPlatforms();
        }
        #endregion

        /// <summary>
        /// Taps over UI or after a loss are ignored. A world x below 0 chooses the left jump and
        /// anything else the right jump. Taps during a jump still start a coroutine, but the
        /// unicorn's IsMoving check makes it end at once.
        /// </summary>
        void Update()
        {
            // Verificar se interfaces de UI bloqueiam o toque do jogador
            if (!EventSystem.current.IsPointerOverUIObject() && Input.GetMouseButtonDown(0) && !_loose)
            {
                    if (Camera.main.ScreenToWorldPoint(Input.mousePosition).x < 0)
                    {
                        StartCoroutine(_unicorn.JumpLeftOrUp());
                    }
                    else
                    {
                        StartCoroutine(_unicorn.JumpRightOrUp());
                    }
            }
        }

        /// <summary>
        /// Hides the bomb and plays the one shared explosion animator at the bomb's spot.
        /// </summary>
        protected void TiggerBomb(GameObject bomb, Animator explosion)
        {
            bomb.SetActive(false);
            explosion.transform.position = bomb.transform.position;
            explosion.SetTrigger("explode");
        }

        /// <summary>
        /// The level is found by Position, not by index, because recycling removes levels from the
        /// front and appends them at the back.
        /// </summary>
        private void OnMoveLeft()
        {
            var level = _levels.First(it => it.Position == _currentHeight);

            if (level.CanStepLeft)
            {
                OnMoveSuccess();
            }
            else
            {
                // Only a blocked side with a bomb explodes; an empty gap just drops the unicorn.
                if (level.HasBombLeft)
                {
                    TiggerBomb(level.BombLeft, _explosionAnimation);
                }
                // The camera stops following so the fall leaves the view; the fall's end raises
                // OnFallEnd, which ends the minigame.
                _followCamera.Following = false;
                _loose = true;
                _unicorn.Fall();
            }
        }

        private void OnMoveRight()
        {
            var level = _levels.First(it => it.Position == _currentHeight);

            if (level.CanStepRight)
            {
                OnMoveSuccess();
            }
            else
            {
                if (level.HasBombRight)
                {
                    TiggerBomb(level.BombRight, _explosionAnimation);
                }
                _followCamera.Following = false;
                _loose = true;
                _unicorn.Fall();
            }
        }

        private void OnFallEnd()
        {
            _minigame.EndEvent.Raise();
        }

        /// <summary>
        /// At most one level is recycled per move, which keeps pace because the height rises by
        /// one. Example: _levelsAhead 10 and _levelDifferenceForDispose 3 give a window of 0 to 9.
        /// Reaching height 4 makes 0 + 3 &lt; 4, so level 0 is reused at 4 + 10 - 3 - 1 = 10, just
        /// above level 9.
        /// </summary>
        private void OnMoveSuccess()
        {
            _currentHeight += 1;

            _score.Add(1);

            var level = _levels[0];

            if (level.Position + _levelDifferenceForDispose < _currentHeight)
            {
                _levels.Remove(level);
                // The same PlatformLevel and its objects go back in so they can be reused;
                // CreateLevelPlatforms appends it to _levels again.
                CreateLevelPlatforms(level, _currentHeight + _levelsAhead - _levelDifferenceForDispose - 1);
            }
        }

        /// <summary>
        /// Fresh levels own no objects, so every needed slot is filled from the pool or the
        /// spawner.
        /// </summary>
        private void CreateNextLevelsPlatforms()
        {
            for (var i = 0; i < _levelsAhead; i++)
            {
                CreateLevelPlatforms(new PlatformLevel(), i);
            }
        }

        /// <summary>
        /// Rolls a new layout and makes the level's objects match it. A needed slot gets an object
        /// only if it has none, then moves to column x -2 or 2 at the row's height. A slot the
        /// layout drops is handed back and cleared. The ! checks use Unity's GameObject truth test,
        /// which is false for null or destroyed objects. The level is appended at the end, so a
        /// recycled level must be removed from _levels first.
        /// </summary>
        private void CreateLevelPlatforms(PlatformLevel level, int position)
        {
            level.Position = position;

            level.Randomize(_chances);

            if (level.HasPlatformLeft)
            {
                if (!level.Left)
                {
                    level.Left = _platformPool.Get(transform);   
                }
                level.Left.transform.localPosition = new Vector2(-2, position * _levelHeight);
            }
            else
            {
                if (level.Left)
                {
                    _platformPool.Dispose(level.Left);
                    level.Left = null;
                }
            }

            if (level.HasPlatformRight)
            {
                if (!level.Right)
                {
                    level.Right = _platformPool.Get(transform);
                }
                level.Right.transform.localPosition = new Vector2(2, position * _levelHeight);
            }
            else
            {
                if (level.Right)
                {
                    _platformPool.Dispose(level.Right);
                    level.Right = null;
                }
            }

            if (level.HasBombLeft)
            {
                if (!level.BombLeft)
                {
                    level.BombLeft = _bombSpawner.Spawn();
                }

                // A bomb uses the same column x as the platform it sits on.
                level.BombLeft.transform.localPosition = new Vector2(-2, (position * _levelHeight) + _bombOffset);
            }
            else
            {
                if (level.BombLeft)
                {
                    _bombSpawner.Dispose(level.BombLeft);
                    level.BombLeft = null;
                }
            }

            if (level.HasBombRight)
            {
                if (!level.BombRight)
                {
                    level.BombRight = _bombSpawner.Spawn();
                }

                level.BombRight.transform.localPosition = new Vector2(2, (position * _levelHeight) + _bombOffset);
            }
            else
            {
                if (level.BombRight)
                {
                    _bombSpawner.Dispose(level.BombRight);
                    level.BombRight = null;
                }
            }

            _levels.Add(level);
        }

        /// <summary>
        /// One row of the climb: the Has flags hold the rolled layout, and the GameObject
        /// properties hold the objects that show it, kept across recycles.
        /// </summary>
        public class PlatformLevel
        {
            public int Position { get; set; }

            public bool HasPlatformLeft { get; set; }

            public bool HasPlatformRight { get; set; }

            public bool HasBombLeft { get; set; }

            public bool HasBombRight { get; set; }

            public GameObject Left { get; set; }

            public GameObject Right { get; set; }

            public GameObject BombLeft { get; set; }

            public GameObject BombRight { get; set; }

            /// <summary>
            /// Clears only the flags; the GameObjects stay so CreateLevelPlatforms can reuse or
            /// release them.
            /// </summary>
            public void Reset()
            {
                HasPlatformLeft = HasPlatformRight = HasBombLeft = HasBombRight = false;
            }

            /// <summary>
            /// Each side first rolls for a platform; a side without one may roll a bomb, which also
            /// sets its platform. If neither side can be stepped on, a fix-up makes one side
            /// steppable, so every level has at least one.
            /// </summary>
            public void Randomize(PlatformChances chances)
            {
                Reset();

                if (UnityEngine.Random.value < chances.PlatformChance)
                {
                    HasPlatformLeft = true;
                }
                else
                {
                    if (UnityEngine.Random.value < chances.BombChance)
                    {
                        SetBombLeft();
                    }
                }

                if (UnityEngine.Random.value < chances.PlatformChance)
                {
                    HasPlatformRight = true;
                }
                else
                {
                    if (UnityEngine.Random.value < chances.BombChance)
                    {
                        SetBombRight();
                    }
                }

                // With two bombs, one bomb is removed at random and its platform stays. Otherwise
                // one side becomes a bare platform. Example: left rolls nothing and right rolls a
                // bomb, so left or right gets a platform with no bomb.
                if (!CanStepLeft && !CanStepRight)
                {
                    if (HasBombLeft && HasBombRight)
                    {
                        if (UnityEngine.Random.value < 0.5f)
                        {
                            HasBombLeft = false;
                        }
                        else
                        {
                            HasBombRight = false;
                        }
                    }
                    else
                    {
                        if (UnityEngine.Random.value > 0.5f)
                        {
                            HasPlatformLeft = true;
                            HasBombLeft = false;
                        }
                        else
                        {
                            HasPlatformRight = true;
                            HasBombRight = false;
                        }
                    }
                }
            }

            /// <summary>
            /// A bomb side counts as having a platform, so CanStepLeft is false because of the bomb
            /// flag, not the platform flag.
            /// </summary>
            private void SetBombLeft()
            {
                HasPlatformLeft = HasBombLeft = true;
            }

            private void SetBombRight()
            {
                HasPlatformRight = HasBombRight = true;
            }

            /// <summary>
            /// A landing succeeds only on a platform without a bomb.
            /// </summary>
            public bool CanStepLeft
            {
                get
                {
                    return HasPlatformLeft && !HasBombLeft;
                }
            }

            public bool CanStepRight
            {
                get
                {
                    return HasPlatformRight && !HasBombRight;
                }
            }
        }

        /// <summary>
        /// Editor-set values compared against Random.value; PlatformChance is rolled per side
        /// first, and BombChance only for sides that missed a platform.
        /// </summary>
        [Serializable]
        public class PlatformChances
        {
            public float PlatformChance;
            public float BombChance;
        }
    }
}
