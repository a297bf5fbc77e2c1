using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The online jobs through the menu scene and the game server stand-in on loopback: the leaderboard,
/// the version check, the social page check and the Ario sign-in.
/// </summary>
public class OnlineTests
{
    const string One = "Chapter_Number_One";
    const string Two = "Chapter_Number_Two";
    const string Me = "0000000000000000";

    static Configurables Config
    {
        get { return Configurables.Instance; }
    }

    static GameCenter Center
    {
        get { return UnityEngine.Object.FindObjectOfType<GameCenter>(); }
    }

    static string Text(string path)
    {
        // Reads the text of the UI object at a scene path.
        return Build.Find(path).GetComponent<Text>().text;
    }

    static bool Active(string path)
    {
        // A missing object counts as inactive instead of failing the wait.
        GameObject go = Build.Find(path);
        return go != null && go.activeInHierarchy;
    }

    /// <summary>A fresh install with the menu up; a named player ("rider", avatar 2) if high scores are given.</summary>
    static void Start(params int[] highScores)
    {
        Harness.Start(null);
        if (highScores.Length > 0)
        {
            Config.SetNickname("rider");
            Config.SetAvatarId(2, null);
            // Each high score is stored under its chapter index: 0 for the first chapter, 1 for
            // the second.
            for (int i = 0; i < highScores.Length; i++) Config.SetHighScore(i, highScores[i]);
            Config.SaveAllData();
        }
        Scenes.Load("Main_Menu");
        Harness.Do("wait 1");
    }

    /// <summary>
    /// Frames until done() holds: the server answers in real time and frames don't wait for it.
    /// </summary>
    static void Until(Func<bool> done)
    {
        Stopwatch clock = Stopwatch.StartNew();
        // The 15-second cap makes a missing answer fail at the assertion below instead of hanging
        // the test.
        while (!done() && clock.Elapsed.TotalSeconds < 15)
        {
            EngineLoop.Step();
            // The sleep gives the request threads real time between frames.
            Thread.Sleep(1);
        }
        Assert.True(done());
    }

