/*
 * Runs the main menu scene. Awake finds the scene's controllers, prepares the shop and dynamic
 * menu, and decides whether to show the rate prompt. Start then runs a coroutine that sets up
 * every panel, hides the secondary ones, subscribes this component's handlers to their events and
 * dismisses the loading screen. Navigation is tracked in two UiStatus fields: _baseMenu holds the
 * menu being shown or moved to, and _backMenu holds where the upgrade menu returns; hide events
 * feed MainMenuReceiver and the Close methods, which read them. The GameCenter region chains
 * registration, detail recovery, score sync and leaderboard download through callbacks whose
 * branch depends on _showException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuStatic : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so it points at the most recently awakened menu.
	/// </summary>
	public static MainMenuStatic instanc;

	// UI
	[Header("Welcome :")]
	public Animator WelcomeAnimator;
	public Animator CurrencyAnimator;
	public Animator MainMenu;
	public DialogPackage WelcomeDialogs;
	[Header("Properties :"), Space(5)]
	public Text CoinField;
	public Text HeartField;

	[Header("Main Menu :"), Space(5)]
	public UiPanel MainMenuPanel;

	[Header("Setting :")]
	public DialogPackage SettingDialogs;
	
	[Header("Shop :")]
	public DialogPackage CoinShopDialogs;
	public DialogPackage GemShopDialogs;
	public DialogPackage OpenShopDialogs;

	[Header("Powerup :")]
	public DialogPackage PlayChapterDialogs;

	[Header("Upgrade :")]
	public UpgradeController UpgradePanel;
	public DialogPackage OpenUpgradeDialogs;

	[Header("Chapter :")]
	public ChapterController ChapterPanel;

	[Header("Leaderboard :")]
	public LeaderboardController LeaderboardPanel;
	
	[Header("Credits :")]
	public CreditsController CreditsPanel;

    [Header("Rate:")]
    public GameObject RatePanel;
    public GameObject RatePanelinmainmenu;
    public GameObject RateBtn;
    public GameObject ExitBtn;
    /// <summary>
    /// Static, so a value set elsewhere is still there when this scene's Awake reads it. Awake
    /// clears it after one read, so the in-menu rate panel is offered once per setting and only
    /// while the "Rate" pref is not 1.
    /// </summary>
    public static bool is_show_rate_menu=false;
    // functionality
    private LoadingSystem _loadSystem;
	private MainMenuController _controller;
	private AudioController _refAudioController;
	private ShopController _refShopPanel;
	private MainMenuDynamic _dynamicMenu;
	/// <summary>
	/// Target for CloseUpgradeMenu. ShowUpgradeMenu copies _baseMenu into it and
	/// LocalSwitchToUpgrade sets Chapter; only MainMenu and Chapter lead anywhere when the upgrade
	/// panel closes.
	/// </summary>
	private UiStatus _backMenu = UiStatus.MainMenu;
	/// <summary>
	/// The menu currently shown or being moved to. CloseBaseMenu, MainMenuReceiver,
	/// CloseChapterMenu and FixedCurrency all branch on it, so it must be set before the hide that
	/// triggers those handlers.
	/// </summary>
	private UiStatus _baseMenu;
	
	/// <summary>
	/// Set only by LoadingDismiss; PlayerTouched ignores touches while it is false.
	/// </summary>
	private bool _loadDismiss;

	private Configurables _config;
	private GameCenter _gameCenter;
    public GameObject TaplighButt;
    /// <summary>
    /// True while the leaderboard waits on the network behind the exception panel. GameCenter
    /// handlers then report every status on that panel; when it is false they handle only a few
    /// statuses without any UI.
    /// </summary>
    private bool _showException;

	/// <summary>
	/// Values are passed to _controller.MoveTo as targets; in this class _baseMenu only ever takes
	/// MainMenu, Chapter, Upgrade, Leaderboard or Credits.
	/// </summary>
	public enum UiStatus
	{
		Lock = -1,
		WaitForTouch = 0 ,
		MainMenu = 1,
        // ReSharper disable once InconsistentNaming
		prePlay = 2,
		Shop = 3,
		Profile = 4, 
		Registry = 5,
		Stick = 6,
		Upgrade = 7,
		Chapter = 8,
		Leaderboard = 9,
		Credits = 10
	}

	// Functionality 

	#region Base

	private void Awake () {
		instanc = this;
		// Each of these objects must exist in the scene, because Awake and SetupMenus dereference
		// them without checks.
		_loadSystem = FindObjectOfType<LoadingSystem>();
		_controller = FindObjectOfType<MainMenuController>();
		_refAudioController = FindObjectOfType<AudioController>();
		_refShopPanel = FindObjectOfType<ShopController>();
		_dynamicMenu = FindObjectOfType<MainMenuDynamic>();
		_gameCenter = FindObjectOfType<GameCenter>();

		_config = Configurables.Instance;

		// The handler is attached after Setup returns, so FirstSetupCompleted only receives events
		// raised after this point.
		_refShopPanel.Setup();
		_dynamicMenu.Setup(_config,_gameCenter);
		_dynamicMenu.EvnFirstSetup += FirstSetupCompleted;

		// Both rate panels start hidden. GetInt returns 0 for a missing "Rate" key, so a player
		// who never rated counts as not rated.
		RatePanel.SetActive(false);
        RatePanelinmainmenu.SetActive(false);

        if (is_show_rate_menu == true)
        {
            if (PlayerPrefs.GetInt("Rate") != 1)
            {
                RatePanelinmainmenu.SetActive(true);
            }
            is_show_rate_menu = false;
        }
    }

	private void Start () {
		// Setup runs as a coroutine, so the panels are prepared after every Awake in the scene has
		// assigned its references.
		StartCoroutine(SetupMenus());
	}
	private IEnumerator SetupMenus()
	{
		var step = new WaitForEndOfFrame();

		_refAudioController.EffectList.SetGameEffects(false);

		// Every purchase source calls CheckCurrency, so the coin and heart texts and the visible
		// price fields refresh after any buy.
		_refShopPanel.EvnBuy += CheckCurrency;
		UpgradePanel.EvnBuy += CheckCurrency;
		_dynamicMenu.ChestsPanel.EvnBuy += CheckCurrency;
		_dynamicMenu.PrePlayPanel.EvnBuy += CheckCurrency;
		
		// Looks the text object up by the name "Version" and writes "v", the application version,
		// ".u" and the engine version.
		GameObject.Find("Version").GetComponent<Text>().text = string.Format("v{0}.u{1}", Application.version,Application.unityVersion);
		_dynamicMenu.TutorialPanel.Setup(_config);

		// For a returning player SetupIntro already starts the GameCenter sync and shows the main
		// menu, before the panels below run their Setup.
		SetupIntro();
		SetupCurrency();
		_dynamicMenu.SetupProfile();
		_dynamicMenu.SettingPanel.Setup(_config);
		_dynamicMenu.RegistryPanel.Setup(_refAudioController);
		_dynamicMenu.PrePlayPanel.Setup(_config, _refAudioController);
		UpgradePanel.Setup(_config);
		ChapterPanel.Setup(_config);
		LeaderboardPanel.Setup(_config);
		_dynamicMenu.ChestsPanel.Setup(_config, _refAudioController);
		CreditsPanel.Hide();



		// The panels are set up while active and then deactivated, so each stays hidden until a
		// navigation path activates or shows it.
		ChapterPanel.gameObject.SetActive(false);
		UpgradePanel.gameObject.SetActive(false);
		LeaderboardPanel.gameObject.SetActive(false);
		_dynamicMenu.PrePlayPanel.gameObject.SetActive(false);
		CreditsPanel.gameObject.SetActive(false);

		// Delegates run in subscription order: the upgrade panel's hide first navigates back, then
		// retries GameCenter registration.
		UpgradePanel.EvnHidePanel += CloseUpgradeMenu;
		UpgradePanel.EvnHidePanel += TryRegisterGameCenter;
		
		LeaderboardPanel.EvnHidePanel += CloseLeaderboardMenu;
		// Showing the leaderboard starts the whole network chain through SetupLeaderboard.
		LeaderboardPanel.EvnShowPanel += SetupLeaderboard;

		_dynamicMenu.ExceptionPanel.EvnHidePanel += ExceptionClosed;

		ChapterPanel.EvnHidePanel += CloseChapterMenu;
		ChapterPanel.EvnSeletedChapter += ShowPrePlayerHandler;
		ChapterPanel.EvnLeaderboardRequest += ShowLeaderboard;

		// The main menu's hide finishes transitions begun by CloseBaseMenu: MainMenuReceiver moves
		// to whatever _baseMenu names.
		MainMenuPanel.EvnHidePanel += MainMenuReceiver;

		// Credits reuses CloseChapterMenu, which has its own Credits case.
		CreditsPanel.EvnHidePanel += CloseChapterMenu;

		_dynamicMenu.ProfilePanel.CloseProfile += TryRegisterGameCenter;

		_dynamicMenu.PrePlayPanel.EvnUpgradeRequest += LocalSwitchToUpgrade;

		_dynamicMenu.SettingPanel.EvnMusicChange += MusicChanged;
		_dynamicMenu.SettingPanel.EvnEffectChange += EffectChanged;

		_dynamicMenu.EvnTakeReward += TakeRewardHandler;
		_dynamicMenu.EvnPlayGame += PlayGameHandler;

		// The pre-play panel and the chapter panel take turns: showing pre-play deactivates
		// chapters, and closing it shows them again.
		_dynamicMenu.PrePlayPanel.EvnClosed += ActivetedChapterPanel;
		_dynamicMenu.PrePlayPanel.EvnShowPanel += DeactiveChapterPanel;

		_refAudioController.SetDialogs(AudioClipType.Grandom);

		// Subscribing before DismissLoading means LoadingDismiss is called even if the event fires
		// during that call.
		_loadSystem.EvnDissmised += LoadingDismiss;
		_loadSystem.DismissLoading();

		yield return new WaitForEndOfFrame();
	}


	/// <summary>
	/// Setups the intro.
	/// </summary>
	private void SetupIntro()
	{
		// On first launch only the flag is stored and the intro stays; the menu is reached later
		// through PlayerTouched or FirstSetupCompleted. Later launches skip the intro and sync
		// immediately.
		if(!_config.GetIntro())
        {
			_config.SetIntro(true);
		}else{
			TryRegisterGameCenter();
			SetupMainMenu();
			_controller.RemoveIntro();
		}
	}
	private void SetupCurrency()
	{
		// The format groups digits and always prints at least one digit: 0 gives "0" and 1234567
		// gives "1,234,567", with the group separator of the current culture.
		CoinField.text = _config.GetCoin().ToString("###,###,###,##0");
		HeartField.text = _config.GetHeart().ToString("###,###,###,##0");
	}

	/// <summary>
	/// Enters the main menu state directly: shows the panel, activates the profile and currency
	/// fields, and hides the welcome screen.
	/// </summary>
	public void SetupMainMenu()
	{
		_baseMenu = UiStatus.MainMenu;
		MainMenuPanel.Show();
		_dynamicMenu.ProfilePanel.TakeActive();
		ShowCurrencyFields(true);
		WelcomeAnimator.gameObject.SetActive(false);
	}
	/// <summary>
	/// Refreshes the profile, achievements, pre-play and chapter panels one step per frame, then
	/// calls Callback once every step is done.
	/// </summary>
	public void SetupAgain(Delegates.NoneValue Callback)
	{
		StartCoroutine(SetupAgainMenus(Callback));
	}
	
	private IEnumerator SetupAgainMenus(Delegates.NoneValue Callback){
		_dynamicMenu.ProfilePanel.StatusPanel.SetStatus(_config.GetPlayerStatus());
		_dynamicMenu.ProfilePanel.StatusPanel.SetHighScore(_config.GetTotalHighScores().ToString("###,###,###,##0"));
		
		yield return new WaitForEndOfFrame();
		
		// Resources.Load returns null when no asset of that name and type exists, and the next
		// line dereferences the result.
		var tempAchievement = Resources.Load<AchievementProperty>("AchievementProperty");
		_dynamicMenu.SetupAchievements(tempAchievement.AchievementList,tempAchievement.LevelImage);

		yield return new WaitForEndOfFrame();
		
		_dynamicMenu.PrePlayPanel.SetupAgain();

		yield return new WaitForEndOfFrame();

		ChapterPanel.SetupAgain();
		
		Callback();
	}
	#endregion

	#region  MainMenu

	/// <summary>
	/// The panel is shown and the controller moved; when the move completes, ShowMainPanel sets
	/// _baseMenu to MainMenu again.
	/// </summary>
	public void ShowMainMenu()
	{
		_baseMenu = UiStatus.MainMenu;
		MainMenuPanel.Show();
		_controller.MoveTo(_baseMenu,ShowMainPanel);
	}
	private void ShowMainPanel()
	{
		_baseMenu = UiStatus.MainMenu;
	}

	#endregion
	
	#region Leaderboard

	/// <summary>
	/// Index comes from the chapter panel's request. _baseMenu is set to Leaderboard before the
	/// hide, so when the chapter panel's hide event reaches CloseChapterMenu it opens the
	/// leaderboard panel.
	/// </summary>
	public void ShowLeaderboard(int Index)
	{
		_baseMenu = UiStatus.Leaderboard;
		ChapterPanel.Hide();
		LeaderboardPanel.SetLeaderboard(Index);
	}
	public void ShowLeaderboardPanel()
	{
		_baseMenu = UiStatus.Leaderboard;
		LeaderboardPanel.Show();
	}
	/// <summary>
	/// The flag is raised before any GameCenter call so every callback in the chain reports to the
	/// exception panel. The chain runs detail recovery, then score sync, then
	/// TryDownloadLeaderboard.
	/// </summary>
	private void SetupLeaderboard()
	{
		_showException = true;
		_dynamicMenu.ExceptionPanel.Show();
		_dynamicMenu.ExceptionPanel.ShowConnecting();
		TryRecoveryDataGameCenter();
	}
	/// <summary>
	/// Score range for the next ranged leaderboard query. Both set to -1 selects the king
	/// leaderboard in TryDownloadLeaderboard; the initial 0 and 0 send a ranged query of 0 to 0.
	/// </summary>
	int minScore = 0;
	int maxScore = 0;
	/// <summary>
	/// Each SetScoreGroupN is a toggle callback. It returns if group N is already current;
	/// otherwise it records N, even when on is false, and only when on sets the range and clears
	/// the shown players. The ranges run contiguously: 200–1000, 1001–2000, 2001–5000, up to
	/// 100001–100000000. No download happens here; the next TryDownloadLeaderboard uses the values.
	/// </summary>
	public void SetScoreGroup1(bool on)
	{
		if(LeaderboardToggleAnim.CurrentToggle == 1)
			return;
		
		LeaderboardToggleAnim.CurrentToggle = 1;
		if(on)
		{
			minScore = 200;
			maxScore = 1000;
			
			LeaderboardPanel.HideAllPlayer();
		}
	}

	public void SetScoreGroup2(bool on)
	{
		if(LeaderboardToggleAnim.CurrentToggle == 2)
			return;
		
		LeaderboardToggleAnim.CurrentToggle = 2;
		if(on)
		{
			minScore = 1001;
			maxScore = 2000;
			
			LeaderboardPanel.HideAllPlayer();
		}
	}

	public void SetScoreGroup3(bool on)
	{
		if(LeaderboardToggleAnim.CurrentToggle == 3)
			return;
		
		LeaderboardToggleAnim.CurrentToggle = 3;
		if(on)
		{
			minScore = 2001;
			maxScore = 5000;
			LeaderboardPanel.HideAllPlayer();
		}
	}

	public void SetScoreGroup4(bool on)
	{
		if(LeaderboardToggleAnim.CurrentToggle == 4)
			return;
		
		LeaderboardToggleAnim.CurrentToggle = 4;
		if(on)
		{
			minScore = 5001;
			maxScore = 10000;
			LeaderboardPanel.HideAllPlayer();
		}
	}

	public void SetScoreGroup5(bool on)
	{
		if(LeaderboardToggleAnim.CurrentToggle == 5)
			return;
		
		LeaderboardToggleAnim.CurrentToggle = 5;
		if(on)
		{
			minScore = 10001;
			maxScore = 20000;			
			LeaderboardPanel.HideAllPlayer();
		}
	}

	public void SetScoreGroup6(bool on)
	{
		if(LeaderboardToggleAnim.CurrentToggle == 6)
			return;
		
		LeaderboardToggleAnim.CurrentToggle = 6;
		if(on)
		{
			minScore = 20001;
			maxScore = 50000;
			LeaderboardPanel.HideAllPlayer();
		}
	}

	public void SetScoreGroup7(bool on)
	{
		if(LeaderboardToggleAnim.CurrentToggle == 7)
			return;
		
		LeaderboardToggleAnim.CurrentToggle = 7;
		if(on)
		{
			minScore = 50001;
			maxScore = 100000;
			LeaderboardPanel.HideAllPlayer();
		}
	}

	public void SetScoreGroup8(bool on)
	{
		if(LeaderboardToggleAnim.CurrentToggle == 8)
			return;
		
		LeaderboardToggleAnim.CurrentToggle = 8;
		if(on)
		{
			minScore = 100001;
			maxScore = 100000000;
			LeaderboardPanel.HideAllPlayer();
		}
	}

	public void SetScoreGroup9(bool on)
	{
		if(LeaderboardToggleAnim.CurrentToggle == 9)
			return;
		
		LeaderboardToggleAnim.CurrentToggle = 9;
		if(on)
		{
			// The -1 pair is the marker for the king leaderboard, not a real score range.
			minScore = -1;
			maxScore = -1;
			LeaderboardPanel.HideAllPlayer();
		}
	}

	/// <summary>
	/// The chapter comes from the leaderboard panel's current index into the ChapterProperty list,
	/// and its SceneName identifies the board. The king path drops the score range; the numeric
	/// arguments 3 and 10 are passed through unchanged. Errors go to LeaderboardExceptionHeandler.
	/// </summary>
	private void TryDownloadLeaderboard()
	{
		_dynamicMenu.ExceptionPanel.ShowConnecting();
		Chapter[] tempChapters = Resources.Load<ChapterProperty>("ChapterProperty").Chapters;
		if (minScore == -1 && maxScore == -1)
		{
			_gameCenter.KingLeaderBord(tempChapters[LeaderboardPanel.GetCurChapter()].SceneName,3, CompletedKingDownloadLeaderboard,LeaderboardExceptionHeandler);
		}
		else
		{
			_gameCenter.LeaderBord(tempChapters[LeaderboardPanel.GetCurChapter()].SceneName, 3, 10,minScore,maxScore, CompletedDownloadLeaderboard, LeaderboardExceptionHeandler);
		}
	}
	private void CompletedDownloadLeaderboard(GameCenter.leaderboardOut Value)
	{
		StartCoroutine(SetupMemeberOfLeaderboard(Value.Player,Value.TopPalyer,Value.DownPlayer,Value.UpPlayer));
	}
	private void CompletedKingDownloadLeaderboard(GameCenter.leaderboardOut Value)
	{
		StartCoroutine(SetupKingMemeberOfLeaderboard(Value.Player,Value.TopPalyer,Value.DownPlayer, Value.UpPlayer));
	}
	/// <summary>
	/// Fills the leaderboard in phases: the player's row, upPlayer in reverse, downPlayer in order,
	/// then topPlayer. Four parallel queues collect rank, score, name and avatar and are cleared
	/// after each phase, and a frame passes per entry to spread the work.
	/// </summary>
	private IEnumerator SetupMemeberOfLeaderboard(GameCenter.UserOutLB player,GameCenter.UserOutLB[] topPlayer,GameCenter.UserOutLB[] upPlayer, GameCenter.UserOutLB[] downPlayer)
	{
		_dynamicMenu.ExceptionPanel.ShowDonwloading();
		var tempRankList = new Queue<int>();
		var tempScoreList = new Queue<int>();
		var tempNameList = new Queue<string>();
		var tempAvatarList = new Queue<Sprite>();

		yield return new WaitForEndOfFrame();

		if(player != null)
		{
			// ProfileStatus is split on the configured separators with empty parts dropped; part 0
			// must parse as the avatar ID and part 1 is the display name. For example, with '|' as
			// a separator "3|player1" gives avatar 3 and name "player1". A non-numeric part 0
			// makes int.Parse throw, and fewer than two parts throws on the index.
			var tempDetail = _config.MakeDetailProperty(player.Detail);
			var tempProfile = tempDetail.ProfileStatus.Split(_config.GetSeparators(),StringSplitOptions.RemoveEmptyEntries);
			var tempAvatar = _dynamicMenu.RegistryPanel.GetAvatarWithID(int.Parse(tempProfile[0]));
			LeaderboardPanel.SetupPlayerFields(player.Rank,player.Score,tempProfile[1],tempAvatar);
		}
		yield return new WaitForEndOfFrame();

		if(upPlayer != null)
		{
			// Walking from the last index to the first makes the queues, and so the rows, hold
			// upPlayer in reverse order.
			for(var i = upPlayer.Length - 1 ; i >= 0; i--)
			{
				if(upPlayer[i] != null)
				{
					var tempDetail = _config.MakeDetailProperty(upPlayer[i].Detail);
					var tempProfile = tempDetail.ProfileStatus.Split(_config.GetSeparators(),StringSplitOptions.RemoveEmptyEntries);
					var tempAvatar = _dynamicMenu.RegistryPanel.GetAvatarWithID(int.Parse(tempProfile[0]));
					
					tempRankList.Enqueue(upPlayer[i].Rank);
					tempScoreList.Enqueue(upPlayer[i].Score);
					tempNameList.Enqueue(tempProfile[1]);
					tempAvatarList.Enqueue(tempAvatar);
					yield return new WaitForEndOfFrame();
				}
			}
			LeaderboardPanel.SetupWinnersFields(tempRankList.ToArray(),tempScoreList.ToArray(),tempNameList.ToArray(),tempAvatarList.ToArray());
			yield return new WaitForEndOfFrame();
			tempRankList.Clear();
			tempScoreList.Clear();
			tempNameList.Clear();
			tempAvatarList.Clear();
			yield return new WaitForEndOfFrame();

		}

		if(downPlayer != null)
		{
			for(var i = 0 ; i < downPlayer.Length; i++)
			{
				if(downPlayer[i] != null)
				{
					var tempDetail = _config.MakeDetailProperty(downPlayer[i].Detail);
					var tempProfile = tempDetail.ProfileStatus.Split(_config.GetSeparators(),StringSplitOptions.RemoveEmptyEntries);
					var tempAvatar = _dynamicMenu.RegistryPanel.GetAvatarWithID(int.Parse(tempProfile[0]));
					
					tempRankList.Enqueue(downPlayer[i].Rank);
					tempScoreList.Enqueue(downPlayer[i].Score);
					tempNameList.Enqueue(tempProfile[1]);
					tempAvatarList.Enqueue(tempAvatar);
					yield return new WaitForEndOfFrame();
				}
			}
			LeaderboardPanel.SetupLosersFields(tempRankList.ToArray(),tempScoreList.ToArray(),tempNameList.ToArray(),tempAvatarList.ToArray());
			yield return new WaitForEndOfFrame();
			tempRankList.Clear();
			tempScoreList.Clear();
			tempNameList.Clear();
			tempAvatarList.Clear();
			yield return new WaitForEndOfFrame();
		}
		// Counts top entries that are null or have no Detail. If every entry is skipped, for
		// example three empty entries giving 3 == Length, or the array is empty (0 == 0), the
		// panel shows a fixed message instead of rows.
		var noDetailCounter = 0;
		if(topPlayer != null)
		{
			for (var i = 0; i < topPlayer.Length; i++) {
				if(topPlayer[i] != null && !string.IsNullOrEmpty(topPlayer[i].Detail))
				{
					var tempDetail = _config.MakeDetailProperty(topPlayer[i].Detail);
					var tempProfile = tempDetail.ProfileStatus.Split(_config.GetSeparators(),StringSplitOptions.RemoveEmptyEntries);
					var tempAvatar = _dynamicMenu.RegistryPanel.GetAvatarWithID(int.Parse(tempProfile[0]));
					
					tempRankList.Enqueue(topPlayer[i].Rank);
					tempScoreList.Enqueue(topPlayer[i].Score);
					tempNameList.Enqueue(tempProfile[1]);
					tempAvatarList.Enqueue(tempAvatar);
					yield return new WaitForEndOfFrame();
				}else{
					noDetailCounter++;
				}
			}
			LeaderboardPanel.SetupTopsFields(tempRankList.ToArray(),tempScoreList.ToArray(),tempNameList.ToArray(),tempAvatarList.ToArray());
			yield return new WaitForEndOfFrame();
			tempRankList.Clear();
			tempScoreList.Clear();
			tempNameList.Clear();
			tempAvatarList.Clear();
			yield return new WaitForEndOfFrame();
		}
		if(topPlayer == null || topPlayer.Length == noDetailCounter)
		{
			LeaderboardPanel.ShowMessage("ﻪﺘﺷﺍﺪﻧ ﺍﺭ ﭖﺎﮐ ﻦﯾﺍ ﻪﺑ ﺩﻭﺭﻭ ﯽﯾﺎﻧﺍﻮﺗ ﯽﻨﮑﯾﺯﺎﺑ ﭻﯿﻫ ﺯﻮﻨﻫ",true);
		}
		else if(player == null)
		{
			// Top players exist but the player has no row, so only the top-player animation runs.
			StartCoroutine(LeaderboardPanel.ShowTopPlayerAnim());
		}
		else
		{
			LeaderboardPanel.ShowAllPlayer();
		}
        // Clearing the flag ends the wait state: later GameCenter callbacks take their branch
        // without UI.
        _showException = false;
		_dynamicMenu.ExceptionPanel.Hide();
	}
	/// <summary>
	/// The king variant reads only topPlayer, skips entries without Detail without counting them,
	/// and always ends with the king animation.
	/// </summary>
	private IEnumerator SetupKingMemeberOfLeaderboard(GameCenter.UserOutLB player,GameCenter.UserOutLB[] topPlayer, GameCenter.UserOutLB[] upPlayer, GameCenter.UserOutLB[] downPlayer)
	{
		_dynamicMenu.ExceptionPanel.ShowDonwloading();
		var tempRankList = new Queue<int>();
		var tempScoreList = new Queue<int>();
		var tempNameList = new Queue<string>();
		var tempAvatarList = new Queue<Sprite>();

		yield return new WaitForEndOfFrame();

		if(topPlayer != null)
		{
			for (var i = 0; i < topPlayer.Length; i++) {
				if(topPlayer[i] != null && !string.IsNullOrEmpty(topPlayer[i].Detail))
				{
					var tempDetail = _config.MakeDetailProperty(topPlayer[i].Detail);
					var tempProfile = tempDetail.ProfileStatus.Split(_config.GetSeparators(),StringSplitOptions.RemoveEmptyEntries);
					var tempAvatar = _dynamicMenu.RegistryPanel.GetAvatarWithID(int.Parse(tempProfile[0]));
					
					tempRankList.Enqueue(topPlayer[i].Rank);
					tempScoreList.Enqueue(topPlayer[i].Score);
					tempNameList.Enqueue(tempProfile[1]);
					tempAvatarList.Enqueue(tempAvatar);
					yield return new WaitForEndOfFrame();
				}
			}
			LeaderboardPanel.SetupKingsFields(tempRankList.ToArray(),tempScoreList.ToArray(),tempNameList.ToArray(),tempAvatarList.ToArray());
			yield return new WaitForEndOfFrame();
			tempRankList.Clear();
			tempScoreList.Clear();
			tempNameList.Clear();
			tempAvatarList.Clear();
			yield return new WaitForEndOfFrame();
		}
		
		StartCoroutine(LeaderboardPanel.ShowKingPlayerAnim());
        _showException = false;
		_dynamicMenu.ExceptionPanel.Hide();
	}
	#endregion
	
	#region Chapter

	public void ShowChapter()
	{
		// Order matters: CloseBaseMenu must still see the old _baseMenu to hide the right panel,
		// and the new value tells MainMenuReceiver where to move once the main menu has hidden.
		CloseBaseMenu();
		_baseMenu = UiStatus.Chapter;
	}
	private void ShowChapterPanel()
	{
		_baseMenu = UiStatus.Chapter;
		ChapterPanel.Show();
	}

	#endregion

	#region Credits

	public void ShowCredits()
	{
		CloseBaseMenu();
		_baseMenu = UiStatus.Credits;
	}
	
	/// <summary>
	/// The credits object is deactivated during setup and by CloseChapterMenu, so it is activated
	/// before Show.
	/// </summary>
	private void ShowCreditsPanel()
	{
		_baseMenu = UiStatus.Credits;
		CreditsPanel.gameObject.SetActive(true);
		CreditsPanel.Show();
	}

	#endregion
	
	#region Upgrade

	public void ShowUpgradeMenu()
	{
		CloseBaseMenu();
		// Saved before _baseMenu is overwritten, so CloseUpgradeMenu can return to the menu that
		// opened the upgrade panel.
		_backMenu = _baseMenu;
		_baseMenu = UiStatus.Upgrade;
		_refAudioController.PlayDialog(OpenUpgradeDialogs.GetDialog());
	}
	/// <summary>
	/// Called from the pre-play panel. _baseMenu is set to Upgrade before CloseChapterMenu runs, so
	/// its Upgrade case moves to the upgrade panel, and the chapter object is then deactivated.
	/// </summary>
	public void LocalSwitchToUpgrade()
	{
		_backMenu = UiStatus.Chapter;
		_baseMenu = UiStatus.Upgrade;
		CloseChapterMenu();  
		_refAudioController.PlayDialog(OpenUpgradeDialogs.GetDialog());
	}
	private void ShowUpgradePanel()
	{
		_baseMenu = UiStatus.Upgrade;
		UpgradePanel.Show();
	}

	#endregion

	#region Properties
	public void ShowCurrencyFields(bool Show)
	{
		// Drives the currency display through the Animator bool "Show" rather than toggling the
		// objects.
		CurrencyAnimator.SetBool("Show",Show);
	}
	#endregion

	#region SettingProperties

	public void ShowSetting()
	{
		_dynamicMenu.ShowSettingHandler();
	}

	public void ShowTapsell()
	{
        TaplighButt.GetComponent<Animator>().SetTrigger("click");
		  _dynamicMenu.ShowTapsellHandler();
	}
	public void Rate()
	{
        // The pref is written before any store is opened, so the prompts stop even if no store
        // opens. One TargetMarket value builds an Android intent with ACTION_EDIT, a store URI and
        // a target package and starts it from Unity's current activity. Another value calls the
        // purchase interface's Rate, and any other value opens nothing.
        PlayerPrefs.SetInt("Rate", 1);
        if (ShopController.instanc.TargetMarket == ShopController.MARKET.CafeBazar)
        {
            AndroidJavaClass cls_Intent = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject objIntent = new AndroidJavaObject("android.content.Intent");
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            objIntent.Call<AndroidJavaObject>("setAction", cls_Intent.GetStatic<string>("ACTION_EDIT"));
            objIntent.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "bazaar://details?id=com.bridalia.grandamrunner"));
            objIntent.Call<AndroidJavaObject>("setPackage", "com.farsitel.bazaar");
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", objIntent);
        }
        else if (ShopController.instanc.TargetMarket == ShopController.MARKET.Ario)
        {
            ArioPurchaseInterface.Instance.Rate();
        }
        RatePanelinmainmenu.SetActive(false);
	}
    /// <summary>
    /// Same rating flow as Rate, but used from the exit rate panel: afterwards the exit button
    /// replaces the rate button.
    /// </summary>
    public void Rate_Exit()
    {
        PlayerPrefs.SetInt("Rate", 1);
        if (ShopController.instanc.TargetMarket == ShopController.MARKET.CafeBazar)
        {
            AndroidJavaClass cls_Intent = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject objIntent = new AndroidJavaObject("android.content.Intent");
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            objIntent.Call<AndroidJavaObject>("setAction", cls_Intent.GetStatic<string>("ACTION_EDIT"));
            objIntent.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "bazaar://details?id=com.bridalia.grandamrunner"));
            objIntent.Call<AndroidJavaObject>("setPackage", "com.farsitel.bazaar");
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", objIntent);
        }
        else if (ShopController.instanc.TargetMarket == ShopController.MARKET.Ario)
        {
            ArioPurchaseInterface.Instance.Rate();
        }
        ExitBtn.SetActive(true);
        RateBtn.SetActive(false);
    }
    /// <summary>
    /// A player who never rated gets the rate panel instead of exiting; after rating, the exit goes
    /// straight through.
    /// </summary>
    public void ChekExit()
    {
        if (PlayerPrefs.GetInt("Rate") != 1)
        {
            RatePanel.SetActive(true);
        }
        else
        {
            Exit();
        }
    }

    #endregion
    
    #region Shops


	public void ShowShop()
	{
		_refAudioController.PlayDialog(OpenShopDialogs.GetDialog());
		_refShopPanel.Show(true);
	}
	/// <summary>
	/// The shop methods each play their dialog, then open the shop on a page: Coin, Heart for gems,
	/// or Free.
	/// </summary>
	public void ShowCoinShop()
	{
		_refAudioController.PlayDialog(CoinShopDialogs.GetDialog());
		_refShopPanel.Show(true,ShopPage.Coin);
	}
	public void ShowGemShop()
	{
		_refAudioController.PlayDialog(GemShopDialogs.GetDialog());
		_refShopPanel.Show(true,ShopPage.Heart);
	}
	public void ShowFreeShop()
	{
		_refAudioController.PlayDialog(OpenShopDialogs.GetDialog());
		_refShopPanel.Show(true,ShopPage.Free);
	}

	public void CheckCurrency()
	{
		// Runs after a 0.05 second delay in scaled time, then refreshes the profile currency, the
		// price fields of the current menu and the two text fields.
		StartCoroutine(FixedCurrency());
	}
	private IEnumerator FixedCurrency()
	{
		yield return new WaitForSeconds(0.05f);

		_dynamicMenu.FixedProfileCurrency();

		// Only the chapter menu, through the pre-play panel, and the upgrade menu have price
		// fields refreshed here; other menus skip this step.
		switch (_baseMenu) {
		case UiStatus.Chapter:
			_dynamicMenu.PrePlayPanel.CheckPrice();
			break;
		case UiStatus.Upgrade:
			UpgradePanel.CheckAllPriceField();
			break;
		}
		SetupCurrency();
	}
	#endregion
	
	#region Close

	/// <summary>
	/// Only the main menu and chapter panel are hidden here; for Upgrade, Credits or Leaderboard
	/// nothing is hidden.
	/// </summary>
	private void CloseBaseMenu(){
		switch (_baseMenu) {
		case UiStatus.MainMenu:
			MainMenuPanel.Hide();
			break;
		case UiStatus.Chapter:
			ChapterPanel.Hide();
			break;
		}
	}

	#endregion

	#region GameCenter

	/// <summary>
	/// If data is already synced, it only downloads the leaderboard. If the player is registered
	/// with the recovery flag set, the stored local detail is reused; if registered without it, the
	/// detail is fetched from the server. If the player is not registered, Register sends the local
	/// detail and reports to RegisterExceptionHeandler.
	/// </summary>
	public void TryRegisterGameCenter()
	{
		if(!_config.GetSyncData())
		{
			if (_config.GetRegistration()) {
				// if recovery syndata don't try for recovery
				if (_config.GetRecovery())
				{
					SyncDataCompeleted(_config.GetDetail());
				}else{
					TryRecoveryDataGameCenter ();
				}
			}
			else
			{
				_gameCenter.Register(RegisterExceptionHeandler,_config.GetDetail());
			}
		}else{
			TryDownloadLeaderboard();
		}
	}
	private void TryRecoveryDataGameCenter()
	{
		_gameCenter.GetDetail(SyncDataCompeleted,RecoveryDataExceptionHeandler);
	}
	private void SyncDataCompeleted(string detail)
	{
		StartCoroutine(SetPlayerDetail(detail));
	}
	/// <summary>
	/// A non-empty detail on a device not yet recovered replaces the local detail and dismisses
	/// tutorials. Any non-empty detail is then pushed back to the server. The recovery flag read
	/// before SetRecovery picks the next step. For example, a new install with a server detail
	/// pulls scores and then records recovery as true; an empty detail sends nothing, pulls scores
	/// and records false.
	/// </summary>
	private IEnumerator SetPlayerDetail(string detail){
		var step = new WaitForEndOfFrame();
		var recoverd = false;
		if(!string.IsNullOrEmpty(detail))
		{
			if(!_config.GetRecovery())
			{
				_config.SetDetail(detail);
				_dynamicMenu.TutorialPanel.DismissAllTutorial();
				yield return step;
			}
			_gameCenter.SetDetail(_config.GetDetail(),RecoveryDataExceptionHeandler);
			recoverd = true;
			yield return step;
		}
		if(_config.GetRecovery()){
			TrySetScoresGameCenter();
		}else{
			TryRecoveryScoresGameCenter();
		}
		_config.SetRecovery(recoverd);
	}
	
	private void TryRecoveryScoresGameCenter()
	{
		StartCoroutine(RecoveryScoresGameCenter());
	}
	/// <summary>
	/// For each chapter it requests the server score and polls IsScoreReceived each frame. A higher
	/// server score replaces the local one; a higher local score is uploaded and awaited. For
	/// example, local 500 and server 300 uploads 500, local 200 and server 300 stores 300, and
	/// equal scores change nothing. Index i is both the chapter position and the high score slot,
	/// so both lists must be in the same order.
	/// </summary>
	private IEnumerator RecoveryScoresGameCenter(){
		var step = new WaitForEndOfFrame();
		yield return step;
		var chapters = Resources.Load<ChapterProperty>("ChapterProperty").RecoveryChapters();
		var checkHeandler = false;
		yield return step;
		for (var i = 0; i < chapters.Length; i++) {
			_gameCenter.GetScore(chapters[i].ChpterName,chapters[i].SetChpaterScore,RecoveryScoreExceptionHeandler);
			while(!chapters[i].IsScoreReceived) yield return step;
			if(_config.GetHighScore(i) < chapters[i].Score){
				_config.SetHighScore(i, chapters[i].Score);
			}else if(_config.GetHighScore(i) > chapters[i].Score){
				checkHeandler = true;
				chapters[i].IsScoreReceived = false;
				_gameCenter.SetScore(chapters[i].ChpterName,_config.GetHighScore(i),chapters[i].ExceptionHeandler);
				while(!chapters[i].IsScoreReceived) yield return step;
				if(chapters[i].ScoreStatus != GameCenterCallBack.Sucessful) SetScoreExceptionHeandler(chapters[i].ScoreStatus);
			}
		}
		// After any upload it reports success, which marks data synced and, while waiting,
		// downloads the leaderboard. With no upload, the leaderboard is only downloaded if the
		// exception panel is waiting.
		if(checkHeandler){
			SetScoreExceptionHeandler(GameCenterCallBack.Sucessful);
		}else if(_showException){
			TryDownloadLeaderboard();
		}
	}
	private void TrySetScoresGameCenter()
	{
		StartCoroutine(SetScoreGameCenter());
	}
	/// <summary>
	/// Uploads every local high score in chapter order, waiting for each reply. A failure handled
	/// with StopAllCoroutines ends this coroutine at its next yield, so the final success report is
	/// reached only when no failure stopped it.
	/// </summary>
	private IEnumerator SetScoreGameCenter(){
		var step = new WaitForEndOfFrame();
		yield return step;
		var chapters = Resources.Load<ChapterProperty>("ChapterProperty").RecoveryChapters();
		yield return step;
		for (var i = 0; i < chapters.Length; i++) {
			_gameCenter.SetScore(chapters[i].ChpterName,_config.GetHighScore(i),chapters[i].ExceptionHeandler);
			while(!chapters[i].IsScoreReceived) yield return step;
			if(chapters[i].ScoreStatus != GameCenterCallBack.Sucessful) SetScoreExceptionHeandler(chapters[i].ScoreStatus);
			yield return step;
		}
		SetScoreExceptionHeandler(GameCenterCallBack.Sucessful);
	}

	/// <summary>
	/// Only acts while the leaderboard is waiting. StopAllCoroutines ends every coroutine on this
	/// component, including any pending currency refresh.
	/// </summary>
	private void ExceptionClosed()
	{
		if(_showException)
		{
			_showException = false;
			_gameCenter.CancleAllProgress();
			StopAllCoroutines();
			LeaderboardPanel.Hide();
		}
	}
	/// <summary>
	/// The two retry actions restart the whole chain from TryRegisterGameCenter. ValueExist is
	/// shown as access denied, and unlisted statuses just hide the panel.
	/// </summary>
	private void LeaderboardExceptionHeandler(GameCenterCallBack Type)
	{
		switch (Type) {
		case GameCenterCallBack.Sucessful:
			_dynamicMenu.ExceptionPanel.ShowDonwloading();
			break;
		case GameCenterCallBack.AccessDenied:
			_dynamicMenu.ExceptionPanel.ShowAccessDenied();
			break;
		case GameCenterCallBack.NoInternet:
			_dynamicMenu.ExceptionPanel.ShowNoInternet(TryRegisterGameCenter);
			break;
		case GameCenterCallBack.ServerDown:
			_dynamicMenu.ExceptionPanel.ShowServerDown(TryRegisterGameCenter);
			break;
		case GameCenterCallBack.UserBaneded:	
			_dynamicMenu.ExceptionPanel.ShowUserBaneded();
			break;
		case GameCenterCallBack.ValueExist:
			_dynamicMenu.ExceptionPanel.ShowAccessDenied();
			break;
		default:
			_dynamicMenu.ExceptionPanel.Hide();
			break;
		}
	}
	/// <summary>
	/// Both branches handle success and ValueExist the same way. Success marks the player
	/// registered and recovered and uploads local scores; ValueExist marks the player registered
	/// and fetches the server detail. Only the waiting branch shows errors.
	/// </summary>
	private void RegisterExceptionHeandler(GameCenterCallBack Type)
	{
		if(_showException)
		{
			switch (Type) {
			case GameCenterCallBack.Sucessful:
				_config.SetRecovery(true);
				_config.SetRegistration (true);
				TrySetScoresGameCenter();
				break;
			case GameCenterCallBack.AccessDenied:
				_dynamicMenu.ExceptionPanel.ShowAccessDenied();
				break;
			case GameCenterCallBack.NoInternet:
				_dynamicMenu.ExceptionPanel.ShowNoInternet(TryRegisterGameCenter);
				break;
			case GameCenterCallBack.ServerDown:
				_dynamicMenu.ExceptionPanel.ShowServerDown(TryRegisterGameCenter);
				break;
			case GameCenterCallBack.UserBaneded:	
				_dynamicMenu.ExceptionPanel.ShowUserBaneded();
				break;
			case GameCenterCallBack.ValueExist:
				_config.SetRegistration(true);
				TryRecoveryDataGameCenter();
				break;
			default:
				_dynamicMenu.ExceptionPanel.Hide();
				break;
			}
		}else{
			switch (Type) {
				case GameCenterCallBack.Sucessful:
					_config.SetRecovery(true);
					_config.SetRegistration (true);
					TrySetScoresGameCenter();
					break;
				case GameCenterCallBack.ValueExist:
					_config.SetRegistration(true);
					TryRecoveryDataGameCenter();
					break;
				default:
					break;
			}
		}
	}
	/// <summary>
	/// ValueExist clears registration and sync, stops running coroutines and restarts
	/// TryRegisterGameCenter, which then takes the Register path. Without the waiting flag, any
	/// status other than ValueExist and UserBaneded leaves the sync flag untouched.
	/// </summary>
	private void RecoveryDataExceptionHeandler(GameCenterCallBack Type)
	{
		if(_showException)
		{
			switch (Type) {
			case GameCenterCallBack.Sucessful:
				_config.SetSyncData(true);
				break;
			case GameCenterCallBack.AccessDenied:
				_config.SetSyncData(false);
				_dynamicMenu.ExceptionPanel.ShowAccessDenied();
				break;
			case GameCenterCallBack.NoInternet:
				_config.SetSyncData(false);
				_dynamicMenu.ExceptionPanel.ShowNoInternet(TryRecoveryDataGameCenter);
				break;
			case GameCenterCallBack.ServerDown:
				_config.SetSyncData(false);
				_dynamicMenu.ExceptionPanel.ShowServerDown(TryRecoveryDataGameCenter);
				break;
			case GameCenterCallBack.UserBaneded:
				_config.SetSyncData(false);
				_dynamicMenu.ExceptionPanel.ShowUserBaneded();
				break;
			case GameCenterCallBack.ValueExist:
				_config.SetRegistration (false);
				_config.SetSyncData(false);
				StopAllCoroutines();
				TryRegisterGameCenter();
				break;
			default:
				_config.SetSyncData(false);
				_dynamicMenu.ExceptionPanel.Hide();
				break;
			}
		}else{
			switch (Type) {
			case GameCenterCallBack.ValueExist:
					_config.SetRegistration (false);
					_config.SetSyncData(false);
					StopAllCoroutines();
					TryRegisterGameCenter();
					break;
			case GameCenterCallBack.UserBaneded:
					StopAllCoroutines();
					break;
            default:
					break;
			}
		}
	}
	/// <summary>
	/// Retries from the panel re-upload through TrySetScoresGameCenter. Without the waiting flag, a
	/// failure stops coroutines but leaves the sync flag as it was.
	/// </summary>
	private void SetScoreExceptionHeandler(GameCenterCallBack Type)
	{
		if(_showException)
		{
			switch (Type) {
				case GameCenterCallBack.Sucessful:
					_config.SetSyncData(true);
					TryDownloadLeaderboard();
					break;
				case GameCenterCallBack.AccessDenied:
					_config.SetSyncData(false);
					StopAllCoroutines();
					_dynamicMenu.ExceptionPanel.ShowAccessDenied();
					break;
				case GameCenterCallBack.NoInternet:
					_config.SetSyncData(false);
					StopAllCoroutines();
					_dynamicMenu.ExceptionPanel.ShowNoInternet(TrySetScoresGameCenter);
					break;
				case GameCenterCallBack.ServerDown:
					_config.SetSyncData(false);
					StopAllCoroutines();
					_dynamicMenu.ExceptionPanel.ShowServerDown(TrySetScoresGameCenter);
					break;	
				case GameCenterCallBack.UserBaneded:
					_config.SetSyncData(false);
					StopAllCoroutines();
					_dynamicMenu.ExceptionPanel.ShowUserBaneded();
					break;
				default:
					_config.SetSyncData(false);
					StopAllCoroutines();
					_dynamicMenu.ExceptionPanel.Hide();
					break;
			}
		}else{
			if(Type == GameCenterCallBack.Sucessful){
				_config.SetSyncData(true);
			}else{
				StopAllCoroutines();
			}
		}
	}
	/// <summary>
	/// Same status handling as the score upload handler, but retries restart score recovery;
	/// without the waiting flag, a failure also clears the sync flag.
	/// </summary>
	private void RecoveryScoreExceptionHeandler(GameCenterCallBack Type)
	{
		if(_showException)
		{
			switch (Type) {
				case GameCenterCallBack.Sucessful:
					_config.SetSyncData(true);
					break;
				case GameCenterCallBack.AccessDenied:
					_config.SetSyncData(false);
					StopAllCoroutines();
					_dynamicMenu.ExceptionPanel.ShowAccessDenied();
					break;
				case GameCenterCallBack.NoInternet:
					_config.SetSyncData(false);
					StopAllCoroutines();
					_dynamicMenu.ExceptionPanel.ShowNoInternet(TryRecoveryScoresGameCenter);
					break;
				case GameCenterCallBack.ServerDown:
					_config.SetSyncData(false);
					StopAllCoroutines();
					_dynamicMenu.ExceptionPanel.ShowServerDown(TryRecoveryScoresGameCenter);
					break;
				case GameCenterCallBack.UserBaneded:
					_config.SetSyncData(false);
					StopAllCoroutines();
					_dynamicMenu.ExceptionPanel.ShowUserBaneded();
					break;
				default:
					_config.SetSyncData(false);
					StopAllCoroutines();
					_dynamicMenu.ExceptionPanel.Hide();
					break;
			}
		}else{
			if(Type == GameCenterCallBack.Sucessful){
				_config.SetSyncData(true);
			}else{
				_config.SetSyncData(false);
				StopAllCoroutines();
			}
		}
	}
	#endregion
	
	#region Loading
	/// <summary>
	/// Runs when the dynamic menu reports its first setup is complete: refreshes the upgrade panel
	/// and moves to the main menu, finishing in SetupMainMenu.
	/// </summary>
	private void FirstSetupCompleted()
	{
		UpgradePanel.SetupAgain();
		_controller.MoveTo(UiStatus.MainMenu,SetupMainMenu);
	}
	public void LoadingDismiss()
	{
		// Unsubscribes first so a later dismiss does not run this again. Each of the three objects
		// must carry an AudioManager, since GetComponent's result is used directly.
		_loadSystem.EvnDissmised -= LoadingDismiss;
		gameObject.GetComponent<AudioManager>().SetEnable(true);
		_dynamicMenu.GetComponent<AudioManager>().SetEnable(true);
		_refShopPanel.GetComponent<AudioManager>().SetEnable(true);
		_loadDismiss = true;
	}
	#endregion
	
	// functionality
	public void PlayerTouched()
	{
		// Touches before the loading screen is dismissed are ignored. An empty nickname opens the
		// nickname panel; any other value, null included, moves to the main menu.
		if(!_loadDismiss)
			return;

		WelcomeAnimator.SetTrigger("Hide");
		_refAudioController.PlayDialog(WelcomeDialogs.GetDialog());

		if(_config.GetNickname() == string.Empty)
		{
			_dynamicMenu.ShowNicknamePanel(false);
		}else{
			_controller.MoveTo(UiStatus.MainMenu,SetupMainMenu);
		}
	}
	
	public void MusicChanged(){
		_refAudioController.CheckMusic();
	}

	public void EffectChanged()
	{
		_refAudioController.CheckEffect();
	}
	
	public void Exit()
	{
		_loadSystem.Exit ();
	}

	#region Main Menu Events
	/// <summary>
	/// Runs when the main menu panel hides. It moves the controller to the menu stored in _baseMenu
	/// and shows that panel in the move's callback; other values do nothing.
	/// </summary>
	private void MainMenuReceiver()
	{
		switch(_baseMenu)
		{
			case UiStatus.Upgrade:
				_controller.MoveTo(_baseMenu,ShowUpgradePanel);
				break;
			case UiStatus.Chapter:
				_controller.MoveTo(_baseMenu,ShowChapterPanel);
				break;
			case UiStatus.Credits:
				_controller.MoveTo(_baseMenu,ShowCreditsPanel);
				break;
		}
	}
	/// <summary>
	/// Shared hide handler for the chapter and credits panels, also called by LocalSwitchToUpgrade;
	/// it routes by _baseMenu and then always deactivates the chapter object.
	/// </summary>
	private void CloseChapterMenu()
	{
		switch(_baseMenu){
			case UiStatus.Leaderboard:
				ShowLeaderboardPanel();
				break;
			case UiStatus.Chapter:
				ShowMainMenu();
				break;
			case UiStatus.Upgrade:
				_controller.MoveTo(_baseMenu,ShowUpgradePanel);
				break;
			case UiStatus.Credits:
				ShowMainMenu();
				CreditsPanel.gameObject.SetActive(false);
				break;
		}
		ChapterPanel.gameObject.SetActive(false);
	}
	private void CloseUpgradeMenu()
	{
		switch(_backMenu)
		{
			case UiStatus.MainMenu:
				ShowMainMenu();
				break;
			// ShowChapter finds _baseMenu at Upgrade, so it hides nothing and sets Chapter before
			// the controller moves there.
			case UiStatus.Chapter:
				ShowChapter();
				_controller.MoveTo(_baseMenu,ShowChapterPanel);
				break;
		}
	}
	private void CloseLeaderboardMenu()
	{
        // Clearing the flag first makes any GameCenter reply that arrives later take the branch
        // without UI.
        _showException = false;
		LeaderboardPanel.gameObject.SetActive(false);
		ShowChapterPanel();
	}
	#endregion

	#region Properties Events
	private void TakeRewardHandler()
	{
		CheckCurrency();
		_refAudioController.EffectList.Congratulation.Play();
	}
	private void PlayGameHandler()
	{
		_refAudioController.PlayDialog(PlayChapterDialogs.GetDialog());
		// The chapter to load is the one stored in the configuration, not a value passed with the
		// event.
		_loadSystem.LoadChapterNumber(_config.GetCurChapter());
	}
	#endregion

	public void ShowSettingHandler()
	{
		_refAudioController.PlayDialog(SettingDialogs.GetDialog());
	}

	private void ShowPrePlayerHandler()
	{
		_dynamicMenu.ShowPrePlayer();
	}

	private void DeactiveChapterPanel()
	{
		if(ChapterPanel.gameObject.activeSelf)
		{
			ChapterPanel.gameObject.SetActive(false);
		}
	}
	private void ActivetedChapterPanel()
	{
		// Show is called before the object is reactivated, the reverse of ShowCreditsPanel's
		// order.
		ChapterPanel.Show();
		ChapterPanel.gameObject.SetActive(true);
	}							
}
