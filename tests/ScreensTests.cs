using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreensTests : Play
{
    [Fact]
    public void PickerSavesTheChoiceAndASavedChoiceSkipsIt()
    {
        // With no saved choice, the language picker is the first screen, and picking Portuguese
        // saves idiom 1.
        Run("wait 0.1", "click select_idiom SelectPortugueese", "wait 0.1");
        Assert.Equal("Intro", Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("idiom"));

        // A restart with idiom already saved goes straight to Intro and skips the picker.
        Host.Start();
        Run("wait 0.2");
        Assert.Equal("Intro", Scene);
    }

    [Theory]
    [InlineData("SelectIdiom")]
    [InlineData("Intro")]
    [InlineData("Cover")]
    [InlineData("Level_01")]
    [InlineData("Death")]
    [InlineData("Ending")]
    public void EscapeQuits(string scene)
    {
        Load(scene);
        Run("wait 0.1", "key Escape", "wait 0.1");
        Assert.True(Host.quit);
        // Quitting must also be the last thing written to output.
        Assert.EndsWith("quit", output.ToString().Trim());
    }

    [Fact]
    public void IntroIsInTheSavedLanguageAndATouchShowsSkip()
    {
        PlayerPrefs.SetInt("idiom", 1);
        Load("Intro");
        Assert.StartsWith("Tomates", Get<Text>("textGameTitle").text);
        Assert.Equal("PULAR INTRODUÇÃO", Get<Text>("skipButton/Text").text);
        Assert.False(Host.Find("skipButton").activeSelf);

        Run("touch 0 Began 10 10", "wait 0.05");
        Assert.True(Host.Find("skipButton").activeSelf);
        Run("click intro SkipIntro", "wait 0.05");
        Assert.Equal("Cover", Scene);
    }

    [Fact]
    public void BrowserMousePressShowsSkip()
    {
        Load("Intro");
        // A mouse press alone leaves the skip button hidden; it appears only once the platform is
        // WebGLPlayer, with no further mouse command.
        Run("mouse 10 10", "wait 0.05");
        Assert.False(Host.Find("skipButton").activeSelf);

        Run("platform WebGLPlayer", "wait 0.05");
        Assert.True(Host.Find("skipButton").activeSelf);
    }

    [Fact]
    public void IntroLeftAlonePlaysToCover()
    {
        Load("Intro");
        // Intro lasts longer than 60 seconds but ends within 260.
        Run("wait 60");
        Assert.Equal("Intro", Scene);

        Run("wait 200");
        Assert.Equal("Cover", Scene);
    }

    [Fact]
    public void CoverLeadsToInstructionsAndPlay()
    {
        Load("Cover");
        Assert.Equal("Play", Get<Text>("labelPlay").text);
        Run("click cover ShowInstructions", "wait 0.05");
        Assert.Equal("Instructions", Scene);

        Load("Cover");
        Run("click cover PlayGame", "wait 0.05");
        Assert.Equal("Level_01", Scene);
    }

    [Fact]
    public void InstructionsBackAndEscapeReturnToCover()
    {
        PlayerPrefs.SetInt("idiom", 1);
        Load("Instructions");
        Assert.Equal("Deslize um dedo sobre a tela para mover a câmera.", Get<Text>("label_02").text);
        Assert.Equal("Voltar", Get<Text>("label_back").text);
        Run("click instructions BackToCover", "wait 0.05");
        Assert.Equal("Cover", Scene);
        Assert.Equal("Jogar", Get<Text>("labelPlay").text);

        Load("Instructions");
        // On Instructions, Escape returns to Cover rather than quitting.
        Run("key Escape", "wait 0.05");
        Assert.Equal("Cover", Scene);
        Assert.False(Host.quit);
    }

    [Fact]
    public void DeathSceneSmashesTheTomatoAndReturnsToIntro()
    {
        Load("Death");
        Run("wait 5");
        Assert.Equal(87f, Host.Find("milkBoxWall").transform.eulerAngles.x);
        Assert.False(Host.Find("tomatoRed").activeSelf);
        Assert.True(Host.Find("smashedTomatoe").activeSelf);
        Assert.Equal("materialTomatoFaceTerror", Get<SkinnedMeshRenderer>("tomatoRed/tomato").material.name);

        // At 29.5 seconds the overlay is fully opaque but Death is still loaded; by 39.5 seconds
        // it has moved to Intro.
        Run("wait 24.5");
        Assert.Equal(1f, Get<Image>("overlay").color.a);
        Assert.Equal("Death", Scene);

        Run("wait 10");
        Assert.Equal("Intro", Scene);
    }

    [Fact]
    public void EndingFadesShowsTheTextAndReturnsToIntro()
    {
        Load("Ending");
        // At 65 seconds the fade is complete and the text is showing; by 75 seconds the scene has
        // moved to Intro.
        Run("wait 65");
        Assert.Equal(1f, Get<Image>("overlay").color.a);
        Assert.True(Host.Find("overlayText").activeSelf);
        Assert.Equal("Ending", Scene);

        Run("wait 10");
        Assert.Equal("Intro", Scene);
    }
}
