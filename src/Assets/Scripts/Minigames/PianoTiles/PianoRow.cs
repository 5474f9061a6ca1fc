/*
 * Holds the column indices a player must press in one piano row; the constructor only sets the
 * list's capacity.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Minigames.PianoTiles
{
    public class PianoRow
    {
        public List<int> Triggers { get; set; }

        public PianoRow(int triggersPerRow)
        {
            Triggers = new List<int>(triggersPerRow);
        }
    }
}
