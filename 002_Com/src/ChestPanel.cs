/*
 * Runs a chest shop where keys are spent to open a chest of cards, and where rewarded videos earn
 * keys up to a limit per cooldown period. Awake subscribes to the ad plugin and the card panel.
 * Setup must run before Show or any chest click, because it stores the config and audio references
 * and links each chest to its package by index. Choosing a chest spends its key cost and runs a
 * coroutine that swaps in the card panel; taking the cards credits each reward, saves, and raises
 * EvnBuy after a short delay. A finished video grants one key and, if no cooldown is running,
 * records the day and the minute of day, from which GetTime and Update count down until the
 * watched count resets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DataBeenLibrary;

public class ChestPanel : MonoBehaviour
{
    /// <summary>
    /// Raised by ChangeCurrency 0.1 s after rewards are taken, or after the card panel reports a
    /// purchase, so listeners can refresh currency displays.
    /// </summary>
    public event Delegates.NoneValue EvnBuy;

    public Animator MainAnimator;
    [Header("Panels")]
    public CardsPanel CardPanel;
    public GameObject ChestsPanel;
    public MessageController MessagePanel;
    [Header("Fields")]
    public Button CloseButton;
    public Text KeyField;
    public Text Timer;
    public Button TapsellButton;
    public Image[] TapsellPoints;
    [Header("Packages")]
    [Tooltip("Minute")]
    public int RestTime = 60 * 9;
    /// <summary>
    /// Overwritten in every Update with the seconds left in the current minute.
    /// </summary>
    private int second = 60;

    [Header("Chests")]
    public Image ChestBackground;
    public ChestProperty[] ChestList;
    public ChestPackage[] PackageList;
    [Header("Sounds")]
    public DialogPackage VideoDialogs;
    public DialogTimes SelectChest;
    public DialogTimes SelectTake;

    /// <summary>
    /// Set when the player asks for a video; VideoAvabled shows an ad only while it is true, so
    /// availability that arrives after a cancel is ignored.
    /// </summary>
    private bool _wantVideo = false;
    /// <summary>
    /// True while the cooldown is being counted; it keeps TimerCheck looping and stops
    /// PlayerFinishedVideo from stamping a new start time.
    /// </summary>
    private bool _timerVideo = false;
    private Configurables _config;
    private AudioController _refAudioController;
    private TapsellPlugin _refTapsellPlugin;
    /// <summary>
    /// Minutes in one day; GetTime adds this once for each day that has passed.
    /// </summary>
    public const int MaxMinute = 1440;
    private int LastMinute;
    /// <summary>
    /// Cached hours:minutes text from GetTime, to which Update appends seconds; it is refreshed
    /// when the clock reaches second 59.
    /// </summary>
    private string TempResult = string.Empty;

    public void Awake()
    {
        _refTapsellPlugin = FindObjectOfType<TapsellPlugin>();
        _refTapsellPlugin.Reset();
        _refTapsellPlugin.EvnShowAdFinished += PlayerFinishedVideo;
        _refTapsellPlugin.EvnStatusAd += SetVideoStatus;
        _refTapsellPlugin.EvnErrorAd += SetVideoError;
        _refTapsellPlugin.EvnAvailableAd += VideoAvabled;

        // Reward taking and purchases inside the card panel are routed back to this panel.
        CardPanel.TakeReward += TakeRewards;
        CardPanel.EvnBuy += FixedCurrency;
    }

    public void Setup(Configurables Config, AudioController AudioRef)
    {
        _config = Config;
        _refAudioController = AudioRef;
        // ChestList and PackageList are paired by index, so PackageList needs at least as many
        // entries as ChestList; each chest gets its index so ChestSelected can find its package.
        for (int i = 0; i < ChestList.Length; i++)
        {
            ChestList[i].SetProperty(i, PackageList[i].Key, PackageList[i].DisplayPercent);
            ChestList[i].SelectChest += ChestSelected;
        }
        CardPanel.Setup(Config, AudioRef);
    }

    private void ChestSelected(int Index)
    {
        _refAudioController.PlayDialog(SelectChest, AudioClipType.Chest);
        // Spends the package's key cost; CheckVideoButton only makes chests clickable when their
        // cost is at most the current key count. The format shows 1234 as "1,234" and 0 as "0".
        _config.TakeKey(PackageList[Index].Key);
        KeyField.text = _config.GetKey().ToString("###,###,###,##0");
        StartCoroutine(SetupCardPanel(PackageList[Index]));
    }

    /// <summary>
    /// The remaining time is RestTime − (current minute of day + 1440 per day passed − saved
    /// minute). Example: saved day 5 at minute 600, now day 5 at minute 700, so 100 minutes have
    /// passed and 440 remain, shown as "7:20". With wantMin the raw number is returned, which may
    /// be negative. Otherwise a value at or below zero resets the points, and a positive one marks
    /// the timer as running.
    /// </summary>
    private string GetTime(bool wantMin = false)
    {
        string tempResult = "00:00";
        // Only the day of month is saved; a smaller day now means the month has turned since.
        int pastDay = DateTime.Now.Day - _config.GetDay();
        if (pastDay < 0)
        {
            DateTime lastMonth = DateTime.Now.AddMonths(-1);
            pastDay += DateTime.DaysInMonth(lastMonth.Year, lastMonth.Month);
        }
        int minutes = 0;
        int lastMinutes = _config.GetMinute();
        int RightNow = DateTime.Now.Minute;
        RightNow += DateTime.Now.Hour * 60;
        for (int i = 0; i < pastDay; i++)
        {
            RightNow += MaxMinute;
        }
        // Makes the elapsed time relative to the saved start minute.
        RightNow -= lastMinutes;
        RightNow = RestTime - RightNow;
        if (wantMin)
        {
            // Returns before the reset and the timer flag, so Update can poll with this path
            // without changing any state.
            return RightNow.ToString();
        }
        if (RightNow <= 0)
        {
            // Stops every coroutine on this component, including TimerCheck, and clears the
            // watched count.
            ResetPoints();
            return tempResult;
        }
        if (RightNow < 60)
        {
            if (RightNow < 10)
            {
                tempResult = string.Format("00:0{0}", RightNow.ToString());
            }
            else
            {
                tempResult = string.Format("00:{0}", RightNow.ToString());
            }
        }
        else
        {
            // Splits the minutes into hours and the rest; for example 545 gives "09:05".
            minutes = RightNow / 60;
            RightNow = RightNow % 60;
            if (RightNow < 10)
            {
                tempResult = string.Format("0{0}:0{1}", minutes.ToString(), RightNow.ToString());
            }
            else
            {
                tempResult = string.Format("{0}:{1}", minutes.ToString(), RightNow.ToString());
            }
        }
        // Marks the cooldown as running so that Show does not start a second TimerCheck.
        _timerVideo = true;
       
        return tempResult;
    }

    public void PlayerWantVideo()
    {
        // Asks the ad plugin to cache an ad; the ad is shown later by VideoAvabled, and the
        // loading message's cancel runs VideoFail.
        _refAudioController.PlayDialog(VideoDialogs.GetDialog());
        _wantVideo = true;
        MessagePanel.ShowLoading("ﺪﯿﻨﮐ ﺮﺒﺻ ًﺎﻔﻄﻟ", VideoFail);
        _refTapsellPlugin.CacheKeyAd();
        // Keeps a persistent count of video requests in PlayerPrefs (0 when unset) and sends the
        // new total as a custom analytics event.
        PlayerPrefs.SetInt("Tapsell_Key", PlayerPrefs.GetInt("Tapsell_Key") + 1);
        DaldaTra.CustomEventInfo _eventInfo = new DaldaTra.CustomEventInfo();
        _eventInfo.key = "Tapsell_Key";
        _eventInfo.value = PlayerPrefs.GetInt("Tapsell_Key").ToString();
        DaldaTra.CustomEventInfo[] _eventsInfo = new DaldaTra.CustomEventInfo[] { _eventInfo };
        DataBeen.SendCustomEventData("Tapsell_Key", _eventsInfo);
    }

    public void CheckVideoButton()
    {
        // The number of point images sets the video limit: the button stays enabled while the
        // watched count is below TapsellPoints.Length.
        TapsellButton.interactable = _config.GetWatched() < TapsellPoints.Length;
        for (int i = 0; i < ChestList.Length; i++)
        {
            ChestList[i].SetInteractive(PackageList[i].Key <= _config.GetKey());
        }
    }

    public void CheckVideoPoint()
    {
        // Hides the points whose index is below the watched count; for example, 2 watched out of 3
        // hides points 0 and 1.
        for (int i = 0; i < TapsellPoints.Length; i++)
        {
            if (i < _config.GetWatched())
            {
                TapsellPoints[i].enabled = false;
            }
            else
            {
                TapsellPoints[i].enabled = true;
            }
        }
    }

    public void Show()
    {
        KeyField.text = _config.GetKey().ToString("###,###,###,##0");
        MessagePanel.Reset();
        if (!CloseButton.gameObject.activeSelf)
        {
            // Brings back the close button, which SetupCardPanel hides while cards are being
            // chosen.
            CloseButton.gameObject.SetActive(true);
        }
        CardPanel.gameObject.SetActive(false);
        ChestsPanel.SetActive(true);
        CheckVideoButton();
        CheckVideoPoint();
        // The cooldown's timer, stopped by Hide, runs again while watched points are used.
        if (!_timerVideo && _config.GetWatched() > 0)
            StartCoroutine(TimerCheck());
        MainAnimator.SetBool("Show", true);
    }

    public void Hide()
    {
        // Clearing the flag ends TimerCheck's loop; VideoFail also cancels any pending video
        // request.
        _timerVideo = false;
        VideoFail();
        MainAnimator.SetBool("Show", false);
    }



    private IEnumerator TimerCheck()
    {
        // Waits 30 seconds between refreshes.
        WaitForSeconds halfMinute = new WaitForSeconds(30);
        // This first call also sets _timerVideo when time remains, and that is what lets the loop
        // below run.
        Timer.text = GetTime();
        while (_timerVideo)
        {
            Timer.text = GetTime();
            yield return halfMinute;
        }
    }

    private void ResetPoints()
    {
        // StopAllCoroutines also ends a chest-opening sequence that is still running.
        StopAllCoroutines();
        _timerVideo = false;
        _config.SetWatched(0);
        CheckVideoButton();
        CheckVideoPoint();
    }

    private IEnumerator SetupCardPanel(ChestPackage ScelectedChest)
    {
        // Runs in order: a 1 s loading message, a panel swap, then one frame so the card panel is
        // active before Open and SetItemsInChest use it.
        WaitForEndOfFrame step = new WaitForEndOfFrame();
        MessagePanel.ShowLoading("ﺪﯿﻨﮐ ﺮﺒﺻ ًﺎﻔﻄﻟ");
        yield return new WaitForSeconds(1);
        ChestsPanel.gameObject.SetActive(false);
        CardPanel.gameObject.SetActive(true);
        yield return step;
        // Sorters stay on while the cards are set up and are turned off after the random pick.
        CardPanel.SetSorters(true);
        // The close button is hidden, so the card panel is left through TakeRewards, which calls
        // Hide.
        CloseButton.gameObject.SetActive(false);
        CardPanel.Open(ScelectedChest.CardAmount, ScelectedChest.DisplayPercent);
        ChestBackground.sprite = ScelectedChest.ChestImage;
        yield return step;
        CardPanel.SetItemsInChest(ScelectedChest.ItemsList, ScelectedChest.ChancePercent); ;
        yield return new WaitForSeconds(.1f);
        CardPanel.SetRandomItem();
        yield return new WaitForSeconds(.4f);
        CardPanel.SetSorters(false);
        MessagePanel.ClearAll();
    }

    private void TakeRewards(CardType[] Rewards, int[] Combo, int CardAmount)
    {
        _refAudioController.PlayDialog(SelectTake, AudioClipType.Chest);
        Hide();
        // Rewards and Combo are paired by index, and only the first CardAmount entries are used;
        // Combo[i] is the amount given. Card types not listed in the switch give nothing.
        for (int i = 0; i < CardAmount; i++)
        {
            switch (Rewards[i])
            {
                case CardType.Dunky:
                    _config.AddPowerup(PowerupType.Dunky, Combo[i]);
                    break;
                case CardType.Magnet:
                    _config.AddPowerup(PowerupType.Magnet, Combo[i]);
                    break;
                case CardType.Shield:
                    _config.AddPowerup(PowerupType.Shield, Combo[i]);
                    break;
                case CardType.Bolt:
                    _config.AddPowerup(PowerupType.Bolt, Combo[i]);
                    break;
                case CardType.Coin:
                    _config.GiveCoin(Combo[i]);
                    break;
                case CardType.Heart:
                    _config.GiveHeart(Combo[i]);
                    break;
                case CardType.Key:
                    _config.GiveKey((uint)Combo[i]);
                    break;
                case CardType.Stick:
                    _config.AddStick((uint)Combo[i]);
                    break;
            }
        }
        // Currency listeners are notified before the rewards are saved.
        FixedCurrency();
        _config.SaveAllData();
    }

    private IEnumerator ChangeCurrency()
    {
        // Waits one tenth of a second before raising EvnBuy.
        yield return new WaitForSeconds(.1f);
        if (EvnBuy != null)
        {
            EvnBuy();
        }
    }

    public void FixedCurrency()
    {
        StartCoroutine(ChangeCurrency());
    }

    private void PlayerFinishedVideo(bool completed)
    {
        if (completed)
        {
            _wantVideo = false;
            MessagePanel.ClearAll();
            // Counts the view and grants one key for each completed video.
            _config.TakeVideo();
            _config.GiveKey(1);
            KeyField.text = _config.GetKey().ToString("###,###,###,##0");
            CheckVideoButton();
            CheckVideoPoint();
            // The start is stamped only when no cooldown is running, so the period runs from the
            // first video. The minute of day for 14:30 is 870.
            if (!_timerVideo)
            {
                int minutes = DateTime.Now.Minute;
                minutes += DateTime.Now.Hour * 60;
                _config.SetDate(DateTime.Now.Day, minutes);
                _config.SaveTapsellData();
                StartCoroutine(TimerCheck());
            }
        }
        else
        {
            // For an incomplete video only a message is shown; it has no retry, and it closes
            // through VideoFail.
            MessagePanel.ShowMessage("ﺩﻮﺑ ﻖﻓﻮﻣﺎﻧ", ".ﻩﺪﻧﺎﻣ ﻡﺎﻤﺗﺎﻧ ﻮﯾﺪﯾﻭ", VideoFail);
        }
    }

    private void VideoAvabled()
    {
        // Ignores availability that arrives when no video is wanted.
        if (!_wantVideo)
            return;
        MessagePanel.ShowMessage("ﺪﺷ ﻡﺎﺠﻧﺍ ﺖﯿﻘﻓﻮﻣ ﺎﺑ", "...ﺎﺷﺎﻤﺗ ﻝﺎﺣ ﺭﺩ", VideoFail);
        _refTapsellPlugin.ShowAd();
    }

    private void VideoFail()
    {
        MessagePanel.ClearAll();
        _wantVideo = false;
    }

    /// <summary>
    /// Used as the retry action in error messages; it shows loading again and requests another ad.
    /// </summary>
    private void RetryVideo()
    {
        MessagePanel.ShowLoading("ﺪﯿﻨﮐ ﺮﺒﺻ ًﺎﻔﻄﻟ", VideoFail);
        _refTapsellPlugin.CacheAd();
    }

    private void SetVideoStatus(TapsellStatus Status)
    {
        // Expiring shows a loading message; the other statuses show a message with retry and
        // cancel actions.
        switch (Status)
        {
            case TapsellStatus.Expiring:
                MessagePanel.ShowLoading(".ﺪﯿﻨﮐ ﺵﻼﺗ ﺩﺪﺠﻣ ًﺎﻔﻄﻟ", VideoFail);
                break;
            case TapsellStatus.NoAvailable:
                MessagePanel.ShowMessage("ﺩﻮﺑ ﻖﻓﻮﻣﺎﻧ", "!ﺖﺴﯿﻧ ﺩﻮﺟﻮﻣ ﻮﯾﺪﯾﻭ", RetryVideo, VideoFail);
                break;
            case TapsellStatus.NoNetwork:
                MessagePanel.ShowMessage("ﺩﻮﺑ ﻖﻓﻮﻣﺎﻧ", "!ﺖﺴﯿﻧ ﺱﺮﺘﺳﺩ ﺭﺩ ﺖﻧﺮﺘﻨﯾﺍ", RetryVideo, VideoFail);
                break;
            default:
                MessagePanel.ShowMessage("!ﺎﻄﺧ", "!ﺺﺨﺸﻣﺎﻧ", RetryVideo, VideoFail);
                break;
        }
    }

    private void SetVideoError(string error)
    {
        MessagePanel.ShowMessage("!ﺎﻄﺧ", error, RetryVideo, VideoFail);
    }

    /// <summary>
    /// While the object is active and time remains, shows the cached hours:minutes text plus a
    /// seconds countdown of 59 minus the current second; at second 47 this appends ":12", and at
    /// second 55 ":04". Otherwise it shows "00:00:00".
    /// </summary>
    private void Update()
    {
        if (gameObject.activeInHierarchy && int.Parse(GetTime(true)) > 0)
        {
            second = DateTime.Now.Second;
            second = 59 - second;
            if (TempResult == string.Empty)
            {
                TempResult = GetTime();
            }
            if (second < 10)
            {
                Timer.text = TempResult + string.Format(":0{0}", second);
            }
            else
            {
                Timer.text = TempResult + ":" + second;
            }
            if (DateTime.Now.Second >= 59)
            {
                TempResult = GetTime();
            }
        }
        else
        {
            Timer.text = "00:00:00";
        }
    }
}

/// <summary>
/// Chest settings in the Inspector: Key is the key cost; CardAmount and DisplayPercent go to
/// CardPanel.Open, and ItemsList and ChancePercent go to SetItemsInChest.
/// </summary>
[Serializable]
public class ChestPackage
{
    public Sprite ChestImage;
    public uint Key;
    public int ChancePercent;
    public int DisplayPercent;
    public int CardAmount;
    public CardType[] ItemsList;
}
