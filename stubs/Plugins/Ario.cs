// Stands in for the Ario market plugins: ArioPurchaseInterface (billing: every purchase fails
// unpaid; only a test may set MarketPays to make one succeed) and ArioGameService (sign-in: the
// store app is not installed, so nobody is signed in).
using System;
using System.Collections.Generic;
using UnityEngine;

public class ArioPurchaseInterface
{
    public static readonly ArioPurchaseInterface Instance = new ArioPurchaseInterface();

    /// <summary>Purchase token the market answers with; null (always, outside tests) means unpaid.</summary>
    public static string MarketPays;

    public Action<string> OnPurchaseFailed;
    public Action<string, string> OnPurchseSucceed;
    public Action<string> OnConsumeFailed;
    public Action<string, string> OnConsumeSucceed;

    List<string> _skus = new List<string>();
    string _sku;
    string _token;

    public bool IsStorePackageInstalled()
    {
        return true;
    }

    public void SetSKUList(List<string> skus)
    {
        _skus = skus;
    }

    public void Purchase(string sku)
    {
        if (!_skus.Contains(sku) || MarketPays == null)
        {
            OnPurchaseFailed?.Invoke("purchase of " + sku + " not paid");
            return;
        }
        _sku = sku;
        _token = MarketPays;
        OnPurchseSucceed?.Invoke(sku, _token);
    }

    public void Consume()
    {
        if (_sku == null)
        {
            OnConsumeFailed?.Invoke("nothing to consume");
            return;
        }
        string sku = _sku;
        _sku = null;
        OnConsumeSucceed?.Invoke(sku, _token);
    }

    public void Rate()
    {
        Debug.Log("Ario: rate page of " + Application.identifier);
    }
}

public class ArioGameService
{
    public static readonly ArioGameService Instance = new ArioGameService();

    public Action<bool> OnConnectListener;
    public Action OnDisconnectListener;

    public bool IsStorePackageInstalled()
    {
        return false;
    }

    public void SignIn()
    {
        OnConnectListener?.Invoke(false);
    }

    public void SignOut()
    {
        OnDisconnectListener?.Invoke();
    }

    public void SubmitScoreToLeaderboard(string leaderboardId, long score)
    {
        Debug.Log("Ario: not signed in, score " + score + " for leaderboard " + leaderboardId + " not sent");
    }

    public void ShowLeaderboard(string leaderboardId)
    {
        Debug.Log("Ario: not signed in, leaderboard " + leaderboardId + " not shown");
    }
}
