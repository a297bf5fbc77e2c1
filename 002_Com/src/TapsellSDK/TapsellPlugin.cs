/*
 * Wraps two ad SDKs behind one Unity component and reports their outcomes through four events.
 * Tapsell serves cached ads for a revive zone and a key zone: CacheAd or CacheKeyAd requests one,
 * onAdAvailableAd stores its id and sets _availableAd, ShowAd displays that id, and onFinishedAd
 * reports completion. Tapligh serves the lowercase showAd path: showAd resets the retry counter
 * and starts a load, OnAdReady shows the loaded ad, OnLoadError retries, and OnAdResult maps the
 * results onto the events. Awake must run first, because it initialises both SDKs and attaches the
 * callbacks the other methods depend on.
 */
using System;
using TapsellSDK;
using UnityEngine;

#region Tapsell Class

namespace TapsellSDK
{
    [Serializable]
    public class TapsellResult
    {
        public string adId;
        public string zoneId;
    }

    public class TapsellError
    {
        public string zoneId;
        public string error;
    }

    [Serializable]
    public class TapsellAdFinishedResult
    {
        public string adId;
        public string zoneId;
        public bool completed;
        public bool rewarded;
    }
}

#endregion

public class TapsellPlugin : MonoBehaviour
{
    /// <summary>
    /// Only onAdAvailableAd sets this to true; ShowAd, every other Tapsell callback and several
    /// Tapligh results clear it. One flag serves both the revive and the key zone.
    /// </summary>
    private bool _availableAd;
    /// <summary>
    /// Id from the latest onAdAvailableAd, whichever zone asked for it; ShowAd passes it to
    /// Tapsell.showAd.
    /// </summary>
    private string _adId = string.Empty;
    private readonly string ReviveZoneId = "YOUR_REVIVE_ZONE_ID";
    private readonly string KeyZoneId = "YOUR_KEY_ZONE_ID";
    /// <summary>
    /// Counts failed Tapligh loads of one showAd request against the retry limit in OnLoadError.
    /// </summary>
    private int TryTaplighCount;

    /// <summary>
    /// Raised with Tapsell's completed flag from onFinishedAd, or with true when Tapligh reports
    /// AD_VIEWED_COMPLETELY.
    /// </summary>
    public event Delegates.BoolValue EvnShowAdFinished;

    public event Delegates.StringValue EvnErrorAd;
    
    public event Delegates.NoneValue EvnAvailableAd;

    /// <summary>
    /// Carries NoAvailable, NoNetwork or Expiring from both SDK paths.
    /// </summary>
    public event Delegates.StatusAdValue EvnStatusAd;


    /// <summary>
    /// The reward listener and the Tapligh load listeners are attached here, so they are in place
    /// before this class sends any request.
    /// </summary>
    private void Awake()
    {
        Tapsell.initialize("YOUR_TAPSELL_APP_KEY");
        Tapsell.setDebugMode(true);

        Tapsell.setRewardListener(onFinishedAd);


        TaplighInterface.Instance.InitializeTapligh("YOUR_TAPLIGH_APP_KEY");

        TaplighInterface.Instance.SetTestEnable(false);

        TaplighInterface.Instance.OnLoadReadyListener = OnAdReady;
        TaplighInterface.Instance.OnLoadErrorListener = OnLoadError;
    }

    /// <summary>
    /// Shows the Tapligh ad as soon as one loads; the token is only logged.
    /// </summary>
    public void OnAdReady(string token)
    {
        Debug.Log("LOAD SUCCESSFULL. THE TOKEN IS : " + token);            
        TaplighInterface.Instance.ShowAd("YOUR_TAPLIGH_AD_UNIT_CODE");
    }

