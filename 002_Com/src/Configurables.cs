using UnityEngine;
using Soomla.Store;
using JsonFx.Json;
using DataBeenLibrary;


/// <summary>
/// player configurable data class
/// </summary>
public class Configurables
{
	/// <summary>singleton instance </summary>
    static Configurables staticInstance;
	/// <summary>instance property</summary>
	public static Configurables Instance {
		get {
			if (staticInstance == null) {
				staticInstance = new Configurables ();
				// Loading happens here instead of in a constructor. Code that touches Instance
				// during loading still gets the object being filled rather than building a second
				// one.
				staticInstance.LoadAllData ();
			}
			return staticInstance;
		}
	}

	/// <summary>player highscore data</summary>
	int[] _playerHighScore;

	/// <summary>current chapter index</summary>
	int _curChapter = 0;

	/// <summary>stick price in coin</summary>
	public const float StickPrice = 50;

	/// <summary>max taken powerup</summary>
	const int _TakenPowerupLimit = 2;

	/// <summary>list of separators</summary>
	readonly string[] _separators = new string[]{ "!", "?", "-", ";", ",", "#" };

	/// <summary>list of value separators</summary>
	readonly string[] _valueSeparator = new string[]{ "@", "|" };

	/// <summary>game setting data</summary>
	bool[] _setting = new bool[]{ true, true, false, false, false, false, false, false };

	/// <summary>player data</summary>
	uint[] _playerData = new uint[]{ 1, 0, 1, 0 };

	/// <summary>player status data</summary>
	uint[] _playerStatus = new uint[10];

	/// <summary>list of social networking status</summary>
	bool[]  _socialStatus = new bool[3];

	/// <summary>list of taken powerup</summary>
	PowerupType[] _takenPowerup;

	/// <summary>social networking addresses</summary>
	string[] _socialAddress = new string[]{ "https://www.facebook.com/", "https://www.instagram.com/samplerunnergame/", "https://t.me/samplerunnergame" };

	/// <summary>tapsell video status</summary>
	int[] _tapsellVideo = new int[3];

	/// <summary>player Achievement string</summary>
	string _playerAchievement = string.Empty;

	/// <summary>selected player avatar index</summary>
	int _avatarId = -1;

	/// <summary>avatar image</summary>
	Sprite _avatarImage;

	/// <summary>player nickname</summary>
	string _nickname = string.Empty;

	/// <summary>list of powerup</summary>
	PowerupPackage[] _powerups = new PowerupPackage[]{ new PowerupPackage (), new PowerupPackage (), 
		new PowerupPackage (), new PowerupPackage () };

	/// <summary>show intro option; will be deprecated</summary>
	bool _introShow = false;

	/// <summary>show comic option</summary>
	bool _comic = true;

	/// <summary>
	/// Loads game data
	/// </summary>
	public void LoadAllData ()
	{
		LoadPlayerProfileData ();
        LoadPlayerData();
        LoadPlayerHighScore();
        LoadSettingData();
        LoadPowerupData ();
        LoadPlayerStatus ();
        LoadSocialData ();
        LoadPlayerAchievement();
        LoadTapsellData ();
    }

	/// <summary>
	/// Loads player profile data
	/// </summary>
	public void LoadPlayerProfileData ()
	{
		// Each stored value is read with the current field as the fallback. A missing key
		// therefore keeps the field initialiser, e.g. avatar id -1 and an empty nickname.
		_nickname = PlayerPrefs.GetString ("Nickname", _nickname);
		// The key is spelt "AvatartID" in every load and save. Renaming it in one place only would
		// orphan the avatar already stored on devices.
		_avatarId = PlayerPrefs.GetInt ("AvatartID", _avatarId);
	}

	/// <summary>
	/// Loads player Achievement data
	/// </summary>
	public void LoadPlayerAchievement ()
	{
		_playerAchievement = PlayerPrefs.GetString ("PlayerAchievement", _playerAchievement);
	}

	/// <summary>
	/// Loads player status data
	/// </summary>
	public void LoadPlayerStatus ()
	{
		string _templateData = PlayerPrefs.GetString ("PlayerStatus", string.Empty);
		// An empty stored string leaves the array untouched, so a first run keeps the defaults
		// from the field initialisers.
		MakeStringToValue (_templateData, ref _playerStatus);
	}

	/// <summary>
	/// Loads player data
	/// </summary>
	public void LoadPlayerData ()
	{
		string _templateData = PlayerPrefs.GetString ("PlayerData", string.Empty);
		MakeStringToValue (_templateData, ref _playerData);
	}

	/// <summary>
	/// Loads player high score data
	/// </summary>
	public void LoadPlayerHighScore ()
	{
		// The high score array is sized from the chapter count in the ChapterProperty resource,
		// not from the stored string. Adding a chapter grows it, and the new chapter starts at 0.
		int _templateLength = Resources.Load<ChapterProperty> ("ChapterProperty").Chapters.Length;
		_playerHighScore = new int[_templateLength];

		string _templateData = PlayerPrefs.GetString ("PlayerHighScore", string.Empty);
		// Stored scores fill slots from index 0 in order. For example, "120;0;45;" gives chapter 0
		// = 120, chapter 1 = 0, chapter 2 = 45.
		MakeStringToValue (_templateData, ref _playerHighScore);
	}

	/// <summary>
	/// Loads game setting data
	/// </summary>
	public void LoadSettingData ()
	{
		string _templateData = PlayerPrefs.GetString ("Setting", string.Empty);
		MakeStringToValue (_templateData, ref _setting);
	}

	/// <summary>
	/// Loads game social data
	/// </summary>
	public void LoadSocialData ()
	{
		string _templateData = PlayerPrefs.GetString ("Social", string.Empty);
		MakeStringToValue (_templateData, ref _socialStatus);
	}

