using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests : Play
{
    /// <summary>
    /// The touch is sent again for every frame, since the host hands a touch to one frame only.
    /// 1.05 s gives about 63 frames.
    /// </summary>
    private static void Hold(string touch, float seconds)
    {
        for (float t = 0; t < seconds; t += Host.STEP)
        {
            Run(touch, "wait 0.01");
        }
    }

    [Fact]
    public void LevelStartsSizedFromTheScreenWithItsNumberThenFadesIn()
    {
        // Difficulty and screen size are set before Load, so the level starts from them.
        PlayerPrefs.SetInt("difficulty", 3);
        Run("screen 1280 720");
        Load("Level_03");
        Run("wait 0.5");
        Assert.Equal(160f, Get<RectTransform>("hud_bg").sizeDelta.y);
        Assert.Equal("Level 3", Get<Text>("overlayText").text);
        Assert.Equal(85f, Get<RectTransform>("fruit_03_pear").sizeDelta.x);
        Assert.False(Host.Find("fruit_04_red_apple").activeSelf);

        Run("wait 2");
        Assert.False(Host.Find("overlayText").activeSelf);
        Assert.InRange(Get<Image>("overlay").color.a, 0.1f, 0.99f);
        Run("wait 3");
        Assert.Equal(0f, Get<Image>("overlay").color.a);
    }

    [Fact]
    public void AngleTapsWrapAndShowTheirDigits()
    {
        Load("Level_01");
        Run("click hud ChangeAngleLess");
        // 60 lowered to 59. Digits go most significant first: 5 gives 0.492 and 9 gives 0.909, and
        // the third digit is hidden.
        Assert.Equal(59, Hud.CurrentAngle);
        Assert.False(Host.Find("angle_number_2").activeSelf);
        Assert.Equal(0.492f, Get<RawImage>("angle_number_0").uvRect.x);
        Assert.Equal(0.909f, Get<RawImage>("angle_number_1").uvRect.x);

        Hud.CurrentAngle = 0;
        Run("click hud ChangeAngleLess");
        // Lowering 0 wraps to 359. 3 gives 0.285, and the arrow's z is 359 - 90 = 269.
        Assert.Equal(359, Hud.CurrentAngle);
        Assert.Equal(0.285f, Get<RawImage>("angle_number_0").uvRect.x);
        Assert.Equal(0.492f, Get<RawImage>("angle_number_1").uvRect.x);
        Assert.Equal(0.909f, Get<RawImage>("angle_number_2").uvRect.x);
        Assert.Equal(269f, Host.Find("angle_arrow").transform.eulerAngles.z);
        Run("click hud ChangeAnglePlus");
        // Raising 359 wraps to 0, a single digit, so the second digit is hidden.
        Assert.Equal(0, Hud.CurrentAngle);
        Assert.False(Host.Find("angle_number_1").activeSelf);
    }

    [Fact]
    public void LongPressRepeatsWithTheMouseAndWithATouch()
    {
        Load("Level_01");
        Run("mouse 40 50", "wait 0.5");
        // After 0.5 s held the angle is still 60. Repeats lower it only later, to 55–57 by 1.05 s.
        Assert.Equal(60, Hud.CurrentAngle);
        Run("wait 0.55", "mouse up", "wait 0.05");
        Assert.InRange(Hud.CurrentAngle, 55, 57);

        Run("platform Android", "touch 1 Began 120 50");
        Hold("touch 1 Stationary 120 50", 1.05f);
        Run("touch 1 Ended 120 50", "wait 1");
        Assert.InRange(Hud.CurrentAngle, 59, 61);
    }

    [Fact]
    public void ADragPansTheCameraUpTo40()
    {
        Load("Level_01");
        Run("mouse 400 300", "wait 0.01", "mouse 300 300", "wait 0.01");
        // A 100-pixel drag to the left moves the camera 20/3, about 6.667. Seven drags would give
        // 46.7, so it stops at 40.
        Assert.Equal(20f / 3, Host.Find("mainCamera").transform.position.x, 3);
        for (int i = 0; i < 6; i++)
        {
            Run("mouse up", "wait 0.01", "mouse 400 300", "wait 0.01", "mouse 300 300", "wait 0.01");
        }
        Assert.Equal(40f, Host.Find("mainCamera").transform.position.x);

        Run("mouse up", "platform Android", "wait 0.01", "touch 1 Began 40 50", "wait 0.01", "touch 1 Stationary 40 50", "touch 2 Began 300 300", "wait 0.01", "touch 1 Stationary 40 50", "touch 2 Moved 400 300", "wait 0.01");
        // With touch 1 held at (40, 50), touch 2 dragging 100 pixels right pans back by 20/3.
        Assert.Equal(40f - 20f / 3, Host.Find("mainCamera").transform.position.x, 3);
        Run("touch 1 Stationary 40 50", "touch 2 Stationary 400 300", "touch 3 Began 750 50", "wait 0.01", "touch 1 Stationary 40 50", "touch 3 Stationary 750 50", "touch 2 Moved 500 300", "wait 0.01");
        // A third touch at (750, 50) does not stop touch 2 from panning another 20/3.
        Assert.Equal(40f - 40f / 3, Host.Find("mainCamera").transform.position.x, 3);
    }

    [Fact]
    public void APinchZoomsBetweenMinus90And0()
    {
        Load("Level_01");
        Run("platform Android");
        for (int i = 0; i < 6; i++)
        {
            // Each pinch brings two touches from 600 to 20 pixels apart. Six of them reach the
            // limit of -90, and six the other way reach 0.
            Run("touch 1 Began 100 300", "touch 2 Began 700 300", "wait 0.01", "touch 1 Moved 390 300", "touch 2 Moved 410 300", "wait 0.01", "wait 0.01");
        }
        Assert.Equal(-90f, Host.Find("mainCamera").transform.position.z);
        for (int i = 0; i < 6; i++)
        {
            Run("touch 1 Began 390 300", "touch 2 Began 410 300", "wait 0.01", "touch 1 Moved 100 300", "touch 2 Moved 700 300", "wait 0.01", "wait 0.01");
        }
        Assert.Equal(0f, Host.Find("mainCamera").transform.position.z);

        Run("touch 3 Began 40 50", "touch 1 Began 100 300", "touch 2 Began 700 300", "wait 0.01", "touch 3 Stationary 40 50", "touch 1 Moved 390 300", "touch 2 Moved 410 300", "wait 0.01");
        // With touch 3 also down, one pinch moves z only to -5.8.
        Assert.Equal(-5.8f, Host.Find("mainCamera").transform.position.z, 3);
    }

    [Fact]
    public void AShotCastsAnOliveWithTheAimedForceAndTheSpoonReloads()
    {
        Load("Level_01");
        // Holding (750, 50) for 2 s gives about 40% power.
        Run("mouse 750 50", "wait 2", "mouse up", "wait 0.05");
        Assert.Equal(1, Get<Animator>("catapult").integers["catapult_state"]);
        float power = Hud.CurrentFirePowerPercent;
        Assert.InRange(power, 39f, 41f);

        Run("click catapult OnSpoonMaxHeight", "click catapult OnEndAnimation_CastOlive");
        Assert.Equal(0, Get<Animator>("catapult").integers["catapult_state"]);
        Assert.False(Host.Find("olive_catapult").activeSelf);
        Assert.True(Get<Olive>("olive_bullet").GetIsFreeFalling());
        Assert.Equal(Catapult.OLIVE_CAST_START_POSITION.x, Host.Find("olive_bullet").transform.position.x);
        Vector3 force = Get<Rigidbody>("olive_bullet").force;
        // The force is 25 × power along the default 60°: at 40%, about (500, 866).
        Assert.Equal(25f * power * (float)Math.Cos(Math.PI / 3), force.x, 2);
        Assert.Equal(25f * power * (float)Math.Sin(Math.PI / 3), force.y, 2);

        Run("mouse 750 50", "wait 1", "mouse up", "wait 0.05");
        // A second press while the olive is in flight leaves the state at 0.
        Assert.Equal(0, Get<Animator>("catapult").integers["catapult_state"]);

        Run("wait 2");
        Assert.False(Host.Find("olive_bullet").activeSelf);
        Assert.True(Host.Find("olive_catapult").activeSelf);
    }

    [Fact]
    public void SlidingOffTheSpoonFires()
    {
        Load("Level_01");
        Run("platform Android", "touch 3 Began 750 50");
        Hold("touch 3 Stationary 750 50", 1f);
        // GetValueOrDefault, because catapult_state may not be set yet, which counts as 0.
        Assert.Equal(0, Get<Animator>("catapult").integers.GetValueOrDefault("catapult_state"));
        Run("touch 3 Moved 750 200", "wait 0.01");
        Assert.Equal(1, Get<Animator>("catapult").integers["catapult_state"]);
    }

    [Fact]
    public void TheMilkBarAndTheWallsMassFollowTheLeakDownTo25()
    {
        Load("Level_01");
        float full = Get<RectTransform>("milk_amount_white_bar").localScale.x;
        // Two HitAttack1 calls start the leak, with a start size of 1.005.
        Run("click milk_box_wall HitAttack1", "click milk_box_wall HitAttack1");
        Assert.True(Get<ParticleSystem>("milkPSWrapper").isPlaying);
        Assert.Equal(1.005f, Get<ParticleSystem>("milkPSWrapper").startSize);

        Hud.CurrentMilkLeakPercentPerSecond = 5f;
        Run("wait 1");
        // At 5% a second for 1 s the wall's mass is 0.5, checked to one decimal. The white bar
        // scales with the milk left.
        Assert.Equal(0.5f, Get<Rigidbody>("milk_box_wall").mass, 1);
        Assert.Equal(full * Hud.CurrentMilkAmountPercentage / 100, Get<RectTransform>("milk_amount_white_bar").localScale.x, 3);
        Run("wait 1");
        // The leak stops at 25%, and another hit does not restart it.
        Assert.InRange(Hud.CurrentMilkAmountPercentage, 24f, 25f);
        Assert.False(Get<ParticleSystem>("milkPSWrapper").isPlaying);
        Run("click milk_box_wall HitAttack1");
        Assert.False(Get<ParticleSystem>("milkPSWrapper").isPlaying);
    }

    [Fact]
    public void AWallTiltedPast50DegreesLoadsDeath()
    {
        Load("Level_01");
        Run("turn milk_box_wall 0 0 45", "wait 0.1");
        Assert.Equal("Level_01", Scene);
        // 300° is 60° the other way, past 50, while 45° stays in the level.
        Run("turn milk_box_wall 0 0 300", "wait 0.1");
        Assert.Equal("Death", Scene);
    }
}
