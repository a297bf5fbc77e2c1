// Stands in for the Ario market plugins: ArioPurchaseInterface (billing: every purchase fails
// unpaid) and ArioGameService (sign-in: the store app is not installed, so nobody is signed in).
using System;
using System.Collections.Generic;
using UnityEngine;

public class ArioPurchaseInterface
{
    public static readonly ArioPurchaseInterface Instance = new ArioPurchaseInterface();

    public Action<string> OnPurchaseFailed;
    public Action<string, string> OnPurchseSucceed;
    public Action<string> OnConsumeFailed;
    public Action<string, string> OnConsumeSucceed;

    public bool IsStorePackageInstalled()
    {
        return true;
    }

    public void SetSKUList(List<string> skus)
    {
    }

    /// <summary>
    /// Reports failure at once, so no purchase can succeed here; the real plugin passes the sku to
    /// the store to be paid.
    /// </summary>
    public void Purchase(string sku)
    {
        OnPurchaseFailed?.Invoke("purchase of " + sku + " not paid");
    }

    public void Consume()
    {
        OnConsumeFailed?.Invoke("nothing to consume");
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
