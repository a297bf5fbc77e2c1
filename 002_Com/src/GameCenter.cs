using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;
using DaldaTra;

/// <summary>
/// Client of the game's server. Each call is one WWW request in a coroutine of this behaviour; the
/// player is known by the device's android id. Every call ends with its GameCenterValue handler,
/// after the value handler when there is one and the server answered Sucessful.
/// The server is named by URL.
/// </summary>
public class GameCenter : MonoBehaviour
{
    private const string URL = "http://www.game-server.example/";

    public class UserOutLB
    {
        public string Detail;
        public int Rank;
        public int Score;
    }

    /// <summary>
    /// TopPalyer: the best of the board. DownPlayer: the players just above Player, UpPlayer: the
    /// players just below, both in rank order (MainMenuStatic shows DownPlayer as the winners).
    /// </summary>
    public class leaderboardOut
    {
        public UserOutLB Player;
        public UserOutLB[] TopPalyer;
        public UserOutLB[] UpPlayer;
        public UserOutLB[] DownPlayer;
    }

    private class ServerReply : leaderboardOut
    {
        public string Result;
        public string Detail;
        public int Score;
    }

    /// <summary>
    /// The last band board downloaded for each chapter (by scene name), kept across scene loads for
    /// the rival of a run.
    /// </summary>
    public static readonly Dictionary<string, leaderboardOut> Boards = new Dictionary<string, leaderboardOut>();

    /// <summary>
    /// The player with the lowest score above Score on the chapter's last board, as the run's rival
    /// bubble shows one; null when there is none.
    /// </summary>
    public static GameManager.GamePlayLeaderboardProperty NextRecord(string Chapter, int Score)
    {
        leaderboardOut board;
        if (!Boards.TryGetValue(Chapter, out board))
        {
            return null;
        }
        UserOutLB next = null;
        foreach (UserOutLB[] players in new[] { board.TopPalyer, board.DownPlayer, board.UpPlayer })
        {
            for (int i = 0; players != null && i < players.Length; i++)
            {
                if (players[i].Score > Score && (next == null || players[i].Score < next.Score))
                {
                    next = players[i];
                }
            }
        }
        if (next == null)
        {
            return null;
        }
        Configurables config = Configurables.Instance;
        string[] profile = config.MakeDetailProperty(next.Detail).ProfileStatus.Split(config.GetSeparators(), StringSplitOptions.RemoveEmptyEntries);
        AvatarProperty[] avatars = Resources.Load<RegistryProperty>("RegistryProperty").Avatars;
        int avatar = int.Parse(profile[0]);
        return new GameManager.GamePlayLeaderboardProperty
        {
            Name = profile[1],
            Sprite = avatars[avatar >= 0 && avatar < avatars.Length ? avatar : 0].AvatarImage,
            Best = next.Score
        };
    }

    public void Register(Delegates.GameCenterValue Callback, string Detail)
    {
        StartCoroutine(Request("Register", "&Detail=" + Uri.EscapeDataString(Detail), null, Callback));
    }

    public void GetDetail(Delegates.StringValue Value, Delegates.GameCenterValue Callback)
    {
        StartCoroutine(Request("GetDetail", string.Empty, reply => Value(reply.Detail), Callback));
    }

    public void SetDetail(string Detail, Delegates.GameCenterValue Callback)
    {
        StartCoroutine(Request("SetDetail", "&Detail=" + Uri.EscapeDataString(Detail), null, Callback));
    }

    public void GetScore(string Chapter, Delegates.IntValue Value, Delegates.GameCenterValue Callback)
    {
        StartCoroutine(Request("GetScore", "&Chapter=" + Uri.EscapeDataString(Chapter), reply => Value(reply.Score), Callback));
    }

    public void SetScore(string Chapter, int Score, Delegates.GameCenterValue Callback)
    {
        StartCoroutine(Request("SetScore", string.Format("&Chapter={0}&Score={1}", Uri.EscapeDataString(Chapter), Score), null, Callback));
    }

    /// <summary>
    /// The board of the players whose score lies in [MinScore, MaxScore]: the first TopCount of it,
    /// the player if inside it, and up to AroundCount players on each side of the player. Only a
    /// band wider than one score is kept for the rival (the menu's start-up sync asks for 0 to 0).
    /// </summary>
    public void LeaderBord(string Chapter, int TopCount, int AroundCount, int MinScore, int MaxScore, Delegates.leaderboardValue Value, Delegates.GameCenterValue Callback)
    {
        string query = string.Format("&Chapter={0}&Top={1}&Around={2}&Min={3}&Max={4}", Uri.EscapeDataString(Chapter), TopCount, AroundCount, MinScore, MaxScore);
        StartCoroutine(Request("LeaderBoard", query, reply =>
        {
            if (MaxScore > MinScore)
            {
                Boards[Chapter] = reply;
            }
            Value(reply);
        }, Callback));
    }

    /// <summary>
    /// The first TopCount players of the chapter, whatever their score.
    /// </summary>
    public void KingLeaderBord(string Chapter, int TopCount, Delegates.leaderboardValue Value, Delegates.GameCenterValue Callback)
    {
        string query = string.Format("&Chapter={0}&Top={1}", Uri.EscapeDataString(Chapter), TopCount);
        StartCoroutine(Request("KingLeaderBoard", query, reply => Value(reply), Callback));
    }

    /// <summary>
    /// Requests in flight are dropped: none of their handlers is called.
    /// </summary>
    public void CancleAllProgress()
    {
        StopAllCoroutines();
    }

    private IEnumerator Request(string Api, string Query, Action<ServerReply> Received, Delegates.GameCenterValue Callback)
    {
        WWW www = new WWW(string.Format("{0}api/{1}?Player={2}{3}", URL, Api, Uri.EscapeDataString(PacketsIdentity.GetAndroidID()), Query));
        yield return www;

        ServerReply reply = null;
        GameCenterCallBack status;
        if (www.error != null)
        {
            // A host name that does not resolve means no network; any other failure means the
            // server did not answer.
            status = www.error.StartsWith("Cannot resolve") ? GameCenterCallBack.NoInternet : GameCenterCallBack.ServerDown;
        }
        else
        {
            try
            {
                reply = new JsonReader().Read<ServerReply>(www.text);
                status = (GameCenterCallBack)Enum.Parse(typeof(GameCenterCallBack), reply.Result);
            }
            catch (Exception)
            {
                status = GameCenterCallBack.ServerDown;
            }
        }
        if (status == GameCenterCallBack.Sucessful && Received != null)
        {
            Received(reply);
        }
        Callback(status);
    }
}
