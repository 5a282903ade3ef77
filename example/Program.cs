// Does the Unity player's part: builds scene "main" in code with the scripts set as the Inspector
// would, turns typed commands into clicks and trigger events, and runs frames.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Hooks quitting to Environment.Exit so the quit command ends the process, then prints the
    /// opening summary and one summary per input line until input ends.
    /// </summary>
    public static void Main()
    {
        Application.quitting += () => Environment.Exit(0);
        Console.WriteLine(Open());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
    }

    /// <summary>
    /// The build callback must be set before LoadScene, which clears the scene and coroutines and
    /// calls it. Each call therefore rebuilds everything, and the frame run afterwards is where the
    /// active scripts get Start.
    /// </summary>
    public static string Open()
    {
        Engine.buildScene = BuildMain;
        SceneManager.LoadScene("main");
        return Frames(1);
    }

    public static string Command(string line)
    {
        // Splits at the first space only, so "name Ann Lee" keeps "Ann Lee" as the text; a word
        // matching no case just runs one frame.
        string[] words = line.Split(' ', 2);
        string text = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "start": Click<StartGame>("Start Menu", s => s.StartTheGame()); break;
            case "credits": Click<CloseCredits>("Start Menu", s => s.OpenTheCredits()); break;
            case "ads": Click<MakeBallDrop>("Start Menu", s => s.CallRemoveAds()); break;
            case "quit": Click<TopScores>("Start Menu", s => s.Quit()); break;
            case "close": Click<CloseCredits>("Credits", s => s.CloseTheCredits()); break;
            case "drop": Click<MakeBallDrop>("Drop Ball Button", s => s.SetFalse()); break;
            case "restart": Click<MakeBallDrop>("Restart Menu", s => s.RestartTheGame()); break;
            case "name":
                Find("Name Input").GetComponent<Text>().text = text;
                Click<GetPlayerName>("Name Input", s => s.SetPlayerName());
                break;
            case "cup": Enter("Cup"); break;
            case "miss": Enter("Ball Remover"); break;
            // Ten frames of 0.1 s per second, so "wait 0.7" runs seven; the invariant culture
            // fixes the dot as decimal sign, and a missing or bad number makes float.Parse throw.
            case "wait": return Frames((int)Math.Round(float.Parse(text, CultureInfo.InvariantCulture) * 10));
        }
        return Frames(1);
    }

    static string Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(0.1f);
        }
        // Lists active objects in build order, each name followed by its Text if it has one, as in
        // "Balls Left 3"; hidden objects are left out, which is how a caller sees which panels
        // show.
        return string.Join(" | ", Engine.scene.Where(o => o.activeSelf).Select(o => (o.name + " " + o.GetComponent<Text>()?.text).Trim()));
    }

    static GameObject Find(string name) => Engine.scene.First(o => o.name == name);

    /// <summary>
    /// A hidden panel ignores the press. The script pressed is the first T anywhere in the scene,
    /// not one on the panel: "drop" checks Drop Ball Button but calls MakeBallDrop on Game.
    /// </summary>
    static void Click<T>(string panel, Action<T> press)
    {
        if (Find(panel).activeSelf)
        {
            press(Engine.scene.Select(o => o.GetComponent<T>()).First(script => script != null));
        }
    }

    static void Enter(string trigger)
    {
        // Only the first Ball is hit, and with no ball nothing is sent; every component of the
        // trigger gets the ball's collider, standing in for a physics contact.
        GameObject ball = Engine.scene.FirstOrDefault(o => o.name == "Ball");
        if (ball != null)
        {
            Find(trigger).SendMessage("OnTriggerEnter2D", ball.GetComponent<Collider2D>());
        }
    }

    static GameObject Hidden(string name, params Type[] components)
    {
        var gameObject = new GameObject(name, components);
        gameObject.SetActive(false);
        return gameObject;
    }

    static T Add<T>(string name) => new GameObject(name, typeof(T)).GetComponent<T>();

    static void BuildMain()
    {
        var startMenu = new GameObject("Start Menu", typeof(StartGame), typeof(CloseCredits), typeof(GetPlayerName), typeof(TopScores));
        var credits = Hidden("Credits");
        Text nameText = Add<Text>("Name Input");
        var dropBallButton = Hidden("Drop Ball Button");
        var makeBallDrop = Add<MakeBallDrop>("Game");
        var ball = new GameObject("Ball", typeof(Collider2D), typeof(Rigidbody2D));
        // Taken out of the scene at once, so the object given to makeBallDrop.ball never shows in
        // summaries or ball counts.
        Engine.scene.Remove(ball);

        var startGame = startMenu.GetComponent<StartGame>();
        startGame.startMenu = startMenu;
        startGame.dropBallButton = dropBallButton;
        var closeCredits = startMenu.GetComponent<CloseCredits>();
        closeCredits.credits = credits;
        closeCredits.startMenu = startMenu;
        // Private [SerializeField] fields, set by reflection as Unity's serializer does.
        void Serialize(string field, object value) =>
            typeof(GetPlayerName).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(startMenu.GetComponent<GetPlayerName>(), value);
        Serialize("userInputText", nameText);
        Serialize("inputField", nameText.gameObject);

        makeBallDrop.ball = ball;
        makeBallDrop.ballStopper = new GameObject("Ball Stopper");
        makeBallDrop.waitForSeconds = 1;
        makeBallDrop.ballsLeftText = Add<Text>("Balls Left");
        makeBallDrop.scoreText = Add<Text>("Score");
        makeBallDrop.topScoreText = Add<Text>("Top Score");
        makeBallDrop.ballDrop = Add<AudioSource>("Drop Sound");
        makeBallDrop.restartMenu = Hidden("Restart Menu", typeof(UploadPlayerScore));
        var upload = makeBallDrop.restartMenu.GetComponent<UploadPlayerScore>();
        upload.makeBallDrop = makeBallDrop;
        // Read only while building, so a new SCORES_URL takes effect at the next Open; the
        // fallback matches the score server's default address.
        upload.databaseUrl = Environment.GetEnvironmentVariable("SCORES_URL") ?? "http://127.0.0.1:5080";
        makeBallDrop.removeAds = Hidden("Remove Ads");

        var makePoints = Add<MakePoints>("Cup");
        makePoints.makeBallDrop = makeBallDrop;
        makePoints.point = Add<AudioSource>("Point Sound");
        makePoints.waitForSeconds = 1;
        Add<BallRemover>("Ball Remover").makeBallDrop = makeBallDrop;
    }
}
