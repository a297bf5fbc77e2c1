// Stands in for the two ad SDKs, Tapsell (TapsellSDK.Tapsell, TapsellShowOptions) and Tapligh
// (TaplighInterface): a requested ad becomes available at once and, when shown, is reported as
// watched to the end. Compiled with the game, whose TapsellPlugin.cs and Common.cs hold their
// result types.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TapsellSDK
{
    public class TapsellShowOptions
    {
        public const int ROTATION_LOCKED_LANDSCAPE = 2;

        public bool backDisabled;
        public bool immersiveMode;
        public bool showDialog;
        public int rotationMode;
    }

    public static class Tapsell
    {
        static Action<TapsellAdFinishedResult> _rewardListener;
        static readonly Dictionary<string, string> _ads = new Dictionary<string, string>();

        public static void initialize(string key)
        {
        }

        public static void setDebugMode(bool debug)
        {
        }

        public static void setRewardListener(Action<TapsellAdFinishedResult> listener)
        {
            _rewardListener = listener;
        }

        /// <summary>
        /// Answers onAdAvailable before returning and ignores cached and the other callbacks; the
        /// real SDK answers later, after a network request.
        /// </summary>
        public static void requestAd(string zoneId, bool cached, Action<TapsellResult> onAdAvailable, Action<string> onNoAdAvailable,
            Action<TapsellError> onError, Action<string> onNoNetwork, Action<TapsellResult> onExpiring)
        {
            string adId = Guid.NewGuid().ToString("N");
            _ads[adId] = zoneId;
            onAdAvailable(new TapsellResult { adId = adId, zoneId = zoneId });
        }

        /// <summary>
        /// Options are ignored and every shown ad counts as completed and rewarded; the real SDK
        /// plays the ad and reports what the player did.
        /// </summary>
        public static void showAd(string adId, TapsellShowOptions options)
        {
            string zoneId;
            if (!_ads.Remove(adId, out zoneId))
            {
                Debug.Log("Tapsell: no ad " + adId + " to show");
                return;
            }
            if (_rewardListener != null)
                _rewardListener(new TapsellAdFinishedResult { adId = adId, zoneId = zoneId, completed = true, rewarded = true });
        }
    }
}

public class TaplighInterface
{
    public static readonly TaplighInterface Instance = new TaplighInterface();

    public Action<string> OnLoadReadyListener;
    public Action<LoadErrorStatus> OnLoadErrorListener;
    public Action<AdResult, string> OnAdListener;
    public Action<string> OnRewardReadyListener;

    readonly Dictionary<string, string> _loaded = new Dictionary<string, string>();

    public void InitializeTapligh(string token)
    {
    }

    public void SetTestEnable(bool enable)
    {
    }

    public void LoadAd(string unitCode)
    {
        string token = Guid.NewGuid().ToString("N");
        _loaded[unitCode] = token;
        if (OnLoadReadyListener != null)
            OnLoadReadyListener(token);
    }

    public void ShowAd(string unitCode)
    {
        string token;
        bool ready = _loaded.Remove(unitCode, out token);
        if (OnAdListener != null)
            OnAdListener(ready ? AdResult.AD_VIEWED_COMPLETELY : AdResult.NO_AD_READY, token);
    }
}
