/*
 * Drives the piano tiles view. Update gathers trigger touches and keys 1 to 4 into _triggersHit.
 * HandleInput then batches them, plays the current note on the matching mushrooms, and asks
 * PianoTilesModel whether the press was right. On success the song moves one note, the front row
 * is recycled to the top, and FixedUpdate slides the rows into their slots. The view's rows mirror
 * the model's Rows slot for slot, so both must advance together.
 */
using Assets.Scripts.Utils.TouchUtil;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Minigames.PianoTiles
{
    public class Piano : MonoBehaviour
    {
        public int Speed;

        private Plane _plane = new Plane(Vector3.forward, Vector3.zero);

        /// <summary>
        /// Trigger indices pressed in the current batch; duplicates stay in the list.
        /// </summary>
        private List<int> _triggersHit = new List<int>(4);

        private int _noteIndex = 0;

        private Note[] _notes;

        public GameObject RowObject;
        private GameObject[] _rows;

        [SerializeField]
        private Color[] _colors;

        [SerializeField]
        private float _tileOffset;

        [SerializeField]
        private PianoTilesModel _gameModel;

        public Mushroom[] Mushrooms;

        private GameObject[] _triggers;
        private ParticleSystem[] _notesPlayed;

        private bool _processingInput;
        private bool _hasInput;

        void Start()
        {
            // One note is played per correct row, looping back to the start in AdvanceSong.
            _notes = new Note[]
            {
                Note.SOL, Note.LA, Note.SOL, Note.FA, Note.MI, Note.FA, Note.SOL, Note.RE, Note.MI, Note.FA, Note.MI, Note.FA, Note.SOL, Note.SOL, Note.LA, Note.SOL, Note.FA, Note.MI, Note.FA, Note.SOL, Note.RE, Note.SOL, Note.MI,
                Note.DO, Note.DO, Note.RE, Note.MI, Note.DO, Note.DO, Note.RE, Note.MI, Note.DO, Note.MI, Note.FA, Note.SOL, Note.MI, Note.FA, Note.SOL, Note.SOL, Note.LA, Note.SOL, Note.FA, Note.MI, Note.DO, Note.SOL,
                Note.LA, Note.SOL, Note.FA, Note.MI, Note.DO, Note.DO, Note.SOL, Note.DO, Note.DO, Note.SOL, Note.DO
            };

            // Children are read before InitRows adds row objects under the same transform, so only
            // trigger children are counted; reversing the order would count rows as triggers.
            _triggers = new GameObject[transform.childCount];
            _notesPlayed = new ParticleSystem[transform.childCount];

            for(var i = 0; i < transform.childCount; i++)
            {
                _triggers[i] = transform.GetChild(i).gameObject;
                _notesPlayed[i] = _triggers[i].GetComponentInChildren<ParticleSystem>();
            }

            InitRows();
        }

        protected void InitRows()
        {
            _rows = new GameObject[_gameModel.Rows.Length];

            for(var i = 0; i < _gameModel.Rows.Length; i++)
            {
                CreateRow(i, true);
            }
        }

        protected void CreateRow(int index, bool resetRowTiles)
        {
            var row = Object.Instantiate(RowObject, transform);
            // Slot i sits at local y i * 2 * _tileOffset * scale. Example: _tileOffset 0.5 and
            // scale 1 put row 3 at y 3.
            row.transform.localPosition = new Vector2(0, index * 2 * _tileOffset * row.transform.localScale.y);

            if(resetRowTiles)
            {
                ResetRowTiles(row, _gameModel.Rows[index]);
            }
            
            _rows[index] = row;
        }

        protected void AdvanceSong()
        {
            _noteIndex++;

            if(_noteIndex == _notes.Length)
            {
                _noteIndex = 0;
            }
        }

        void Update()
        {
            HandleTouchInput();

            HandleKeyboardInput();

            // Only one HandleInput runs at a time; presses gathered while it waits join its batch.
            if (_hasInput && !_processingInput)
            {
                StartCoroutine(HandleInput());
            }
        }

        protected IEnumerator HandleInput()
        {
            _processingInput = true;

            // The short wait lets presses on nearby frames count as one multi-tile press.
            yield return new WaitForSeconds(0.035f);

            if (_triggersHit.Count > 0)
            {
                var row = _rows[0];

                foreach (var hit in _triggersHit)
                {
                    Mushrooms[hit].Sing(_notes[_noteIndex]);

                    var m = _notesPlayed[hit].main;
                    // The particle takes the colour of the front row's tile in the pressed column,
                    // even when that tile is hidden.
                    m.startColor = row.transform.GetChild(hit).GetComponent<SpriteRenderer>().color;

                    _notesPlayed[hit].Play();
                }

                // On success the model has already shifted its rows, so AdvanceRow reads the
                // model's new last row.
                if (_gameModel.TileClicked(_triggersHit))
                {
                    AdvanceSong();
                    AdvanceRow();
                }
            }
            else
            {
                // An input with no trigger hit, such as a touch outside every trigger, reaches the
                // model as an empty list, which ends the game.
                _gameModel.TileClicked(_triggersHit);
            }

            // The flags reset only after processing, so the next Update may start a new batch.
            _triggersHit.Clear();
            _processingInput = false;
            _hasInput = false;
        }

        /// <summary>
        /// Keys 1 to 4 map to triggers 0 to 3 on release. If a key and a touch press the same
        /// column in one batch, its index is added twice. With a one-tile row, the model then
        /// counts no hits.
        /// </summary>
        protected void HandleKeyboardInput()
        {
            if (Input.GetKeyUp(KeyCode.Alpha1))
            {
                _triggersHit.Add(0);
                _hasInput = true;
            }
            if (Input.GetKeyUp(KeyCode.Alpha2))
            {
                _triggersHit.Add(1);
                _hasInput = true;
            }
            if (Input.GetKeyUp(KeyCode.Alpha3))
            {
                _triggersHit.Add(2);
                _hasInput = true;
            }
            if (Input.GetKeyUp(KeyCode.Alpha4))
            {
                _triggersHit.Add(3);
                _hasInput = true;
            }
        }

        protected void HandleTouchInput()
        {
            // Only touches that began this frame count, and any such touch sets _hasInput whether
            // or not it hits a trigger.
            var touches = TouchProxy.GetTouches().Where(it => it.phase == TouchPhase.Began).ToList();

            if (touches.Count > 0)
            {
                _hasInput = true;

                foreach (var touch in touches)
                {
                    Ray ray = Camera.main.ScreenPointToRay(touch.position);

                    float rayDistance;
                    if (_plane.Raycast(ray, out rayDistance))
                    {
                        var point = ray.GetPoint(rayDistance);
                        // All 2D colliders along the ray are checked, and a tagged collider is
                        // matched by reference to its index in _triggers.
                        var hits = Physics2D.GetRayIntersectionAll(ray);

                        foreach (var hit in hits)
                        {
                            if (hit.collider != null && hit.collider.gameObject.CompareTag("PianoTileTrigger"))
                            {
                                var tile = hit.collider.gameObject.transform.parent.gameObject;

                                for (var k = 0; k < _triggers.Length; k++)
                                {
                                    if (_triggers[k] == hit.collider.gameObject)
                                    {
                                        _triggersHit.Add(k);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recycles the front row: its tiles are redrawn from the model's last row and it is placed
        /// one slot above the top. The array then shifts down, so FixedUpdate moves every row one
        /// slot down.
        /// </summary>
        protected void AdvanceRow()
        {
            var row = _rows[0];
            ResetRowTiles(row, _gameModel.Rows.Last());
            row.transform.localPosition = new Vector2(0, _rows.Length * 2 * _tileOffset * row.transform.localScale.y);

            for(var i = 0; i < _rows.Length - 1; i++)
            {
                _rows[i] = _rows[i + 1];
            }

            _rows[_rows.Length - 1] = row;
        }

        protected void ResetRowTiles(GameObject row, PianoRow gameStateRow)
        {
            for (var i = 0; i < row.transform.childCount; i++)
            {
                // Only columns listed in the model row are shown, each with a random colour.
                if (gameStateRow.Triggers.Contains(i))
                {
                    var color = GetRandomColor();

                    row.transform.GetChild(i).GetComponent<SpriteRenderer>().color = color;
                    row.transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    row.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }

        protected Color GetRandomColor()
        {
            // Random.Range with ints excludes the upper bound, so indices 0 to 3 are used and
            // _colors needs at least four entries.
            return _colors[Random.Range(0, 4)];
        }

        private void FixedUpdate()
        {
            Vector2 targetPosition = new Vector2(0, 0);
            GameObject row;

            for (var i = 0; i < _rows.Length; i++)
            {
                row = _rows[i];
                // Each row eases toward slot i at Speed units per second; rows already in place
                // are skipped.
                targetPosition.y = 2 * _tileOffset * i * row.transform.localScale.y;

                if (row.transform.localPosition.y != targetPosition.y)
                {
                    row.transform.localPosition = Vector2.MoveTowards(row.transform.localPosition, targetPosition, Speed * Time.fixedDeltaTime);
                }
            }
        }
    }
}