    /// <summary>
    /// showAd starts TryTaplighCount at 0. Failures 1 to 4 each trigger another LoadAd, and the
    /// fifth failure (count 5) gives up, clears the flag and reports NoNetwork. One showAd
    /// therefore makes at most five load attempts.
    /// </summary>
    public void OnLoadError(LoadErrorStatus error)
    {
        TryTaplighCount += 1;
        Debug.Log("ON LOAD ERROR : " + error.ToString() );

        if(TryTaplighCount < 5)
        {
           TaplighInterface.Instance.LoadAd("YOUR_TAPLIGH_AD_UNIT_CODE");
        }
        else
        {
            _availableAd = false;

            // The null check keeps the call from throwing when nothing is subscribed.
            if (EvnStatusAd != null)
                EvnStatusAd(TapsellStatus.NoNetwork);
        }
    }

    public void showAd()
    {
        TryTaplighCount = 0;
        // The result and reward listeners are attached on every call, after the counter reset that
        // OnLoadError relies on.
        TaplighInterface.Instance.OnAdListener = OnAdResult;
        TaplighInterface.Instance.OnRewardReadyListener = onGetRewardFinished;
        TaplighInterface.Instance.LoadAd("YOUR_TAPLIGH_AD_UNIT_CODE");
    }

    public void OnAdResult(AdResult result, string token)
    {
        Debug.Log("The token is->"+token);
        // BAD_TOKEN_USED and NO_AD_READY map to NoAvailable, and INTERNAL_ERROR and
        // NO_INTERNET_ACSSES map to NoNetwork. Only AD_VIEWED_COMPLETELY raises
        // EvnShowAdFinished(true); the click and close results are logged without changing any
        // state.
        switch (result)
        {
            case AdResult.BAD_TOKEN_USED:

                Debug.Log("SHOW AD RESULT : BAD TOKEN ");
                _availableAd = false;

                if (EvnStatusAd != null)
                    EvnStatusAd(TapsellStatus.NoAvailable);

                break;

            case AdResult.INTERNAL_ERROR:

                Debug.Log("SHOW AD RESULT : INTERNAL ERROR");
                _availableAd = false;

                if (EvnStatusAd != null)
                    EvnStatusAd(TapsellStatus.NoNetwork);

                break;

            case AdResult.NO_AD_READY:

                Debug.Log("SHOW AD RESULT : NO ADD READY ");
                _availableAd = false;

                if (EvnStatusAd != null)
                    EvnStatusAd(TapsellStatus.NoAvailable);

                break;

            case AdResult.NO_INTERNET_ACSSES:

                Debug.Log("SHOW AD RESULT : NO INTERNET ACCESS");
                _availableAd = false;

                if (EvnStatusAd != null)
                    EvnStatusAd(TapsellStatus.NoNetwork);

                break;

            case AdResult.AD_VIEWED_COMPLETELY:

                Debug.Log("SHOW AD RESULT : AD VIEW COMPLETELTY");
                _availableAd = false;

                if (EvnShowAdFinished != null)
                    EvnShowAdFinished(true);

                break;

            case AdResult.AD_CLICKED:

                Debug.Log("SHOW AD RESULT : AD CLICKED");

                break;

            case AdResult.AD_IMAGE_CLOSED:

                Debug.Log("SHOW AD RESULT : AD IMAGE CLOSED");

                break;

            case AdResult.AD_VIDEO_CLOSED_AFTER_FULL_VIEW:

                Debug.Log("SHOW AD RESULT : AD CLOSED AFTRE FULL VIEW");

                break;

            case AdResult.AD_VIDEO_CLOSED_ON_VIEW:

                Debug.Log("SHOW AD RESULT : AD VIDEO CLOSED ON VIEW");

                break;

          

        }
    }

    private void onGetRewardFinished(string reward)
    {
        Debug.Log("Reward is->"+reward);
    }

    /// <summary>
    /// EvnStatusAd stays attached. Because this MonoBehaviour method is named Reset, Unity also
    /// calls it in the editor when the component is added or reset.
    /// </summary>
    public void Reset()
    {
        EvnShowAdFinished = null;
        EvnErrorAd = null;
        EvnAvailableAd = null;
    }

