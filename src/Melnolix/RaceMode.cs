namespace Melnolix
{
    /// <summary>
    /// Story runs every stage's blocks in one track; Challenge runs the chosen stage only.
    /// </summary>
    public enum RaceMode
    {
        Story,
        Challenge
    }

    public enum RaceResult
    {
        Win,
        Lose
    }
}
