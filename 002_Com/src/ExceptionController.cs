/*
 * Shows connection, server and account dialogs through a shared MessageController and toggles its
 * own main panel as a UiPanel. Every dialog passes Hide as its dismiss action, and the no-internet
 * and server-down dialogs also take a retry callback. Restoring existing data asks twice: the
 * first question leads to ShowConfirmToRecovery, and only the second question's yes runs the
 * stored callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ExceptionController : UiPanel
{
    public MessageController MessagePanel;
    public GameObject MainPanel;

    /// <summary>
    /// Each title constant is paired with the description constant of the same prefix in the Show
    /// methods below.
    /// </summary>
    public const string NoInternetTitle = "ﻝﺎﺼﺗﺍ ﺭﺩ ﺎﻄﺧ";
    public const string ValueExistTitle = "ﺕﺎﻋﻼﻃﺍ ﯽﺑﺎﯾﺯﺎﺑ";
    public const string ServerDownTitle = "ﺭﻭﺮﺳ ﺭﺩ ﺎﻄﺧ";
    public const string UserBanededTitle = "ﯽﺳﺮﺘﺳﺩ ﺯﺍ ﯼﺮﯿﮔﻮﻠﺟ";
    public const string AccessDeniedTitle = "ﻝﺎﺳﺭﺍ ﺭﺩ ﺎﻄﺧ";
    public const string ConfirmTitle = "ﯽﯾﺎﻬﻧ ﺪﯿﯾﺎﺗ";
    public const string ConnectingTitle = "...ﻁﺎﺒﺗﺭﺍ ﯼﺭﺍﺮﻗﺮﺑ ﻝﺎﺣ ﺭﺩ";
    public const string DownloadingTitle = "...ﺕﺎﻋﻼﻃﺍ ﺖﻓﺎﯾﺭﺩ ﻝﺎﺣ ﺭﺩ";
    public const string NoInternetDescription = ".ﺪﯿﻨﮐ ﯽﺳﺭﺮﺑ ﺖﻧﺮﺘﻨﯾﺍ ﻪﺑ ﺍﺭ ﺩﻮﺧ ﺕﻻﺎﺼﺗﺍ";
    public const string ValueExistDescription = ".ﺪﯾﺍ ﻩﺩﺮﮐ ﻡﺎﻧ ﺖﺒﺛ ًﻼﺒﻗ ﺎﻤﺷ \n ﯽﻠﺒﻗ ﺕﺎﻋﻼﻃﺍ ﺪﯿﺘﺴﻫ ﻞﯾﺎﻣ ﺎﯾﺁ \n.ﺪﯿﻨﮐ ﯽﺑﺎﯾﺯﺎﺑ ﺍﺭ ﺩﻮﺧ";
    public const string ServerDownDescription = "ﻥﻮﻨﮐﺍ ﻢﻫ ﺭﻭﺮﺳ ﻪﺑ ﯽﺳﺮﺘﺳﺩ\n.ﺖﺴﯿﻧ ﺮﯾﺬﭘ ﻥﺎﮑﻣﺍ";
    public const string UserBanededDescription = "ﺎﻤﺷ ﯽﺳﺮﺘﺳﺩ ﺯﺍ \n .ﺖﺳﺍ ﻩﺪﺷ ﯼﺮﯿﮔﻮﻠﺟ ﺭﻭﺮﺳ ﻪﺑ";
    public const string AccessDeniedDescription = ".ﺖﺳﺍ ﻩﺪﻣﺁ ﺩﻮﺟﻮﺑ ﺎﻄﺧ ﺕﺎﻋﻼﻃﺍ ﻝﺎﺳﺭﺍ ﺭﺩ";
    public const string ConfirmDescription = "ﯽﻣﺎﻤﺗ ﻪﺘﺷﺬﮔ ﺕﺎﻋﻼﻃﺍ ﯽﺑﺎﯾﺯﺎﺑ ﺯﺍ ﺪﻌﺑ \n ﻦﯾﺮﺧﺁ ﺎﺑ ﻭ ﻪﺘﻓﺭ ﻦﯿﺑ ﺯﺍ ﯽﻧﻮﻨﮐ ﺕﺎﻋﻼﻃﺍ \n .ﺩﻮﺷﯽﻣ ﻦﯾﺰﮕﯾﺎﺟ ﺭﻭﺮﺳ ﺭﺩ ﻩﺪﺷ ﺖﺒﺛ ﺕﺎﻋﻼﻃﺍ";

    /// <summary>
    /// Kept between the two recovery questions; each call to ShowValueExist replaces it.
    /// </summary>
    private UnityAction ConfirmRecoveryCallback;

    private void Awake()
    {
        // The panel starts hidden until Show is called.
        MainPanel.SetActive(false);
    }

    public void ShowConnecting()
    {
        MessagePanel.ShowLoading(ConnectingTitle, Hide);
    }

    public void ShowDonwloading()
    {
        MessagePanel.ShowLoading(DownloadingTitle, Hide);
    }

    public void ShowAccessDenied()
    {
        MessagePanel.ShowMessage(AccessDeniedTitle, AccessDeniedDescription, Hide);
    }

    public void ShowUserBaneded()
    {
        MessagePanel.ShowMessage(UserBanededTitle, UserBanededDescription, Hide);
    }

    public void ShowNoInternet(UnityAction AgainCallback)
    {
        MessagePanel.ShowMessage(NoInternetTitle, NoInternetDescription, AgainCallback, Hide);
    }

    public void ShowServerDown(UnityAction AgainCallback)
    {
        MessagePanel.ShowMessage(ServerDownTitle, ServerDownDescription, AgainCallback, Hide);
    }

    public void ShowValueExist(UnityAction YesCallback)
    {
        ConfirmRecoveryCallback = YesCallback;
        MessagePanel.ShowQuestion(ValueExistTitle, ValueExistDescription, ShowConfirmToRecovery, Hide);
    }

    public override void Show()
    {
        MainPanel.SetActive(true);
        // Reports completion right after toggling the panel, with nothing to wait for.
        ShowPanelCompleted();
    }

    public override void Hide()
    {
        MainPanel.SetActive(false);
        HidePanelCompleted();
    }

    private void ShowConfirmToRecovery()
    {
        MessagePanel.ShowQuestion(ConfirmTitle, ConfirmDescription, ConfirmRecoveryCallback, Hide);
    }
}
