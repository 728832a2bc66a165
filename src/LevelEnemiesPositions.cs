/*
 * Holds one level's rounds as an initially empty list.
 */
using System.Collections.Generic;

public class LevelEnemiesPositions
{
    public List<Round> Rounds { get; set; }

    public LevelEnemiesPositions()
    {
        Rounds = new List<Round>();
    }
}
