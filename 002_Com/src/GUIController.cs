/*
 * Drives the in-game UI: HUD fields, the powerup buttons, the pause, tutorial and comic panels, a
 * pre-run distance-boost offer, the best-player bubble and a paid spin wheel shown at game over.
 * Awake finds the scene controllers and hooks their events. Start runs a staged Setup coroutine
 * that fills the panels over several frame ends. Most panel messages reach Receiver, which turns
 * them into game-over, play, revive or shop actions. A "Play" message starts the boost offer,
 * whose coroutine wires the powerup buttons, restarts chunk generation and fires TimeFinish unless
 * a boost was bought. Update keeps polling powerup cooldowns while _powerupCooldownTimer is
 * non-zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Random = UnityEngine.Random;
using System;

/// <summary>
/// Holds the four powerup button groups and the grid they sit in; each type maps to exactly one
/// field.
/// </summary>
[System.Serializable]
public class PowerupMenuProperty
{
    public RectTransform PowerupMenuRect;
    public GridLayoutGroup GridLayout;
    public PowerupFields ShieldFields;
    public PowerupFields MagnetFields;
    public PowerupFields BoltFields;
    public PowerupFields DunkyFields;
    #region Methods
    /// <summary>
    /// Any type other than the four listed gets a fresh PowerupFields tied to no menu field, so
    /// calls on it change nothing in the menu.
    /// </summary>
    public PowerupFields GetPowerupFields(PowerupType Type)
    {
        switch (Type)
        {
            case PowerupType.Shield:
                return ShieldFields;
            case PowerupType.Magnet:
                return MagnetFields;
            case PowerupType.Dunky:
                return DunkyFields;
            case PowerupType.Bolt:
                return BoltFields;
            default:
                return new PowerupFields();
        }
    }
    /// <summary>
    /// All four groups are hidden first, so only the listed types end up visible; a null or empty
    /// list leaves every group hidden, and a type listed twice is simply shown twice.
    /// </summary>
    public void SetupPowerupFields(PowerupType[] PowerupList)
    {
        ShieldFields.Hide();
        MagnetFields.Hide();
        BoltFields.Hide();
        DunkyFields.Hide();
        if (PowerupList != null && PowerupList.Length > 0)
        {
            for (int i = 0; i < PowerupList.Length; i++)
            {
                GetPowerupFields(PowerupList[i]).Show();
            }
        }
    }
    #endregion
}

public class GUIController : MonoBehaviour
{

    #region delegate event
    /// <summary>
    /// Raised without a null check in BoostWaite, Receiver and Call_TimeFinish; Awake subscribes
    /// GameStart_TimeFinish, so it must not be raised before Awake has run.
    /// </summary>
    public event Delegates.NoneValue TimeFinish;
    public event Delegates.NoneValue ComicFinish;

    /// <summary>
    /// Fades the jump button and its two icons to half alpha three seconds after play starts.
    /// </summary>
    IEnumerator StartTimerForJumpTransparent()
    {
        yield return new WaitForSeconds(3);
        InputGUI.ButtonRect.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
        InputGUI.JumpImage.color = new Color(0, 0, 0, 0.5f);
        InputGUI.FallImage.color = new Color(0, 0, 0, 0.5f);
    }
    #endregion

    #region best player avatar new
    public enum BoostValu
    {
        first = 5000,
        second = 7000
    }

    #region item: timer,dinstance,heart,coin,pause
    public GameObject Timer;      //0
    public Text DistanceFiled;    //1
    public ResultMenu ResultPanel;//2

    [Header("In Game Panels :")]
    #region Health Field
    public HealthProperty HealthField;
    #endregion

    #region Coin Field
    public CoinProperty CoinField;
    #endregion

    #region PauseMenu
    public PauseMenuProperty PauseMenu;
    #endregion

    #region Tutorial Menu
    public TutorialProperty TutorialMenu;
    #endregion

    #region InputGUI
    public GameInputProperty InputGUI;
    #endregion

    #region Powerup Panel
    public PowerupMenuProperty PowerupMenu;
    #endregion

    [Header("Message :")]
    public MessageSource[] MessageSources;

    [Header("Dialogs :")]
    public DialogPackage PlayDialogs;
    public DialogPackage ExitDialogs;
    #endregion

    #region comic menu
    [Header("Comic :")]
    public GameObject ComicPanel;
    #endregion

    #region Private componenet
    private AudioController _refAudioController;
    private GameManager _refGameManager;
    private PlayerController _refPlayerController;
    private LoadingSystem _refLoadingSystem;
    private PowerupController _refPowerupController;
    private ShopController _refShopPanel;

    /// <summary>
    /// Serves both as a poll flag and as the summed cooldown of all taken powerups: any non-zero
    /// value makes Update poll again, and the poll stops once every powerup reports 0.
    /// </summary>
    private float _powerupCooldownTimer;
    private bool _pause;
    /// <summary>
    /// Gate for HideComic; while false, the comic panel cannot be closed.
    /// </summary>
    private bool _comicSkip;
    private Configurables _config;
    /// <summary>
    /// Never null after Setup, which swaps a null list for an empty array so Update's loop stays
    /// valid.
    /// </summary>
    private PowerupType[] _takenPowerup;
    #endregion

    #region Public Transform

    public Transform BestStartPoint;
    public Transform BestEndPoint;
    public Transform BestPlayerBubble;

    public LeaderboardProperty BestPlayerField;
    public Text NextRecordTitle;
    public Text NextRecordText;

    public const string yourRec = "ﺕﺩﻮﺧ ﺩﺭﻮﮐﺭ";
    public const string nextRec = "ﯼﺪﻌﺑ ﺩﺭﻮﮐﺭ";

    #endregion

    public void ShowHideBestAvatar(bool show)
    {
        BestStartPoint.parent.gameObject.SetActive(show);
    }

    /// <summary>
    /// Rank is passed as 0, so the bubble shows the player's best score with a fixed rank.
    /// </summary>
    public void SetupBestAvatar(GameManager.GamePlayLeaderboardProperty player)
    {
        BestPlayerField.SetInfo(player.Name, player.Sprite);
        BestPlayerField.SetRank(0,player.Best);
    }

    public void SetNextRecord(int nextRecord)
    {
        // -1 means no next record is known, and "..." is shown in its place.
        NextRecordText.text = (nextRecord == -1) ? "..." : nextRecord.ToString();
    }

    #region bestplayer coroutine 
    /// <summary>
    /// Slides the bubble left each frame by deltaTime * speed * speedM until its x reaches
    /// BestEndPoint. With speed 10, speedM 6 and a 0.02 s frame, that is 1.2 units per frame. It
    /// then hides the labels, puts the bubble back at the start, switches the title to the nextRec
    /// text and invokes callback, which must not be null.
    /// </summary>
    public IEnumerator StartBestPlayerMove(float speed, Action callback)
    {
        BestPlayerField.NameField.enabled = true;
        BestPlayerField.BestField.enabled = true;
        BestPlayerBubble.localPosition = BestStartPoint.localPosition;
        Vector2 pos = BestPlayerBubble.localPosition;
        while (true)
        {
            pos.x -= Time.deltaTime * speed * speedM;
            BestPlayerBubble.localPosition = pos;
            if (pos.x <= BestEndPoint.localPosition.x)
            {
                break;
            }
            yield return null;
        }
        BestPlayerField.NameField.enabled = false;
        BestPlayerField.BestField.enabled = false;
        BestPlayerBubble.localPosition = BestStartPoint.localPosition;
        NextRecordTitle.text = nextRec;
        callback();
    }
    #endregion
    #endregion

    #region item

    /// <summary>
    /// Clears isBoost before restarting the offer, so the offer's end runs its start-of-run steps
    /// unless Add_Point sets the flag again.
    /// </summary>
    public void Call_boostWaait(bool value)
    {
        isBoost = false;
        StartCoroutine(BoostWaite(value));
    }

    /// <summary>
    /// With secondBoost, the two price labels are rewritten to 1800 and 3500; Add_Point parses
    /// those texts, so they turn into distances 2500 and 5000. The panel lerps toward BoostTarget
    /// until it sits within 20 units above it, stays up for four seconds and then slides back. If
    /// no boost was bought, the powerup buttons get their click handlers, the generator leaves
    /// starter mode and regenerates, and TimeFinish is raised.
    /// </summary>
    IEnumerator BoostWaite(bool secondBoost = false)
    {
        if (secondBoost)
        {
            Boost.GetChild(0).GetChild(0).GetComponent<Text>().text = "1800";
            Boost.GetChild(1).GetChild(0).GetComponent<Text>().text = "3500";
            _secondBoost = true;
        }
        WaitForEndOfFrame wait = new WaitForEndOfFrame();
        // Lerp only approaches the target and never reaches it, so the 20-unit margin is what ends
        // the loop.
        while (Boost.position.y - 20 > BoostTarget.position.y)
        {
            Boost.position = Vector3.Lerp(Boost.position, BoostTarget.position, boostuispeed * Time.deltaTime);
            yield return wait;
        }
        yield return new WaitForSeconds(4);
        StartCoroutine(BoostStartPos());
        if (!isBoost)
        {
            PowerupMenu.GetPowerupFields(PowerupType.Magnet).AddListener(() => TakePowerup(PowerupType.Magnet));
            PowerupMenu.GetPowerupFields(PowerupType.Bolt).AddListener(() => TakePowerup(PowerupType.Bolt));
            PowerupMenu.GetPowerupFields(PowerupType.Dunky).AddListener(() => TakePowerup(PowerupType.Dunky));
            PowerupMenu.GetPowerupFields(PowerupType.Shield).AddListener(() => TakePowerup(PowerupType.Shield));
            _refGenerator.Is_starter = false;
            _refGenerator.GeneratingChunk();
            _refGameManager.Call_CheckDistance();
            TimeFinish();
        }
    }

    /// <summary>
    /// Same approach as BoostWaite in reverse: it stops once the panel is within 20 units below
    /// StartPos.
    /// </summary>
    IEnumerator BoostStartPos()
    {
        WaitForEndOfFrame wait = new WaitForEndOfFrame();
        while (Boost.position.y + 20 < StartPos.position.y)
        {
            Boost.position = Vector3.Lerp(Boost.position, StartPos.position, boostuispeed * Time.deltaTime);
            yield return wait;
        }
    }


    public RectTransform Boost;
    public RectTransform BoostTarget;
    public RectTransform StartPos;
    /// <summary>
    /// Seconds passed to the revive panel by StartRevive.
    /// </summary>
    public float ReviveTime = 5f; //5f
    /// <summary>
    /// Extra factor on the best-player bubble speed.
    /// </summary>
    public float speedM = 6f;
    [Header("By Kestrel-------------------")]
    public Button[] powerupsButt = new Button[4];
    Boolean isBoost = false;
    ChunkGenerator _refGenerator;
    bool _secondBoost = false;
    /// <summary>
    /// Lerp factor per second; at 5 and a 0.02 s frame, each frame covers 10% of the remaining gap.
    /// </summary>
    private float boostuispeed = 5f;

    /// <summary>
    /// The price is parsed from the clicked label's text and mapped to a boost distance: 1000→1000,
    /// 1500→2000, 1800→2500, 3500→5000. Any other price leaves the distance at 0. A non-numeric
    /// label makes Int32.Parse throw.
    /// </summary>
    public void Add_Point(Text value)
    {
        int distance = 0;
        int choose = 0;
     

        choose = Int32.Parse(value.text);
        if (choose == 1000)
        {
            distance = 1000;

        }
        else if (choose == 1500)
        {
            distance = 2000;
        }
        else if (choose == 1800)
        {
            distance = 2500;
        }
        else if (choose == 3500)
        {
            distance = 5000;
        }

        // Affordable: the generator stops, isBoost blocks BoostWaite's start-of-run steps, the
        // distance goes to GameManager, the panel slides away, and then the coins are charged.
        if (_config.GetCoin() >= choose)
        {
            _refGenerator.Stop();
            isBoost = true;
            _refGameManager.Set_curDistance(distance,_secondBoost);
            StartCoroutine(BoostStartPos());
            _config.TakeCoin(choose);
        }
        else //show shop coin
        {
            // Not affordable: the pending offer coroutine is stopped, the panel slides away, and
            // the coin shop opens with BuyOrClos hooked to both its buy and close events.
            isBoost = true;
            StopAllCoroutines();
            StartCoroutine(BoostStartPos());
            StopCoroutine(BoostWaite());
            _refShopPanel.EvnBuy += BuyOrClos;
            _refShopPanel.EvnClosed += BuyOrClos;
            Receiver(MessageType2.Coin);

        }
    }

    /// <summary>
    /// Runs once per shop visit because it unsubscribes itself. It restarts the boost offer with
    /// isBoost cleared, so the player is offered the boost again after buying coins or closing the
    /// shop.
    /// </summary>
    public void BuyOrClos() //BuyOrCloseClick
    {
        StopAllCoroutines();
        StartCoroutine(BoostStartPos());
        StopCoroutine(BoostWaite());
        isBoost = false;
        StartCoroutine(BoostWaite());
        _refShopPanel.EvnBuy -= BuyOrClos;
        _refShopPanel.EvnClosed -= BuyOrClos;
    }

    /// <summary>
    /// Gives all four powerup buttons their click handlers and raises TimeFinish straight away,
    /// skipping the boost offer.
    /// </summary>
    public void Call_TimeFinish()
    {
        PowerupMenu.GetPowerupFields(PowerupType.Magnet).AddListener(() => TakePowerup(PowerupType.Magnet));
        PowerupMenu.GetPowerupFields(PowerupType.Bolt).AddListener(() => TakePowerup(PowerupType.Bolt));
        PowerupMenu.GetPowerupFields(PowerupType.Dunky).AddListener(() => TakePowerup(PowerupType.Dunky));
        PowerupMenu.GetPowerupFields(PowerupType.Shield).AddListener(() => TakePowerup(PowerupType.Shield));
        TimeFinish();
    }
    #endregion

    #region gambeling temp variable

    /// <summary>
    /// Each value is sent to the wheel animator's "Item" integer parameter; the numbers are
    /// animator indices, not declaration order.
    /// </summary>
    public enum GambelingItems
    {
        empty = 0,
        empty1 = 3,
        empty2 = 6,
        one = 1,
        two = 2,
        three = 4,
        four = 5,
        five = 8,
        six = 7,
    }
    public RectTransform Gambeling;
    public RectTransform GambelinginPos, GabelingOutPos;
    /// <summary>
    /// Game-over callback kept for Hide_Gambeling; cleared after its one run.
    /// </summary>
    Action Call_gameover_event;
    /// <summary>
    /// Set by Play_from_pause_menu so the next "Play" message resumes without offering the boost
    /// again.
    /// </summary>
    bool is_play_from_pause_menu = false;
    #endregion

    #region Gambeling methods
    public GameObject Gardoone;
    public Animator DistancePanel;
    /// <summary>
    /// The generator is stopped and the best-player bubble hidden before the wheel panel slides in.
    /// </summary>
    public void Call_Show_Gambeling(Action _event)
    {
        _refGenerator.Stop();
        ShowHideBestAvatar(false);
        StartCoroutine(Show_Gambeling(_event));
    }
    /// <summary>
    /// Keeps the game-over callback so Hide_Gambeling can run it once the panel has left, and only
    /// once however often the panel is hidden. Entry is judged on x and exit on y.
    /// </summary>
    IEnumerator Show_Gambeling(Action _event)
    {
        Call_gameover_event = _event;
        WaitForEndOfFrame wait = new WaitForEndOfFrame();
        while (Gambeling.position.x > GambelinginPos.position.x + 0.5f)
        {
            Gambeling.position = Vector3.Lerp(Gambeling.position, GambelinginPos.position, boostuispeed * Time.deltaTime);
            yield return wait;
        }
    }
    IEnumerator Hide_Gambeling()
    {
        WaitForEndOfFrame wait = new WaitForEndOfFrame();
        while (Gambeling.position.y < GabelingOutPos.position.y - 0.5f)
        {
            Gambeling.position = Vector3.Lerp(Gambeling.position, GabelingOutPos.position, boostuispeed * Time.deltaTime);
            yield return wait;
        }
        if (Call_gameover_event != null)
        {
            Call_gameover_event();
            Call_gameover_event = null;
        }
    }
    /// <summary>
    /// A spin costs 2000 coins. The Rotate button is disabled after a paid spin, so each panel
    /// showing allows one spin. Short of coins, the coin shop opens and nothing is charged.
    /// </summary>
    public void StartGambeling(Button Rotate)
    {
        int spinPrice = 2000;
        if (_config.GetCoin() >= spinPrice)
        {
            Animator wheelAnimator = Gardoone.GetComponent<Animator>();
            wheelAnimator.Play("Rotate");
            StartCoroutine(gambeling_chans(wheelAnimator));
            Rotate.interactable = false;
            _config.TakeCoin(spinPrice);
        }
        else//show shop coin
        {
            Receiver(MessageType2.Coin);

        }
    }
    IEnumerator gambeling_chans(Animator wheel)
    {
        // Float Random.Range includes both ends, so the wheel spins 2 to 4 seconds before the
        // result is set.
        yield return new WaitForSeconds(Random.Range(2f, 4f));
        // Random.Range with ints excludes the max, so roll is 0..62. Band widths out of 63 are:
        // three empty slots at 4 each, then +100 at 10, +200 at 20, +300 at 14, +1000 at 4, +2500
        // at 2 and +5000 at 1.
        int roll = Random.Range(0, 63);
        if (roll >= 0 && roll < 4)
            wheel.SetInteger("Item", (int)GambelingItems.empty);
        else if (roll >= 4 && roll < 8)
            wheel.SetInteger("Item", (int)GambelingItems.empty1);
        else if (roll >= 8 && roll < 12)
            wheel.SetInteger("Item", (int)GambelingItems.empty2);
        else if (roll >= 12 && roll < 22)
            wheel.SetInteger("Item", (int)GambelingItems.one);
        else if (roll >= 22 && roll < 42)
            wheel.SetInteger("Item", (int)GambelingItems.two);
        else if (roll >= 42 && roll < 56)
            wheel.SetInteger("Item", (int)GambelingItems.three);
        else if (roll >= 56 && roll < 60)
            wheel.SetInteger("Item", (int)GambelingItems.four);
        else if (roll >= 60 && roll < 62)
            wheel.SetInteger("Item", (int)GambelingItems.five);
        else if (roll >= 62 && roll < 63)
            wheel.SetInteger("Item", (int)GambelingItems.six);


        // The 4.5 s wait lets the wheel animation land on the chosen slot before the payout.
        yield return new WaitForSeconds(4.5f);
        if (roll >= 0 && roll < 4)
        {
            StartCoroutine(Hide_Gambeling());
        }
        else if (roll >= 4 && roll < 8)
        {
            StartCoroutine(Hide_Gambeling());
        }
        else if (roll >= 8 && roll < 12)
        {
            StartCoroutine(Hide_Gambeling());
        }
        else if (roll >= 12 && roll < 22)
        {
            // Each winning band plays the distance animation and asks GameManager to add its
            // amount. The panel is hidden and the distance panel turned off only in the completion
            // callback, so the game-over callback waits for the increase to finish.
            DistancePanel.Play("DistancePanel");
            _refGameManager.Call_increas(100, () =>
            {
                StartCoroutine(Hide_Gambeling());
                DistancePanel.gameObject.SetActive(false);
            });
        }
        else if (roll >= 22 && roll < 42)
        {
            DistancePanel.Play("DistancePanel");
            _refGameManager.Call_increas(200, () =>
            {
                StartCoroutine(Hide_Gambeling());
                DistancePanel.gameObject.SetActive(false);

            });
        }
        else if (roll >= 42 && roll < 56)
        {
            DistancePanel.Play("DistancePanel");
            _refGameManager.Call_increas(300, () =>
            {
                StartCoroutine(Hide_Gambeling());
                DistancePanel.gameObject.SetActive(false);
            });
        }
        else if (roll >= 56 && roll < 60)
        {
            DistancePanel.Play("DistancePanel");
            _refGameManager.Call_increas(1000, () =>
            {
                StartCoroutine(Hide_Gambeling());
                DistancePanel.gameObject.SetActive(false);
            });
        }
        else if (roll >= 60 && roll < 62)
        {
            DistancePanel.Play("DistancePanel");
            _refGameManager.Call_increas(2500, () =>
            {
                StartCoroutine(Hide_Gambeling());
                DistancePanel.gameObject.SetActive(false);
            });
        }
        else if (roll >= 62 && roll < 63)
        {
            DistancePanel.Play("DistancePanel");
            _refGameManager.Call_increas(5000, () =>
            {
                StartCoroutine(Hide_Gambeling());
                DistancePanel.gameObject.SetActive(false);
            });
        }
    }
    /// <summary>
    /// Hides the wheel without spinning, which still runs the stored game-over callback once.
    /// </summary>
    public void Close_Gambeling()
    {
        StartCoroutine(Hide_Gambeling());
    }
    #endregion
    /// <summary>
    /// Set in Awake; if several instances wake, the last one wins.
    /// </summary>
    public static GUIController instanc;
    /// <summary>
    /// Scene lookups must succeed: every reference found here is used without a null check in Awake
    /// or later.
    /// </summary>
    void Awake()
    {
        instanc = this;
        #region Reference
        _refGenerator = FindObjectOfType<ChunkGenerator>();
        _refPlayerController = FindObjectOfType<PlayerController>();
        _refAudioController = FindObjectOfType<AudioController>();
        _refLoadingSystem = FindObjectOfType<LoadingSystem>();
        _refGameManager = FindObjectOfType<GameManager>();
        _refPowerupController = FindObjectOfType<PowerupController>();
        _refShopPanel = FindObjectOfType<ShopController>();
        _config = Configurables.Instance;
        #endregion

        #region karbar gharar nist
        Timer.SetActive(true); //KARBAR_GHARAR_NIST
        #endregion

        #region Setup In Game Panels
        _refShopPanel.Setup();
        HealthField.Setup(_config.GetMaxHeartToInt());
        PauseMenu.SetPauseButton(false);
        #endregion

        #region Local event
        // Powerup state changes, shots, TimeFinish, result messages and every MessageSource are
        // routed to this controller's handlers.
        _refPowerupController.PowerupChangeState += CheckPowerupState;
        _refPlayerController.Shooting += CheckStickNumber;
        TimeFinish += GameStart_TimeFinish;
        ResultPanel.EvnSendMessage += Receiver;
        #endregion

        #region Setup Message Source
        for (int i = 0; i < MessageSources.Length; i++)
        {
            MessageSources[i].MessageBox += Receiver;
        }
        #endregion

    }//------------

    void Start()
    {
        StartCoroutine(Setup());
    }

    /// <summary>
    /// The steps are split by frame ends. The grid is enabled and one frame end passes before
    /// fields are hidden or shown. Panels are filled next, then powerup buttons are set and polling
    /// is started. After one more frame end, player events are hooked and the shop, HP and
    /// left-hand layout are set.
    /// </summary>
    IEnumerator Setup()
    {
        #region setup powerup
        _takenPowerup = _config.GetTakenPowerup();
        PowerupMenu.GridLayout.enabled = true;
        yield return new WaitForEndOfFrame();
        PowerupMenu.SetupPowerupFields(_takenPowerup);
        #endregion

        #region Setup In Game Panels
        HealthField.SetStick(_config.GetStick());
        CoinField.Setup();
        PauseMenu.Setup(TurnMusic, TurnEffect, _config.GetMusic(), _config.GetEffect());
        PauseMenu.SetupProfile(_config.GetNickname(), _config.GetAvatarImage(),_config.GetHighScore(-1));
        TutorialMenu.Setup(_config);
        #endregion

        yield return new WaitForEndOfFrame();
        #region Turn On Local Powerup
        if (_takenPowerup != null)
        {
            for (int i = 0; i < _takenPowerup.Length; i++)
            {
                SetupPowerupPanel(_takenPowerup[i]);
            }
            // A non-zero value starts Update's cooldown polling.
            _powerupCooldownTimer = 1;
        }
        else
        {
            _takenPowerup = new PowerupType[0];
            _powerupCooldownTimer = 0;
        }
        #endregion

        ShowAds();

        yield return new WaitForEndOfFrame();
        #region Local Event
        _refPlayerController.ChangeHealth += ShowHp;
        _refPlayerController.ChangePlayerState += CheckPlayerState;
        #endregion

        #region Setting Up First Time
        SetupReviveShopPanel();
        ShowHp(0);
        SetupKeyBoard();
        #endregion

    }

    /// <summary>
    /// Shows the stored amount and matches the button's enabled state to the powerup controller.
    /// </summary>
    private void SetupPowerupPanel(PowerupType Type)
    {
        PowerupMenu.GetPowerupFields(Type).SetAmount(_config.GetPowerup(Type).Amount);
        PowerupMenu.GetPowerupFields(Type).SetButtonEnable(_refPowerupController.GetPowerupEnabled(Type));
    }

    #region setup shoppnel

    /// <summary>
    /// Revive-time shop wiring: a buy checks the revive and a close restores the result panel.
    /// DissmisAds is added only while ads are on.
    /// </summary>
    public void SetupReviveShopPanel()
    {
        if (!_config.GetNoAds())
        {
            _refShopPanel.EvnBuy += DissmisAds;
        }
        _refShopPanel.EvnBuy += ResultPanel.CheckRevive;
        _refShopPanel.EvnClosed += ResultPanel.ShowClosed;
    }
    /// <summary>
    /// At game over the revive handlers are swapped for FixedAllField, so purchases then refresh
    /// the result panel instead.
    /// </summary>
    public void SetupResultShopPanel()
    {
        _refShopPanel.EvnBuy -= ResultPanel.CheckRevive;
        _refShopPanel.EvnClosed -= ResultPanel.ShowClosed;
        _refShopPanel.EvnBuy += ResultPanel.FixedAllField;
    }
    #endregion

    #region setup keyboard
    /// <summary>
    /// For left-handed play, the jump buttons and the powerup menu are mirrored across the screen,
    /// and the grid is aligned to the left.
    /// </summary>
    private void SetupKeyBoard()
    {
        if (_config.GetLeftHand())
        {
            //swap jump left right!
            this.HorizontalMirror(InputGUI.ButtonRect);
            this.HorizontalMirror(PowerupMenu.PowerupMenuRect);
            PowerupMenu.GridLayout.childAlignment = TextAnchor.MiddleLeft;

        }
    }
    /// <summary>
    /// Reflects the horizontal anchors about the centre and keeps the vertical ones. With
    /// anchorMin.x 0.1 and anchorMax.x 0.3, the new anchors are 0.7 and 0.9. Min and max swap
    /// roles, so min stays below max.
    /// </summary>
    void HorizontalMirror(RectTransform RefRect)
    {
        Vector2 current = Vector2.zero;
        Vector2 mirrored = Vector2.zero;

        current.x = RefRect.anchorMin.x;
        current.y = RefRect.anchorMax.x;

        mirrored.x = 1 - current.y;
        mirrored.y = 1 - current.x;

        RefRect.anchorMin = new Vector2(mirrored.x, RefRect.anchorMin.y);
        RefRect.anchorMax = new Vector2(mirrored.y, RefRect.anchorMax.y);
    }
    #endregion

    #region ADS
    private void ShowAds()
    {
        if (_config.GetNoAds())
            return;
    }
    /// <summary>
    /// Unsubscribes itself from shop purchases once the no-ads flag is set.
    /// </summary>
    private void DissmisAds()
    {
        if (_config.GetNoAds())
        {
            _refShopPanel.EvnBuy -= DissmisAds;
        }
    }
    #endregion

    /// <summary>
    /// Each pass resets the total, then adds every taken powerup's remaining cooldown. With results
    /// 0, 0.4 and 0, polling continues next frame; with all zeros, it stops until something sets
    /// the timer to 1 again.
    /// </summary>
    void Update()
    {
        if (_powerupCooldownTimer != 0)
        {
            _powerupCooldownTimer = 0;
            for (int i = 0; i < _takenPowerup.Length; i++)
            {
                _powerupCooldownTimer += PowerupUpdate(_takenPowerup[i]);
            }
        }
    }

    #region Powerup Rangkings
    /// <summary>
    /// Returns the value this powerup adds to the poll total. An enabled powerup re-enables its
    /// button, shows its final cooldown and returns 0. A disabled one that is inactive with a timer
    /// of exactly 1 returns 0 without touching the UI. Otherwise its cooldown is shown and the
    /// timer is returned, so polling goes on.
    /// </summary>
    private float PowerupUpdate(PowerupType Type)
    {
        float cooldownTimer = _refPowerupController.GetTimer(Type);
        if (!_refPowerupController.GetPowerupEnabled(Type))
        {
            if (!_refPowerupController.GetPowerupActive(Type) && cooldownTimer == 1)
            {
                cooldownTimer = 0f;
            }
            else
            {
                PowerupMenu.GetPowerupFields(Type).SetCooldown(cooldownTimer);
            }
        }
        else
        {
            PowerupMenu.GetPowerupFields(Type).SetButtonEnable(true);
            PowerupMenu.GetPowerupFields(Type).SetCooldown(cooldownTimer);
            cooldownTimer = 0;
        }
        return cooldownTimer;
    }
    #endregion

    /// <summary>
    /// Opens the revive countdown with the gem price and clears the pause state and panel.
    /// </summary>
    public void StartRevive(int ReqGem)
    {
        #region ADS
        if (!_config.GetNoAds())
        {
            DissmisAds();
        }
        #endregion
        ResultPanel.ShowRevive(ReqGem, ReviveTime);
        _pause = false;
        PauseMenu.PausePanel.SetBool("Show", _pause);
        PauseMenu.SetState(_pause);
    }

    /// <summary>
    /// GameOver sets timeScale back to 1 before swapping the shop wiring and starting the result
    /// tally. Play offers the boost unless the player is resuming from the pause menu, raises
    /// TimeFinish and starts the jump-button fade. Revive and Video both revive, paid or free.
    /// Heart and Coin open those shop pages.
    /// </summary>
    private void Receiver(MessageType2 Message)
    {
        switch (Message)
        {
            case MessageType2.GameOver:
                Time.timeScale = 1;
                SetupResultShopPanel();
                _refPlayerController.GameOver();
                ResultPanel.StartCalculate(_refGameManager.GetDistance(), _refGameManager.GetKills(), _refGameManager.GetKillsList());
                break;
            case MessageType2.Play:
                if (is_play_from_pause_menu)
                {
                    is_play_from_pause_menu = false;

                }
                else
                {
                    StartCoroutine(BoostWaite());

                }
                TimeFinish();
                StartCoroutine(StartTimerForJumpTransparent());
                break;
            case MessageType2.Revive:
                #region ADS
                if (!_config.GetNoAds())
                {
                    ShowAds();
                }
                #endregion
                Revive();
                break;
            case MessageType2.Video:
                #region ADS
                if (!_config.GetNoAds())
                {
                    ShowAds();
                }
                #endregion

                FreeRevive();
                break;
            #region shopmessage bought heart if player is in play
            case MessageType2.Heart:
                _refShopPanel.Show(true, ShopPage.Heart);
                break;
            #endregion
            #region shopmessage bought coin if player is in play
            case MessageType2.Coin:
                _refShopPanel.Show(true, ShopPage.Coin);
                break;
                #endregion
        }
    }

    #region Update jump ui
    /// <summary>
    /// Scoot, Run and Idle show the jump icon; every other state shows the fall icon.
    /// </summary>
    private void CheckPlayerState(PlayerController.status State)
    {
        switch (State)
        {
            case PlayerController.status.Scoot:
                InputGUI.JumpImage.enabled = true;
                InputGUI.FallImage.enabled = false;
                break;
            case PlayerController.status.Run:
                InputGUI.JumpImage.enabled = true;
                InputGUI.FallImage.enabled = false;
                break;
            case PlayerController.status.Idle:
                InputGUI.JumpImage.enabled = true;
                InputGUI.FallImage.enabled = false;
                break;
            default:
                InputGUI.JumpImage.enabled = false;
                InputGUI.FallImage.enabled = true;
                break;
        }
    }
    #endregion

    #region Update powerup ui
    /// <summary>
    /// Refreshes the button's amount and state, and restarts cooldown polling.
    /// </summary>
    private void CheckPowerupState(PowerupType Type)
    {
        PowerupMenu.GetPowerupFields(Type).SetAmount(_config.GetPowerup(Type).Amount);
        PowerupMenu.GetPowerupFields(Type).SetButtonEnable(_refPowerupController.GetPowerupEnabled(Type));
        _powerupCooldownTimer = 1;
    }
    /// <summary>
    /// The button is disabled first. A use is spent and the cooldown shown only if the controller
    /// still has the powerup enabled, yet the amount, voice line and polling restart happen either
    /// way.
    /// </summary>
    public void TakePowerup(PowerupType Type)
    {
        PowerupFields _panel = PowerupMenu.GetPowerupFields(Type);
        _panel.SetButtonEnable(false);
        if (_refPowerupController.GetPowerupEnabled(Type))
        {
            _panel.SetCooldown(_refPowerupController.GetTimer(Type));
            _refPowerupController.TakePowerup(Type, 1);
        }
        _panel.SetAmount(_config.GetPowerup(Type).Amount);
        _refAudioController.PlayDialog(_panel.Dialogs.GetDialog());
        _powerupCooldownTimer = 1;
    }
    #endregion

    private void CheckStickNumber()
    {
        HealthField.SetStick(_config.GetStick());
    }

    /// <summary>
    /// The pause button becomes usable only once the run has started.
    /// </summary>
    private void GameStart_TimeFinish()
    {
        PauseMenu.SetPauseButton(true);
    }
    #region ComicMenu
    public void ShowComic()
    {
        ComicPanel.SetActive(true);
    }
    /// <summary>
    /// Ignored until SetComicSkip(true); ComicFinish is null-checked since it may have no
    /// listeners.
    /// </summary>
    public void HideComic()
    {
        if (_comicSkip)
        {
            ComicPanel.SetActive(false);
            if (ComicFinish != null) ComicFinish();
        }
    }
    public void SetComicSkip(bool Value)
    {
        _comicSkip = Value;
    }
    #endregion

    #region Handle Menu Button
    /// <summary>
    /// is_result is kept in a static for the main menu scene. The comic flag is set before loading.
    /// </summary>
    public void LoadMainMenu(bool is_result)
    {
        MainMenuStatic.is_show_rate_menu = is_result;
        _config.SetComic(true);
        DissmisAds();
        _refLoadingSystem.LoadLevelWithName("Main_Menu", true, true);
        _refAudioController.PlayDialog(ExitDialogs.GetDialog());
    }
    /// <summary>
    /// Clears the comic flag before restarting the room.
    /// </summary>
    public void ResetGame()
    {
        _config.SetComic(false);
        _refAudioController.PlayDialog(PlayDialogs.GetDialog());
        _refLoadingSystem.ResetRoom();
    }
    public void TurnMusic(bool turn)
    {
        _config.SetMusic(turn);
        _refAudioController.CheckMusic();
        _refAudioController.EffectList.Button.Play();
    }
    public void TurnEffect(bool turn)
    {
        _config.SetEffect(turn);
        _refAudioController.CheckEffect();
        _refAudioController.EffectList.Button.Play();
    }

    /// <summary>
    /// Resets the pause state and retriggers the timer animation. The play dialog is heard only
    /// when resuming from a pause. On the first run after the tutorial, the tutorial is marked seen
    /// and Play is removed from its close event.
    /// </summary>
    public void Play()
    {
        PauseMenu.SetPauseButton(false);
        CoinField.CoinAnimator.SetBool("End", false);
        Timer.GetComponent<Animator>().SetTrigger("Start"); //KARBAR_GHARAR_NIST
        _refAudioController.EffectList.Timer.Play();
        if (_pause)
        {
            _refAudioController.PlayDialog(PlayDialogs.GetDialog());
        }
        _pause = false;
        PauseMenu.PausePanel.SetBool("Show", _pause);
        PauseMenu.SetState(_pause);
        if (!_config.GetTutorial())
        {
            _config.SetTutorial(true);
            TutorialMenu.UiController.EvnCloseMenu -= Play;
        }
    }
    /// <summary>
    /// Same steps as Play, but it flags the next "Play" message so the boost offer is skipped on
    /// resume.
    /// </summary>
    public void Play_from_pause_menu()
    {
        is_play_from_pause_menu = true;
        PauseMenu.SetPauseButton(false);
        CoinField.CoinAnimator.SetBool("End", false);
        Timer.GetComponent<Animator>().SetTrigger("Start"); //KARBAR_GHARAR_NIST
        _refAudioController.EffectList.Timer.Play();
        if (_pause)
        {
            _refAudioController.PlayDialog(PlayDialogs.GetDialog());
        }
        _pause = false;
        PauseMenu.PausePanel.SetBool("Show", _pause);
        PauseMenu.SetState(_pause);
        if (!_config.GetTutorial())
        {
            _config.SetTutorial(true);
            TutorialMenu.UiController.EvnCloseMenu -= Play;
        }
    }

    /// <summary>
    /// A timeScale of exactly 1 is taken as "running": it pauses then, and otherwise resumes.
    /// </summary>
    public void Pause()
    {
        if (Time.timeScale == 1)
        {
            _pause = true;
            PauseMenu.PausePanel.SetBool("Show", _pause);
            PauseMenu.SetState(_pause);
            _refGameManager.Pasue();
        }
        else
        {   
            Play_from_pause_menu();
        }
    }
    /// <summary>
    /// Toggles on _pause. Dialog audio is stopped only when pausing.
    /// </summary>
    public void PasueButton()
    {
        if (_pause)
        {
            Play_from_pause_menu();
        }
        else
        {
            _refAudioController.StopDialog();
            Pause();
        }
    }
    #endregion

    #region Game Event Handle Button
    private void Revive()
    {
        _refAudioController.PlayDialog(PlayDialogs.GetDialog());
        _refGameManager.Revive();
    }
    private void FreeRevive()
    {
        _refAudioController.PlayDialog(PlayDialogs.GetDialog());
        _refGameManager.FreeRevive();
    }
    #endregion

    /// <summary>
    /// The argument is ignored; the HP shown is always read from the player controller.
    /// </summary>
    public void ShowHp(int Value)
    {
        HealthField.ShowHp(_refPlayerController.GetHp());
    }

    /// <summary>
    /// Left-hand play shows tutorial 1 and right-hand play shows tutorial 0. Closing the tutorial
    /// then calls Play, which removes this handler once the tutorial is marked seen.
    /// </summary>
    public void ShowTutorial(bool LeftHand)
    {
        if (LeftHand)
        {
            TutorialMenu.ShowTutorial(1);
        }
        else
        {
            TutorialMenu.ShowTutorial(0);
        }
        TutorialMenu.UiController.EvnCloseMenu += Play;
    }
    public void SetDistance(float Value)
    {
        DistanceFiled.text = Value.ToString();
    }
}
