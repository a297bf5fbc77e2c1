using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs one chapter: the comic and the countdown, the boost, the distance, coins and kills of the
/// run, pause, and on death the revive offer before the result.
/// </summary>
public class GameManager : MonoBehaviour
{
    [System.Serializable]
    public class GamePlayLeaderboardProperty
    {
        public string Name;
        public Sprite Sprite;
        public int Best;
    }

    public static GameManager instanc;

    /// <summary>
    /// The achievement tier reached for each PlayerStatusModel. Static, because the menu fills it
    /// where no GameManager exists.
    /// </summary>
    public static int[] Achiveindex = new int[Enum.GetValues(typeof(PlayerStatusModel)).Length];

    [Header("Distance")]
    public float DistanceFactor = 1f;       // meters per unit the chunks travel
    public float BoostSpeed = 3f;           // chunk speed factor while a boost runs
    public float IncreaseTime = 2f;         // seconds a gamble prize takes to count up

    [Header("Comic")]
    public float ComicSkipDelay = 2f;

    [Header("Revive")]
    public int ReviveGem = 1;               // hearts for the first revive; doubles each time

    [Header("Achievement")]
    public Animator AchiveNotify;

    private static readonly string[] _enemyTags = { "Wolf_Type_1", "Wolf_Type_2", "Wolf_Type_3", "Squirrel", "Saw", "Mushroom" };

    private PlayerController _refPlayer;
    private GUIController _refGUI;
    private ChunkGenerator _refGenerator;
    private AudioController _refAudio;
    private AchievementProperty _achievements;
    private Configurables _config;

    private float _curDistance;
    private int _coins;
    private List<int> _killsList = new List<int>();
    private int _reviveCount;
    private int _nextRecord = -1;

    private bool _counting;
    private bool _running;
    private bool _pause;
    private bool _inRevive;
    private bool _gameOver;

    private void Awake()
    {
        instanc = this;
        _config = Configurables.Instance;
        _refPlayer = FindObjectOfType<PlayerController>();
        _refGUI = FindObjectOfType<GUIController>();
        _refGenerator = FindObjectOfType<ChunkGenerator>();
        _refAudio = FindObjectOfType<AudioController>();
        // The menu switches the in-run effects off; the run's sounds play only with them on.
        _refAudio.EffectList.SetGameEffects(true);
        _achievements = Resources.Load<AchievementProperty>(AchievementProperty.ResourcePath);

        // The player raises these with no null check, so they are taken before anything moves.
        _refPlayer.ChangeSpeed += ChangeSpeed;
        _refPlayer.CoinCollected += CoinCollected;
        _refPlayer.ChangePlayerState += CheckPlayerState;
        _refGUI.TimeFinish += TimeFinish;
        _refGUI.ComicFinish += StartGame;
    }

    private void Start()
    {
        // The pool fills its lists in Awake, so every pooled enemy is there now.
        ObjectPoolManager pool = FindObjectOfType<ObjectPoolManager>();
        for (int i = 0; i < _enemyTags.Length; i++)
        {
            List<GameObject> list = pool.GetObjectList(_enemyTags[i]);
            if (list == null)
                continue;
            for (int j = 0; j < list.Count; j++)
            {
                list[j].GetComponent<EnemyController>().EnemyDead += EnemyDead;
            }
        }

        // The designers' log names the chunk that passes the hero.
        DebugController debug = FindObjectOfType<DebugController>();
        if (debug != null)
        {
            foreach (GameObject chunk in pool.GetObjectList("Chunk"))
            {
                chunk.GetComponent<ChunkController>().SetName += debug.SetChunkName;
            }
        }

        if (_config.GetComic())
        {
            StartCoroutine(ShowComic());
        }
        else
        {
            StartCoroutine(StartAfterFirstFrame());
        }
    }

    /// <summary>
    /// GUIController sets its tutorial up in its own Start: the game starts once every Start has run.
    /// </summary>
    private IEnumerator StartAfterFirstFrame()
    {
        yield return null;
        StartGame();
    }

    private IEnumerator ShowComic()
    {
        _refGUI.ShowComic();
        yield return new WaitForSeconds(ComicSkipDelay);
        _refGUI.SetComicSkip(true);
    }

