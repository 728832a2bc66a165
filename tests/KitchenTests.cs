using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class KitchenTests : Play
{
    [Fact]
    public void RoundsSpawnAtTheirSecondAndAClearLevelLoadsTheNext()
    {
        Load("Level_03");
        Run("wait 0.1");
        List<EnemyDetails> enemies = EnemiesManager.Instance.GetCurrentEnemiesData();
        Assert.True(enemies[0].Created);
        Assert.Equal(Host.Find("egg_toothpick_no_shield").transform, enemies[0].Instance);

        Shoot("egg_toothpick_no_shield/head");
        EnemyDetails next = Assert.Single(EnemiesManager.Instance.GetCurrentEnemiesData());
        Assert.Equal(10, next.RoundTimeInSeconds);
        // The next round is not created 6.7 seconds after the kill but is by 7.0, so spawn timing
        // is checked to within 0.3 seconds.
        Run("wait 6.7");
        Assert.False(next.Created);
        Run("wait 0.3");
        Assert.True(next.Created);

        Shoot("egg_toothpick_no_shield/head");
        // A cleared level stays loaded while the kitchen music fades, and the next level loads
        // within 8 seconds.
        Assert.Equal("Level_03", Scene);
        Assert.True(Get<AudioSource>("kitchen").volume < 1f);
        Run("wait 8");
        Assert.Equal("Level_04", Scene);
        Assert.Equal("Level 4", Get<UnityEngine.UI.Text>("overlayText").text);
    }

    [Fact]
    public void TheLastLevelLeadsToEndingWithTheDifficultyRaised()
    {
        Load("Level_10");
        for (int round = 0; round < 3; round++)
        {
            Run("wait 0.1");
            foreach (EnemyDetails enemy in EnemiesManager.Instance.GetCurrentEnemiesData())
            {
                // Setting both flags counts each enemy as spawned and killed without shooting it,
                // so each of the three rounds clears.
                enemy.Created = enemy.IsDead = true;
            }
        }
        Run("wait 11");
        Assert.Equal("Ending", Scene);
        // Finishing Level_10 saves difficulty 1.
        Assert.Equal(1, PlayerPrefs.GetInt("difficulty"));
    }
}
