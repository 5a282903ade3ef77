/*
 * Drives the example host through Program.Command and checks what it exposes: the summary of
 * active objects it returns, the captured console output, the saved PlayerPrefs files and the HTTP
 * post sent when a game ends. Each test gets a fresh instance, and the constructor wipes saved
 * prefs, captures the console and rebuilds scene main. Every test therefore begins on the start
 * menu with no stored name or best score. Game time moves only through commands: one frame each,
 * or ten frames per second of a wait.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// One class: the engine's state is static.
public class GameTests
{
    /// <summary>
    /// One ball into the cup, then three misses, with a second's wait between balls; tests split it
    /// at six commands to check the state after the first miss.
    /// </summary>
    static readonly string[] onePointGame = { "start", "drop", "cup", "wait 1", "drop", "miss", "wait 1", "drop", "miss", "wait 1", "drop", "miss" };
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Creating first makes the recursive delete succeed whether or not the folder existed.
        Directory.CreateDirectory("playerprefs").Delete(true);
        Console.SetOut(output);
        Program.Open();
    }

    static string Play(params string[] commands) => commands.Select(Program.Command).ToList().Last();

    static int Balls() => Engine.scene.Count(o => o.name == "Ball");

    [Fact]
    public void Start()
    {
        Assert.StartsWith("Start Menu |", Program.Open());
        Assert.Equal(0, Time.timeScale);
        Assert.StartsWith("Name Input | Drop Ball Button |", Play("start"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Credits()
    {
        Assert.StartsWith("Credits |", Play("credits"));
        Assert.StartsWith("Start Menu | Name", Play("close"));
    }

    [Fact]
    public void NameHidesTheFieldUnlessEmpty()
    {
        // "name " leaves empty text, and reopening rebuilds the scene, so the field's visibility
        // shows only what the saved name did.
        Play("name ");
        Assert.Contains("Name Input", Program.Open());
        Play("name Ann");
        Assert.DoesNotContain("Name Input", Program.Open());
    }

    [Fact]
    public void DropIgnoresPressesWhileTheStopperIsDown()
    {
        Assert.DoesNotContain("Ball Stopper", Play("start", "drop", "drop"));
        Assert.Equal(1, Balls());
        // Two pieces mean the sound played once, so the second press did nothing.
        Assert.Equal(2, output.ToString().Split("Played Drop Sound").Length);
        // The press is 0.9 s back here (two command frames plus seven), so the stopper is still
        // away; 0.2 more passes one second.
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
        // The first six commands hold one miss, leaving two balls.
        Assert.Contains("| Balls Left 2 |", Play(onePointGame.Take(6).ToArray()));
        Assert.Equal(0, Balls());
        Assert.Contains("| Top Score 1 | Drop Sound | Restart Menu |", Play(onePointGame.Skip(6).ToArray()));
        Assert.Equal(1, PlayerPrefs.GetInt("High Score"));
        // Five seconds later the stopper is still away once the game is over.
        Assert.DoesNotContain("Ball Stopper", Play("wait 5"));
    }

    [Fact]
    public void BestScoreIsReadBackAndNeverLowered()
    {
        PlayerPrefs.SetInt("High Score", 5);
        Assert.Contains("| Top Score 5", Program.Open());
        Play(onePointGame);
        Assert.Equal(5, PlayerPrefs.GetInt("High Score"));
    }

    [Fact]
    public void Restart()
    {
        Play(onePointGame);
        Assert.StartsWith("Start Menu | Name Input | Game | Ball Stopper | Balls Left 3 | Score 0 |", Play("restart"));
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
        // Equality looks only at id, whatever the other fields hold.
        Assert.True(player.Equals(new TopScores.Score { id = "7" }));
        Assert.False(player.Equals(new TopScores.Score { id = "8", name = "Ann" }));
    }

    [Theory]
    [InlineData("  AbcdefghijAbcdefghijAbcdefghijAbcdefghij  ", "AbcdefghijAbcdefghijAbcdefghij")]
    [InlineData(null, "Some random player")]
    public void GameOverPostsTheScore(string name, string posted)
    {
        // Port 5081 is set through SCORES_URL before Program.Open rebuilds the scene, since
        // BuildMain reads it only then.
        var listener = new HttpListener { Prefixes = { "http://127.0.0.1:5081/" } };
        listener.Start();
        // The listener takes just one request; the continuation parses its body and adds the path
        // so one comparison covers both.
        var request = listener.GetContextAsync().ContinueWith(context =>
        {
            using HttpListenerResponse response = context.Result.Response;
            JObject entry = JObject.Parse(new StreamReader(context.Result.Request.InputStream).ReadToEnd());
            entry["path"] = context.Result.Request.Url.AbsolutePath;
            return entry;
        });
        Environment.SetEnvironmentVariable("SCORES_URL", "http://127.0.0.1:5081");
        if (name != null)
        {
            Play("name " + name);
        }
        Program.Open();
        Play(onePointGame);
        listener.Stop();

        // The 44-character padded name arrives trimmed and cut to 30 characters, and time stays
        // the server-value placeholder because this listener, unlike the score server, doesn't
        // replace it.
        var expected = new { path = "/scores.json", name = posted, score = 1, cat = "finish", time = new JObject { [".sv"] = "timestamp" } };
        Assert.Equal(JObject.FromObject(expected), request.Result, new JTokenEqualityComparer());
    }
}