	/// <summary>
	/// Loads Tapsell data
	/// </summary>
	public void LoadTapsellData ()
	{
		string _templateData = PlayerPrefs.GetString ("Tapsell", string.Empty);
		MakeStringToValue (_templateData, ref _tapsellVideo);
	}

	/// <summary>
	/// Loads powerup data
	/// </summary>
	public void LoadPowerupData ()
	{
		string _powerupData = PlayerPrefs.GetString ("PowerupProperty", string.Empty);
		// Powerup levels are parsed first. Each entry's Package is then rebuilt from
		// UpgradeProperty for its level inside MakeStringToPowerup.
		MakeStringToPowerup (_powerupData, ref _powerups);
		// With no stored taken list this is null, not an empty array. Callers of GetTakenPowerup
		// see that null.
		_takenPowerup = LoadTakenPowerup (PlayerPrefs.GetString ("TakenPowerup", string.Empty));
	}

	/// <summary>
	/// Loads Powerup data
	/// </summary>
	/// <returns>The powerup.</returns>
	/// <param name="PowerupData">Powerup data.</param>
	PowerupPackage LoadPowerup (string PowerupData)
	{
		string[] _values;
		// Empty or malformed input yields level 0 with amount 0. A single bad entry resets only
		// that powerup instead of failing the load.
		if (PowerupData == string.Empty) {
			_values = new string[2];
			_values [0] = "0";
			_values [1] = "0";
		} else {
			// An entry is "level@amount", e.g. "2@5" gives level 2 and amount 5. "@" and "|" are
			// not in _separators, so the outer split keeps each pair whole.
			_values = PowerupData.Split (_valueSeparator, System.StringSplitOptions.RemoveEmptyEntries);
			// Anything other than exactly two parts, such as "2@" or "2@5@1", falls back to the
			// zero package.
			if (_values.Length != 2) {
				_values = new string[2];
				_values [0] = "0";
				_values [1] = "0";
			}
		}

		PowerupPackage _package;
		// The order in the stored pair is level first, amount second, matching the format written
		// by SavePowerupData.
		_package.Amount = int.Parse (_values [1]);
		_package.Level = int.Parse (_values [0]);
		// This placeholder Package is replaced by MakeStringToPowerup once the level is known.
		_package.Package = new PowerupProperty ();
		return _package;
	}

	/// <summary>
	/// Loads taken powerup data
	/// </summary>
	/// <returns>The taken powerup.</returns>
	/// <param name="PowerupData">Powerup data.</param>
	PowerupType[] LoadTakenPowerup (string PowerupData)
	{
		if (PowerupData == string.Empty) {
			return null;
		}

		// Any of the six separators is accepted, because each save picks one of them at random.
		// RemoveEmptyEntries drops the trailing separator that every writer appends.
		string[] _values = PowerupData.Split (_separators, System.StringSplitOptions.RemoveEmptyEntries);
		// The array has one slot per stored entry, but only the first _TakenPowerupLimit (2) are
		// parsed. Any further slots keep the enum's zero value.
		PowerupType[] _list = new PowerupType[_values.Length];
		for (int i = 0; i < _values.Length && i < _TakenPowerupLimit; i++) {
			_list [i] = (PowerupType)(int.Parse (_values [i]));
		}
		return _list;
	}