    /// <summary>
    /// The first run shows the tutorial, whose close starts the countdown; later runs count down at
    /// once. The comic closes once.
    /// </summary>
    private void StartGame()
    {
        _refGUI.SetComicSkip(false);
        if (!_config.GetTutorial())
        {
            _refGUI.ShowTutorial(_config.GetLeftHand());
        }
        else
        {
            _refGUI.Play();
        }
    }

    /// <summary>
    /// Raised when a countdown ends and when the boost offer is over. The first time the hero runs
    /// in place while the starter chunks pass; once the generator has left the starter package the
    /// hero takes control.
    /// </summary>
    private void TimeFinish()
    {
        if (_pause)
        {
            _pause = false;
            Time.timeScale = 1;
            if (_running)
                _refPlayer.Play();
            if (_running || _refGenerator.Is_starter)
                _refGenerator.Play();
        }
        else if (_refGenerator.Is_starter)
        {
            _refPlayer.SetRun();
            _refGenerator.Run();
        }
        else if (!_running && !_inRevive && !_gameOver)
        {
            _running = true;
            _refPlayer.Setup();
            _refGenerator.Run();
        }
    }

    #region Distance
    public int Get_curDistanc()
    {
        return (int)_curDistance;
    }

    public int GetDistance()
    {
        return (int)_curDistance;
    }

    public void Call_CheckDistance()
    {
        if (_counting)
            return;
        _counting = true;
        SetupRecord();
        StartCoroutine(CheckDistance());
    }

    private IEnumerator CheckDistance()
    {
        while (true)
        {
            if (_running)
            {
                _curDistance += _refGenerator.GetSpeed() * Time.deltaTime * DistanceFactor;
                _refGUI.SetDistance(GetDistance());
                CheckRecord();
            }
            yield return null;
        }
    }

    /// <summary>
    /// A bought boost: the chunks race for BoostValu milliseconds while the distance counts up by
    /// the bought amount. After the first boost a second offer comes; after the second the run
    /// starts.
    /// </summary>
    public void Set_curDistance(int distance, bool secondBoost)
    {
        StartCoroutine(Boosting(distance, secondBoost));
    }

    private IEnumerator Boosting(int distance, bool secondBoost)
    {
        float time = (int)(secondBoost ? GUIController.BoostValu.second : GUIController.BoostValu.first) / 1000f;
        float start = _curDistance;
        float timer = 0;
        _refPlayer.SetRun();
        _refPlayer.Boostthund.Play();
        while (timer < time)
        {
            timer += Time.deltaTime;
            _curDistance = start + distance * Mathf.Clamp01(timer / time);
            _refGenerator.ChangeSpeed(BoostSpeed);
            _refGUI.SetDistance(GetDistance());
            yield return null;
        }
        _refPlayer.Boostthund.Stop();
        _refGenerator.ChangeSpeed();

        if (!secondBoost)
        {
            _refGUI.Call_boostWaait(true);
        }
        else
        {
            _refGenerator.Is_starter = false;
            _refGenerator.GeneratingChunk();
            Call_CheckDistance();
            _refGUI.Call_TimeFinish();
        }
    }

    /// <summary>
    /// The gamble's prize: the distance counts up by amount over IncreaseTime, then callback runs.
    /// </summary>
    public void Call_increas(int amount, Action callback)
    {
        StartCoroutine(Increase(amount, callback));
    }

    private IEnumerator Increase(int amount, Action callback)
    {
        float start = _curDistance;
        float timer = 0;
        while (timer < IncreaseTime)
        {
            timer += Time.deltaTime;
            _curDistance = start + amount * Mathf.Clamp01(timer / IncreaseTime);
            _refGUI.SetDistance(GetDistance());
            yield return null;
        }
        callback();
    }
    #endregion

    #region Rival
    /// <summary>
    /// The first record to beat is the player's own best in this chapter; once a record is passed,
    /// the bubble runs by and the next one is the nearest player above on the chapter's leaderboard.
    /// </summary>
    private void SetupRecord()
    {
        _nextRecord = _config.GetHighScore(-1);
        if (_nextRecord > 0)
        {
            _refGUI.SetupBestAvatar(new GamePlayLeaderboardProperty()
            {
                Name = _config.GetNickname(),
                Sprite = _config.GetAvatarImage(),
                Best = _nextRecord
            });
            _refGUI.ShowHideBestAvatar(true);
            _refGUI.SetNextRecord(_nextRecord);
        }
        else
        {
            _nextRecord = -1;
            _refGUI.ShowHideBestAvatar(false);
            _refGUI.SetNextRecord(-1);
        }
    }

