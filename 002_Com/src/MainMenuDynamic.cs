/*
 * Drives the main menu's profile, achievement and online-sync behaviour. Setup must run first,
 * because every other method reads the stored _config. SetupProfile fills the profile panel and
 * the shared GameManager.Achiveindex tiers from stored player data. Nickname and avatar callbacks
 * chain into first-time registration with _gameCenter. Registration, detail recovery, score
 * recovery and score upload run as callbacks and coroutines, and each result handler decides what
 * ExceptionPanel shows and whether the data counts as synced. Closing ExceptionPanel cancels
 * pending requests and stops running coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Delegates;
using UnityEngine.UI;

public class MainMenuDynamic : MonoBehaviour
{
    #region setting
    [Header("Profile :")]
    public ProfilePanelController ProfilePanel;
    public RegistryController RegistryPanel;
    [Header("Setting :")]
    public SettingController SettingPanel;
    [Header("Powerup :")]
    public PrePlayController PrePlayPanel;
    [Header("Tapsell Panel :")]
    public ChestPanel ChestsPanel;
    [Header("Exceptions :")]
    public ExceptionController ExceptionPanel;
    [Header("Tutorial :")]
    public UiTutorialController TutorialPanel;

    public event NoneValue EvnTakeReward;
    public event NoneValue EvnFirstSetup;
    public event NoneValue EvnPlayGame;

    private Configurables _config;
    private GameCenter _gameCenter;
    #endregion

    #region Initialize
    public void Setup(Configurables config, GameCenter gameCenter)
    {
        _config = config;
        _gameCenter = gameCenter;
        // Whenever the exception panel hides, ExceptionClosed cancels game-center progress and
        // stops coroutines, so closing the panel aborts any sync still in flight.
        ExceptionPanel.EvnHidePanel += ExceptionClosed;
    }

    public void SetupProfile()
    {
        // With no cached sprite, the avatar image is looked up from the registry using the stored
        // id before it is shown.
        if (_config.GetAvatarImage() == null)
        {
            _config.SetAvatarId(_config.GetAvatarId(), RegistryPanel.GetAvatarWithID(_config.GetAvatarId()));
        }
        ProfilePanel.SetAvatar(_config.GetAvatarImage());
        // The format adds group separators from the current culture and always prints at least one
        // digit, so 1234567 shows as 1,234,567 and 0 shows as 0.
        ProfilePanel.SetCoins(_config.GetCoin().ToString("###,###,###,##0"));
        ProfilePanel.SetGems(_config.GetHeart().ToString("###,###,###,##0"));

        ProfilePanel.SetName(_config.GetNickname());
        ProfilePanel.StatusPanel.SetStatus(_config.GetPlayerStatus());
        ProfilePanel.StatusPanel.SetHighScore(_config.GetTotalHighScores().ToString("###,###,###,##0"));
        AchievementProperty achievementProperty = Resources.Load<AchievementProperty>("AchievementProperty");
        SetupAchievements(achievementProperty.AchievementList, achievementProperty.LevelImage);
        uint[] tempGameMetric = _config.GetPlayerStatus();
        // Only the first nine stats are checked, so both the status array and AchievementList need
        // at least nine entries.
        for (int i = 0; i < 9; i++)
        {
            // The index ends up at the first threshold not yet reached, or the tier count once all
            // are reached, and stays unchanged for an empty value list.
            for (int j = 0; j < achievementProperty.AchievementList[i].Value.Length; j++)
            {
                // With thresholds 10, 50 and 100 and a stat of 60, j=0 and j=1 give indices 1 and
                // 2, then 60 < 100 keeps index 2; a stat of 150 ends at 3.
                if (tempGameMetric[i] < achievementProperty.AchievementList[i].Value[j].MaxAmount)
                {
                    GameManager.Achiveindex[i] = j;
                    break;
                }
                else if (tempGameMetric[i] >= achievementProperty.AchievementList[i].Value[j].MaxAmount)
                {
                    GameManager.Achiveindex[i] = j + 1;
                }
            }
        }
    }

    public void SetupAchievements(Achievement[] AchievementList, Sprite[] LevelImages)
    {
        int[] Levels = _config.GetAchievementsLevel();
        // If no levels are stored, or their count differs from the achievement list,
        // SetAchievements is called with the last index and level 0 and the levels are read again
        // before the panel uses them.
        if (Levels == null || AchievementList.Length != Levels.Length)
        {
            _config.SetAchievements(AchievementList.Length - 1, 0);
            Levels = _config.GetAchievementsLevel();
        }
        // GetPlayerStatus is passed as a delegate, so the panel can read current stats later;
        // SetReward is the callback for claiming a reward.
        ProfilePanel.SetupAchievements(_config.GetPlayerStatus, AchievementList, Levels, LevelImages, SetReward, _config.GetLanguage());
    }

    void SetReward(int Index, AchievementValuesPackage Achievement)
    {
        AchievementProperty achievementProperty = Resources.Load<AchievementProperty>("AchievementProperty");
        // Raises this achievement's stored level by one before granting the reward.
        _config.SetAchievements(Index, _config.GetAchievementsLevelToUint()[Index] + 1);
        switch (Achievement.RewardType)
        {
            case CurrencyType.Coin:
                _config.GiveCoin(Achievement.RewardAmount);
                ProfilePanel.SetCoins(_config.GetCoin().ToString("###,###,###,##0"));
                break;
            case CurrencyType.Heart:
                _config.GiveHeart(Achievement.RewardAmount);
                ProfilePanel.SetGems(_config.GetHeart().ToString("###,###,###,##0"));
                break;
            case CurrencyType.Key:
                _config.GiveKey((uint)Achievement.RewardAmount);
                ProfilePanel.SetGems(_config.GetHeart().ToString("###,###,###,##0"));
                break;
        }
        TakeReward();
        // Rebuilds the achievement panel so it reflects the new level, then clears the sync flag
        // so the change is uploaded on the next sync.
        SetupAchievements(achievementProperty.AchievementList, achievementProperty.LevelImage);
        _config.SetSyncData(false);
    }

    public void FixedProfileCurrency()
    {
        ProfilePanel.SetCoins(_config.GetCoin().ToString("###,###,###,##0"));
        ProfilePanel.SetGems(_config.GetHeart().ToString("###,###,###,##0"));
    }
    #endregion

    #region Public Methods
    public void ShowAvatarPanel()
    {
        RegistryPanel.ShowAvatarPanel(SetAvatar, _config.GetAvatarId());
    }
    public void ShowNicknamePanel(bool close = true)
    {
        RegistryPanel.ShowNicknamePanel(SetNickame, close, _config.GetNickname());
    }
    public void ShowSettingHandler()
    {
        SettingPanel.Show();
    }
    public void ShowPrePlayer()
    {
        PrePlayPanel.Show();
    }
    public void ShowTapsellHandler()
    {
        ChestsPanel.Show();
    }
    /// <summary>
    /// FirstSetup is subscribed before registering so that it runs when the exception panel next
    /// hides; it unsubscribes itself, so it fires once.
    /// </summary>
    void FirstRegisterGameCenter()
    {
        ExceptionPanel.EvnHidePanel += FirstSetup;
        TryRegisterGameCenter();
    }

    //Begin Registered at Game Center
    void TryRegisterGameCenter()
    {
        // The whole flow is skipped while data is already marked synced, so no panel appears and
        // FirstSetup waits for a later hide.
        if (!_config.GetSyncData())
        {
            ExceptionPanel.Show();
            ExceptionPanel.ShowConnecting();
            // An already registered player skips registration and goes straight to downloading
            // stored data.
            if (_config.GetRegistration())
            {
                TryRecoveryDataGameCenter();
            }
            else
            {
                _gameCenter.Register(RegisterExceptionHeandler, _config.GetDetail());
            }
        }
    }
    //End Registered at Game Center

    //Begin Recovery data at game Center
    void TryRecoveryDataGameCenter()
    {
        ExceptionPanel.ShowDonwloading();
        _gameCenter.GetDetail(RecoveryDataCompeleted, RecoveryDataExceptionHeandler);
    }

    void RecoveryDataCompeleted(string detail)
    {
        StartCoroutine(SetPlayerDetail(detail));
    }

    IEnumerator SetPlayerDetail(string detail)
    {
        WaitForEndOfFrame step = new WaitForEndOfFrame();
        // An empty detail skips the data step and goes straight to score recovery.
        if (!string.IsNullOrEmpty(detail))
        {
            // Server data is adopted locally only on the first recovery, and that also dismisses
            // the tutorials; after that, local detail is written back to the server.
            if (!_config.GetRecovery())
            {
                _config.SetRecovery(true);
                _config.SetDetail(detail);
                TutorialPanel.DismissAllTutorial();
                yield return step;
            }
            // The result of this upload goes to RecoveryDataExceptionHeandler, where success marks
            // data as synced.
            _gameCenter.SetDetail(_config.GetDetail(), RecoveryDataExceptionHeandler);
            yield return step;
        }
        TryRecoveryScoresGameCenter();
    }
    //End Recovery data at game Center

    //Begin Recovery Scores at game Center
    void TryRecoveryScoresGameCenter()
    {
        StartCoroutine(RecoveryScoresGameCenter());
    }

    IEnumerator RecoveryScoresGameCenter()
    {
        WaitForEndOfFrame step = new WaitForEndOfFrame();
        yield return step;
        ChapterProperty chapterProperty = Resources.Load<ChapterProperty>("ChapterProperty");
        ChpaterRecoveryUtility[] chapters = chapterProperty.RecoveryChapters();
        yield return step;
        for (int i = 0; i < chapters.Length; i++)
        {
            _gameCenter.GetScore(chapters[i].ChpterName, chapters[i].SetChpaterScore, RecoveryScoreExceptionHeandler);
            // Waits one frame at a time until the chapter's callback marks its score received; a
            // failure handler stops this coroutine instead.
            while (!chapters[i].IsScoreReceived) { yield return step; }
            // High scores are stored by chapter position i, so the order of RecoveryChapters must
            // match the stored high-score indices.
            _config.SetHighScore(i, chapters[i].Score);
        }
        ExceptionPanel.Hide();
    }

    void TrySetScoresGameCenter()
    {
        StartCoroutine(SetScoreGameCenter());
    }

    IEnumerator SetScoreGameCenter()
    {
        WaitForEndOfFrame step = new WaitForEndOfFrame();
        yield return step;
        ChapterProperty chapterProperty = Resources.Load<ChapterProperty>("ChapterProperty");
        ChpaterRecoveryUtility[] chapters = chapterProperty.RecoveryChapters();
        yield return step;
        for (int i = 0; i < chapters.Length; i++)
        {
            // Each stored high score is uploaded under the chapter name, and the chapter object
            // records the returned status.
            _gameCenter.SetScore(chapters[i].ChpterName, _config.GetHighScore(i), chapters[i].ExceptionHeandler);
            while (!chapters[i].IsScoreReceived) { yield return step; }
            if (chapters[i].ScoreStatus != GameCenterCallBack.Sucessful)
            {
                // The failure handler stops all coroutines, so this loop ends at the first failed
                // chapter; a retry starts again from chapter 0.
                SetScoreExceptionHeandler(chapters[i].ScoreStatus);
            }
            yield return step;
        }
        // Reaching the end means every chapter succeeded, so the success path marks data synced
        // and hides the panel.
        SetScoreExceptionHeandler(GameCenterCallBack.Sucessful);
    }
    //End Recovery Scores at game Center

    #endregion

    #region handler events

    void SetNickame(string Nickname)
    {
        // An empty nickname means first-time setup, so the flow continues to avatar choice instead
        // of closing the registry.
        if (_config.GetNickname() == string.Empty)
        {
            _config.SetNickname(Nickname);
            ProfilePanel.SetName(_config.GetNickname());
            _config.SavePlayerProfileData();
            ShowAvatarPanel();
        }
        else
        {
            _config.SetNickname(Nickname);
            ProfilePanel.SetName(_config.GetNickname());
            _config.SavePlayerProfileData();
            RegistryPanel.Hide();
            // Editing an existing nickname only clears the sync flag, and no game-center call is
            // made here.
            _config.SetSyncData(false);
        }
    }

    void SetAvatar(int AvatarId, Sprite Image)
    {
        RegistryPanel.Hide();
        // A negative avatar id means none has been chosen yet, so this first pick starts
        // game-center registration.
        if (_config.GetAvatarId() < 0)
        {
            _config.SetAvatarId(AvatarId, Image);
            ProfilePanel.SetAvatar(_config.GetAvatarImage());
            _config.SavePlayerProfileData();
            FirstRegisterGameCenter();
        }
        else
        {
            _config.SetAvatarId(AvatarId, Image);
            ProfilePanel.SetAvatar(_config.GetAvatarImage());
            _config.SavePlayerProfileData();
            _config.SetSyncData(false);
        }
    }

    public void PlayGame()
    {
        // Chosen powerups are stored before EvnPlayGame fires, so listeners can read them from
        // _config.
        _config.SetTakenPowerup(PrePlayPanel.GetPowerupsOnFields());
        if (EvnPlayGame != null) { EvnPlayGame(); }
    }

    void TakeReward()
    {
        if (EvnTakeReward != null) { EvnTakeReward(); }
    }
    #endregion

    #region game satus completed
    void FirstSetup()
    {
        ExceptionPanel.EvnHidePanel -= FirstSetup;
        // Stops any sync coroutines and then asks MainMenuStatic to set up again; FinishFirstSetup
        // raises EvnFirstSetup when that completes.
        StopAllCoroutines();
        FindObjectOfType<MainMenuStatic>().SetupAgain(FinishFirstSetup);
    }

    void FinishFirstSetup()
    {
        if (EvnFirstSetup != null) { EvnFirstSetup(); }
    }
    #endregion

    #region Exception contorol
    void ExceptionClosed()
    {
        _gameCenter.CancleAllProgress();
        StopAllCoroutines();
    }

    //Begin Registered at Game Center Exception
    void RegisterExceptionHeandler(GameCenterCallBack Type)
    {
        switch (Type)
        {
            case GameCenterCallBack.Sucessful:
                // The recovery flag is set on a new registration, so a later detail download
                // pushes local data and never overwrites it; the local scores are then uploaded.
                _config.SetRegistration(true);
                _config.SetRecovery(true);
                TrySetScoresGameCenter();
                break;
            case GameCenterCallBack.AccessDenied:
                ExceptionPanel.ShowAccessDenied();
                break;
            case GameCenterCallBack.NoInternet:
                // The retry action passed to the panel restarts registration from the beginning.
                ExceptionPanel.ShowNoInternet(TryRegisterGameCenter);
                break;
            case GameCenterCallBack.ServerDown:
                ExceptionPanel.ShowServerDown(TryRegisterGameCenter);
                break;
            case GameCenterCallBack.UserBaneded:
                ExceptionPanel.ShowUserBaneded();
                break;
            // The account already exists on the server, so it is treated as registered and its
            // data is recovered.
            case GameCenterCallBack.ValueExist:
                _config.SetRegistration(true);
                TryRecoveryDataGameCenter();
                break;
            default:
                ExceptionPanel.Hide();
                break;
        }
    }
    //End Registered at Game Center Exception

    //Begin Recovery data at game Center Exception
    void RecoveryDataExceptionHeandler(GameCenterCallBack Type)
    {
        switch (Type)
        {
            case GameCenterCallBack.Sucessful:
                // Success does not hide the panel; score recovery continues and hides it when it
                // finishes.
                _config.SetSyncData(true);
                break;
            case GameCenterCallBack.AccessDenied:
                _config.SetSyncData(false);
                ExceptionPanel.ShowAccessDenied();
                break;
            case GameCenterCallBack.NoInternet:
                _config.SetSyncData(false);
                ExceptionPanel.ShowNoInternet(TryRecoveryDataGameCenter);
                break;
            case GameCenterCallBack.ServerDown:
                _config.SetSyncData(false);
                ExceptionPanel.ShowServerDown(TryRecoveryDataGameCenter);
                break;
            case GameCenterCallBack.UserBaneded:
                _config.SetSyncData(false);
                ExceptionPanel.ShowUserBaneded();
                break;
            default:
                _config.SetSyncData(false);
                ExceptionPanel.Hide();
                break;
        }
    }
    //End Recovery data at game Center Exception

    //Begin Recovery Scores at game Center Exception
    void SetScoreExceptionHeandler(GameCenterCallBack Type)
    {
        switch (Type)
        {
            case GameCenterCallBack.Sucessful:
                _config.SetSyncData(true);
                ExceptionPanel.Hide();
                break;
            case GameCenterCallBack.AccessDenied:
                _config.SetSyncData(false);
                // Stopping coroutines ends the upload loop that is waiting on the remaining
                // chapters.
                StopAllCoroutines();
                ExceptionPanel.ShowAccessDenied();
                break;
            case GameCenterCallBack.NoInternet:
                _config.SetSyncData(false);
                StopAllCoroutines();
                ExceptionPanel.ShowNoInternet(TrySetScoresGameCenter);
                break;
            case GameCenterCallBack.ServerDown:
                _config.SetSyncData(false);
                StopAllCoroutines();
                ExceptionPanel.ShowServerDown(TrySetScoresGameCenter);
                break;
            case GameCenterCallBack.UserBaneded:
                _config.SetSyncData(false);
                StopAllCoroutines();
                ExceptionPanel.ShowUserBaneded();
                break;
            default:
                _config.SetSyncData(false);
                StopAllCoroutines();
                ExceptionPanel.Hide();
                break;
        }
    }

    void RecoveryScoreExceptionHeandler(GameCenterCallBack Type)
    {
        switch (Type)
        {
            case GameCenterCallBack.Sucessful:
                // The panel stays open after success, because RecoveryScoresGameCenter hides it
                // once every chapter has been read.
                _config.SetSyncData(true);
                break;
            case GameCenterCallBack.AccessDenied:
                _config.SetSyncData(false);
                StopAllCoroutines();
                ExceptionPanel.ShowAccessDenied();
                break;
            case GameCenterCallBack.NoInternet:
                _config.SetSyncData(false);
                StopAllCoroutines();
                ExceptionPanel.ShowNoInternet(TryRecoveryScoresGameCenter);
                break;
            case GameCenterCallBack.ServerDown:
                _config.SetSyncData(false);
                StopAllCoroutines();
                ExceptionPanel.ShowServerDown(TryRecoveryScoresGameCenter);
                break;
            case GameCenterCallBack.UserBaneded:
                _config.SetSyncData(false);
                StopAllCoroutines();
                ExceptionPanel.ShowUserBaneded();
                break;
            default:
                _config.SetSyncData(false);
                StopAllCoroutines();
                ExceptionPanel.Hide();
                break;
        }
    }
    #endregion
}