	/// <summary>
	/// Saves all game data
	/// </summary>
	public void SaveAllData ()
	{
		// Every array is written as its values, each followed by one separator chosen at random.
		// For example, {3,0,7} can become "3;0;7;" or "3#0#7#". Readers split on all of them.
		PlayerPrefs.SetString ("PlayerHighScore", MakeValueToString (_playerHighScore));
		PlayerPrefs.SetString ("PlayerData", MakeValueToString (_playerData));
		PlayerPrefs.SetString ("Setting", MakeValueToString (_setting));
		PlayerPrefs.SetString ("PlayerStatus", MakeValueToString (_playerStatus));
		PlayerPrefs.SetString ("Social", MakeValueToString (_socialStatus));
		PlayerPrefs.SetString ("PlayerAchievement", _playerAchievement);
		PlayerPrefs.SetString ("Tapsell", MakeValueToString (_tapsellVideo));

		PlayerPrefs.SetString ("Nickname", _nickname);
		PlayerPrefs.SetInt ("AvatartID", _avatarId);
		// SavePowerupData does not flush. The PlayerPrefs.Save below covers it together with the
		// other keys.
		SavePowerupData ();
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Saves player achievement data
	/// </summary>
	public void SavePlayerAchievement ()
	{
		PlayerPrefs.SetString ("PlayerAchievement", _playerAchievement);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Saves player profile data
	/// </summary>
	public void SavePlayerProfileData ()
	{
		PlayerPrefs.SetString ("Nickname", _nickname);
		PlayerPrefs.SetInt ("AvatartID", _avatarId);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Saves player status data
	/// </summary>
	public void SavePlayerStatus ()
	{
		PlayerPrefs.SetString ("PlayerStatus", MakeValueToString (_playerStatus));
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Saves player data
	/// </summary>
	public void SavePlayerData ()
	{
		PlayerPrefs.SetString ("PlayerData", MakeValueToString (_playerData));
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Saves player high score data
	/// </summary>
	public void SavePlayerHighScore ()
	{
		PlayerPrefs.SetString ("PlayerHighScore", MakeValueToString (_playerHighScore));
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Saves game setting data
	/// </summary>
	public void SaveSettingData ()
	{
		PlayerPrefs.SetString ("Setting", MakeValueToString (_setting));
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Saves Tapsell video data
	/// </summary>
	public void SaveTapsellData ()
	{
		PlayerPrefs.SetString ("Tapsell", MakeValueToString (_tapsellVideo));
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Saves game social data
	/// </summary>
	public void SaveSocialData ()
	{
		PlayerPrefs.SetString ("Social", MakeValueToString (_socialStatus));
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Saves powerup data
	/// </summary>
	public void SavePowerupData ()
	{
		string _takenPowerupData = SaveDataTakenPowerup (_takenPowerup);
		string _powerupData = string.Empty;
		// One separator is drawn per save and used after every entry. It must come from
		// _separators so that MakeStringToPowerup can split the string again.
		string _separator = _separators [Random.Range (0, _separators.Length)];
		for (int i = 0; i < _powerups.Length; i++) {
			// Output is one "level@amount" entry per powerup, in PowerupType index order, e.g.
			// "1@0!0@3!2@1!0@0!". The load side depends on this order to map entries back to
			// types.
			_powerupData += string.Format ("{0}{1}{2}{3}", _powerups [i].Level, _valueSeparator [0], _powerups [i].Amount, _separator);
		}

		PlayerPrefs.SetString ("PowerupProperty", _powerupData);
		// These are only staged in PlayerPrefs. Callers must call PlayerPrefs.Save to persist
		// them.
		PlayerPrefs.SetString ("TakenPowerup", _takenPowerupData);
	}

	/// <summary>
	/// Saves Taken powerup data
	/// </summary>
	/// <returns>The data taken powerup.</returns>
	/// <param name="TakenList">Taken list.</param>
	string SaveDataTakenPowerup (PowerupType[] TakenList)
	{
		string _data = string.Empty;
		string _separator = _separators [Random.Range (0, _separators.Length)];

		// A null or empty list is written as an empty string, which LoadTakenPowerup reads back as
		// null.
		if (TakenList == null || TakenList.Length < 1) {
			return string.Empty;
		}

		// At most _TakenPowerupLimit types are written. Entries beyond that are dropped on save.
		for (int i = 0; i < TakenList.Length && i < _TakenPowerupLimit; i++) {
			_data += ((int)TakenList [i]).ToString ();
			_data += _separator;
		}
		return _data;
	}

	/// <summary>
	/// Loads ui tutorial data
	/// </summary>
	/// <returns>The ui tutorial data.</returns>
	/// <param name="defaultLength">Default length.</param>
	public bool[] LoadUiTutorialData (int defaultLength)
	{
		string _templateData = PlayerPrefs.GetString ("UiTutorial", string.Empty);
		bool[] _list = new bool[defaultLength];

		if (_templateData != string.Empty) {
			string[] _splitData = _templateData.Split (_separators, System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < _list.Length; i++) {
				if (i < _splitData.Length) {
					_list [i] = bool.Parse (_splitData [i]);
				} else {
					// Steps added after the data was saved default to true.
					_list [i] = true;
				}
			}

		} else {

			for (int i = 0; i < _list.Length; i++) {
				_list [i] = true;
			}
			// On first run the all-true list is saved right away, so later calls take the parsing
			// branch.
			SaveUiTutorialData (_list);
		}

		return _list;
	}

	/// <summary>
	/// Saves ui tutorial data
	/// </summary>
	/// <param name="DataList">Data list.</param>
	public void SaveUiTutorialData (bool[] DataList)
	{
		string _data = string.Empty;
		string _separator = _separators [Random.Range (0, _separators.Length)];

		for (int i = 0; i < DataList.Length; i++) {
			_data += DataList [i].ToString ();
			_data += _separator;
		}
		PlayerPrefs.SetString ("UiTutorial", _data);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Gets current music number
	/// </summary>
	/// <returns>The music number.</returns>
	/// <param name="SceneIndex">Scene index.</param>
	/// <param name="MusicLength">Music length.</param>
	public int GetMusicNumber (int SceneIndex, int MusicLength, int SceneLength)
	{
		string _templateData = PlayerPrefs.GetString ("MusicIndex", string.Empty);
		int[] _list = new int[SceneLength];

		if (_templateData != string.Empty) {
			string[] _splitData = _templateData.Split (_separators, System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < _list.Length; i++) {
				if (i < _splitData.Length) {
					_list [i] = int.Parse (_splitData [i]);
				} else {
					// Scenes added since the last save start at track 0.
					_list [i] = 0;
				}
			}

		} else {
			for (int i = 0; i < _list.Length; i++) {
				_list [i] = 0;
			}
		}

		_list [SceneIndex] += 1;
		// Wraps around at MusicLength, so the returned value is always in 0..MusicLength-1 when
		// MusicLength > 0.
		if (_list [SceneIndex] >= MusicLength) {
			_list [SceneIndex] = 0;
		}
		// Saved on every call, so the rotation carries over to the next session.
		SaveMusicData (_list);
		return _list [SceneIndex];
	}

	/// <summary>
	/// Saves the music data
	/// </summary>
	/// <param name="DataList">Data list.</param>
	void SaveMusicData (int[] DataList)
	{
		string _data = string.Empty;
		string _separator = _separators [Random.Range (0, _separators.Length)];

		for (int i = 0; i < DataList.Length; i++) {
			_data += DataList [i].ToString ();
			_data += _separator;
		}
		PlayerPrefs.SetString ("MusicIndex", _data);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Makes the value to string
	/// </summary>
	/// <returns>The value to string.</returns>
	/// <param name="values">Values.</param>
	public string MakeValueToString (int[] values)
	{
		string _data = string.Empty;
		// A random separator is drawn each call. Written values must not contain any of the six
		// separator characters, or they split into extra entries on load.
		string _separator = _separators [Random.Range (0, _separators.Length)];
		for (int i = 0; i < values.Length; i++) {
			_data += values [i].ToString ();
			_data += _separator;
		}
		return _data;
	}

	/// <summary>
	/// Makes the value to string
	/// </summary>
	/// <returns>The value to string.</returns>
	/// <param name="values">Values.</param>
	public string MakeValueToString (uint[] values)
	{
		string _data = string.Empty;
		string _separator = _separators [Random.Range (0, _separators.Length)];
		for (int i = 0; i < values.Length; i++) {
			_data += values [i].ToString ();
			_data += _separator;
		}
		return _data;
	}

	/// <summary>
	/// Makes the value to string
	/// </summary>
	/// <returns>The value to string.</returns>
	/// <param name="values">Values.</param>
	public string MakeValueToString (bool[] values)
	{
		string _data = string.Empty;
		string _separator = _separators [Random.Range (0, _separators.Length)];
		for (int i = 0; i < values.Length; i++) {
			_data += values [i].ToString ();
			_data += _separator;
		}
		return _data;
	}

	/// <summary>
	/// Makes the string to value
	/// </summary>
	/// <param name="StringData">String data.</param>
	/// <param name="Values">Values.</param>
	public void MakeStringToValue (string StringData, ref uint[] Values)
	{
		string _templateData = StringData;
		// An empty string leaves Values unchanged. Otherwise, entries overwrite Values from index
		// 0 and later slots keep what they held.
		if (_templateData != string.Empty) {
			string[] _splitData = _templateData.Split (_separators, System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < _splitData.Length; i++) {
				Values [i] = uint.Parse (_splitData [i]);
			}
		}
	}

	/// <summary>
	/// Makes the string to value
	/// </summary>
	/// <param name="StringData">String data.</param>
	/// <param name="Values">Values.</param>
	public void MakeStringToValue (string StringData, ref bool[] Values)
	{
		string _templateData = StringData;
		if (_templateData != string.Empty) {
			string[] _splitData = _templateData.Split (_separators, System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < _splitData.Length; i++) {
				Values [i] = bool.Parse (_splitData [i]);
			}
		}
	}

	/// <summary>
	/// Makes the string to value
	/// </summary>
	/// <param name="StringData">String data.</param>
	/// <param name="Values">Values.</param>
	public void MakeStringToValue (string StringData, ref int[] Values)
	{
		string _templateData = StringData;
		if (_templateData != string.Empty) {
			string[] _splitData = _templateData.Split (_separators, System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < _splitData.Length; i++) {
				Values [i] = int.Parse (_splitData [i]);
			}
		}
	}

	/// <summary>
	/// Makes the string to powerup
	/// </summary>
	/// <param name="StringData">String data.</param>
	/// <param name="Values">Values.</param>
	public void MakeStringToPowerup (string StringData, ref PowerupPackage[] Values)
	{
		// Loaded before parsing because every entry's Package is rebuilt from it, based on type
		// index and level.
		UpgradeProperty _properties = Resources.Load<UpgradeProperty> ("UpgradeProperty");
		if (StringData == string.Empty) {
			// With nothing stored, every powerup becomes level 0 with amount 0.
			for (int i = 0; i < Values.Length; i++) {
				Values [i] = LoadPowerup (string.Empty);
			}
		} else {
			// Entries are mapped by position: entry i belongs to PowerupType i.
			string[] _splitData = StringData.Split (_separators, System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < Values.Length; i++) {
				Values [i] = LoadPowerup (_splitData [i]);
			}
		}

		// Package is rebuilt from UpgradeProperty at the loaded level, so it always matches the
		// stored level and not anything cached.
		for (int i = 0; i < Values.Length; i++) {
			Values [i].Package = _properties.GetPowerupProperty ((PowerupType)i, Values [i].Level);
		}
	}



	// SETTING OVERKONDE
    /// <summary>
    /// Sets the effect setting: TRUE -> effect sound on
    /// </summary>
    /// <param name="Value">If set to <c>true</c> value.</param>
    public void SetEffect(bool Value)
    { _setting[1] = Value; }

    /// <summary>
    /// Gets the effect setting: TRUE -> effect sound on
    /// </summary>
    /// <returns><c>true</c>, if effect was gotten, <c>false</c> otherwise.</returns>
    public bool GetEffect()
    { return _setting[1]; }

    /// <summary>
    /// Sets the music setting: TRUE -> background music on
    /// </summary>
    /// <param name="Value">If set to <c>true</c> value.</param>
    public void SetMusic(bool Value)
    { _setting[0] = Value; }

    /// <summary>
    /// Gets the music setting: TRUE -> background musicon
    /// </summary>
    /// <returns><c>true</c>, if music was gotten, <c>false</c> otherwise.</returns>
    public bool GetMusic()
    { return _setting[0]; }

    /// <summary>
    /// Sets the left hand setting: TRUE -> left hand controls
    /// </summary>
    /// <param name="Value">If set to <c>true</c> value.</param>
    public void SetLeftHand(bool Value)
    { _setting[2] = Value; }

    /// <summary>
    /// Gets the left hand setting: TRUE -> left hand controls
    /// </summary>
    /// <returns><c>true</c>, if left hand was gotten, <c>false</c> otherwise.</returns>
    public bool GetLeftHand()
    { return _setting[2]; }

    /// <summary>
    /// Gets the tutorial setting: TRUE -> tutorial on
    /// </summary>
    /// <returns><c>true</c>, if tutorial was gotten, <c>false</c> otherwise.</returns>
    public bool GetTutorial()
    { return _setting[3]; }

    /// <summary>
    /// Sets the tutorial setting: TRUE -> tutorial on
    /// </summary>
    /// <param name="Value">If set to <c>true</c> value.</param>
    public void SetTutorial(bool Value)
    { _setting[3] = Value; }

    /// <summary>
    /// Sets the ads setting: TRUE -> no ads
    /// </summary>
    /// <param name="Value">If set to <c>true</c> value.</param>
    public void SetNoAds(bool Value)
    { _setting[4] = Value; }

    /// <summary>
    /// Gets the ads setting: TRUE -> no ads
    /// </summary>
    /// <returns><c>true</c>, if ads was gotten, <c>false</c> otherwise.</returns>
    public bool GetNoAds()
    { return _setting[4]; }

    /// <summary>
    /// Sets the sync data setting: TRUE -> sync done, FALSE -> sync not done yet
    /// </summary>
    /// <param name="Value">If set to <c>true</c> value.</param>
    public void SetSyncData(bool Value)
    { _setting[5] = Value; }

    /// <summary>
    /// Gets the sync data setting: TRUE -> sync done, FALSE -> sync not done yet
    /// </summary>
    /// <returns><c>true</c>, if sync data was gotten, <c>false</c> otherwise.</returns>
    public bool GetSyncData()
    { return _setting[5]; }

    /// <summary>
    /// Sets the registration setting: TRUE -> registration done, FALSE -> registration not done yet
    /// </summary>
    /// <param name="Value">If set to <c>true</c> value.</param>
    public void SetRegistration(bool Value)
    { _setting[6] = Value; }

    /// <summary>
    /// Gets the registration setting: TRUE -> registration done, FALSE -> registration not done yet
    /// </summary>
    /// <returns><c>true</c>, if registration was gotten, <c>false</c> otherwise.</returns>
    public bool GetRegistration()
    { return _setting[6]; }

    /// <summary>
    /// Sets the recovery setting: TRUE -> recovery done, FALSE -> recovery not done yet
    /// </summary>
    /// <param name="Value">If set to <c>true</c> value.</param>
    public void SetRecovery(bool Value)
    { _setting[7] = Value; }

    /// <summary>
    /// Gets the recovery setting: TRUE -> recovery done, FALSE -> recovery not done yet
    /// </summary>
    /// <returns><c>true</c>, if recovery was gotten, <c>false</c> otherwise.</returns>
    public bool GetRecovery()
    { return _setting[7]; }

	//PlayerHighScore
	/// <summary>
	/// Gets the high score of the given chapter
	/// </summary>
	/// <returns>The high score.</returns>
	/// <param name="ChapterIndex">Chapter index.</param>
	public int GetHighScore (int ChapterIndex = -1)
	{
		// A negative index, which is the default, reads the current chapter set by SetCurChapter.
		if (ChapterIndex < 0) {
			return _playerHighScore [_curChapter];
		}
		return _playerHighScore [ChapterIndex];
	}

	/// <summary>
	/// Sets the high score.
	/// </summary>
	/// <param name="ChapterIndex">Chapter index.</param>
	/// <param name="Score">Score.</param>
	public void SetHighScore (int ChapterIndex, int Score)
	{
		_playerHighScore [ChapterIndex] = Score;
	}

	/// <summary>
	/// Gets the total high scores.
	/// </summary>
	/// <returns>The total high scores.</returns>
	public int GetTotalHighScores ()
	{
		// The sum is plain int addition over all chapters.
		int _result = 0;
		for (int i = 0; i < _playerHighScore.Length; i++) {
			_result += _playerHighScore [i];
		}
		return _result;
	}

	/// <summary>
	/// Sets the cur chapter.
	/// </summary>
	/// <param name="Index">Index.</param>
	public void SetCurChapter (int Index)
	{
		_curChapter = Index;
	}

	/// <summary>
	/// Gets the cur chapter.
	/// </summary>
	/// <returns>The cur chapter.</returns>
	public int GetCurChapter ()
	{ return _curChapter; }

	//PlayerData
	/// <summary>
	/// Gets the max heart.
	/// </summary>
	/// <returns>The max heart.</returns>
	public uint GetMaxHeart ()
	{
		return _playerData [0];
	}

	/// <summary>
	/// Gets the max heart as int.
	/// </summary>
	/// <returns>The max heart to int.</returns>
	public int GetMaxHeartToInt ()
	{
		return (int)_playerData [0];
	}

	/// <summary>
	/// Sets the max heart.
	/// </summary>
	/// <param name="Amount">Amount.</param>
	public void SetMaxHeart (uint Amount)
	{
		_playerData [0] = Amount;
	}

	/// <summary>
	/// Gets the stick amount.
	/// </summary>
	/// <returns>The stick.</returns>
	public uint GetStick ()
	{ return _playerData [1]; }

	/// <summary>
	/// Adds the stick.
	/// </summary>
	/// <param name="Amount">Amount.</param>
	public void AddStick (uint Amount = 1)
	{ _playerData [1] += Amount; }

	/// <summary>
	/// Takes the stick.
	/// </summary>
	/// <param name="Amount">Amount.</param>
	public void TakeStick (uint Amount = 1)
	{ 
		// Taking at least as many sticks as are held sets the count to 0 instead of wrapping. For
		// example, 3 held minus 5 taken gives 0.
		if (_playerData [1] > Amount) {
			_playerData [1] -= Amount; 
		} else {
			_playerData [1] = 0;
		}
	}
	/// <summary>
	/// Sets the language. Only available ubtil the day of release.
	/// </summary>
	/// <param name="Value">If set to <c>true</c> value.</param>
	public void SetLanguage (LanguageType Value)
	{
		_playerData [2] = (uint)LanguageType.Persian;
	}

	/// <summary>
	/// Gets the language.
	/// </summary>
	/// <returns>The language.</returns>
	public LanguageType GetLanguage ()
	{ return (LanguageType)_playerData [2]; }

	/// <summary>
	/// Adds to the player status with tag.
	/// </summary>
	/// <param name="Tag">Tag.</param>
	/// <param name="Amount">Amount.</param>
	public void AddToPlayerStatusWithTag (string Tag, uint Amount)
	{
		// A tag not listed below keeps this WolfTypeOneKill value and is counted there.
		PlayerStatusModel _status = PlayerStatusModel.WolfTypeOneKill;
		switch (Tag) {
		case "Wolf_Type_1":
			_status = PlayerStatusModel.WolfTypeOneKill;
			break;

		case "Wolf_Type_2":
			_status = PlayerStatusModel.WolfTypeTwoKill;
			break;

		case "Wolf_Type_3":
			_status = PlayerStatusModel.WolfTypeThreeKill;
			break;

		case "Squirrel":
			_status = PlayerStatusModel.SquirrelKill;
			break;

		case "Saw":
			_status = PlayerStatusModel.SawKill;
			break;

		case "Mushroom":
			_status = PlayerStatusModel.MushroomKill;
			break;
		}
		AddToPlayerStatus (_status, Amount);
	}

	/// <summary>
	/// Adds to the player status.
	/// </summary>
	/// <param name="Status">Status.</param>
	/// <param name="Amount">Amount.</param>
	public void AddToPlayerStatus (PlayerStatusModel Status, uint Amount)
	{
		// This uint overload only adds to the counter. The int overload below also checks
		// achievement tiers.
		_playerStatus [(int)Status] += Amount;
	}

    public void AddToPlayerStatus(PlayerStatusModel Status, int Amount)
    {
        _playerStatus[(int)Status] += (uint)Amount;
        AchievementProperty prop = Resources.Load<AchievementProperty>("AchievementProperty");
        // The tier advances when the counter reaches the current tier's MaxAmount, while a tier is
        // left. That tier is read through GameManager.Achiveindex for this status.
        if (GameManager.Achiveindex[(int)Status] < prop.AchievementList[(int)Status].Value.Length && _playerStatus[(int)Status] >= prop.AchievementList[(int)Status].Value[GameManager.Achiveindex[(int)Status]].MaxAmount)
        {
            // The index moves to the next tier first, and the notification follows.
            GameManager.Achiveindex[(int)Status]++;
            GameManager.instanc.AchiveNotifyIn();
        }
       
    }

	/// <summary>
	/// Gets the player status.
	/// </summary>
	/// <returns>The player status.</returns>
	/// <param name="Status">Status.</param>
	public uint GetPlayerStatus (PlayerStatusModel Status)
	{
		return _playerStatus [(int)Status];
	}

	/// <summary>
	/// Gets the player status.
	/// </summary>
	/// <returns>The player status.</returns>
	public uint[] GetPlayerStatus ()
	{ return _playerStatus; }

	/// <summary>
	/// Gets the level of the achievements.
	/// </summary>
	/// <returns>The achievements level.</returns>
	public int[] GetAchievementsLevel ()
	{
		// No stored achievements returns null rather than an empty array. Callers must check for
		// null.
		if (_playerAchievement == string.Empty) {
			return null;
		}

		string[] _values = _playerAchievement.Split (_separators, System.StringSplitOptions.RemoveEmptyEntries);

		if (_values == null || _values.Length < 1) {
			return null;
		}

		int[] _list = new int[_values.Length];
		for (int i = 0; i < _list.Length; i++) {
			_list [i] = int.Parse (_values [i]);
		}
		return _list;
	}

	/// <summary>
	/// Sets data of the achievements.
	/// </summary>
	/// <param name="Index">Index.</param>
	/// <param name="Level">Level.</param>
	public void SetAchievements (int Index, uint Level)
	{
		string _data = _playerAchievement;
		if (_data == string.Empty) {
			// With nothing stored, earlier indices are padded with 0. For example, Index 2 with
			// Level 3 gives "0!0!3!".
			for (int i = 0; i < Index; i++) {
				_data += "0";
				_data += _separators [0];
			}
			_data += Level.ToString ();
			_data += _separators [0];
		} else {
			string[] _values = _playerAchievement.Split (_separators, System.StringSplitOptions.RemoveEmptyEntries);
			// Writing past the end pads the gap with zeros. For example, "1!2!" with Index 4 and
			// Level 5 gives "1!2!0!0!5!".
			if (Index >= _values.Length) {
				for (int i = 0, _length = Index - _values.Length; i < _length; i++) {
					_data += "0";
					_data += _separators [0];
				}
				_data += Level.ToString ();
				_data += _separators [0];
			} else {
				// For an existing index the value is replaced and the whole list is rewritten with
				// "!", which normalises any other separator.
				_values [Index] = Level.ToString ();
				_data = string.Empty;
				for (int i = 0; i < _values.Length; i++) {
					_data += _values [i];
					_data += _separators [0];
				}
			}
		}
		_playerAchievement = _data;
	}

	/// <summary>
	/// Gets the achievements level as uint.
	/// </summary>
	/// <returns>The achievements level to uint.</returns>
	public uint[] GetAchievementsLevelToUint ()
	{
		if (_playerAchievement == string.Empty) {
			return null;
		}

		string[] _values = _playerAchievement.Split (_separators, System.StringSplitOptions.RemoveEmptyEntries);

		if (_values == null || _values.Length < 1) {
			return null;
		}

		uint[] _list = new uint[_values.Length];
		for (int i = 0; i < _list.Length; i++) {
			_list [i] = uint.Parse (_values [i]);
		}
		return _list;
	}

	//SocialStatus
	/// <summary>
	/// Gets the status of the social message.
	/// </summary>
	/// <returns>The social status.</returns>
	/// <param name="Type">Type.</param>
	public bool GetSocialStatus (SocialType Type)
	{
		return _socialStatus [(int)Type];
	}

	/// <summary>
	/// Gets the social messages address.
	/// </summary>
	/// <returns>The social address.</returns>
	/// <param name="Type">Type.</param>
	public string GetSocialAddress (SocialType Type)
	{
		return _socialAddress [(int)Type];
	}

	/// <summary>
	/// Sets the social status.
	/// </summary>
	/// <param name="Type">Type.</param>
	/// <param name="Value">If set to <c>true</c> value.</param>
	public void SetSocialStatus (SocialType Type, bool Value)
	{
		_socialStatus [(int)Type] = Value;
	}
	//Avatar
	/// <summary>
	/// Sets the player avatar.
	/// </summary>
	/// <param name="Index">Index.</param>
	/// <param name="Image">Image.</param>
	public void SetAvatarId (int Index, Sprite Image)
	{
		_avatarId = Index;
		_avatarImage = Image;
	}

	/// <summary>
	/// Gets the avatar identifier.
	/// </summary>
	/// <returns>The avatar identifier.</returns>
	public int GetAvatarId ()
	{
		return _avatarId;
	}

	/// <summary>
	/// Gets the avatar image.
	/// </summary>
	/// <returns>The avatar image.</returns>
	public Sprite GetAvatarImage ()
	{
		return _avatarImage;
	}
	//Nickname
	/// <summary>
	/// Sets the nickname.
	/// </summary>
	/// <param name="name">Name.</param>
	public void SetNickname (string name)
	{
		_nickname = name;
	}

	/// <summary>
	/// Gets the nickname.
	/// </summary>
	/// <returns>The nickname.</returns>
	public string GetNickname ()
	{
		return _nickname; 
	}

	/// <summary>
	/// Gets the intro.
	/// </summary>
	/// <returns>The intro.</returns>
	public bool GetIntro ()
	{ return _introShow; }

	/// <summary>
	/// Sets the intro.
	/// </summary>
	/// <param name="Value">If set to <c>true</c> value.</param>
	public void SetIntro (bool Value)
	{ _introShow = Value; }

	/// <summary>
	/// Gets the comic.
	/// </summary>
	/// <returns><c>true</c>, if comic was gotten, <c>false</c> otherwise.</returns>
	public bool GetComic ()
	{ return _comic; }

	/// <summary>
	/// Sets the comic.
	/// </summary>
	/// <param name="Value">If set to <c>true</c> value.</param>
	public void SetComic (bool Value)
	{ _comic = Value; }

	/// <summary>
	/// Gets the powerup property
	/// </summary>
	/// <returns>The powerup.</returns>
	/// <param name="Type">Type.</param>
	public PowerupPackage GetPowerup (PowerupType Type)
	{ return _powerups [(int)Type]; }

	/// <summary>
	/// Takes the levelup powerup.
	/// </summary>
	/// <param name="Type">Type.</param>
	public void TakeLevelupPowerup (PowerupType Type)
	{
		int _index = (int)Type;
		UpgradeProperty _properties = Resources.Load<UpgradeProperty> ("UpgradeProperty");
		// Level always increases by one.
		_powerups [_index].Level++;
		// Package is refreshed only while the level is below the cap. At or above the cap it keeps
		// the last package fetched.
		if (_properties.GetPowerupCap (Type) > _powerups [_index].Level) {
			_powerups [_index].Package = _properties.GetPowerupProperty (Type, _powerups [_index].Level);
		}
		// Persisted immediately, unlike AddPowerup.
		SavePowerupData ();
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Adds the powerup amount.
	/// </summary>
	/// <param name="Type">Type.</param>
	/// <param name="Amount">Amount.</param>
	public void AddPowerup (PowerupType Type, int Amount)
	{
		// Only the in-memory amount changes here. It is written to PlayerPrefs on the next
		// SavePowerupData.
		_powerups [(int)Type].Amount += Amount;
		// This separate per-type PlayerPrefs counter only ever grows by Amount. It is the value
		// reported to DataBeen, not the powerup's current amount.
		PlayerPrefs.SetInt (Type.ToString (), PlayerPrefs.GetInt (Type.ToString ()) + Amount);
		DataBeen.SendCustomEventData (Type.ToString (), new DaldaTra.CustomEventInfo[] {
			new DaldaTra.CustomEventInfo{ 
				key = Type.ToString (),
				value = PlayerPrefs.GetInt (Type.ToString ()).ToString ()
			}
		});
	}

	/// <summary>
	/// Gets the list of taken powerup.
	/// </summary>
	/// <returns>The taken powerup.</returns>
	public PowerupType[] GetTakenPowerup ()
	{
		return _takenPowerup;
	}

	/// <summary>
	/// Sets the list of taken powerup
	/// </summary>
	/// <param name="PowerupList">Powerup list.</param>
	public void SetTakenPowerup (PowerupType[] PowerupList)
	{
		_takenPowerup = PowerupList;
	}

	/// <summary>
	/// Gets the coin balance.
	/// </summary>
	/// <returns>The coin.</returns>
	public int GetCoin ()
	{ 
		// Coin and heart balances live in the Soomla store under these item ids, not in
		// PlayerPrefs. They are outside SaveAllData and GetDetail.
		return StoreInventory.GetItemBalance ("grandom_runner_coin_currency");
	}

	/// <summary>
	/// Gives the coin.
	/// </summary>
	/// <param name="amount">Amount.</param>
	public void GiveCoin (int amount)
	{ 
		Debug.Log (amount);
		StoreInventory.GiveItem ("grandom_runner_coin_currency", amount);
	}

	/// <summary>
	/// Takes the coin.
	/// </summary>
	/// <param name="amount">Amount.</param>
	public void TakeCoin (int amount)
	{ 
		StoreInventory.TakeItem ("grandom_runner_coin_currency", amount);
	}

	/// <summary>
	/// Gets the heart balance.
	/// </summary>
	/// <returns>The heart.</returns>
	public int GetHeart ()
	{      
		return StoreInventory.GetItemBalance ("grandom_runner_heart_currency");
	}

	/// <summary>
	/// Gives the heart.
	/// </summary>
	/// <param name="amount">Amount.</param>
	public void GiveHeart (int amount)
	{       
		StoreInventory.GiveItem ("grandom_runner_heart_currency", amount);
	}

	/// <summary>
	/// Takes the heart.
	/// </summary>
	/// <param name="amount">Amount.</param>
	public void TakeHeart (int amount)
	{ 
		StoreInventory.TakeItem ("grandom_runner_heart_currency", amount);
	}

	/// <summary>
	/// Gets the key amount.
	/// </summary>
	/// <returns>The key.</returns>
	public uint GetKey ()
	{       
		return _playerData [3];
	}

	/// <summary>
	/// Gives the key.
	/// </summary>
	/// <param name="amount">Amount.</param>
	public void GiveKey (uint amount)
	{ 
		_playerData [3] += amount;
	}

	/// <summary>
	/// Takes the key.
	/// </summary>
	/// <param name="amount">Amount.</param>
	public void TakeKey (uint amount)
	{ 
		// Uses plain uint subtraction with no floor, unlike TakeStick.
		_playerData [3] -= amount;
	}

	/// <summary>
	/// Converts sticks to coin.
	/// </summary>
	/// <returns>The in coin.</returns>
	/// <param name="Amount">Amount.</param>
	public int StickInCoin (float Amount)
	{
		// Coins are rounded down: 2.5 sticks × 50 = 125, and 0.99 × 50 = 49.5, which becomes 49.
		return Mathf.FloorToInt (Amount * StickPrice);
	}

	/// <summary>
	/// Gets the minute of latest video taken
	/// </summary>
	/// <returns>The minute.</returns>
	public int GetMinute ()
	{ return _tapsellVideo [1]; }

	/// <summary>
	/// Gets the day of latest video taken
	/// </summary>
	/// <returns>The day.</returns>
	public int GetDay ()
	{ return _tapsellVideo [2]; }

	/// <summary>
	/// Sets date and minute of video taking finale
	/// </summary>
	/// <param name="Day">Day.</param>
	/// <param name="Minute">Minute.</param>
	public void SetDate (int Day, int Minute)
	{ 
		_tapsellVideo [1] = Minute;
		_tapsellVideo [2] = Day;
	}

	/// <summary>
	/// Gets the amount of watched video
	/// </summary>
	/// <returns>The watched.</returns>
	public int GetWatched ()
	{ return _tapsellVideo [0]; }

	/// <summary>
	/// Takes the video.
	/// </summary>
	public void TakeVideo ()
	{ 
		_tapsellVideo [0] += 1;
		// Each watched video is counted and saved at once.
		SaveTapsellData ();
	}

	/// <summary>
	/// Sets the amount of watched video
	/// </summary>
	/// <param name="Value">Value.</param>
	public void SetWatched (int Value)
	{ 
		_tapsellVideo [0] = Value;
	}

	/// <summary>
	/// Gets the player detail.
	/// </summary>
	/// <returns>The detail.</returns>
	public string GetDetail ()
	{
		// Saving first makes the PlayerPrefs strings read below match the in-memory state.
		SaveAllData ();
		DetailProperty _property = new DetailProperty ();
		JsonWriter _writer = new JsonWriter ();
		_property.MaxHeart = GetMaxHeart ().ToString ();
		_property.PlayerStatus = PlayerPrefs.GetString ("PlayerStatus", string.Empty);
		_property.PlayerAchievement = PlayerPrefs.GetString ("PlayerAchievement", string.Empty);
		// The profile is packed as avatar id, "!", nickname, e.g. "3!Sam". Coins, hearts, sticks,
		// keys and settings are not included.
		_property.ProfileStatus = string.Format ("{0}{1}{2}", _avatarId, _separators [0], _nickname);
		_property.PowerupStatus = PlayerPrefs.GetString ("PowerupProperty", string.Empty);
		return _writer.Write (_property);
	}

	/// <summary>
	/// Sets player detail data
	/// </summary>
	/// <param name="Detail">Detail.</param>
	public void SetDetail (string Detail)
	{
		JsonReader _reader = new JsonReader ();
		DetailProperty _property = _reader.Read<DetailProperty> (Detail);
		UpgradeProperty _properties = Resources.Load<UpgradeProperty> ("UpgradeProperty");

		uint _maxheart = uint.Parse (_property.MaxHeart);
		uint[] _remoteStatus = new uint[_playerStatus.Length];
		uint[] _achievementlist = GetAchievementsLevelToUint () ?? new uint[0];
		uint[] _achievementtemplate = new uint[_property.PlayerAchievement.Split (_separators, System.StringSplitOptions.RemoveEmptyEntries).Length];
		PowerupPackage[] _powerup = new PowerupPackage[_powerups.Length];

		// Max heart only ever rises through a merge.
		if (_maxheart > GetMaxHeart ()) {
			SetMaxHeart (_maxheart);
			SavePlayerData ();
		}

		MakeStringToValue (_property.PlayerStatus, ref _remoteStatus);
		for (int i = 0; i < _remoteStatus.Length; i++) {
			// Counters are summed, not maxed: local 4 kills plus remote 6 gives 10.
			_playerStatus [i] += _remoteStatus [i];
		}

		MakeStringToValue (_property.PlayerAchievement, ref _achievementtemplate);
		for (int i = 0; i < _achievementtemplate.Length; i++) {
			// Only remote levels higher than local ones, or past the local list, are written,
			// through SetAchievements.
			if (i >= _achievementlist.Length || _achievementlist [i] < _achievementtemplate [i]) {
				SetAchievements (i, _achievementtemplate [i]);
			}
		}
		MakeStringToPowerup (_property.PowerupStatus, ref _powerup);
		for (int i = 0; i < _powerup.Length; i++) {
			// Only levels are taken from the remote copy, and Package is rebuilt to match. The
			// local Amount stays.
			if (_powerup [i].Level > _powerups [i].Level) {
				_powerups [i].Level = _powerup [i].Level;
				_powerups [i].Package = _properties.GetPowerupProperty ((PowerupType)i, _powerups [i].Level);
			}
		}
		// Everything merged above is persisted in a single save.
		SaveAllData ();
	}

	/// <summary>
	/// Makes the detail property
	/// </summary>
	/// <returns>The detail property.</returns>
	/// <param name="Detail">Detail.</param>
	public DetailProperty MakeDetailProperty (string Detail)
	{
		JsonReader _reader = new JsonReader ();
		DetailProperty _property = _reader.Read<DetailProperty> (Detail);
		return _property;
	}

	/// <summary>
	/// Gets the separators.
	/// </summary>
	/// <returns>The separators.</returns>
	public string[] GetSeparators ()
	{
		return _separators;
	}
}
