using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The end of a run: first the revive offer (hearts or a video, while its timer runs), then the
/// result page, which saves what the run earned. Its requests go to GUIController through
/// EvnSendMessage.
/// </summary>
public class ResultMenu : MonoBehaviour
{
    public event Delegates.MessageTypeValue EvnSendMessage;

    [Header("Revive")]
    public GameObject RevivePanel;
    public Text ReviveGemText;
    public Text ReviveTimeText;
    public Image ReviveTimeImage;

    [Header("Result")]
    public GameObject ResultPanel;
    public Text DistanceText;
    public Text KillsText;
    public Text CoinText;
    public Text HighScoreText;
    public GameObject NewRecord;

    [Header("Wallet")]
    public Text TotalCoinText;
    public Text TotalHeartText;

    private Configurables _config;
    private TapsellPlugin _refTapsell;
    private int _reqGem;
    private float _reviveTime;
    private float _reviveTimer;
    private bool _inRevive;
    private Coroutine _reviveRoutine;

    private void Awake()
    {
        _config = Configurables.Instance;
        _refTapsell = FindObjectOfType<TapsellPlugin>();
    }

    public void MakeMessage(MessageType2 Type)
    {
        if (EvnSendMessage != null)
            EvnSendMessage(Type);
    }

    #region Revive
    public void ShowRevive(int reqGem, float reviveTime)
    {
        gameObject.SetActive(true);
        ResultPanel.SetActive(false);
        RevivePanel.SetActive(true);
        _reqGem = reqGem;
        _reviveTime = reviveTime;
        _reviveTimer = reviveTime;
        _inRevive = true;
        ReviveGemText.text = reqGem.ToString();
        FixedAllField();
        StartTimer();
    }

    private void StartTimer()
    {
        StopTimer();
        _reviveRoutine = StartCoroutine(ReviveTimer());
    }

    private void StopTimer()
    {
        if (_reviveRoutine != null)
        {
            StopCoroutine(_reviveRoutine);
            _reviveRoutine = null;
        }
    }

    /// <summary>
    /// When the time runs out the revive is lost and the run ends.
    /// </summary>
    private IEnumerator ReviveTimer()
    {
        while (_reviveTimer > 0)
        {
            ReviveTimeText.text = Mathf.CeilToInt(_reviveTimer).ToString();
            ReviveTimeImage.fillAmount = _reviveTimer / _reviveTime;
            _reviveTimer -= Time.deltaTime;
            yield return null;
        }
        _reviveRoutine = null;
        GiveUp();
    }

    /// <summary>
    /// Button: revive with hearts, or open the heart shop when there are too few.
    /// </summary>
    public void Revive()
    {
        if (!_inRevive)
            return;
        StopTimer();
        if (_config.GetHeart() >= _reqGem)
        {
            CloseRevive();
            MakeMessage(MessageType2.Revive);
        }
        else
        {
            MakeMessage(MessageType2.Heart);
        }
    }

    /// <summary>
    /// Button: revive for a video watched to the end.
    /// </summary>
    public void Video()
    {
        if (!_inRevive)
            return;
        StopTimer();
        _refTapsell.Reset();
        _refTapsell.EvnShowAdFinished += VideoFinished;
        _refTapsell.EvnAvailableAd += _refTapsell.ShowAd;
        _refTapsell.EvnErrorAd += VideoFailed;
        _refTapsell.CacheAd();
    }

    private void VideoFinished(bool completed)
    {
        _refTapsell.Reset();
        if (completed)
        {
            CloseRevive();
            MakeMessage(MessageType2.Video);
        }
        else
        {
            StartTimer();
        }
    }

    private void VideoFailed(string error)
    {
        _refTapsell.Reset();
        StartTimer();
    }

    /// <summary>
    /// Button: no revive. The gamble comes before the result.
    /// </summary>
    public void GiveUp()
    {
        if (!_inRevive)
            return;
        StopTimer();
        CloseRevive();
        GUIController.instanc.Call_Show_Gambeling(() => MakeMessage(MessageType2.GameOver));
    }

    private void CloseRevive()
    {
        _inRevive = false;
        RevivePanel.SetActive(false);
    }

    /// <summary>
    /// The shop reports a purchase: revive now if the hearts suffice, else the timer goes on.
    /// </summary>
    public void CheckRevive()
    {
        FixedAllField();
        if (!_inRevive)
            return;
        if (_config.GetHeart() >= _reqGem)
            Revive();
        else
            StartTimer();
    }

    /// <summary>
    /// The shop closed with no purchase: the revive timer goes on.
    /// </summary>
    public void ShowClosed()
    {
        FixedAllField();
        if (_inRevive && _reviveRoutine == null)
            StartTimer();
    }
    #endregion

    #region Result
    public void FixedAllField()
    {
        TotalCoinText.text = _config.GetCoin().ToString("###,###,###,##0");
        TotalHeartText.text = _config.GetHeart().ToString("###,###,###,##0");
    }

    /// <summary>
    /// Coins earned are the coins picked up plus each kill's bonus. The distance becomes the
    /// chapter's high score when it beats it, and everything is saved.
    /// </summary>
    public void StartCalculate(int distance, int kills, List<int> killsList)
    {
        gameObject.SetActive(true);
        RevivePanel.SetActive(false);
        ResultPanel.SetActive(true);

        int coins = GameManager.instanc.GetCoins();
        for (int i = 0; i < killsList.Count; i++)
        {
            coins += killsList[i];
        }
        _config.GiveCoin(coins);

        int chapter = _config.GetCurChapter();
        bool newRecord = distance > _config.GetHighScore(chapter);
        if (newRecord)
        {
            _config.SetHighScore(chapter, distance);
            // Marks local data as changed since the last sync: the menu uploads the new record.
            _config.SetSyncData(false);
        }
        _config.SaveAllData();
        PlayerPrefs.Save();

        DistanceText.text = distance.ToString("###,###,###,##0");
        KillsText.text = kills.ToString("###,###,###,##0");
        CoinText.text = coins.ToString("###,###,###,##0");
        HighScoreText.text = _config.GetHighScore(chapter).ToString("###,###,###,##0");
        NewRecord.SetActive(newRecord);
        FixedAllField();
    }
    #endregion
}
