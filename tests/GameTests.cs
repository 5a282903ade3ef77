using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class: the engine's state is static.
public class GameTests
{
    static readonly string[] onePointGame = { "start", "drop", "cup", "wait 1", "drop", "miss", "wait 1", "drop", "miss", "wait 1", "drop", "miss" };
    readonly StringWriter output = new StringWriter();
    readonly string opened;

    public GameTests()
    {
        File.Delete("playerprefs.txt");
        Console.SetOut(output);
        opened = Program.Open();
    }

    static string Play(params string[] commands) => commands.Select(Program.Command).ToList().Last();

    static int Balls() => Engine.scene.Count(o => o.name == "Ball");

    [Fact]
    public void Start()
    {
        Assert.Equal(0, Time.timeScale);
        Assert.StartsWith("Start Menu |", opened);
        string started = Play("start");
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain("Start Menu", started);
        Assert.Contains("Drop Ball Button", started);
    }

    [Fact]
    public void Credits()
    {
        string credits = Play("credits");
        Assert.DoesNotContain("Start Menu", credits);
        Assert.Contains("Credits", credits);
        string closed = Play("close");
        Assert.Contains("Start Menu", closed);
        Assert.DoesNotContain("Credits", closed);
    }

    [Fact]
    public void NameHidesTheFieldUnlessEmpty()
    {
        Play("name ");
        Assert.Contains("Name Input", Program.Open());
        Play("name Ann");
        Assert.Equal("Ann", PlayerPrefs.GetString("PlayerName"));
        Assert.DoesNotContain("Name Input", Program.Open());
    }

    [Fact]
    public void DropIgnoresPressesWhileTheStopperIsDown()
    {
        Assert.DoesNotContain("Ball Stopper", Play("start", "drop", "drop"));
        Assert.Equal(1, Balls());
        Assert.Equal(2, output.ToString().Split("Played Drop Sound").Length);
        Assert.DoesNotContain("Ball Stopper", Play("wait 0.7"));
        Assert.Contains("Ball Stopper", Play("wait 0.2"));
    }

    [Fact]
    public void Score()
    {
        Assert.Contains("| Score 1 |", Play("start", "drop", "cup"));
        Assert.Contains("Played Point Sound", output.ToString());
        Assert.Equal(1, Balls());
        Play("wait 1");
        Assert.Equal(0, Balls());
    }

    [Fact]
    public void ThreeMissesEndTheGameAndFreezeTheStopper()
    {
        Assert.Contains("| Balls Left 2 |", Play(onePointGame.Take(6).ToArray()));
        Assert.Equal(0, Balls());
        string over = Play(onePointGame.Skip(6).ToArray());
        Assert.Contains("Restart Menu", over);
        Assert.Contains("| Top Score 1", over);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("High Score"));
        Assert.DoesNotContain("Ball Stopper", Play("wait 5"));
    }

    [Fact]
    public void BestScoreIsReadBackAndNeverLowered()
    {
        PlayerPrefs.SetInt("High Score", 5);
        Assert.Contains("| Top Score 5", Program.Open());
        Assert.Contains("| Top Score 5", Play(onePointGame));
        Assert.Equal(5, PlayerPrefs.GetInt("High Score"));
    }

    [Fact]
    public void Restart()
    {
        Play(onePointGame);
        string restarted = Play("restart");
        Assert.StartsWith("Start Menu |", restarted);
        Assert.Contains("| Balls Left 3 | Score 0 |", restarted);
        Assert.DoesNotContain("Restart Menu", restarted);
    }

    [Fact]
    public void RemoveAds() => Assert.Contains("Remove Ads", Play("ads"));

    [Fact]
    public void Quit()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Play("quit");
        Assert.True(quit);
    }

    [Fact]
    public void ScoreRecord()
    {
        TopScores.SetPlayer("7", "Ann", 3, "finish");
        TopScores.Score player = TopScores.player;
        Assert.Equal("7 Ann 3 finish", $"{player.id} {player.name} {player.score} {player.category}");
        Assert.True(player.Equals(new TopScores.Score { id = "7" }));
        Assert.False(player.Equals(new TopScores.Score { id = "8", name = "Ann", score = 3 }));
    }
}
