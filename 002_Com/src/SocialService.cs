/*
 * Holds one social-link button with its reward and shows either a pending or a done panel; a click
 * reports the link type and the reward to a callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public struct SocialService
{
    public SocialType AddressType;
    public CurrencyType RewardType;
    public int RewardValue;

    public Button MainButton;
    public GameObject StayPanel;
    public GameObject DonePanel;

    private Delegates.SocialValue _delOpenPage;

    /// <summary>
    /// The callback is stored before AddListener because the OpenPage delegate binds to a boxed
    /// copy of this struct made at that moment. Each call adds one more listener.
    /// </summary>
    public void Setup(bool Done, Delegates.SocialValue Callback)
    {
        SetDone(Done);
        _delOpenPage = Callback;

        MainButton.onClick.AddListener(OpenPage);
    }

    public void SetDone(bool Done)
    {
        if (Done)
        {
            StayPanel.SetActive(false);
            DonePanel.SetActive(true);
        }
        else
        {
            StayPanel.SetActive(true);
            DonePanel.SetActive(false);
        }
    }

    public void OpenPage()
    {
        _delOpenPage(AddressType, RewardType, RewardValue);
    }
}
