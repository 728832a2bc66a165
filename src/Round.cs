/*
 * A spawn list for one round, each entry pairing a delay in seconds with an enemy type.
 */
using System.Collections.Generic;

public class Round
{
    public List<KeyValuePair<int, EnemyType>> Enemies { get; set; }

    public Round()
    {
        Enemies = new List<KeyValuePair<int, EnemyType>>();
    }

    public void AddEnemy(int delaySecondsInRound, EnemyType enemyType)
    {
        // Entries keep insertion order, and duplicate delays are allowed.
        Enemies.Add(new KeyValuePair<int, EnemyType>(delaySecondsInRound, enemyType));
    }
}
