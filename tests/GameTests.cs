/*
 * Drives levels through Program's Launch, LayLevel and Play, and checks the counts, flags,
 * settings and console lines that result. Each test starts from an empty engine, with no
 * controller instance and a fresh console writer, so whatever the device prints can be counted as
 * text. Launch must come before LayLevel, which reads the controller instance. Tests run one at a
 * time because the object list, settings, input and console are all static.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays levels laid by the example through the stand-in's frame loop; what the device did is read
/// from the console.
/// </summary>
public class GameTests {

    /// <summary>
    /// Dot 0 is at (100,100), dot 1 at (300,100) and dot 2 at (200,300). Each collider has a radius
    /// of 30, so a touch counts only within 30 units of a dot.
    /// </summary>
    private const string Triangle = "100,100 300,100 200,300";
    private readonly StringWriter device = new StringWriter();

    public GameTests() {

        // Reset does not touch the controller instance, so the next line clears it. Without that,
        // Launch would find the previous test's controller.
        Engine.Reset();
        GameController.GameManagerInstance = null;
        // Each test gets its own writer, so Count sees only that test's output.
        Console.SetOut(device);
    }

    /// <summary>
    /// Escaping makes the dots and parentheses in part match literally.
    /// </summary>
    private static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

    [Fact]
    public void LaunchWritesDefaultsOnceAndKeepsTheFirstController() {

        var first = Program.Launch();
        // The settings are empty before this Launch, so each of these values comes from Launch's
        // defaults.
        Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { "CurrentLevelNormalMode", "CurrentLevelDotsMode", "CurrentLevelNormalModeTimer", "CurrentLevelDotsModeTimer" }.Select(PlayerPrefs.GetInt));
        Assert.Equal("true", PlayerPrefs.GetString("MusicOn"));
        Assert.Equal("true", PlayerPrefs.GetString("VibrationOn"));
        Assert.True(first.transform.GetChild(0).gameObject.activeSelf);

        // Find returns the first object of that name in creation order, so it should give the
        // first GameManager, not the second.
        var second = Program.Launch();
        Assert.Same(first, GameController.GameManagerInstance);
        Assert.Null(second.linerend);
        Assert.Same(first.gameObject, GameObject.Find("GameManager"));
    }

    [Fact]
    public void MusicOffTurnsOffTheFirstChild() {

        // The settings are set before Launch; the level value of 3 must come through unchanged.
        PlayerPrefs.SetInt("CurrentLevelNormalMode", 3);
        PlayerPrefs.SetString("MusicOn", "false");
        Assert.False(Program.Launch().transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentLevelNormalMode"));
    }

    [Fact]
    public void MatrixJoinsExactlyTheLinedDotsBothWays() {

        Program.Launch();
        var level = Program.LayLevel("0,0 100,0 200,0 300,0", "0-1 2-1", 0);
        var expected = new[,] { { 0, 1, 0, 0 }, { 1, 0, 1, 0 }, { 0, 1, 0, 0 }, { 0, 0, 0, 0 } };
        Assert.Equal(expected.Cast<int>(), level.Nodes.Cast<int>());
        Assert.Equal(4, level.noOfNodes);
        Assert.Equal(2, level.noOfLines);
    }

    [Fact]
    public void TracingEveryLineCompletesTheLevelAndStopsTheCountdown() {

        var controller = Program.Launch();
        var level = Program.LayLevel(Triangle, "0-1 1-2 2-0", 20);

        // The stroke runs 0→1→2→0, one frame per point, tracing each triangle side once.
        foreach (var point in new[] { "100 100", "300 100", "200 300", "100 100" }) {

            Program.Play(point);
        }

        Assert.Equal(3, level.countLines);
        Assert.True(level.levelComplete);
        Assert.False(controller.hoverLine.activeSelf);
        var drawn = GameObject.Find("NewLine").transform;
        Assert.Equal(3, drawn.childCount);
        Assert.Equal(new Vector3(300, 100, 0), drawn.GetChild(0).GetComponent<LineRenderer>().GetPosition(1));
        Assert.Equal(new Vector3(200, 300, 0), drawn.GetChild(1).GetComponent<LineRenderer>().GetPosition(1));
        // The first touch frame takes 0.02s off the 20 seconds, shown as 00:19. It stays there
        // through 25 more seconds, so the countdown has stopped.
        Assert.EndsWith("game over False, timer 00:19", Program.Play("wait 25"));
    }

    [Fact]
    public void StrokeKeepsToJoinedUndrawnLinesAndIgnoresTouchesWhilePaused() {

        var controller = Program.Launch();
        var level = Program.LayLevel(Triangle, "0-1 1-2", 0);

        Program.Play("100 100");
        Program.Play("200 300");
        Assert.Equal(0, level.countLines);
        Assert.Equal("0", controller.currentNode);

        Program.Play("300 100");
        Program.Play("100 100");
        Assert.Equal(1, level.countLines);
        Assert.Equal("1", controller.previousNode);

        // This is the PausePanel under Pause, which is child 2 of LevelPanel.
        var pause = GameObject.Find("LevelPanel").transform.GetChild(2).GetChild(0).gameObject;
        pause.SetActive(true);
        Program.Play("200 300");
        Assert.Equal(1, level.countLines);

        pause.SetActive(false);
        Program.Play("200 300");
        Assert.True(level.levelComplete);
    }

    [Theory]
    [InlineData("true", 2)]
    [InlineData("false", 0)]
    public void EachDotReachedVibratesAndSoundsWhenSwitchedOn(string setting, int times) {

        PlayerPrefs.SetInt("CurrentLevelNormalMode", 1);
        PlayerPrefs.SetString("MusicOn", setting);
        PlayerPrefs.SetString("VibrationOn", setting);
        Program.Launch();
        Program.LayLevel(Triangle, "0-1 1-2 2-0", 0);

        Program.Play("100 100");
        // (200,200) is about 141 units from each of dots 0 and 1, so it hits no dot. Only dots 0
        // and 1 are reached, giving 2.
        Program.Play("200 200");
        Program.Play("300 100");

        Assert.Equal(times, Count(device.ToString(), ".vibrate(100)"));
        Assert.Equal(times, Count(device.ToString(), "AudioSource.Play(dot)"));
    }

    [Fact]
    public void TimedModeCountsDownFromTheFirstDotToGameOver() {

        var controller = Program.Launch();
        var level = Program.LayLevel(Triangle, "0-1 1-2 2-0", 20);
        Assert.Equal(20, level.levelTime);

        // Before the first dot, waiting leaves the timer untouched.
        Assert.EndsWith("timer 00:20", Program.Play("wait 5"));
        Assert.EndsWith("timer 00:19", Program.Play("100 100"));
        Assert.EndsWith("timer 00:14", Program.Play("wait 5"));
        Assert.False(level.gameOver);

        // After 15 more seconds the countdown passes zero.
        Program.Play("wait 15");
        Assert.True(level.gameOver);
        Program.Play("300 100");
        Assert.Equal(0, level.countLines);
    }

    [Fact]
    public void ShareSendsTheStoreLinkThroughAChooserAndRateOpensTheStorePage() {

        Program.Launch();
        Program.LayLevel(Triangle, "0-1", 0);

        Program.Play("share");
        Program.Play("rate");

        var lines = device.ToString().Split(Environment.NewLine);
        // Index 6 is the OpenURL line that rate printed. The link is cut from it so share's text
        // can be checked against the same link.
        var link = lines[6].Substring("Application.OpenURL(".Length).TrimEnd(')');
        Assert.StartsWith("https://play.google.com/store/apps/details?id=", link);
        Assert.Equal("android.content.Intent.setAction(android.content.Intent.ACTION_SEND)", lines[0]);
        Assert.Equal("android.content.Intent.setType(text/plain)", lines[1]);
        Assert.StartsWith("android.content.Intent.putExtra(android.content.Intent.EXTRA_SUBJECT, ", lines[2]);
        Assert.Equal("android.content.Intent.putExtra(android.content.Intent.EXTRA_TEXT, " + link + ")", lines[3]);
        Assert.Equal("com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent.createChooser(android.content.Intent, Share Via))", lines[5]);
    }
}
