using System.Linq;
using UnityEngine;
using Xunit;

public class EggTests : Play
{
    private static BaseEgg Egg(string name)
    {
        return Get<BaseEgg>(name);
    }

    [Fact]
    public void AnEggLandsWalksJumpsAndAdvancesToItsAttackSlot()
    {
        Load("Level_01");
        Run("wait 2");
        BaseEgg egg = Egg("egg_toothpick_no_shield");
        // Two seconds in, the first egg is in step 1. After 3.8 s more it is in step 2, with a
        // force of magnitude 200.
        Assert.Equal(1, egg.CurrentStep);
        Run("wait 3.8");
        Assert.Equal(2, egg.CurrentStep);
        Assert.Equal(200f, Vector3.Distance(Vector3.zero, egg.GetComponent<Rigidbody>().force), 2);

        // Each "wait 0.01" runs one frame. The cap of 40000 frames ends the test if step 5 never
        // comes.
        for (int frame = 0; frame < 40000 && egg.CurrentStep != 5; frame++)
        {
            Run("wait 0.01");
        }
        int slot = EnemiesManager.Instance.GetCurrentEnemiesData()[0].AttackPosition;
        Assert.Equal(5, egg.CurrentStep);
        // Attack slots are even numbers from 0 to 10. The egg stops at most 0.05 short of its
        // slot.
        Assert.Equal(0, slot % 2);
        Assert.InRange(slot, 0, 10);
        Assert.InRange(egg.transform.position.x, slot - 0.05f, slot);
    }

    [Fact]
    public void AStabMakesTheMilkLeakThenTheEggBacksOff()
    {
        Load("Level_01");
        Run("wait 0.1", "place egg_toothpick_no_shield 0 0 0");
        Egg("egg_toothpick_no_shield").ChangeStep(6);
        Run("wait 3");
        // The wall is built at x = -6, so the egg ends 4.4 to its right, checked to one decimal.
        Assert.Equal(-6f + 4.4f, Host.Find("egg_toothpick_no_shield").transform.position.x, 1);
        Assert.True(Get<ParticleSystem>("milkPSWrapper").isPlaying);
        Assert.Equal(0.008f, Hud.CurrentMilkLeakPercentPerSecond);
        Run("wait 1.5");
        Assert.Equal(9, Egg("egg_toothpick_no_shield").CurrentStep);

        Egg("egg_toothpick_no_shield").ChangeStep(6);
        // A head hit during this second step 6 leaves the leak rate at 0.008.
        Run("wait 0.5", "click catapult OnSpoonMaxHeight", "hit egg_toothpick_no_shield/head olive_bullet", "wait 2");
        Assert.Equal(0.008f, Hud.CurrentMilkLeakPercentPerSecond);
    }

    [Fact]
    public void AChargeSwingsTheWallWhichSettlesAgain()
    {
        Load("Level_01");
        Run("wait 0.1", "place egg_toothpick_no_shield 5 1.8 0");
        Egg("egg_toothpick_no_shield").ChangeStep(7);
        Run("wait 3");
        Rigidbody wall = Get<Rigidbody>("milk_box_wall");
        Assert.Equal(90f, wall.torque.z);
        Assert.False(wall.isKinematic);
        Assert.Equal(9, Egg("egg_toothpick_no_shield").CurrentStep);
        Assert.True(Get<AudioSource>("egg_toothpick_no_shield").isPlaying);
        Run("wait 2");
        Assert.True(wall.isKinematic);
    }

    [Fact]
    public void AnOliveOnTheHeadKillsTheEgg()
    {
        Load("Level_01");
        Run("wait 5.5", "click catapult OnSpoonMaxHeight", "hit egg_toothpick_no_shield/head olive_bullet");
        BaseEgg egg = Egg("egg_toothpick_no_shield");
        Assert.True(egg.IsDead());
        Assert.Equal(6, egg.GetComponent<Animator>().integers["step"]);
        Assert.True(EnemiesManager.Instance.GetCurrentEnemiesData()[0].IsDead);
        Assert.False(Get<Olive>("olive_bullet").GetIsFreeFalling());
        Run("wait 1.1");
        Assert.False(Get<BoxCollider>("egg_toothpick_no_shield/head").enabled);
    }

    [Fact]
    public void AnOliveOnTheShieldStunsTheEggWhichResumes()
    {
        Load("Level_01");
        Object.Instantiate(Get<Kitchen>("kitchen").toothPickShieldedPrefab, Kitchen.ENEMY_START_POSITION, Quaternion.identity);
        // The shield is hit first. The head hit that follows leaves the egg in step 10, alive.
        Run("wait 0.5", "click catapult OnSpoonMaxHeight", "hit egg_toothpick_shielded/shield olive_bullet", "hit egg_toothpick_shielded/head olive_bullet");
        BaseEgg egg = Egg("egg_toothpick_shielded");
        Assert.Equal(10, egg.CurrentStep);
        Assert.False(egg.IsDead());
        float y = egg.transform.position.y;
        Run("wait 1.7");
        // The egg holds its height for 1.7 s. By 1.9 s it is back in step 0 and rising.
        Assert.Equal(y, egg.transform.position.y);
        Run("wait 0.2");
        Assert.Equal(0, egg.CurrentStep);
        Assert.True(egg.transform.position.y > y);

        // A shield hit, then a head hit one second later, give step 11 and animator step 6.
        Run("click catapult OnSpoonMaxHeight", "hit egg_toothpick_shielded/shield olive_bullet", "wait 1", "click catapult OnSpoonMaxHeight", "hit egg_toothpick_shielded/head olive_bullet", "wait 1");
        Assert.Equal(11, egg.CurrentStep);
        Assert.Equal(6, egg.GetComponent<Animator>().integers["step"]);

        BaseEgg landing = (Object.Instantiate(Get<Kitchen>("kitchen").toothPickShieldedPrefab, Kitchen.ENEMY_START_POSITION, Quaternion.identity) as Transform).GetComponent<BaseEgg>();
        // Capped at 2000 frames while waiting for the new egg to reach step 3.
        for (int frame = 0; frame < 2000 && landing.CurrentStep != 3; frame++)
        {
            Run("wait 0.01");
        }
        Run("click catapult OnSpoonMaxHeight", "hit egg_toothpick_shielded/shield olive_bullet", "wait 0.5");
        Assert.Equal(10, landing.CurrentStep);
    }
}
