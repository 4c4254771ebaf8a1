/*
 * Checks the menu flow from MainMenu: the Math and minigame submenus with their fox lines, and the
 * loading panel's hints before a scene opens. It also checks how each difficulty sets
 * GameHandler's tipology, difficulty and round count and picks a scene, plus the sliding menu's
 * step, the Android screen settings, and the Website and Quit buttons. Each test starts from the
 * fresh launch that Play sets up, with MainMenu active.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void MathMenuPicksAMinigameStepsBackAndOtherIsWorkInProgress()
    {
        Do("click Math");
        Assert.True(Find("MathMenu").activeInHierarchy);
        Assert.Null(Find("MainMenu"));
        // The fox first wears its happy material and goes back to mat_fox once the 2-second wait
        // has passed.
        Assert.Equal("mat_fox_happy", Get<Renderer>("Fox").material.name);
        Do("wait 2");
        Assert.Equal("Math! YAY!\n Select a minigame!", TextOf("FoxText"));
        Assert.Equal("mat_fox", Get<Renderer>("Fox").material.name);

        Do("click AddSub", "wait 2.5");
        Assert.Equal("Add & Subctrate", TextOf("Minigame_name"));
        Assert.Equal("4 Cards - 2 Rounds", TextOf("EasyDescription"));
        Assert.Equal("Plus! Minus!\n Select Difficulty!", TextOf("FoxText"));

        Do("click Back");
        Assert.Null(Find("MinigameMenu"));
        Assert.NotNull(Find("MathMenu"));
        // Two Backs return to MainMenu, where Other only answers with a work-in-progress line.
        Do("click Back", "click Other", "wait 1.5");
        Assert.NotNull(Find("MainMenu"));
        Assert.Null(Find("MathMenu"));
        Assert.Equal("WORK IN PROGRESS!", TextOf("FoxText"));
    }

    [Fact]
    public void LoadingPanelStepsThroughHintsThenOpensTheScene()
    {
        Do("click Tutorial");
        Assert.NotNull(Find("Hint1"));
        Do("click Continue");
        Assert.Null(Find("Hint1"));
        Assert.NotNull(Find("Hint2"));
        Assert.Equal("Loading...", TextOf("LoadText"));
        // Hint3 and the ready text appear only after a short wait. The scene stays MainMenu until
        // the third Continue.
        Do("click Continue", "wait 0.1");
        Assert.NotNull(Find("Hint3"));
        Assert.Equal("Press the Button to continue.", TextOf("LoadText"));
        Assert.Equal("MainMenu", Scene);
        Do("click Continue");
        Assert.Equal("1.Sorting Tutorial", Scene);
    }

    /// <summary>
    /// Tipology is 0 for Sorting and 1 for AddSub, and difficulty runs 0 to 2. Easy Sorting has 3
    /// rounds but Easy AddSub only 2, and only Easy Sorting opens Game - Easy.
    /// </summary>
    [Theory]
    [InlineData("Sorting", "Easy", 0, 0, 3, "Game - Easy", "Ordering Game")]
    [InlineData("Sorting", "Medium", 0, 1, 4, "Game - Normal", "Ordering Game")]
    [InlineData("Sorting", "Hard", 0, 2, 6, "Game - Hard", "Ordering Game")]
    [InlineData("AddSub", "Easy", 1, 0, 2, "Game - Normal", "Add & Subctrate")]
    [InlineData("AddSub", "Medium", 1, 1, 4, "Game - Normal", "Add & Subctrate")]
    [InlineData("AddSub", "Hard", 1, 2, 6, "Game - Hard", "Add & Subctrate")]
    public void DifficultySetsTheGameAndOpensItsScene(string game, string level, int tipology, int difficulty, int rounds, string scene, string title)
    {
        Do("click Math", "click " + game);
        Assert.Equal(title, TextOf("Minigame_name"));
        // Open with only the level clicks it, then Continues through the loading panel into the
        // scene.
        Open(level);
        Assert.Equal(scene, Scene);
        Assert.Equal(tipology, GameHandler.tipology);
        Assert.Equal(difficulty, GameHandler.difficulty);
        Assert.Equal(rounds, GameHandler.MAX_ROUNDS);
        Assert.Equal("1 of " + rounds, TextOf("RoundWindowText"));
    }

    [Fact]
    public void SlidingMenuMovesByItsStepAndHidesTheArrowAtAnEnd()
    {
        float top = Find("Math").transform.localPosition.y;
        Assert.Null(Find("Up"));
        // While the menu slides, its buttons are not interactable. Each Down raises it by 100
        // units over about a second and reveals Up, which is hidden at the top.
        Do("click Down");
        Assert.False(Get<Button>("Math").interactable);
        Assert.False(Get<Button>("Down").interactable);
        Assert.NotNull(Find("Up"));
        Do("wait 1.1");
        Assert.Equal(top + 100, Find("Math").transform.localPosition.y, 0);
        Assert.True(Get<Button>("Math").interactable);

        // After three steps (top + 300) Down is hidden; one Up steps back to top + 200 and shows
        // Down again.
        Do("click Down", "wait 1.1", "click Down", "wait 1.1");
        Assert.Null(Find("Down"));
        Assert.Equal(top + 300, Find("Math").transform.localPosition.y, 0);
        Do("click Up", "wait 1.1");
        Assert.NotNull(Find("Down"));
        Assert.Equal(top + 200, Find("Math").transform.localPosition.y, 0);
    }

    [Theory]
    [InlineData(1920, 3.87f)]
    [InlineData(2160, 4.48f)]
    [InlineData(2280, 4.62f)]
    [InlineData(2340, 4.8f)]
    [InlineData(2520, 5f)]
    public void AndroidSettingsFitTheBackgroundToTheScreenAndKeepItOn(int width, float scale)
    {
        // A launch on a phone of that width: MainMenu opens on it.
        Do($"screen {width} 1080");
        // MainMenu is loaded directly and one frame is run, so its start-up settings apply at that
        // width.
        SceneManager.LoadSceneAsync(Scenes.MainMenuPath);
        Engine.Frame();
        // The background's x scale grows with the width, from 3.87 at 1920 to 5 at 2520, while y
        // stays 3.
        Assert.Equal(scale, Find("BG").transform.localScale.x, 3);
        Assert.Equal(3f, Find("BG").transform.localScale.y);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
    }

    [Fact]
    public void WebsiteOpensItsURL()
    {
        Do("click Website");
        // The engine writes the URL it would open to Output.
        Assert.Contains("Open URL: " + Scenes.WebsiteURL, Output.ToString());
    }

    [Fact]
    public void QuitEndsTheRun()
    {
        TextWriter error = Console.Error;
        StringWriter errors = new StringWriter();
        Console.SetError(errors);
        // Console.Error is swapped out around the run so that the lines reported as bad input can
        // be counted. Three such reports are expected. MathMenu staying absent shows that the
        // click after Quit is not handled.
        Host.Run(new StringReader("key Z\nwait x\nscreen 100\nshow\nclick Quit\nclick Math\n"));
        Console.SetError(error);
        Assert.Equal(3, errors.ToString().Split("bad input: ").Length - 1);
        Assert.Contains("Scene: MainMenu", Output.ToString());
        Assert.True(Host.Quit);
        Assert.Null(Find("MathMenu"));
    }
}
