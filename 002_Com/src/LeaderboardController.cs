/*
 * Drives a leaderboard panel: Setup stores the config and resets the row groups, Show reads the
 * current chapter's high score and either shows a message or preselects a score-range tab, and
 * callers fill the king, top, winner and loser rows through the Setup*Fields methods. Coroutines
 * slide the Sakoo transform between x 0 and 236 and fade player icons in from 100 units above, one
 * icon at a time, while HideAllPlayerAnim reverses whichever view the isShowAllPlayers or
 * isShowKings flags record. A horizontal scroll strip is dragged through StartDrag, Drag and
 * EndDrag, then keeps coasting in Update with decaying momentum, clamped so its ScrollLeft and
 * ScrollRight edges stay inside the view bounds. Setup must run before Show, because Show reads
 * the high score from _config.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LeaderboardController : UiPanel 
{
	/// <summary>
	/// Values written into _curState: Hide by Hide, ShowFields by Show, and CompletedFields by
	/// ShowAllPlayer.
	/// </summary>
	public enum LeaderboardStatus
	{
		Hide,
		ShowFields,
		CompletedFields
	}
	
	public LeaderboardProperty PlayerFileds;
	/// <summary>
	/// Each row array is indexed in step with its matching icon array (LoserIcons, WinnerIcons,
	/// TopPlayerIcons, KingPlayerIcons), so each icon array must be at least as long as its row
	/// array or the loops that touch both throw.
	/// </summary>
	public LeaderboardProperty[] LosersFields;
	public LeaderboardProperty[] WinnersFields;
	public LeaderboardProperty[] TopsFields;
	public LeaderboardProperty[] KingsFields;
	public LeaderboardProperty[] ExceptionsFields;
	public GameObject[] ExceptionPlayerObjectFields;

	public Image PlayerIcon;

	public Button CloseButton;
	
	Configurables _config;
	Animator _animator;
	int _curChapter;
	LeaderboardStatus _curState;
	/// <summary>
	/// Progress multiplier per second for the icon and Sakoo tweens; each tween runs until its
	/// factor passes 1.1, so one icon takes about 1.1 / 12 ≈ 0.09 s.
	/// </summary>
	float animSpeed = 12f;

	public Image BlackMessageBox;
	public Animator CurrencyAnimator;
	public Animator ProfileAnimator;
	/// <summary>
	/// Resting positions of the score-range tabs, captured on the first Show so later calls can
	/// restore them before raising the tabs again.
	/// </summary>
	Vector2[] initTogglesPos;
	public Toggle[] ScoreRangeToggleTabs;

	public Transform Sakoo;
	public GameObject GoldSakoo;
	public Image[] KingPlayerIcons;
	public GameObject KingPlayerProfiles;
	public Image[] TopPlayerIcons;
	public Image[] OtherPlayerIcons;
	public Image[] WinnerIcons;
	public Image[] LoserIcons;
	public GameObject TopPlayerProfiles;
	public GameObject OtherPlayerProfiles;

	/// <summary>
	/// Set by the first HideAllPlayer call after Show, which only completes the panel; later calls
	/// run the hide animation.
	/// </summary>
	bool initSowAllPlayer;
	/// <summary>
	/// Set by Hide and cleared by Show (through HideImmAllPlayers); while true, HideAllPlayer does
	/// nothing.
	/// </summary>
	bool noHide;
	bool isShowAllPlayers;
	bool isShowKings;
	Vector2 initScrollPos;
	/// <summary>
	/// Horizontal scroll momentum in position units per frame; set by Drag, decayed in Update, and
	/// zeroed whenever the strip is reset to initScrollPos.
	/// </summary>
	float scrollTrajX;
	public Transform ScrollViewLeft;
	public Transform ScrollViewRight;

	public Transform ScrollLeft;
	public Transform ScrollRight;
	public Transform Scroll;
	private float lastX;


	/// <summary>
	/// The strip's starting local position, captured once so the player animations can return the
	/// scroll to it.
	/// </summary>
	void Start()
	{
		initScrollPos = Scroll.localPosition;
	}

	/// <summary>
	/// Puts the loser, winner and top rows into their OnLoad(false) state; king rows are not
	/// touched here.
	/// </summary>
	public void Setup(Configurables Config) {
		_config = Config;
		_animator = GetComponent<Animator>();
		
		for (int i = 0; i < LosersFields.Length; i++) {
			LosersFields[i].OnLoad(false);
		}
		for (int i = 0; i < WinnersFields.Length; i++) {
			WinnersFields[i].OnLoad(false);
		}
		for (int i = 0; i < TopsFields.Length; i++) {
			TopsFields[i].OnLoad(false);
		}
	}
	public int GetCurChapter() {
		return _curChapter;
	}
	public void SetLeaderboard(int ChapterNumber) {
		_curChapter = ChapterNumber;
	}
	/// <summary>
	/// Resets the panel to a clean state on every open: all rows hidden, icons disabled, tabs moved
	/// back to their resting spots and then raised 100 units so ShowTogglesAnim can drop them in.
	/// </summary>
	public override void Show () 
	{
		HideCurrency();
		HideProflePanel();
		gameObject.SetActive(true);
		CloseButton.interactable = true;
		_curState = LeaderboardStatus.ShowFields;
		for (int i = 0; i < KingsFields.Length; i++) {
			KingsFields[i].HideFields();
			KingPlayerIcons[i].enabled = false;
		}
		for (int i = 0; i < TopsFields.Length; i++) {
			TopsFields[i].HideFields();
			TopPlayerIcons[i].enabled = false;
		}
		for (int i = 0; i < LosersFields.Length; i++) {
			LosersFields[i].HideFields();
			LoserIcons[i].enabled = false;
		}
		for (int i = 0; i < WinnersFields.Length; i++) {
			WinnersFields[i].HideFields();
			WinnerIcons[i].enabled = false;
		}

		// Resting positions are captured only once; capturing them after a raise would store the
		// raised positions.
		if( initTogglesPos == null ) {
			initTogglesPos = new Vector2[ScoreRangeToggleTabs.Length];
			for(int i = 0; i < initTogglesPos.Length; i++) { 
				initTogglesPos[i] = ScoreRangeToggleTabs[i].transform.localPosition;
			}
		}
		for(int i = 0; i < ScoreRangeToggleTabs.Length; i++) { 
			ScoreRangeToggleTabs[i].transform.localPosition = initTogglesPos[i];
			// Restores the tab position first, so repeated Show calls don't stack the 100-unit
			// offset.
			ScoreRangeToggleTabs[i].transform.GetChild(0).GetComponent<LeaderboardToggleAnim>().Reset();
			ScoreRangeToggleTabs[i].transform.localPosition += new Vector3(0f, 100f, 0f);
		}
		// Clears the shared static toggle index to -1 before a tab is selected again.
		LeaderboardToggleAnim.CurrentToggle = -1;

		// Snaps the player strip to its hidden state at once, with no animation, and clears the
		// view flags.
		HideImmAllPlayers();
		int highScore = _config.GetHighScore(_curChapter);
		// Below 200 the tabs stay raised and only the message is shown; no tab is selected.
		if(highScore < 200) {
			ShowMessage("ﺪﯿﻨﮐ ﺖﮐﺮﺷ ﺖﺑﺎﻗﺭ ﻦﯾﺍ ﺭﺩ ﺪﯿﻧﺍﻮﺘﺑ ﺎﺗ ﺪﯿﺳﺮﺑ200  ﺯﺎﯿﺘﻣﺍ ﻪﺑ ﺪﯾﺎﺑ", true);
		} else {
			StartCoroutine(ShowTogglesAnim());
			int tabIndex = -1;
			// The ranges are contiguous from 200 upward, so one branch always matches once the
			// high score is at least 200 and tabIndex never stays -1. Example: 1500 falls in
			// 1001..2000, which gives tab 1. Eight tabs are required.
			if( highScore >= 200 && highScore <= 1000) {
				tabIndex = 0;
				ScoreRangeToggleTabs[0].isOn = true;
			}
			else if( highScore >= 1001 && highScore <= 2000) {
				tabIndex = 1;
				ScoreRangeToggleTabs[1].isOn = true;
			}
			else if( highScore >= 2001 && highScore <= 5000) {
				tabIndex = 2;
				ScoreRangeToggleTabs[2].isOn = true;
			}
			else if( highScore >= 5001 && highScore <= 10000) {
				tabIndex = 3;
				ScoreRangeToggleTabs[3].isOn = true;
			}
			else if( highScore >= 10001 && highScore <= 20000) {
				tabIndex = 4;
				ScoreRangeToggleTabs[4].isOn = true;
			}
			else if( highScore >= 20001 && highScore <= 50000) {
				tabIndex = 5;
				ScoreRangeToggleTabs[5].isOn = true;
			}
			else if( highScore >= 50001 && highScore <= 100000) {
				tabIndex = 6;
				ScoreRangeToggleTabs[6].isOn = true;
			}
			else if( highScore >= 100001) {
				tabIndex = 7;
				ScoreRangeToggleTabs[7].isOn = true;
			}
			ScoreRangeToggleTabs[tabIndex].transform.GetChild(0).GetComponent<LeaderboardToggleAnim>().SetGreenText();
		}
	}
	/// <summary>
	/// Restores the currency and profile panels that Show hid.
	/// </summary>
	public override void Hide ()
	{
		ShowCurrency();
		ShowProfilePanel();
		_curState = LeaderboardStatus.Hide;
		HideMessage();
		HidePanelCompleted();
		// noHide is set before the tabs are switched off, so if turning a tab off leads to a
		// HideAllPlayer call, that call returns early.
		noHide = true;
		for(int i = 0; i < ScoreRangeToggleTabs.Length; i++) { 
			ScoreRangeToggleTabs[i].isOn = false;
		}
	}
	/// <summary>
	/// Runs the base completion and then moves the loser, winner and top rows to OnLoad(true); king
	/// rows are not included.
	/// </summary>
	public override void ShowPanelCompleted ()
	{
		base.ShowPanelCompleted ();
		for (int i = 0; i < LosersFields.Length; i++) {
			LosersFields[i].OnLoad(true);
		}
		for (int i = 0; i < WinnersFields.Length; i++) {
			WinnersFields[i].OnLoad(true);
		}
		for (int i = 0; i < TopsFields.Length; i++) {
			TopsFields[i].OnLoad(true);
		}
	}
	public override void HidePanelCompleted ()
	{
		base.HidePanelCompleted ();
		for (int i = 0; i < LosersFields.Length; i++) {
			LosersFields[i].OnLoad(false);
		}
		for (int i = 0; i < WinnersFields.Length; i++) {
			WinnersFields[i].OnLoad(false);
		}
		for (int i = 0; i < TopsFields.Length; i++) {
			TopsFields[i].OnLoad(false);
		}


	}
	public void SetupPlayerFields(int Rank, int Score, string Name, Sprite Avatar) {
		PlayerFileds.SetInfo(Name, Avatar);
		PlayerFileds.SetRank(Rank, Score);
	}
	/// <summary>
	/// Toggles every visible part of the player's own row together, along with the extra objects
	/// listed in ExceptionPlayerObjectFields.
	/// </summary>
	private void ShowHidePlayerFields(bool show) {
		PlayerIcon.enabled = show;
		PlayerFileds.AvatarField.enabled = show;
		PlayerFileds.NameField.enabled = show;
		PlayerFileds.RankField.enabled = show;
		PlayerFileds.BestField.enabled = show;
		for(int j = 0; j < ExceptionPlayerObjectFields.Length; j++) {
			ExceptionPlayerObjectFields[j].SetActive(show);
		}
	}
	/// <summary>
	/// Fills up to min(LosersFields, RankList) rows. The four lists must line up by index and be at
	/// least as long as RankList.
	/// </summary>
	public void SetupLosersFields(int[] RankList, int[] ScoreList, string[] NameList, Sprite[] AvatarList) {

		// ScrollLeft marks the strip's left bound for the drag clamp. It is reset to -250 and then
		// moved 87 units further left for each row after the second. Example: 5 losers moves it by
		// 3 × 87, to -511.
		Vector3 tempPos = ScrollLeft.localPosition;
		tempPos.x = -250f;
		ScrollLeft.localPosition = tempPos;
		for (int i = 0; i < LosersFields.Length && i < RankList.Length; i++) {
			LoserIcons[i].enabled = true;
			LosersFields[i].SetInfo(NameList[i], AvatarList[i]);
			LosersFields[i].SetRank(RankList[i], ScoreList[i]);
			LosersFields[i].OnLoad(false);
				
			if(i >= 2 ) {
				tempPos = ScrollLeft.localPosition;
				tempPos.x -= 87f;
				ScrollLeft.localPosition = tempPos;
			}
		}
	}
	/// <summary>
	/// Mirrors SetupLosersFields on the right side: ScrollRight starts at 250 and moves 87 units
	/// right for each row after the second, which widens the strip's scroll range.
	/// </summary>
	public void SetupWinnersFields(int[] RankList, int[] ScoreList, string[] NameList, Sprite[] AvatarList) {

		Vector3 tempPos = ScrollRight.localPosition;
		tempPos.x = 250f;
		ScrollRight.localPosition = tempPos;
		for (int i = 0; i < WinnersFields.Length && i < RankList.Length; i++) {
			WinnerIcons[i].enabled = true;
			WinnersFields[i].SetInfo(NameList[i], AvatarList[i]);
			WinnersFields[i].SetRank(RankList[i], ScoreList[i]);
			WinnersFields[i].OnLoad(false);

			if(i >= 2 ) {
				tempPos = ScrollRight.localPosition;
				tempPos.x += 87f;
				ScrollRight.localPosition = tempPos;
			}
		}
	}
	/// <summary>
	/// Fills up to min(TopsFields, RankList) rows and enables the matching icons. It does not move
	/// the scroll bounds.
	/// </summary>
	public void SetupTopsFields(int[] RankList, int[] ScoreList, string[] NameList, Sprite[] AvatarList) {
		for (int i = 0; i < TopsFields.Length && i < RankList.Length; i++) {
			TopPlayerIcons[i].enabled = true;
			TopsFields[i].SetInfo(NameList[i], AvatarList[i]);
			TopsFields[i].SetRank(RankList[i], ScoreList[i]);
			TopsFields[i].OnLoad(false);
		}
	}
	public void SetupKingsFields(int[] RankList, int[] ScoreList, string[] NameList, Sprite[] AvatarList) {
		for (int i = 0; i < KingsFields.Length && i < RankList.Length; i++) {
			KingPlayerIcons[i].enabled = true;
			KingsFields[i].SetInfo(NameList[i], AvatarList[i]);
			KingsFields[i].SetRank(RankList[i], ScoreList[i]);
			KingsFields[i].OnLoad(false);
		}
	}
	/// <summary>
	/// Only starts the reveal; isShowAllPlayers becomes true when the coroutine finishes.
	/// </summary>
	public void ShowAllPlayer() {
		_curState = LeaderboardStatus.CompletedFields;		
		StartCoroutine(ShowAllPlayerAnim());
	}
	/// <summary>
	/// Uses the box's first child Text with a 40% black background, or its second child Text with a
	/// fully transparent background. It also disables the shared LeaderboardToggleAnim.CoverImage.
	/// </summary>
	public void ShowMessage(string message, bool blackBox) {
		LeaderboardToggleAnim.CoverImage.enabled = false;
		BlackMessageBox.gameObject.SetActive(true);
		Text textB = BlackMessageBox.transform.GetChild(0).GetComponent<Text>();
		Text textL = BlackMessageBox.transform.GetChild(1).GetComponent<Text>();
		if(blackBox) {
			textL.enabled = false;
			BlackMessageBox.color = new Color(0f,0f,0f,.4f);
			textB.enabled = true;
			textB.text = message;
		}
		else {
			textB.enabled = false;
			BlackMessageBox.color = new Color(0f,0f,0f,0f);
			textL.enabled = true;
			textL.text = message;
		}
	}
	public void HideMessage() {
		BlackMessageBox.gameObject.SetActive(false);
	}
	public void ShowCurrency() {
		CurrencyAnimator.SetBool("Show", true);
	}
	public void HideCurrency() {
		CurrencyAnimator.SetBool("Show", false);
	}
	/// <summary>
	/// Activates the object before setting the "Active" parameter, because an inactive Animator
	/// does not process the change.
	/// </summary>
	public void ShowProfilePanel() {
		ProfileAnimator.gameObject.SetActive(true);
		ProfileAnimator.SetBool("Active", true);
	}
	public void HideProflePanel() {
		ProfileAnimator.gameObject.SetActive(false);
	}
	/// <summary>
	/// Waits one second, then drops each tab 100 units into place, one after another. Each tab
	/// advances by deltaTime × 10 per frame, so it takes about 0.1 s. Lerp clamps its factor to 1,
	/// so running past 1.0 to 1.1 just holds the end position, and the final assignment lands it
	/// exactly.
	/// </summary>
	IEnumerator ShowTogglesAnim() {
		yield return new WaitForSeconds(1.0f);
		for(int i = 0; i < ScoreRangeToggleTabs.Length; i++) { 
			Transform medal = ScoreRangeToggleTabs[i].transform;
			Vector2 from = medal.localPosition;
			Vector2 to = from - new Vector2(0f, 100f);

			for(float j = 0.0f; j <= 1.1f; j +=  Time.deltaTime * 10) {
				medal.localPosition = Vector2.Lerp(from, to, j);
				yield return null;
			}
			medal.localPosition = to;
		}
	}
	/// <summary>
	/// Instant counterpart of the slide in ShowAllPlayerAnim: if Sakoo is left of 236 it jumps
	/// there, and the top icons and their profile object are moved by the same +236 so they keep
	/// their place relative to it.
	/// </summary>
	private void HideImmAllPlayers()
	{
		if (Sakoo.localPosition.x < 236f ) {
			Vector2 pos = Sakoo.localPosition;
			pos.x = 236f;
			Sakoo.localPosition = pos;
			
			for (int i = 0; i < TopPlayerIcons.Length; i++) {
				pos = TopPlayerIcons[i].transform.localPosition;
				pos.x += 236f;
				TopPlayerIcons[i].transform.localPosition = pos;
			}
			pos = TopPlayerProfiles.transform.localPosition;
			pos.x += 236f;
			TopPlayerProfiles.transform.localPosition = pos;
		}
		TopPlayerProfiles.SetActive(false);
		OtherPlayerProfiles.SetActive(false);
		
		// Icons are made fully transparent rather than disabled, so the reveal coroutines can fade
		// them in from alpha 0.
		for (int i = 0; i < TopPlayerIcons.Length; i++) {
			TopPlayerIcons[i].color = new Color(1f, 1f, 1f, 0f);
		}
		for (int i = 0; i < OtherPlayerIcons.Length; i++) {
			OtherPlayerIcons[i].color = new Color(1f, 1f, 1f, 0f);
		}
		initSowAllPlayer = false;
		isShowAllPlayers = false;
		noHide = false;
	}
	/// <summary>
	/// Slides Sakoo from x 0 to 236 with SmoothStep and then shifts the top icons by 236 in one
	/// step. After that, each top icon and then each other icon starts 100 units high and drops and
	/// fades in, one at a time. The profile objects are activated only after every icon has landed.
	/// </summary>
	IEnumerator ShowAllPlayerAnim()
	{
		if (Sakoo.localPosition.x < 236f ) {
			Vector2 pos = Sakoo.localPosition;
			for(float i = 0.0f; i <= 1.1f; i +=  Time.deltaTime * animSpeed) {
				pos.x = Mathf.SmoothStep(0f, 236f, i);
				Sakoo.localPosition = pos;
				yield return null;
			}
			pos.x = 236f;
			Sakoo.localPosition = pos;
			
			for(int j = 0; j < TopPlayerIcons.Length;  j++) {
				pos = TopPlayerIcons[j].transform.localPosition;
				pos.x += 236f;
				TopPlayerIcons[j].transform.localPosition = pos;
			}
			pos = TopPlayerProfiles.transform.localPosition;
			pos.x += 236f;
			TopPlayerProfiles.transform.localPosition = pos;
		}
		Color start = new Color(1f ,1f ,1f ,0f );
		Color to = Color.white;
		// Clears coasting momentum and resets the strip, so the list always opens from its start.
		scrollTrajX = 0f;
		Scroll.localPosition = initScrollPos;

		for (int i = 0; i < TopPlayerIcons.Length; i++) {
			Image player = TopPlayerIcons[i];
			Vector2 pos = player.transform.localPosition;
			float toY = pos.y;
			float fromY = pos.y + 100f;
			pos.y += 100f;
			player.transform.localPosition = pos;
			// At animSpeed 12 each icon takes about 0.09 s; for example, 10 icons take roughly 0.9
			// s in total.
			for(float a = 0.0f; a <= 1.1f; a +=  Time.deltaTime * animSpeed) {
				player.color = Color.Lerp(start ,to ,a);
				pos.y = Mathf.SmoothStep(fromY, toY, a);
				player.transform.localPosition = pos;
				yield return null;
			}
			player.color = to;
			pos.y = toY;
			player.transform.localPosition = pos;
		}
		for (int i = 0; i < OtherPlayerIcons.Length; i++) {
			Image player = OtherPlayerIcons[i];
			Vector2 pos = player.transform.localPosition;
			float toY = pos.y;
			float fromY = pos.y + 100f;
			pos.y += 100f;
			player.transform.localPosition = pos;
			for(float a = 0.0f; a <= 1.1f; a +=  Time.deltaTime * animSpeed) {
				player.color = Color.Lerp(start ,to ,a);
				pos.y = Mathf.SmoothStep(fromY, toY, a);
				player.transform.localPosition = pos;
				yield return null;
			}
			player.color = to;
			pos.y = toY;
			player.transform.localPosition = pos;
		}
		TopPlayerProfiles.SetActive(true);
		OtherPlayerProfiles.SetActive(true);
		isShowAllPlayers = true;
		LeaderboardToggleAnim.CoverImage.enabled = false;
	}
	/// <summary>
	/// Reverse of the slide in ShowAllPlayerAnim: Sakoo moves from 236 back to 0, the top icons and
	/// their profile move -236, and then the top icons fade in. No view flag is set, so a later
	/// HideAllPlayerAnim takes its fallback branch.
	/// </summary>
	public IEnumerator ShowTopPlayerAnim()
	{
		if (Sakoo.localPosition.x > 0f ) {
			Vector2 pos = Sakoo.localPosition;
			for(float i = 0.0f; i <= 1.1f; i +=  Time.deltaTime * animSpeed) {
				pos.x = Mathf.SmoothStep(236f, 0f, i);
				Sakoo.localPosition = pos;
				yield return null;
			}
			pos.x = 0f;
			Sakoo.localPosition = pos;
			
			for(int j = 0; j < TopPlayerIcons.Length;  j++) {
				pos = TopPlayerIcons[j].transform.localPosition;
				pos.x -= 236f;
				TopPlayerIcons[j].transform.localPosition = pos;
			}
			pos = TopPlayerProfiles.transform.localPosition;
			pos.x -= 236f;
			TopPlayerProfiles.transform.localPosition = pos;
		}
		Color start = new Color(1f ,1f ,1f ,0f );
		Color to = Color.white;	
		
		for (int i = 0; i < TopPlayerIcons.Length; i++) {
			Image player = TopPlayerIcons[i];
			Vector2 pos = player.transform.localPosition;
			float toY = pos.y;
			float fromY = pos.y + 100f;
			pos.y += 100f;
			player.transform.localPosition = pos;
			for(float a = 0.0f; a <= 1.1f; a +=  Time.deltaTime * animSpeed) {
				player.color = Color.Lerp(start ,to ,a);
				pos.y = Mathf.SmoothStep(fromY, toY, a);
				player.transform.localPosition = pos;
				yield return null;
			}
			player.color = to;
			pos.y = toY;
			player.transform.localPosition = pos;
		}
		TopPlayerProfiles.SetActive(true);
		LeaderboardToggleAnim.CoverImage.enabled = false;
	}
	/// <summary>
	/// Swaps Sakoo for GoldSakoo and fades the king icons in, one at a time. It sets isShowKings so
	/// the hide path knows to swap them back.
	/// </summary>
	public IEnumerator ShowKingPlayerAnim()
	{
		Sakoo.gameObject.SetActive(false);
		GoldSakoo.gameObject.SetActive(true);	
		Color start = new Color(1f ,1f ,1f ,0f );
		Color to = Color.white;
		
		for (int i = 0; i < KingPlayerIcons.Length; i++) {
			Image player = KingPlayerIcons[i];
			Vector2 pos = player.transform.localPosition;
			float toY = pos.y;
			float fromY = pos.y + 100f;
			pos.y += 100f;
			player.transform.localPosition = pos;
			for(float a = 0.0f; a <= 1.1f; a +=  Time.deltaTime * animSpeed) {
				player.color = Color.Lerp(start ,to ,a);
				pos.y = Mathf.SmoothStep(fromY, toY, a);
				player.transform.localPosition = pos;
				yield return null;
			}
			player.color = to;
			pos.y = toY;
			player.transform.localPosition = pos;
		}
		KingPlayerProfiles.SetActive(true);
		isShowKings = true;
		LeaderboardToggleAnim.CoverImage.enabled = false;
	}
	/// <summary>
	/// Picks the view to dismiss from the flags, checking isShowAllPlayers first, then isShowKings,
	/// and otherwise treating the view as top-only. Icons fade out while rising 100 units, in
	/// reverse order. Each icon is put back at its original y while still transparent, so the next
	/// reveal starts from the same layout.
	/// </summary>
	IEnumerator HideAllPlayerAnim()
	{
		Color to = new Color(1f ,1f ,1f ,0f );
		Color start = Color.white;
		if(isShowAllPlayers) { 
			scrollTrajX = 0f;
			Scroll.localPosition = initScrollPos;
			TopPlayerProfiles.SetActive(false);
			OtherPlayerProfiles.SetActive(false);
			
			for (int i = OtherPlayerIcons.Length-1; i >= 0; i--) {
				Image player = OtherPlayerIcons[i];
				Vector2 pos = player.transform.localPosition;
				float fromY = pos.y;
				// The icon is already at fromY, so this position write has no visible effect; the
				// rise comes from the loop that follows.
				float toY = pos.y + 100f;
				player.transform.localPosition = pos;
				for(float a = 0.0f; a <= 1.1f; a +=  Time.deltaTime * animSpeed) {
					player.color = Color.Lerp(start ,to ,a);
					pos.y = Mathf.SmoothStep(fromY, toY, a);
					player.transform.localPosition = pos;
					yield return null;
				}
				player.color = to;
				pos.y = fromY;
				player.transform.localPosition = pos;
			}
			
			for (int i = TopPlayerIcons.Length-1; i >= 0; i--) {
				Image player = TopPlayerIcons[i];
				Vector2 pos = player.transform.localPosition;
				float fromY = pos.y;
				float toY = pos.y + 100f;
				player.transform.localPosition = pos;
				for(float a = 0.0f; a <= 1.1f; a +=  Time.deltaTime * animSpeed) {
					player.color = Color.Lerp(start ,to ,a);
					pos.y = Mathf.SmoothStep(fromY, toY, a);
					player.transform.localPosition = pos;
					yield return null;
				}
				player.color = to;
				pos.y = fromY;
				player.transform.localPosition = pos;
			}
			isShowAllPlayers = false;
		} else if(isShowKings) { 
			KingPlayerProfiles.SetActive(false);
			for (int i = KingPlayerIcons.Length-1; i >= 0; i--) {
				Image player = KingPlayerIcons[i];
				Vector2 pos = player.transform.localPosition;
				float fromY = pos.y;
				float toY = pos.y + 100f;
				player.transform.localPosition = pos;
				for(float a = 0.0f; a <= 1.1f; a +=  Time.deltaTime * animSpeed) {
					player.color = Color.Lerp(start ,to ,a);
					pos.y = Mathf.SmoothStep(fromY, toY, a);
					player.transform.localPosition = pos;
					yield return null;
				}
				player.color = to;
				pos.y = fromY;
				player.transform.localPosition = pos;
			}
			GoldSakoo.SetActive(false);
			Sakoo.gameObject.SetActive(true);
			isShowKings = false;
			// King rows are cleared only in this branch. The top, loser and winner rows are
			// cleared below for every branch.
			for (int i = 0; i < KingsFields.Length; i++) {
				KingsFields[i].HideFields();
				KingPlayerIcons[i].enabled = false;
			}

		} else {
			HideMessage();
			TopPlayerProfiles.SetActive(false);
			for (int i = TopPlayerIcons.Length-1; i >= 0; i--) {
				Image player = TopPlayerIcons[i];
				Vector2 pos = player.transform.localPosition;
				float fromY = pos.y;
				float toY = pos.y + 100f;
				player.transform.localPosition = pos;
				for(float a = 0.0f; a <= 1.1f; a +=  Time.deltaTime * animSpeed) {
					player.color = Color.Lerp(start ,to ,a);
					pos.y = Mathf.SmoothStep(fromY, toY, a);
					player.transform.localPosition = pos;
					yield return null;
				}
				player.color = to;
				pos.y = fromY;
				player.transform.localPosition = pos;
			}
		}


		for (int i = 0; i < TopsFields.Length; i++) {
			TopsFields[i].HideFields();
			TopPlayerIcons[i].enabled = false;
		}
		for (int i = 0; i < LosersFields.Length; i++) {
			LosersFields[i].HideFields();
			LoserIcons[i].enabled = false;
		}
		for (int i = 0; i < WinnersFields.Length; i++) {
			WinnersFields[i].HideFields();
			WinnerIcons[i].enabled = false;
		}
		// Every branch ends by moving the loser, winner and top rows back to OnLoad(true).
		ShowPanelCompleted();
	}
	/// <summary>
	/// The first call after Show only completes the panel, because no player view is on screen yet
	/// to hide. Once noHide is set by Hide, the call does nothing.
	/// </summary>
	public void HideAllPlayer() {
		if(!initSowAllPlayer) {
			initSowAllPlayer = true;
			ShowPanelCompleted();
			return;
		}
		if(noHide)
			return;
		StartCoroutine(HideAllPlayerAnim());
	}
	/// <summary>
	/// Disabling the component stops Update, so coasting cannot fight the finger while dragging.
	/// </summary>
	public void StartDrag() {
		enabled = false;
		lastX = Input.mousePosition.x;
	}
	/// <summary>
	/// Re-enabling lets Update carry on with the last drag delta as momentum.
	/// </summary>
	public void EndDrag() {
		enabled = true;
	}
	/// <summary>
	/// Moves the strip by the mouse x delta since the previous frame. The offsets of ScrollRight
	/// and ScrollLeft from Scroll's current position give the strip's edges. If the right edge
	/// would end up left of ScrollViewRight, or the left edge right of ScrollViewLeft, the strip is
	/// pinned so that edge lines up with the view.
	/// </summary>
	public void Drag() {
		scrollTrajX = Input.mousePosition.x - lastX;
		Vector2 pos = Scroll.position;
		pos.x += scrollTrajX;
		if(ScrollViewRight.position.x - pos.x > ScrollRight.position.x - Scroll.position.x) {
			pos.x = ScrollViewRight.position.x - (ScrollRight.position.x - Scroll.position.x);
		} else if(pos.x - ScrollViewLeft.position.x > Scroll.position.x - ScrollLeft.position.x) {
			pos.x = ScrollViewLeft.position.x + (Scroll.position.x - ScrollLeft.position.x);
		} 
		Scroll.position = pos;
		lastX = Input.mousePosition.x;
	}
	/// <summary>
	/// Applies the momentum each frame and decays it toward zero by 50 per second. Example: a
	/// 10-unit drag delta coasts for about 0.2 s with shrinking steps. The same edge clamp as in
	/// Drag applies, and the component disables itself once the momentum reaches zero.
	/// </summary>
	void Update () 
	{
		if (scrollTrajX > 0f) {
			scrollTrajX -= Time.deltaTime * 50f;
			if (scrollTrajX < 0f) {
				scrollTrajX = 0f;
			}
		} else if (scrollTrajX < 0f) {
			scrollTrajX += Time.deltaTime * 50f;
			if (scrollTrajX > 0f) {
				scrollTrajX = 0f;
			}
		}
		Vector2 pos = Scroll.position;
		pos.x += scrollTrajX;
		if(ScrollViewRight.position.x - pos.x > ScrollRight.position.x - Scroll.position.x) {
			pos.x = ScrollViewRight.position.x - (ScrollRight.position.x - Scroll.position.x);
		} else if(pos.x - ScrollViewLeft.position.x > Scroll.position.x - ScrollLeft.position.x) {
			pos.x = ScrollViewLeft.position.x + (Scroll.position.x - ScrollLeft.position.x);
		} 
		Scroll.position = pos;

		if(scrollTrajX == 0f)
			enabled = false;
	}
}
