using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemiesManagerTests : Play
{
    [Fact]
    public void AttackSlotIsAnyOfTheFiveFirstFreeOnes()
    {
        EnemiesManager manager = new EnemiesManager();
        manager.LoadRoundEnemiesData(6, 0);
        List<EnemyDetails> enemies = manager.GetCurrentEnemiesData();
        for (int i = 0; i < 2; i++)
        {
            // The first two enemies hold slots 0 and 2, so the free even slots begin at 4.
            enemies[i].Created = true;
            enemies[i].AttackPosition = i * 2;
            enemies[i].Instance = new GameObject("egg").transform;
        }

        HashSet<int> drawn = new HashSet<int>();
        // A thousand draws, so each of the five slots turns up in the set.
        for (int i = 0; i < 1000; i++)
        {
            drawn.Add(manager.GenerateNewAttackPosition(new GameObject("other").transform, float.MinValue));
        }
        Assert.Equal(new[] { 4, 6, 8, 10, 12 }, drawn.OrderBy(p => p));
    }

    [Fact]
    public void DifficultyAddsRoundsAndEnemies()
    {
        EnemiesManager manager = new EnemiesManager();
        Assert.Equal(new[] { 1, 1, 2, 2, 2, 1, 1, 2, 3, 3 }, Enumerable.Range(0, manager.LevelsCount()).Select(manager.LevelRoundsCount));
        manager.LoadRoundEnemiesData(1, 0);
        Assert.Single(manager.GetCurrentEnemiesData());

        // A new manager is built after the difficulty is set, and its counts differ from the
        // default ones above.
        PlayerPrefs.SetInt("difficulty", 4);
        manager = new EnemiesManager();
        Assert.Equal(new[] { 2, 2, 3, 3, 3, 3, 4, 5, 6, 6 }, Enumerable.Range(0, manager.LevelsCount()).Select(manager.LevelRoundsCount));
        manager.LoadRoundEnemiesData(1, 0);
        Assert.Equal(new[] { EnemyType.Knife, EnemyType.ToothPickNoShield }, manager.GetCurrentEnemiesData().Select(e => e.Type));
        manager.LoadRoundEnemiesData(6, 2);
        Assert.Equal(EnemyType.ToothPickShielded, manager.GetCurrentEnemiesData()[0].Type);
    }
}
