namespace Assets.Scripts.Minigames.PianoTiles
{
    /// <summary>
    /// The seven notes a mushroom can sing.
    /// </summary>
    public enum Note
    {
        DO,
        RE,
        MI,
        FA,
        SOL,
        LA,
        SI
    }
}
