/*
 * Plays the game headless through GameScene.Command and checks both the printed screen line and
 * live scene objects such as the ball and the tube list. Every test builds a fresh scene, and the
 * constructor deletes PlayerPrefs.txt first, since xUnit makes a new instance per test. Parallel
 * runs are off because the engine's lists and the instances the tests read are static and shared.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the start's own scene through its typed commands, from clean kept values.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        File.Delete("PlayerPrefs.txt");
    }

    static Player Ball
    {
        get { return GameManager.instance.player; }
    }

    static List<Cyclinder> Tubes
    {
        get { return GameManager.instance.cyclinderList; }
    }

    static string Play(params string[] commands)
    {
        string shown = null;
        foreach (string command in commands)
        {
            shown = GameScene.Command(command);
        }
        return shown;
    }

    /// <summary>
    /// A tap plus 0.2 s, after which the state reads INGAME, as the tap test checks.
    /// </summary>
    static void StartPlaying()
    {
        GameScene.Build();
        Play("tap", "wait 0.2");
    }

    /// <summary>
    /// Waits for the ball's next bounce.
    /// </summary>
    static void Bounce()
    {
        // First waits out any rise, then the fall, and stops on the first frame whose velocity
        // points up again.
        while (Ball._rigidbody.velocity.y > 0)
        {
            Play("wait 0.02");
        }
        while (Ball._rigidbody.velocity.y <= 0)
        {
            Play("wait 0.02");
        }
    }

    static void SteerOnto(Cyclinder tube)
    {
        // Turns the sideways gap into drag pixels at 15 world units per 1080 pixels. A tube at 1.2
        // with the ball at 0 gives 86.4, and "drag 72" moves the ball 1, as the drag test checks.
        float pixels = (tube.transform.position.x - Ball.transform.position.x) * 1080 / 15;
        Play("drag " + pixels.ToString(CultureInfo.InvariantCulture));
        Bounce();
    }

    static void Fall()
    {
        // "drag 1000" asks for about 13.9 units, well past the 2.8 margin the drag test finds; 2 s
        // is 100 frames of falling.
        Play("drag 1000", "wait 2");
    }

    [Fact]
    public void StartBuildsTenTubesAndTheMainMenu()
    {
        Items.BESTSCORE = 7;
        Items.GOLD = 3;
        GameScene.Build();
        Assert.Equal(Enumerable.Range(0, 10), Tubes.Select(tube => tube.index));
        // Tube index n sits at y = -1.5 + 1.8n: 0.3 for index 1, up to 14.7 for index 9.
        Assert.All(Tubes, tube => Assert.Equal(-1.5f + tube.index * 1.8f, tube.transform.position.y, 3));
        Assert.Equal(1.2f, Tubes[1].transform.position.x);
        Assert.Contains("MAINMENU | texts 'Best 7' '3' '' '' | panels main |", GameScene.Show());
    }

    [Fact]
    public void TapStartsTheGameAfterTwoTenthsOfASecond()
    {
        GameScene.Build();
        // After 0.1 s the in-game panel already shows while the state is still MAINMENU.
        Assert.StartsWith("MAINMENU | texts '0' '0' '' '' | panels ingame |", Play("tap", "wait 0.1"));
        Assert.StartsWith("INGAME | texts '0' '0' '' '' | panels ingame |", Play("wait 0.1"));
    }

    [Fact]
    public void DragSteersByItsShareOfTheScreenUpToTheMargin()
    {
        StartPlaying();
        Play("drag 72");
        Assert.Equal(1, Ball.transform.position.x, 3);
        Play("drag 1000");
        Assert.Equal(2.8f, Ball.transform.position.x, 3);
    }

    [Fact]
    public void LandingOnHigherTubesScoresAndRenewsTheColumn()
    {
        StartPlaying();
        Bounce();
        SteerOnto(Tubes[1]);
        Assert.Equal("1", UIManager.instance.inGameScoreText.text);
        SteerOnto(Tubes[2]);
        Assert.Equal("2", UIManager.instance.inGameScoreText.text);
        Assert.Equal(2, Items.BESTSCORE);
        // Two landings leave indexes 1 to 10, so index 0 is gone, a tube was added on top, and the
        // column stays sorted by height.
        Assert.Equal(Enumerable.Range(1, 10), Tubes.Select(tube => tube.index));
        Assert.Equal(Tubes.OrderBy(tube => tube.transform.position.y), Tubes);
    }

    [Fact]
    public void TouchingGoldCollectsItOnce()
    {
        StartPlaying();
        Bounce();
        // GetRange(1, golden) steers onto indexes 1 up to the first tube with active gold; one
        // more bounce then gives the pickup.
        int golden = Tubes.FindIndex(tube => tube.gold.gameObject.activeSelf);
        Tubes.GetRange(1, golden).ForEach(SteerOnto);
        Bounce();
        Assert.Equal(1, Items.GOLD);
        Assert.Equal("1", UIManager.instance.inGameGoldText.text);
    }

    [Fact]
    public void FallingEndsTheGameAndOffersASecondChance()
    {
        StartPlaying();
        Bounce();
        SteerOnto(Tubes[1]);
        Fall();
        Assert.StartsWith("ENDMENU | texts '1' '0' '1' '1' | panels end,secondchance |", GameScene.Show());
    }

    [Fact]
    public void WatchingPutsTheBallBackOnceAGameAndRewardsOnce()
    {
        StartPlaying();
        Fall();
        Play("watch");
        Assert.Equal(Tubes[0].transform.position.x, Ball.transform.position.x);
        Assert.InRange(Ball.transform.position.y, Tubes[0].transform.position.y, Tubes[0].transform.position.y + 0.8f);
        Assert.StartsWith("INGAME", Play("wait 0.2"));
        // A second fall in the same game shows only the end panel, and a rewarded ad shown by hand
        // changes no text.
        Fall();
        Assert.Contains("| panels end |", GameScene.Show());
        ReklamKontrol.obje.showIncentivizedAd();
        Assert.Contains("ENDMENU | texts '0' '0' '0' '0' | panels end |", GameScene.Show());
    }

    [Fact]
    public void ContinueRebuildsTheMenuAndKeepsInterstitials45SecondsApart()
    {
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        StartPlaying();
        List<Cyclinder> first = Tubes.ToList();
        Fall();
        Assert.StartsWith("MAINMENU | texts 'Best 0' '0' '0' '0' | panels main | ball (0.00, ", Play("continue"));
        Assert.Contains("| tubes (0.00, -1.50) (1.20, 0.30)", GameScene.Show());
        Assert.Empty(first.Intersect(Tubes));
        // Three games end in continue, the second one after a 45 s wait. The captured console must
        // still hold just one interstitial line.
        Play("wait 45", "tap", "wait 0.2");
        Fall();
        Play("continue", "tap", "wait 0.2");
        Fall();
        Play("continue");
        Assert.Single(Regex.Matches(printed.ToString(), "interstitial shown"));
    }

    [Fact]
    public void FromScore70EveryNewTubeMoves()
    {
        GameScene.Build();
        GameManager.instance.addScore(70);
        GameManager.instance.removeLowerThanThis(10);
        float[] startX = Tubes.Select(tube => tube.transform.position.x).ToArray();
        // 2.5 s is 125 frames; every tube must then have left its starting x.
        Play("wait 2.5");
        Assert.All(Tubes, tube => Assert.NotEqual(startX[Tubes.IndexOf(tube)], tube.transform.position.x));
    }

    [Fact]
    public void CountdownRunningOutClosesTheSecondChance()
    {
        StartPlaying();
        Fall();
        // 5 s (250 frames) without watching closes the second-chance panel, and the countdown
        // image ends full.
        Assert.Contains("| panels end |", Play("wait 5"));
        Assert.Equal(1, UIManager.instance.toFillImage.fillAmount, 2);
    }
}