    private void CheckRecord()
    {
        if (_nextRecord > 0 && _curDistance >= _nextRecord)
        {
            _nextRecord = -1;
            StartCoroutine(_refGUI.StartBestPlayerMove(_refGenerator.GetSpeed(), SetupNextRival));
        }
    }

    private void SetupNextRival()
    {
        GamePlayLeaderboardProperty rival = GameCenter.NextRecord(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, GetDistance());
        if (rival != null)
        {
            _refGUI.SetupBestAvatar(rival);
            _nextRecord = rival.Best;
        }
        _refGUI.ShowHideBestAvatar(rival != null);
        _refGUI.SetNextRecord(_nextRecord);
    }
    #endregion

    #region Player Events
    /// <summary>
    /// final is the fall out of the world, whose result is already shown. A zero speed while dead is
    /// the end of the die animation: the world stops and the revive is offered once.
    /// </summary>
    private void ChangeSpeed(float factor, bool final)
    {
        if (final)
        {
            _gameOver = true;
            _running = false;
            _refGenerator.Stop();
        }
        else if (_refPlayer._state == PlayerController.status.Dead)
        {
            if (factor == 0 && !_inRevive && !_gameOver)
            {
                _inRevive = true;
                _refGenerator.Stop();
                _refPlayer.Pause();
                _refGUI.StartRevive(GetRevivePrice());
            }
        }
        else
        {
            _refGenerator.ChangeSpeed(factor);
        }
    }

    private void CheckPlayerState(PlayerController.status State)
    {
        if (State == PlayerController.status.Dead)
        {
            _running = false;
        }
    }

    private void CoinCollected(int Value)
    {
        _coins += Value;
        _refGUI.CoinField.ShowScore(_coins);
        AddStatus(PlayerStatusModel.TotalCoin);
    }

    private void EnemyDead(string TagName, int BonusCoin, EnemyController.DeadType Type)
    {
        _killsList.Add(BonusCoin);
        _config.AddToPlayerStatusWithTag(TagName, 1);
        AddStatus(PlayerStatusModel.TotalKill);
    }

    /// <summary>
    /// Counts one toward a status, through the achievement check while a tier is left.
    /// </summary>
    public void AddStatus(PlayerStatusModel Status)
    {
        if (Achiveindex[(int)Status] < _achievements.AchievementList[(int)Status].Value.Length)
            _config.AddToPlayerStatus(Status, 1);
        else
            _config.AddToPlayerStatus(Status, 1u);
    }

    public void AchiveNotifyIn()
    {
        _refAudio.EffectList.Congratulation.Play();
        if (AchiveNotify != null)
            AchiveNotify.SetTrigger("Show");
    }

    public int GetCoins()
    {
        return _coins;
    }

    public int GetKills()
    {
        return _killsList.Count;
    }

    /// <summary>
    /// The bonus coins of each kill, in order.
    /// </summary>
    public List<int> GetKillsList()
    {
        return _killsList;
    }
    #endregion

    #region Pause & Revive
    public void Pasue()
    {
        _pause = true;
        Time.timeScale = 0;
        _refPlayer.Pause();
        _refGenerator.Pause();
    }

    private int GetRevivePrice()
    {
        return ReviveGem << _reviveCount;
    }

    /// <summary>
    /// Paid with hearts; the result menu has checked that there are enough.
    /// </summary>
    public void Revive()
    {
        _config.TakeHeart(GetRevivePrice());
        FreeRevive();
    }

    /// <summary>
    /// After a watched video, or once paid: the hero gets up where the killer allows and runs on.
    /// </summary>
    public void FreeRevive()
    {
        _reviveCount++;
        _inRevive = false;
        _refGenerator.Run();
        _refPlayer.Revive();
        _refPlayer.Play();
        _running = true;
    }
    #endregion
}