    /// <summary>
    /// With no ad flagged available, this requests a cached ad for the revive zone, which
    /// onAdAvailableAd reports; otherwise it notifies listeners at once. CacheKeyAd does the same
    /// for the key zone.
    /// </summary>
    public void CacheAd()
    {
        if (!_availableAd)
            RequestAd(true);
        else if (EvnAvailableAd != null)
            EvnAvailableAd();
    }

    /// <summary>
    /// Because _availableAd is shared, a revive ad that is already cached makes this raise
    /// EvnAvailableAd without requesting a key-zone ad.
    /// </summary>
    public void CacheKeyAd()
    {
        if (!_availableAd)
            RequestKeyAd(true);
        else if (EvnAvailableAd != null)
            EvnAvailableAd();
    }

    public void ShowAd()
    {
        var showOptions = new TapsellShowOptions
        {
            backDisabled = false,
            immersiveMode = false,
            rotationMode = TapsellShowOptions.ROTATION_LOCKED_LANDSCAPE,
            showDialog = true
        };

        // The flag drops before the ad is shown, so the next CacheAd or CacheKeyAd asks Tapsell
        // for a fresh ad instead of reusing this id.
        _availableAd = false;

        Tapsell.showAd(_adId, showOptions);
    }

    public bool GetAdAvabled()
    {
        return _availableAd;
    }

    private void RequestAd(bool cached)
    {
        // Both request methods send availability to onAdAvailableAd; they differ only in the zone
        // id and the expiry handler.
        Tapsell.requestAd(ReviveZoneId, cached,
            onAdAvailableAd, onNoAdAvailableAd, onErrorAd, onNoNetworkAd, onExpiring);
    }

    private void RequestKeyAd(bool cached)
    {
        Tapsell.requestAd(KeyZoneId, cached,
            onAdAvailableAd, onNoAdAvailableAd, onErrorAd, onNoNetworkAd, onKeyExpiring);
    }

    /// <summary>
    /// Clears the flag whether or not the ad was completed, then forwards result.completed.
    /// </summary>
    private void onFinishedAd(TapsellAdFinishedResult result)
    {
        _availableAd = false;

        if (EvnShowAdFinished != null)
            EvnShowAdFinished(result.completed);
    }

    private void onErrorAd(TapsellError error)
    {
        _availableAd = false;

        if (EvnErrorAd != null)
            EvnErrorAd(error.error);
    }

    private void onAdAvailableAd(TapsellResult result)
    {
        _availableAd = true;
        _adId = result.adId;

        if (EvnAvailableAd != null)
            EvnAvailableAd();
    }

    private void onNoAdAvailableAd(string zoneId)
    {
        _availableAd = false;

        if (EvnStatusAd != null)
            EvnStatusAd(TapsellStatus.NoAvailable);
    }

    private void onNoNetworkAd(string zoneId)
    {
        _availableAd = false;

        if (EvnStatusAd != null)
            EvnStatusAd(TapsellStatus.NoNetwork);
    }

    /// <summary>
    /// The expiring ad is dropped and a non-cached request for the revive zone goes out at once, so
    /// a later onAdAvailableAd can set the flag again.
    /// </summary>
    private void onExpiring(TapsellResult result)
    {
        _availableAd = false;
        _adId = string.Empty;

        if (EvnStatusAd != null)
            EvnStatusAd(TapsellStatus.Expiring);

        RequestAd(false);
    }

    /// <summary>
    /// Works like onExpiring, but requests a new ad for the key zone.
    /// </summary>
    private void onKeyExpiring(TapsellResult result)
    {
        _availableAd = false;
        _adId = string.Empty;

        if (EvnStatusAd != null)
            EvnStatusAd(TapsellStatus.Expiring);

        RequestKeyAd(false);
    }
}
