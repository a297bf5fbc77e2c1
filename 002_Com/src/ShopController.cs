/*
 * Runs the in-game shop. It switches between coin, heart and free tabs, starts purchases against
 * one of two markets chosen by TargetMarket, and credits rewards when a market reports success.
 * For MARKET.CafeBazar it uses the Soomla store: Awake subscribes to its events before Start
 * initializes it, and purchases started by BuyCoinPackage or BuyHeartPackage come back through
 * OnItemPurchased. For MARKET.Ario, Start registers the twelve pack ids and callbacks, and a
 * purchase flows through Purchase, OnCoinPurchasedFromArio and Consume to OnConsumeSucceed, which
 * grants the goods. The free tab opens social pages and pays a one-time reward per social type.
 * Purchases and social rewards both end by raising EvnBuy, and all messages go through
 * MessagePanel, whose Cancel callback also stops this component's coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using DataBeenLibrary;

using com.ootii.Messages;

using UnityEngine;
using Soomla.Store;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Lives across scene loads and exposes itself through the static instanc field set in Awake; when
/// more than one instance wakes, the field holds the last one.
/// </summary>
public class ShopController : MonoBehaviour
{

    public enum MARKET
    {
        CafeBazar,
        Ario
    }

    
    /*****************
     * Singleton
     * 
     * ***************/
    public static ShopController instanc;

    /// <summary>
    /// Set in the Inspector; decides in Awake, Start and both Buy methods which store API is
    /// called, and the two market branches never both run.
    /// </summary>
    public MARKET TargetMarket;
    public MessageController MessagePanel;

    [Header("Profile Tabs")]
    public Toggle CoinToggle;
    public Toggle HeartToggle;
    public Toggle FreeToggle;

    [Header("Profile Panels")]
    public GameObject CoinPanel;
    public GameObject HeartPanel;
    public GameObject FreePanel;

    [Header("Contents Frame")]
    public RectTransform CoinFrame;
    public RectTransform HeartFrame;
    public RectTransform FreeFrame;

    [Header("Free Panel")]
    public SocialService[] SocialItem;

    [Header("Dialogs")]
    public DialogPackage PurchaseDialogs;

    // ===========================
    private Configurables _config;
    private Animator _animator;
    private AudioController _refAudioController;

    /******************
 * Store Item Ids
 * 
 ********************/  

    public const String COIN_CURRENCY_PACK_1_ID = "coin_pack_1";
    public const String COIN_CURRENCY_PACK_2_ID = "coin_pack_2";
    public const String COIN_CURRENCY_PACK_3_ID = "coin_pack_3";
    public const String COIN_CURRENCY_PACK_4_ID = "coin_pack_4";
    public const String COIN_CURRENCY_PACK_5_ID = "coin_pack_5";
    public const String COIN_CURRENCY_PACK_6_ID = "coin_pack_6";
    /// <summary>
    /// Prefix that BuyCoinPackage appends the pack number to, so amount 3 gives "coin_pack_3"; only
    /// numbers 1 to 6 match an id registered with Ario or handled in OnConsumeSucceed.
    /// </summary>
    public const String COIN_CURRENCY_PACK_ID = "coin_pack_";

    public const String HEART_CURRENCY_PACK_1_ID = "heart_pack_1";
    public const String HEART_CURRENCY_PACK_2_ID = "heart_pack_2";
    public const String HEART_CURRENCY_PACK_3_ID = "heart_pack_3";
    public const String HEART_CURRENCY_PACK_4_ID = "heart_pack_4";
    public const String HEART_CURRENCY_PACK_5_ID = "heart_pack_5";
    public const String HEART_CURRENCY_PACK_6_ID = "heart_pack_6";
    /// <summary>
    /// Same scheme for hearts: BuyHeartPackage(2) builds "heart_pack_2", which GiveKey maps to 3
    /// keys on the Soomla path.
    /// </summary>
    public const String HEART_CURRENCY_PACK_ID = "heart_pack_";

    /**
     * Events
     * 
     * */
    public event Delegates.NoneValue EvnBuy;
    /// <summary>
    /// EvnBuy is raised after a completed purchase or social reward, and EvnClosed when the shop is
    /// hidden with Show(false); Setup drops every subscriber of both.
    /// </summary>
    public event Delegates.NoneValue EvnClosed;

    void Awake()
    {
        instanc = this;

        _config = Configurables.Instance;
        _animator = GetComponent<Animator>();
        _refAudioController  = FindObjectOfType<AudioController>();

        // MessagePanel is made active here, before Start or any store callback below can use it.
        if (!MessagePanel.gameObject.activeSelf)
            MessagePanel.gameObject.SetActive(true);

        // Soomla events are hooked only for this market, and in Awake so they are in place before
        // Start calls SoomlaStore.Initialize and OnSoomlaStoreInitialized fires.
        if (this.TargetMarket == MARKET.CafeBazar)
        {
            StoreEvents.OnMarketPurchaseStarted += new System.Action<PurchasableVirtualItem>(OnMarketPurchaseStarted);
            StoreEvents.OnMarketPurchase += new System.Action<PurchasableVirtualItem, string, Dictionary<string, string>>(OnMarketPurchase);
            StoreEvents.OnItemPurchaseStarted += new System.Action<PurchasableVirtualItem>(OnItemPurchaseStarted);
            StoreEvents.OnItemPurchased += new System.Action<PurchasableVirtualItem, string>(OnItemPurchased);
            StoreEvents.OnUnexpectedErrorInStore += new System.Action<string>(OnUnexpectedErrorInStore);
            StoreEvents.OnRestoreTransactionsStarted += new StoreEvents.Action(onRestoreTransactionsStarted);
            StoreEvents.OnRestoreTransactionsFinished += new System.Action<bool>(onRestoreTransactionsFinished);
            StoreEvents.OnMarketPurchaseCancelled += new System.Action<PurchasableVirtualItem>(OnMarketPurchaseCancelled);
            StoreEvents.OnSoomlaStoreInitialized += new StoreEvents.Action(OnSoomlaStoreInitialized);
        }
        // Keeps the shop, its event subscriptions and the singleton reference alive across scene
        // changes.
        DontDestroyOnLoad(this.gameObject);

    }

    void Start()
    {
        // Starts the analytics SDK for this market; the player packet goes once per install.
        DaldaTra.PacketsIdentity.Init();
        DaldaTra.PacketsIdentity.SetData(TargetMarket.ToString(), DaldaTra.PacketsIdentity.location, DaldaTra.PacketsIdentity.secretKey);
        DaldaTra.WebConnection.Init();
        if (DaldaTra.BeenDatas.IntroductSended == 0)
        {
            DataBeen.SendPlayerData();
            DaldaTra.BeenDatas.IntroductSended = 1;
        }

        // The shop opens on the coin tab by default.
        CoinToggle.isOn = true;
        SetupSocial();

        #region Purchase

        if (this.TargetMarket == MARKET.CafeBazar)
        {
            // Initialization later raises OnSoomlaStoreInitialized through the handler hooked in
            // Awake, which hands out the first-entry gift.
            SoomlaStore.Initialize(new SoomlaStoreAssest()); 
        }
        if (TargetMarket == MARKET.Ario)
        {
            // Ario has no such event, so the first-entry gift is handed out directly here.
            OnSoomlaStoreInitialized();

            // When the store package is missing, no SKUs or callbacks are registered, and both Buy
            // methods only log instead of starting a purchase.
            if (ArioPurchaseInterface.Instance.IsStorePackageInstalled())
            {
                ArioPurchaseInterface.Instance.SetSKUList(new List<String>
                                                        {
                                                            HEART_CURRENCY_PACK_1_ID ,
                                                            HEART_CURRENCY_PACK_2_ID ,
                                                            HEART_CURRENCY_PACK_3_ID ,
                                                            HEART_CURRENCY_PACK_4_ID ,
                                                            HEART_CURRENCY_PACK_5_ID ,
                                                            HEART_CURRENCY_PACK_6_ID ,
                                                            COIN_CURRENCY_PACK_1_ID  , 
                                                            COIN_CURRENCY_PACK_2_ID ,
                                                            COIN_CURRENCY_PACK_3_ID ,
                                                            COIN_CURRENCY_PACK_4_ID ,
                                                            COIN_CURRENCY_PACK_5_ID ,
                                                            COIN_CURRENCY_PACK_6_ID 
                                                        });

                // Wires the Ario purchase chain: a successful purchase calls Consume in
                // OnCoinPurchasedFromArio, and the consume result is what finally grants the goods
                // in OnConsumeSucceed.
                ArioPurchaseInterface.Instance.OnPurchaseFailed = OnPurchaseFailed;
                ArioPurchaseInterface.Instance.OnPurchseSucceed = OnCoinPurchasedFromArio;
                ArioPurchaseInterface.Instance.OnConsumeFailed = OnConsumeFailed;
                ArioPurchaseInterface.Instance.OnConsumeSucceed = OnConsumeSucceed;

            }
            else
            {
                print(" The Store is NOt Installed");
            }
        }

        #endregion Purchase


    }

    private void SetupSocial()
    {
        // Each social button gets its current done flag and SocialAction as its click handler, so
        // one handler serves every social type.
        for (int i = 0; i < SocialItem.Length; ++i)
        {
            SocialItem[i].Setup(_config.GetSocialStatus(SocialItem[i].AddressType), SocialAction);
        }
    }

    /***************
     * Setup 
     * 
     * *************/
    public void Setup()
    {
        // Removes all subscribers, not just one, so callers must subscribe again after calling
        // Setup.
        EvnBuy = null;
        EvnClosed = null;
    }

    public void OnSoomlaStoreInitialized()
    {
        // The first-entry gift is granted on every call while the stored nickname is empty,
        // whichever market triggered it.
        if (_config.GetNickname() == string.Empty)  // Entrance First
        {
            _config.AddStick(15);
            _config.AddPowerup(PowerupType.Magnet, 1);
            _config.AddPowerup(PowerupType.Dunky, 2);
            _config.AddPowerup(PowerupType.Shield, 3);
            _config.AddPowerup(PowerupType.Bolt, 4);

            _config.GiveHeart(5);
            _config.GiveCoin(1000);
            _config.GiveKey(3);

        }
    }

    /// <summary>
    /// Hiding raises EvnClosed before the animator flag changes. Showing and hiding both end with
    /// Cancel, which clears messages and stops every coroutine on this component, including a
    /// pending Buy or social check.
    /// </summary>
    public void Show(bool Value)
    {
        if (!Value)
        {
            ShopClosed();
        }
        _animator.SetBool("Show", Value);
        Cancel();
    }

    /// <summary>
    /// Unlike Show(bool), this overload does not call Cancel, so running coroutines keep going and
    /// only messages are cleared. The Coin and Heart cases also switch off the other two toggles,
    /// while the Free case only turns its own toggle on.
    /// </summary>
    public void Show(bool Value, ShopPage Page)
    {
        MessagePanel.ClearAll();

        switch (Page)
        {
            case ShopPage.Coin:
                CoinToggle.isOn = true;
                if (HeartToggle.isOn)
                    HeartToggle.isOn = false;
                if (FreeToggle.isOn)
                    FreeToggle.isOn = false;
                break;
            case ShopPage.Heart:
                HeartToggle.isOn = true;
                if (CoinToggle.isOn)
                    CoinToggle.isOn = false;
                if (FreeToggle.isOn)
                    FreeToggle.isOn = false;
                break;
            case ShopPage.Free:
                FreeToggle.isOn = true;
                break;
        }

        _animator.SetBool("Show", Value);
    }

    /// <summary>
    /// Reads the three toggles directly and changes only panels whose active state differs from
    /// their toggle; each panel that changes has its content frame reset to the origin.
    /// </summary>
    public void SetTab(bool Value)
    {
        if (CoinPanel.activeSelf != CoinToggle.isOn)
        {
            CoinPanel.SetActive(CoinToggle.isOn);
            CoinFrame.anchoredPosition = Vector2.zero;
        }

        if (HeartPanel.activeSelf != HeartToggle.isOn)
        {
            HeartPanel.SetActive(HeartToggle.isOn);
            HeartFrame.anchoredPosition = Vector2.zero;
        }

        if (FreePanel.activeSelf != FreeToggle.isOn)
        {
            FreePanel.SetActive(FreeToggle.isOn);
            FreeFrame.anchoredPosition = Vector2.zero;
        }
    }



    private void SocialAction(SocialType Type, CurrencyType Currency, int Reward)
    {
        // The loading box's cancel action is Cancel, which also stops the coroutine started on the
        // next line.
        MessagePanel.ShowLoading("ﺪﯿﻨﮐ ﺮﺒﺻ ًﺎﻔﻄﻟ", Cancel);
        StartCoroutine(OpenSoialPage(Type, Currency, Reward));
    }


    private IEnumerator OpenSoialPage(SocialType Type, CurrencyType Currency, int Reward)
    {
        // Requests the social address first; the download result decides whether the page is
        // opened and the reward paid.
        WWW _page = new WWW(_config.GetSocialAddress(Type));
        yield return _page;

        // A request error or an empty download ends with the fail sound and an error message, and
        // no reward is paid.
        if (!string.IsNullOrEmpty(_page.error))
        {
            _refAudioController.EffectList.Fail.Play();
            MessagePanel.ShowMessage("!ﺎﻄﺧ", _page.error, Cancel);
        }
        else
            if (_page.bytesDownloaded < 1)
        {
            _refAudioController.EffectList.Fail.Play();
            MessagePanel.ShowMessage("!ﺎﻄﺧ", "!ﺖﺴﯿﻧ ﺱﺮﺘﺳﺩ ﺭﺩ ﺖﻧﺮﺘﻨﯾﺍ", Cancel);
        }
        else
        {
            Application.OpenURL(_page.url);

            // The one-second wait comes after the page is opened and before any reward is paid.
            yield return new WaitForSeconds(1);

            // The reward is paid only once per social type, because SetSocialStatus marks it; a
            // later visit falls to the else branch and just clears the loading box. For example,
            // an unrewarded Coin item with Reward 500 gives 500 coins, and its status then becomes
            // true.
            if (!_config.GetSocialStatus(Type))
            {
                switch (Currency)
                {
                    case CurrencyType.Coin:
                        _config.GiveCoin(Reward);
                        break;
                    case CurrencyType.Heart:
                        _config.GiveHeart(Reward);
                        break;
                }
                _config.SetSocialStatus(Type, true);
                yield return new WaitForEndOfFrame();

                // Refreshes the done marks on every social button from the stored status, so the
                // newly rewarded one shows as done.
                ChackSocial();
                MessagePanel.ShowMessage("ﺎﻤﺷ ﺯﺍ ﺮﮑﺸﺗﺎﺑ", "ﻪﮑﺳ ﯽﻠﺑﺎﻗﺎﻧ ﺭﺍﺪﻘﻣ \nﺖﻓﺮﮔ ﻖﻠﻌﺗ ﺎﻤﺷ ﻪﺑ ﻪﯾﺪﻫ ﻥﺍﻮﻨﻌﺑ ", Cancel);

                yield return new WaitForEndOfFrame();
                if (EvnBuy != null)
                    EvnBuy();
            }
            else
            {
                MessagePanel.ClearAll();
            }
        }
    }

    private void ChackSocial()
    {
        for (int i = 0; i < SocialItem.Length; ++i)
        {
            SocialItem[i].SetDone(_config.GetSocialStatus(SocialItem[i].AddressType));
        }
    }

    /// <summary>
    /// Waits 0.1 s before raising EvnBuy, so the success message and rewards come first; a Cancel
    /// within that time stops the coroutine, and EvnBuy is then not raised.
    /// </summary>
    private IEnumerator Buy()
    {
        yield return new WaitForSeconds(0.1f);
        if (EvnBuy != null)
            EvnBuy();
    }

    /// <summary>
    /// Also serves as the close callback of every message, so dismissing any message stops all
    /// coroutines on this component.
    /// </summary>
    private void Cancel()
    {
        MessagePanel.ClearAll();
        StopAllCoroutines();
    }

    private void ShopClosed()
    {
        if (EvnClosed != null)
            EvnClosed();
    }

    /// <summary>
    /// Maps heart pack ids to keys for the Soomla path: packs 1 to 6 give 1, 3, 5, 8, 10 and 15
    /// keys, and any other id, coin packs included, gives none.
    /// </summary>
    private void GiveKey(string itemId)
    {
        switch (itemId)
        {
            case HEART_CURRENCY_PACK_1_ID:
                _config.GiveKey(1);
                break;
            case HEART_CURRENCY_PACK_2_ID:
                _config.GiveKey(3);
                break;
            case HEART_CURRENCY_PACK_3_ID:
                _config.GiveKey(5);
                break;
            case HEART_CURRENCY_PACK_4_ID:
                _config.GiveKey(8);
                break;
            case HEART_CURRENCY_PACK_5_ID:
                _config.GiveKey(10);
                break;
            case HEART_CURRENCY_PACK_6_ID:
                _config.GiveKey(15);
                break;
        }
    }

    #region Purchase Methods
    /*********************************
     * Purchase Methods
     * 
     * *******************************/

    public void BuyCoinPackage(int amount)
    {

        string _itemID =  String.Empty;
        _refAudioController.EffectList.Coin.Play();

        if (this.TargetMarket == MARKET.CafeBazar)
        {
            // The pack number becomes the item id, so amount 2 gives "coin_pack_2";
            // OnItemPurchased later checks for this fixed payload.
            _itemID = COIN_CURRENCY_PACK_ID + amount.ToString();
            StoreInventory.BuyItem(_itemID, "GrandomPayLoad");

        }

        if (TargetMarket == MARKET.Ario)
        {

            _itemID = COIN_CURRENCY_PACK_ID + amount.ToString();
            
            if (ArioPurchaseInterface.Instance.IsStorePackageInstalled())
            {
                ArioPurchaseInterface.Instance.Purchase(_itemID);
            }
            else
            {
                Debug.Log("Not Install Ario!!!!!!!!!!!!");
            }
        }


        print("Databeen");

        // An analytics click event is sent on every coin button press, whichever market is used
        // and whether or not a purchase starts. Event name and key are both the id plus "_Click",
        // for example "coin_pack_2_Click"; BuyHeartPackage sends no such event.
        DataBeen.SendCustomEventData(
            _itemID + "_Click",
            new DaldaTra.CustomEventInfo[]
            {
                new DaldaTra.CustomEventInfo()
                {
                    key = _itemID + "_Click",
                    value = "1"
                }
            });

    }

    public void BuyHeartPackage(int amount)
    {
        string _itemID = string.Empty;
        _refAudioController.EffectList.Gem.Play();

        if (this.TargetMarket == MARKET.CafeBazar)
        {
            _itemID = HEART_CURRENCY_PACK_ID + amount.ToString();
            // Uses the same fixed payload as the coin path, which OnItemPurchased requires before
            // it counts a purchase as successful.
            StoreInventory.BuyItem(_itemID, "GrandomPayLoad");
        }

        if (TargetMarket == MARKET.Ario)
        {
            _itemID = HEART_CURRENCY_PACK_ID + amount.ToString();
            if (ArioPurchaseInterface.Instance.IsStorePackageInstalled())
            {
                ArioPurchaseInterface.Instance.Purchase(_itemID);
            }
            else
            {
                Debug.Log("Not Install Ario!!!!!!!!!!!!");
            }
        }

    }

    /******************
     * Callback Methods
     * 
     ******************/

    public void onRestoreTransactionsStarted()
    {
        // Transactions restore has started.
    }

    public void onRestoreTransactionsFinished(bool success)
    {
        // Transactions restore is finished, and the success variable tells us whether it was successful.
    }

    public void OnMarketPurchaseStarted(PurchasableVirtualItem pvi)
    {
    }

    /// <summary>
    /// Reports the market purchase to analytics using the item id and the "purchaseToken" entry of
    /// extra.
    /// </summary>
    public void OnMarketPurchase(PurchasableVirtualItem pvi,
                                string payload /*seller payload*/,
                                Dictionary<string, string> extra /*extra*/)
    {

        print("Databeen");

        DataBeen.SendPurchaseData(pvi.ItemId,
                                    extra["purchaseToken"],
                                    null);

        print("Purchase token received");
    }

    public void OnMarketPurchaseCancelled(PurchasableVirtualItem pvi)
    {
        MessagePanel.ShowMessage("ﺪﺷ ﻮﻐﻟ", "ﺩﻮﺑ ﻖﻓﻮﻣﺎﻧ", Cancel);
    }

    public void OnItemPurchaseStarted(PurchasableVirtualItem pvi)
    {
        MessagePanel.ShowLoading("ﺪﯿﻨﮐ ﺮﺒﺻ ًﺎﻔﻄﻟ", Cancel);
    }

    /// <summary>
    /// Only purchases carrying the payload set in the Buy methods count as success; any other
    /// payload shows an error with an empty body.
    /// </summary>
    public void OnItemPurchased(PurchasableVirtualItem pvi, string payload)
    {

        if (payload == "GrandomPayLoad")
        {
            _refAudioController.PlayDialog(PurchaseDialogs.GetDialog());
            MessagePanel.ShowMessage("ﺪﺷ ﻡﺎﺠﻧﺍ ﺖﯿﻘﻓﻮﻣ ﺎﺑ", "ﺪﺷ ﻡﺎﺠﻧﺍ ﺖﯿﻘﻓﻮﻣ ﺎﺑ ﺎﻤﺷ ﺪﯾﺮﺧ", Cancel);

            // Any completed purchase, coin or heart, turns on the no-ads flag.
            _config.SetNoAds(true);

            if (this.TargetMarket == MARKET.CafeBazar)
            {
                // Only keys are granted in this method; for coin ids GiveKey matches no case and
                // grants nothing.
                GiveKey(pvi.ItemId);
            }

            StartCoroutine(Buy());
        }
        else
        {
            MessagePanel.ShowMessage("!ﺎﻄﺧ", string.Empty, Cancel);
        }
    }

    public void OnUnexpectedErrorInStore(string err)
    {
        MessagePanel.ShowMessage("!ﺎﻄﺧ", err, Cancel );
    }

    #region Ario

    // Ario
    // Successful Purchases reporting methods -----------------------------
    public void OnCoinPurchasedFromArio(string pvi, string payload)
    {
        // Despite its name, this handler is called for every successful Ario purchase, heart packs
        // included; consuming the purchase then leads to OnConsumeSucceed or OnConsumeFailed.
        ArioPurchaseInterface.Instance.Consume();

    }

    /// <summary>
    /// Ario purchase and consume failures are only printed; the player sees no message.
    /// </summary>
    public void OnPurchaseFailed(string error)
    {
        print(" PUrachse Failed " + error);
    }
    public void OnConsumeFailed(string error)
    {
        print("Consume FAiled " + error);
    }

    public void OnConsumeSucceed(string pvi, string token)
    {
        // A null token shows an error and grants nothing.
        if (token != null)
        {

            _refAudioController.PlayDialog(PurchaseDialogs.GetDialog());
            MessagePanel.ShowMessage("ﺪﺷ ﻡﺎﺠﻧﺍ ﺖﯿﻘﻓﻮﻣ ﺎﺑ", "ﺪﺷ ﻡﺎﺠﻧﺍ ﺖﯿﻘﻓﻮﻣ ﺎﺑ ﺎﻤﺷ ﺪﯾﺮﺧ", Cancel);
            _config.SetNoAds(true);
            // Heart packs give keys plus hearts (pack 3 gives 5 keys and 50 hearts), and coin
            // packs give coins only (pack 4 gives 100000). An unknown id matches no case, but the
            // purchase still sets no-ads, shows the success message and raises EvnBuy.
            switch (pvi)
            {
                case HEART_CURRENCY_PACK_1_ID:
                    _config.GiveKey(1);
                    _config.GiveHeart(5);
                    break;
                case HEART_CURRENCY_PACK_2_ID:
                    _config.GiveKey(3);
                    _config.GiveHeart(25);
                    break;
                case HEART_CURRENCY_PACK_3_ID:
                    _config.GiveKey(5);
                    _config.GiveHeart(50);
                    break;
                case HEART_CURRENCY_PACK_4_ID:
                    _config.GiveKey(8);
                    _config.GiveHeart(100);
                    break;
                case HEART_CURRENCY_PACK_5_ID:
                    _config.GiveKey(10);
                    _config.GiveHeart(225);
                    break;
                case HEART_CURRENCY_PACK_6_ID:
                    _config.GiveKey(15);
                    _config.GiveHeart(415);
                    break;
                case COIN_CURRENCY_PACK_1_ID:
                    _config.GiveCoin(5000);
                    break;
                case COIN_CURRENCY_PACK_2_ID:
                    _config.GiveCoin(25000);
                    break;
                case COIN_CURRENCY_PACK_3_ID:
                    _config.GiveCoin(50000);
                    break;
                case COIN_CURRENCY_PACK_4_ID:
                    _config.GiveCoin(100000);
                    break;
                case COIN_CURRENCY_PACK_5_ID:
                    _config.GiveCoin(225000);
                    break;
                case COIN_CURRENCY_PACK_6_ID:
                    _config.GiveCoin(415000);
                    break;
            }
            StartCoroutine(Buy());
        }
        else
        {
            MessagePanel.ShowMessage("!ﺎﻄﺧ", string.Empty, Cancel);
        }

    }
    #endregion Ario
    #endregion Purchase Methods

} // End Class


/// <summary>
/// Assign Multilanguage to a Text
/// </summary>
[RequireComponent(typeof(Text))]
[AddComponentMenu("UI/Translator", 11)]
public class Translator : MonoBehaviour
{
    /// <summary>
    /// The three tags are not read inside this class, which only applies the font, text and
    /// alignment passed to its setters.
    /// </summary>
    public string TranslateTag;
    public string FontTag;
    public string AlignmentTag;
    // ==========================
    private Text _refText;

    public void Awake()
    {
        // RequireComponent guarantees a Text on the same object, so once Awake has run the setters
        // write to that component.
        _refText = GetComponent<Text>();
    }

    public void SetFont(Font LanguageFont)
    {
        _refText.font = LanguageFont;
    }

    public void SetText(string Translate)
    {
        _refText.text = Translate;
    }

    public void SetAlignment(TextAnchor Anchor)
    {
        _refText.alignment = Anchor;
    }

}