    /// <summary>Frames for half a second of real time, for a request whose answer changes nothing.</summary>
    static void Settle()
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < 0.5)
        {
            EngineLoop.Step();
            Thread.Sleep(1);
        }
    }

    static string Detail(int avatar, string name, int maxHeart = 1)
    {
        // Builds the detail JSON; Detail(3, "old", 3) gives MaxHeart "3" and ProfileStatus
        // "3!old", with the other fields empty.
        return "{\"MaxHeart\":\"" + maxHeart + "\",\"PlayerStatus\":\"\",\"PlayerAchievement\":\"\",\"ProfileStatus\":\"" + avatar + "!" + name + "\",\"PowerupStatus\":\"\"}";
    }

    /// <summary>A player registered from another device through the game's own client, with a score per chapter.</summary>
    static void Player(string device, string detail, params int[] scores)
    {
        List<GameCenterCallBack> answers = new List<GameCenterCallBack>();
        Environment.SetEnvironmentVariable("DEVICE_ID", device);
        try
        {
            Center.Register(answers.Add, detail);
            // Waits for the registration answer before any score is sent.
            Until(() => answers.Count == 1);
            string[] chapters = { One, Two };
            for (int i = 0; i < scores.Length; i++)
            {
                Center.SetScore(chapters[i], scores[i], answers.Add);
                // A copy per pass, because the lambda would otherwise see the loop variable after
                // it has moved on.
                int count = i + 2;
                Until(() => answers.Count == count);
            }
        }
        finally
        {
            // Clearing DEVICE_ID in finally leaves the game's own calls on their default device
            // even when a wait fails.
            Environment.SetEnvironmentVariable("DEVICE_ID", null);
        }
        // Only the registration answer is checked; score answers only have to arrive.
        Assert.Equal(GameCenterCallBack.Sucessful, answers[0]);
    }

    static void Others()
    {
        // Seven players on the first chapter with 5000, 1900, 1700, 1600, 1550, 1520 and 1200.
        Player("d-omid", Detail(1, "omid"), 5000);
        Player("d-ali", Detail(1, "ali"), 1900);
        Player("d-sara", Detail(3, "sara"), 1700);
        Player("d-reza", Detail(0, "reza"), 1600);
        Player("d-nima", Detail(2, "nima"), 1550);
        Player("d-lale", Detail(2, "lale"), 1520);
        Player("d-mina", Detail(1, "mina"), 1200);
    }

    static void OpenLeaderboard()
    {
        Harness.Do("call MainMenuStatic PlayerTouched");
        Harness.Do("wait 3");
        Harness.Do("call MainMenuStatic ShowChapter");
        Harness.Do("wait 4");
        Harness.Do("call Canvas/Chapters/Item0/Leaderboard Press");
    }

    static string Row(string row, string field)
    {
        return Text("Canvas/Leaderboard/" + row + "/" + field);
    }

    [Fact]
    public void LeaderboardSyncsBothWaysAndShowsBandAndKings()
    {
        // The local player has 1500 on the first chapter and 300 on the second.
        Start(1500, 300);
        Others();
        // This device played before: the server keeps its older detail and scores.
        Player(Me, Detail(3, "old", 3), 800, 2500);

        OpenLeaderboard();
        Until(() => Active("Canvas/Leaderboard/Scroll/OtherPlayers/Loser0/Name") && Row("Scroll/OtherPlayers/Loser0", "Name") == "mina");

        // The sync takes the server's larger values: max heart 3 and 2500 on the second chapter;
        // the first chapter keeps the local 1500 over the server's 800.
        Assert.Equal(3u, Config.GetMaxHeart());
        Assert.Equal(2500, Config.GetHighScore(1));
        // Rank 7: six others are above 1500 (5000, 1900, 1700, 1600, 1550, 1520).
        Assert.Equal(new[] { "rider", "7", "1,500" }, new[] { Row("Player", "Name"), Row("Player", "Rank"), Row("Player", "Best") });
        Assert.Equal(new[] { "ali", "sara", "reza" }, new[] { Row("TopPlayers/Top0", "Name"), Row("TopPlayers/Top1", "Name"), Row("TopPlayers/Top2", "Name") });
        // The two players just above 1500 (1520 at rank 6, 1550) and the one just below (1200 at
        // rank 8) fill the band.
        Assert.Equal(new[] { "lale", "6" }, new[] { Row("Scroll/OtherPlayers/Winner0", "Name"), Row("Scroll/OtherPlayers/Winner0", "Rank") });
        Assert.Equal("nima", Row("Scroll/OtherPlayers/Winner1", "Name"));
        Assert.Equal("8", Row("Scroll/OtherPlayers/Loser0", "Rank"));
        // The run's rival: the nearest player above a score on this board.
        Assert.Equal("lale", GameCenter.NextRecord(One, 1500).Name);
        Assert.Equal(1550, GameCenter.NextRecord(One, 1520).Best);
        // At 1900 there is no nearer player above on the board, so no rival.
        Assert.Null(GameCenter.NextRecord(One, 1900));

        // The kings tab lists the top three by score, 5000 first.
        Harness.Do("set Canvas/Leaderboard/Tabs/Tab9 true");
        Until(() => Active("Canvas/Leaderboard/KingPlayers/King2/Name"));
        Assert.Equal(new[] { "omid", "ali", "sara" }, new[] { Row("KingPlayers/King0", "Name"), Row("KingPlayers/King1", "Name"), Row("KingPlayers/King2", "Name") });
        Assert.Equal("5,000", Row("KingPlayers/King0", "Best"));
    }

    [Fact]
    public void RunShowsTheNextRivalFromTheLeaderboardOncePastOwnRecordAndUploadsItsRecord()
    {
        // The local record on the first chapter is 1020, so the nearest player above is 1200.
        Start(1020);
        Others();
        OpenLeaderboard();
        // The board for the first chapter must be held before the run asks it for a rival.
        Until(() => GameCenter.Boards.ContainsKey(One));
        // Home again: the menu's start-up sync asks for an empty band, which must not replace the board.
        Scenes.Load("Main_Menu");
        Harness.Do("wait 4");
        Config.SetComic(false);
        Config.SetTutorial(true);
        // Named before the store started, this player got no first-run coins: enough for the boost.
        Config.GiveCoin(1000);
        Harness.Do("call LoadingSystem LoadChapterNumber 0");
        Harness.Do("wait 5");
        Harness.Do("call GUIController Add_Point Chapter/Canvas/GUI/Boost/Boost1000/Text");
        Harness.Do("wait 10");
        // Until the run passes the own record, the target is 1020 and the bubble shows the
        // player's own name.
        Assert.Equal(new[] { "1020", "rider" }, new[] { Text("Chapter/Canvas/GUI/NextRecord"), Text("Chapter/Canvas/GUI/Best/Bubble/Name") });

        Harness.Do("wait 12");
        // Past 1020, the target becomes the 1200 player from the held board.
        Assert.Equal(new[] { "1200", GUIController.nextRec, "mina" }, new[] { Text("Chapter/Canvas/GUI/NextRecord"), Text("Chapter/Canvas/GUI/NextRecordTitle"), Text("Chapter/Canvas/GUI/Best/Bubble/Name") });
        // The new record goes up when the player comes home.
        Harness.Do("key Space");
        Harness.Do("wait 40");
        Harness.Do("call GUIController Close_Gambeling");
        Harness.Do("wait 3");
        Harness.Do("call Chapter/Canvas/GUI/ResultMenu/ResultPanel/Home Press");
        Harness.Do("wait 4");
        int uploaded = 0;
        // Asks the server again every half second until its score matches the local record and is
        // above 1020.
        Until(() =>
        {
            Center.GetScore(One, value => uploaded = value, status => { });
            Harness.Do("wait 0.5");
            return uploaded == Config.GetHighScore(0) && uploaded > 1020;
        });
    }

    [Fact]
    public void BandHoldsOnlyScoresWithinItsLimits()
    {
        Start();
        Player("d-a", Detail(0, "a"), 1000);
        Player("d-b", Detail(0, "b"), 1001);
        Player("d-c", Detail(0, "c"), 2000);
        Player("d-d", Detail(0, "d"), 2001);

        GameCenter.leaderboardOut board = null;
        // Only scores from 1001 to 2000 are returned, ends included.
        Center.LeaderBord(One, 3, 10, 1001, 2000, value => board = value, status => { });
        Until(() => board != null);

        Assert.Null(board.Player);
        Assert.Equal(new[] { 2000, 1001 }, Array.ConvertAll(board.TopPalyer, p => p.Score));
        // 2000 and 1001 keep their overall ranks 2 and 3; 2001 holds rank 1 but lies outside the
        // band.
        Assert.Equal(new[] { 2, 3 }, Array.ConvertAll(board.TopPalyer, p => p.Rank));
    }

    [Fact]
    public void FirstRunOnAKnownDeviceRecoversItsPlayer()
    {
        Start();
        // This device already has a player on the server with 2500 and max heart 3.
        Player(Me, Detail(3, "old", 3), 2500);

        Harness.Do("call MainMenuStatic PlayerTouched");
        Harness.Do("set Canvas/Registry/Nickname/Field rider");
        Harness.Do("call Canvas/Registry/Nickname/Submit Press");
        Harness.Do("wait 1");
        Harness.Do("call Canvas/Registry/Avatar/Submit Press");
        // Registering recovers the server's record and max heart instead of starting afresh.
        Until(() => Config.GetHighScore(0) == 2500);

        Assert.True(Config.GetRegistration());
        Assert.Equal(3u, Config.GetMaxHeart());
    }

    [Fact]
    public void ServerDownShowsItsMessageAndRetryLoadsTheBoard()
    {
        Start(1500);
        Player("d-ali", Detail(1, "ali"), 1900);
        // With the server stopped, the request fails and the exception panel offers Again.
        Harness.Server.Stop();

        OpenLeaderboard();
        Until(() => Active("Canvas/Exception/Main/Message/Panel/Again"));
        Assert.Equal(ExceptionController.ServerDownTitle, Text("Canvas/Exception/Main/Message/Panel/Title"));

        Harness.Server.Start();
        Harness.Do("call Canvas/Exception/Main/Message/Panel/Again Press");
        Until(() => Active("Canvas/Leaderboard/TopPlayers/Top1/Name"));
        // After the retry, the board shows 1900 above the local 1500, and the exception panel is
        // gone.
        Assert.Equal(new[] { "ali", "rider" }, new[] { Row("TopPlayers/Top0", "Name"), Row("TopPlayers/Top1", "Name") });
        Assert.False(Active("Canvas/Exception/Main"));
    }

    [Fact]
    public void UnresolvedServerNameIsNoInternet()
    {
        Start(1500);
        // The game server's host no longer has a mapping, so the request fails before any
        // connection and is reported as no internet.
        Environment.SetEnvironmentVariable("GAME_HOSTS", Environment.GetEnvironmentVariable("GAME_HOSTS").Replace("www.game-server.example", "unmapped.example"));

        OpenLeaderboard();
        Until(() => Active("Canvas/Exception/Main/Message/Panel/Again"));
        Assert.Equal(ExceptionController.NoInternetTitle, Text("Canvas/Exception/Main/Message/Panel/Title"));
    }

    [Fact]
    public void CancelledRequestCallsNoHandler()
    {
        Start();
        // A server that answers a third of a second late, so that the request is still in flight.
        TcpListener late = new TcpListener(IPAddress.Loopback, 0);
        late.Start();
        Task answer = Task.Run(() =>
        {
            using (TcpClient client = late.AcceptTcpClient())
            {
                client.GetStream().Read(new byte[4096], 0, 4096);
                Thread.Sleep(300);
                // Content-Length 22 matches the 22-byte JSON body, so the client reads a complete
                // answer.
                byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 22\r\nConnection: close\r\n\r\n{\"Result\":\"Sucessful\"}");
                client.GetStream().Write(reply, 0, reply.Length);
            }
        });
        // Every mapped host now points at the late listener.
        Environment.SetEnvironmentVariable("GAME_HOSTS", Program.Hosts("127.0.0.1:" + ((IPEndPoint)late.LocalEndpoint).Port));
        List<GameCenterCallBack> answers = new List<GameCenterCallBack>();

        Center.Register(answers.Add, Detail(2, "rider"));
        // The cancel comes while the listener is still holding back its reply.
        Center.CancleAllProgress();
        answer.Wait();
        // The reply has been written; frames for half a second give any handler time to run.
        Settle();
        late.Stop();
        Assert.Empty(answers);
    }

    [Fact]
    public void BannedPlayerSeesTheBanMessage()
    {
        Start(1500);
        Player(Me, Detail(2, "rider"), 1500);
        // Banning this device makes the next request answer with the ban; the sync flag then stays
        // off.
        Harness.Server.Ban(Me);

        OpenLeaderboard();
        Until(() => Text("Canvas/Exception/Main/Message/Panel/Title") == ExceptionController.UserBanededTitle);
        Assert.False(Config.GetSyncData());
    }

    [Fact]
    public void VersionCheckOpensUpdateOrForcedPanel()
    {
        try
        {
            Start();
            Settle();
            Assert.False(Active("Canvas/UpdatePanel"));
            Assert.False(Active("Canvas/ForceUpdatePanel"));

            // A higher server version opens the update panel, which Later closes.
            Environment.SetEnvironmentVariable("SERVER_VERSION", "1.1");
            Harness.Do("call GetVersion TakeQuery");
            Until(() => Active("Canvas/UpdatePanel"));
            Harness.Do("call Canvas/UpdatePanel/Later Press");
            Assert.False(Active("Canvas/UpdatePanel"));

            // A forced update opens the other panel; its Download prints the store link and its
            // Exit quits.
            Environment.SetEnvironmentVariable("SERVER_FORCE_UPDATE", "true");
            Harness.Do("call GetVersion TakeQuery");
            Until(() => Active("Canvas/ForceUpdatePanel"));
            Assert.Contains("cafebazaar.ir", Harness.Do("call Canvas/ForceUpdatePanel/Download Press"));
            Harness.Do("call Canvas/ForceUpdatePanel/Exit Press");
            Assert.True(EngineLoop.QuitRequested);
        }
        finally
        {
            // Environment variables are process-wide, so they are cleared even when an assertion
            // fails.
            Environment.SetEnvironmentVariable("SERVER_VERSION", null);
            Environment.SetEnvironmentVariable("SERVER_FORCE_UPDATE", null);
        }
    }

    [Fact]
    public void SocialPageUnreachablePaysNothingUntilItLoads()
    {
        Start();
        string hosts = Environment.GetEnvironmentVariable("GAME_HOSTS");
        // The social page's host loses its mapping, so the visit fails and shows the error title.
        Environment.SetEnvironmentVariable("GAME_HOSTS", hosts.Replace("t.me", "unmapped.example"));
        int coins = Config.GetCoin();
        Harness.Do("call MainMenuStatic ShowFreeShop");
        Harness.Do("call Shop/FreePanel/Frame/Telegram Press");
        Until(() => Text("Shop/Message/Panel/Title") == "!ﺎﻄﺧ");
        Harness.Do("wait 2");
        // The failed visit pays nothing.
        Assert.Equal(coins, Config.GetCoin());

        Environment.SetEnvironmentVariable("GAME_HOSTS", hosts);
        Harness.Do("call Shop/FreePanel/Frame/Telegram Press");
        // With the mapping back, the same button pays 100 and marks the item Done.
        Until(() => Config.GetCoin() == coins + 100);
        Assert.True(Active("Shop/FreePanel/Frame/Telegram/Done"));
    }

    [Fact]
    public void ArioSignInAnswersNotSignedIn()
    {
        Start();
        // Nothing in the scenes holds the controller: its first use makes it.
        Assert.NotNull(ArioLeaderBoardController.Instance);
        // Both calls print their failure lines, which the captured output of the two commands
        // holds.
        string output = Harness.Do("call ArioLeaderBoardController SignIn") + Harness.Do("call ArioLeaderBoardController SubmitScoreToLeaderboard " + One + " 1 1500");
        Assert.Contains("ARIO CONNECTION FAILED", output);
        Assert.Contains("leaderboard 21 not shown", output);
        Assert.Contains("score 1500 for leaderboard 21 not sent", output);
    }
}
