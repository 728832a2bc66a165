/*
 * Holds the enemy schedule for every level as rounds of timed enemy entries, built once from the
 * saved difficulty, and tracks the enemies of the round being played. A caller loads a round with
 * LoadRoundEnemiesData, then works on the list from GetCurrentEnemiesData, marking entries created
 * and setting their instances. NotifyDeath and GenerateNewAttackPosition find entries by that
 * instance, and IsRoundClear reports when all entries are created and dead. Access goes through
 * the lazily created Instance, so the schedule reflects the difficulty at first use.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemiesManager
{
    /// <summary>
    /// Higher difficulty adds a second enemy at 35 seconds to the first rounds of the early levels
    /// and appends extra rounds through the loops. PlayerPrefs returns 0 when no difficulty is
    /// saved, which leaves only the base rounds.
    /// </summary>
    public EnemiesManager()
    {
        var difficulty = PlayerPrefs.GetInt("difficulty");
        LevelsEnemiesPositions = new List<LevelEnemiesPositions>();
        CurrentEnemies = new List<EnemyDetails>();

        var level0 = new LevelEnemiesPositions();
        var level0Positions0 = new Round();
        level0Positions0.AddEnemy(0, EnemyType.ToothPickNoShield);
        level0.Rounds.Add(level0Positions0);
        if (difficulty > 0)
        {
            level0Positions0.AddEnemy(35, EnemyType.ToothPickNoShield);
        }
        // Extra rounds start at i = 1 in steps of 4, so difficulty 6 gives i = 1 and 5: two
        // rounds, both unshielded since neither is a multiple of 3. A difficulty of 1 or less adds
        // none.
        for (int i = 1; i < difficulty; i += 4)
        {
            var nextRound = new Round();
            nextRound.AddEnemy(0, i % 3 == 0 ? EnemyType.ToothPickShielded : EnemyType.ToothPickNoShield);
            level0.Rounds.Add(nextRound);
        }

        LevelsEnemiesPositions.Add(level0);
        var level1 = new LevelEnemiesPositions();
        var level1Positions0 = new Round();
        level1Positions0.AddEnemy(0, EnemyType.Knife);
        level1.Rounds.Add(level1Positions0);

        if (difficulty > 0)
        {
            level1Positions0.AddEnemy(35, EnemyType.ToothPickNoShield);
        }
        for (int i = 1; i < difficulty; i += 3)
        {
            var nextRound = new Round();
            nextRound.AddEnemy(0, i % 3 == 0 ? EnemyType.ToothPickShielded : EnemyType.ToothPickNoShield);
            level1.Rounds.Add(nextRound);
        }

        LevelsEnemiesPositions.Add(level1);
        var level2 = new LevelEnemiesPositions();
        var level2Positions0 = new Round();
        level2Positions0.AddEnemy(0, EnemyType.ToothPickNoShield);
        level2.Rounds.Add(level2Positions0);
        if (difficulty > 0)
        {
            level2Positions0.AddEnemy(35, EnemyType.ToothPickNoShield);
        }
        var level2Positions1 = new Round();
        level2Positions1.AddEnemy(10, EnemyType.ToothPickNoShield);
        level2.Rounds.Add(level2Positions1);
        if (difficulty > 0)
        {
            level2Positions1.AddEnemy(35, EnemyType.Knife);
        }
        // Here the shield test is i % 2, so difficulty 6 gives i = 1 and 4: an unshielded round,
        // then a shielded one.
        for (int i = 1; i < difficulty; i += 3)
        {
            var nextRound = new Round();
            nextRound.AddEnemy(0, i % 2 == 0 ? EnemyType.ToothPickShielded : EnemyType.ToothPickNoShield);
            level2.Rounds.Add(nextRound);
        }

        LevelsEnemiesPositions.Add(level2);

        var level3 = new LevelEnemiesPositions();
        var level3Positions0 = new Round();
        level3Positions0.AddEnemy(0, EnemyType.Knife);
        level3.Rounds.Add(level3Positions0);
        var level3Positions1 = new Round();
        level3Positions1.AddEnemy(10, EnemyType.Knife);
        level3.Rounds.Add(level3Positions1);
        for (int i = 1; i < difficulty; i += 3)
        {
            var nextRound = new Round();
            nextRound.AddEnemy(0, i % 2 == 0 ? EnemyType.ToothPickShielded : EnemyType.ToothPickNoShield);
            level3.Rounds.Add(nextRound);
        }

        LevelsEnemiesPositions.Add(level3);
        var level4 = new LevelEnemiesPositions();
        var level4Positions0 = new Round();
        level4Positions0.AddEnemy(0, EnemyType.Fork);
        level4.Rounds.Add(level4Positions0);
        var level4Positions1 = new Round();
        level4Positions1.AddEnemy(10, EnemyType.ToothPickNoShield);
        level4.Rounds.Add(level4Positions1);
        for (int i = 1; i < difficulty; i += 3)
        {
            var nextRound = new Round();
            nextRound.AddEnemy(0, i % 2 == 0 ? EnemyType.ToothPickShielded : EnemyType.ToothPick);
            level4.Rounds.Add(nextRound);
        }

        LevelsEnemiesPositions.Add(level4);

        var level5 = new LevelEnemiesPositions();
        var level5Positions0 = new Round();
        level5Positions0.AddEnemy(0, EnemyType.ToothPick);
        level5.Rounds.Add(level5Positions0);
        for (int i = 1; i < difficulty; i += 2)
        {
            var nextRound = new Round();
            nextRound.AddEnemy(0, i % 2 == 0 ? EnemyType.ToothPickShielded : EnemyType.ToothPick);
            level5.Rounds.Add(nextRound);
        }

        LevelsEnemiesPositions.Add(level5);
        var level6 = new LevelEnemiesPositions();
        var level6r1 = new Round();
        level6r1.AddEnemy(0, EnemyType.Fork);
        level6r1.AddEnemy(35, EnemyType.ToothPick);
        level6.Rounds.Add(level6r1);
        // From this level the loops step by 1, adding difficulty minus one rounds that alternate,
        // starting with ToothPick at i = 1.
        for (int i = 1; i < difficulty; i ++)
        {
            var nextRound = new Round();
            nextRound.AddEnemy(0, i % 2 == 0 ? EnemyType.ToothPickShielded : EnemyType.ToothPick);
            level6.Rounds.Add(nextRound);
        }

        LevelsEnemiesPositions.Add(level6);

        var level7 = new LevelEnemiesPositions();
        var level7r1 = new Round();
        level7r1.AddEnemy(0, EnemyType.ToothPickNoShield);
        level7.Rounds.Add(level7r1);
        var level7r2 = new Round();
        level7r2.AddEnemy(0, EnemyType.ToothPick);
        // This adds the Knife to the first round, which is already in the list, so it spawns 35
        // seconds into that round.
        level7r1.AddEnemy(35, EnemyType.Knife);
        level7.Rounds.Add(level7r2);

        for (int i = 1; i < difficulty; i++)
        {
            var nextRound = new Round();
            nextRound.AddEnemy(0, EnemyType.ToothPickNoShield);
            nextRound.AddEnemy(35, i % 2 == 0 ? EnemyType.ToothPickShielded : EnemyType.ToothPick);
            level7.Rounds.Add(nextRound);
        }

        LevelsEnemiesPositions.Add(level7);

        var level8 = new LevelEnemiesPositions();
        var level8r1 = new Round();
        level8r1.AddEnemy(0, EnemyType.ToothPickNoShield);
        level8r1.AddEnemy(35, EnemyType.Knife);
        level8.Rounds.Add(level7r1);
        var level8round1 = new Round();
        level8round1.AddEnemy(0, EnemyType.Knife);
        level8round1.AddEnemy(35, EnemyType.Fork);
        level8.Rounds.Add(level8round1);

        var level8round2 = new Round();
        level8round2.AddEnemy(0, EnemyType.Fork);
        level8round2.AddEnemy(35, EnemyType.ToothPick);
        level8.Rounds.Add(level8round2);

        for (int i = 1; i < difficulty; i++)
        {
            var nextRound = new Round();
            nextRound.AddEnemy(0, EnemyType.ToothPick);
            level8.Rounds.Add(nextRound);
        }

        LevelsEnemiesPositions.Add(level8);

        // Each fixed round of this last level holds three enemies, at 0, 35 and 65 seconds.
        var level9 = new LevelEnemiesPositions();
        var level9r1 = new Round();
        level9r1.AddEnemy(0, EnemyType.ToothPick);
        level9r1.AddEnemy(35, EnemyType.ToothPick);
        level9r1.AddEnemy(65, EnemyType.Knife);
        level9.Rounds.Add(level9r1);

        var level9round1 = new Round();
        level9round1.AddEnemy(0, EnemyType.ToothPick);
        level9round1.AddEnemy(35, EnemyType.ToothPick);
        level9round1.AddEnemy(65, EnemyType.Fork);
        level9.Rounds.Add(level9round1);

        var level9round2 = new Round();
        level9round2.AddEnemy(0, EnemyType.ToothPick);
        level9round2.AddEnemy(35, EnemyType.ToothPick);
        level9round2.AddEnemy(65, EnemyType.ToothPickNoShield);
        level9.Rounds.Add(level9round2);

        for (int i = 1; i < difficulty; i++)
        {
            var nextRound = new Round();
            nextRound.AddEnemy(0, EnemyType.ToothPick);
            nextRound.AddEnemy(35, EnemyType.ToothPick);
            level9.Rounds.Add(nextRound);
        }

        LevelsEnemiesPositions.Add(level9);
    }

    private static EnemiesManager _instance;

    /// <summary>
    /// Built on first access, so the difficulty read in the constructor stays fixed for as long as
    /// this instance lives.
    /// </summary>
    public static EnemiesManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EnemiesManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// One entry per level, in the order added, indexed by level number.
    /// </summary>
    private List<LevelEnemiesPositions> LevelsEnemiesPositions { get; set; }
    /// <summary>
    /// GetCurrentEnemiesData hands out this same list, so the other methods see any changes callers
    /// make to its entries.
    /// </summary>
    private List<EnemyDetails> CurrentEnemies { get; set; }

    /// <summary>
    /// Level must be below LevelsCount and round below LevelRoundsCount(level). Clearing first
    /// drops the previous round's enemies. Each entry becomes a fresh record whose Key is the spawn
    /// time in seconds and whose Value is the type, not yet created and with no instance.
    /// </summary>
    public void LoadRoundEnemiesData(int level, int round)
    {
        CurrentEnemies.Clear();

        foreach (var enemyInfo in LevelsEnemiesPositions[level].Rounds[round].Enemies)
        {
            var enemy = new EnemyDetails();
            enemy.Created = false;
            enemy.IsDead = false;
            enemy.RoundTimeInSeconds = enemyInfo.Key;
            enemy.Type = enemyInfo.Value;
            enemy.Instance = null;
            CurrentEnemies.Add(enemy);
        }
    }

    public void CleanDeadEnemies()
    {
    }

    public List<EnemyDetails> GetCurrentEnemiesData()
    {
        return CurrentEnemies;
    }

    /// <summary>
    /// Picks a free attack slot among the even numbers 0 to 28 for the enemy whose instance is egg,
    /// stores it on that enemy and returns it.
    /// </summary>
    public int GenerateNewAttackPosition(Transform egg, float currentAttackPosition)
    {
        var takenPositions = new List<int>();
        foreach (var enemy in CurrentEnemies)
        {
            // Only live, spawned enemies block a slot. Slots equal to the caller's current
            // position are left out, so that position may be picked again.
            if (enemy.Created && !enemy.IsDead && enemy.AttackPosition != currentAttackPosition)
            {
                takenPositions.Add(enemy.AttackPosition);
            }
        }

        var possiblePositions = new List<int>();
        for (int i = 0; i < 30; i += 2)
        {
            if (!takenPositions.Contains(i))
            {
                possiblePositions.Add(i);
            }

            // Candidates stop at the first five free slots: with 0 and 2 taken, they are 4, 6, 8,
            // 10 and 12.
            if (possiblePositions.Count == 5)
            {
                break;
            }
        }

        // Random.Range with int bounds excludes the upper bound, so any candidate can be picked.
        var generatedPos = possiblePositions[Random.Range(0, possiblePositions.Count)];

        foreach (var enemy in CurrentEnemies)
        {
            if (enemy.Instance == egg.transform)
            {
                enemy.AttackPosition = generatedPos;
            }
        }

        return generatedPos;
    }

    /// <summary>
    /// Marks every current entry holding this instance as dead; an unknown transform changes
    /// nothing.
    /// </summary>
    public void NotifyDeath(Transform egg)
    {
        foreach (var enemy in CurrentEnemies)
        {
            if (enemy.Instance == egg)
            {
                enemy.IsDead = true;
            }
        }
    }

    /// <summary>
    /// Returns false while any enemy is still unspawned or alive, so a round does not count as
    /// clear before its later timed enemies appear. An empty round counts as clear.
    /// </summary>
    public bool IsRoundClear()
    {
        foreach (var enemy in Instance.GetCurrentEnemiesData())
        {
            if (!enemy.Created || !enemy.IsDead)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The count includes the difficulty-dependent extra rounds.
    /// </summary>
    public int LevelRoundsCount(int levelIndex)
    {
        return LevelsEnemiesPositions[levelIndex].Rounds.Count;
    }

    public int LevelsCount()
    {
        return LevelsEnemiesPositions.Count;
    }
}
