/*
 * Keeps the piano tiles game state: a ring of rows with columns to press, the score and a
 * countdown. TileClicked judges one batch of presses against the front row and scores it. It then
 * recycles that row to the back with a new random layout and raises events. The first accepted
 * batch starts the one-second timer, and an empty or wrong batch ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Utils.Events;
using Assets.Scripts.Utils.TouchUtil;
using UnityEngine;

namespace Assets.Scripts.Minigames.PianoTiles
{
    [RequireComponent(typeof(GameEventRaiser))]
    public class PianoTilesModel : MonoBehaviour
    {
        public int Score { get; protected set; }

        public int Time { get; protected set; }

        public int StartTime;

        public PianoRow[] Rows { get; set; }

        [SerializeField]
        private int _rowBufferSize;

        [SerializeField]
        private int _triggersPerRow;

        [SerializeField]
        private int _bonusMultiplier = 2;

        private bool _started;

        private float _timer;

        /// <summary>
        /// One wait object reused for every timer tick.
        /// </summary>
        private static WaitForSeconds WaitOneSecond = new WaitForSeconds(1);
        private GameEventRaiser _events;

        private void Awake()
        {
            Rows = new PianoRow[_rowBufferSize];

            for(var i = 0; i < _rowBufferSize; i++)
            {
                Rows[i] = new PianoRow(_triggersPerRow);
                ResetRow(Rows[i]);
            }

            _events = GetComponent<GameEventRaiser>();
        }

        /// <summary>
        /// Every row gets one random column; once Score passes 20, 30% of rows get a second,
        /// different column. Rows built in Awake see Score 0, so they get one column. The reroll
        /// loop needs _triggersPerRow of at least 2 to finish.
        /// </summary>
        protected void ResetRow(PianoRow row)
        {
            row.Triggers.Clear();
            row.Triggers.Add(Random.Range(0, _triggersPerRow));

            if(Score > 20 &&  Random.value < 0.3f)
            {
                row.Triggers.Add(Random.Range(0, _triggersPerRow));

                do
                {
                    row.Triggers[1] = Random.Range(0, _triggersPerRow);
                }
                while (row.Triggers[0] == row.Triggers[1]);
            }
        }

        void Start()
        {
            Score = 0;
            Time = StartTime;
        }

        public bool TileClicked(List<int> triggersHit)
        {
            if(triggersHit == null || triggersHit.Count == 0)
            {
                GameEnd();
                return false;
            }
            
            if(!_started)
            {
                // StartTimer sets _started before its first yield, so later clicks never start a
                // second timer.
                StartCoroutine(StartTimer());
            }

            var currentRow = Rows.First();
            var hits = Hits(currentRow, triggersHit);

            if(hits == 0)
            {
                GameEnd();
                return false;
            }

            // The row moves before scoring, so the new row's chance of a second column uses the
            // score from before this click.
            AdvanceRows();
            
            // Example: front row [1, 3]. Pressing [3] gives 1 hit and +1. Pressing [1, 3] gives 2
            // hits, so +4 with the default multiplier of 2, plus a bonus event. Pressing [2] gives
            // 0 and ends the game.
            if(hits == 1)
            {
                Score++;
            }
            else
            {
                Score += (_bonusMultiplier * hits);
                _events.RaiseEvent("PianoTileBonus");
            }

            _events.RaiseEvent("PianoTileClicked");
            return true;
        }

        /// <summary>
        /// Counts presses that match the row. Any press outside the row, or more presses than the
        /// row has columns, gives 0. Pressing only some of a row's columns still counts those hits.
        /// </summary>
        protected int Hits(PianoRow row, List<int> triggersHit)
        {
            if (row.Triggers.Count < triggersHit.Count)
            {
                return 0;
            }
            var hits = 0;
            foreach (var hit in triggersHit)
            {
                if (row.Triggers.Contains(hit))
                {
                    hits++;
                }
                else
                {
                    return 0;
                }
            }

            return hits;
        }

        private void AdvanceRows()
        {
            var row = Rows[0];
            row.Triggers.Clear();
            row.Triggers.Add(Random.Range(0, _triggersPerRow));

            // Same rule as ResetRow but at 20%; the 0 is a placeholder that the loop overwrites.
            if(Score > 20 && Random.value < 0.2f)
            {
                row.Triggers.Add(0);

                do
                {
                    row.Triggers[1] = Random.Range(0, _triggersPerRow);
                }
                while (row.Triggers[0] == row.Triggers[1]);
            }

            for (var i = 0; i < Rows.Length - 1; i++)
            {
                Rows[i] = Rows[i + 1];
            }

            Rows[Rows.Length - 1] = row;
        }

        /// <summary>
        /// Clearing _started stops StartTimer from raising further time or end events.
        /// </summary>
        public void GameEnd()
        {
            _started = false;
            _events.RaiseEvent("MinigameEnd");
        }

        /// <summary>
        /// Counts Time down once a second, raising a time event after each tick while the game
        /// runs. When Time reaches 0, it raises the end event unless GameEnd already did.
        /// </summary>
        private IEnumerator StartTimer()
        {
            _events.RaiseEvent("MinigameStart");
            _started = true;

            while (Time > 0 && _started)
            {
                yield return WaitOneSecond;

                Time--;

                if (_started)
                {
                    _events.RaiseEvent("MinigameTimeElapsed");
                }
            }

            if (_started)
            {
                _events.RaiseEvent("MinigameEnd");
            }
        }
    }
}
