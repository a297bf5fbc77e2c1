/*
 * Gathers string constants in one class so other code shares names instead of repeating literals.
 * Nested structs group display text, power-up names and scene names, while the top-level fields
 * hold social, animation and key strings plus a number format. Nothing here holds state or runs
 * logic. Every member is const, so its value is copied into each place that reads it at compile
 * time, and a change only takes effect in code rebuilt against it.
 */
using UnityEngine;

public class KeyWords
{
    /// <summary>
    /// Display strings are kept exactly as written, so edits must keep their character order and
    /// forms intact.
    /// </summary>
    public struct PersianWords
    {
        public const string Level = "ﺢﻄﺳ";
        public const string PleaseWait = "ﺪﯿﻨﮐ ﺮﺒﺻ ًﺎﻔﻄﻟ";
        public const string Failed = "!ﺎﻄﺧ";
        public const string ThankYou = "ﺎﻤﺷ ﺯﺍ ﺮﮑﺸﺗﺎﺑ";
        public const string Sucessful = "ﺪﺷ ﻡﺎﺠﻧﺍ ﺖﯿﻘﻓﻮﻣ ﺎﺑ";
        public const string Unsucessful = "ﺩﻮﺑ ﻖﻓﻮﻣﺎﻧ";
        /// <summary>
        /// The embedded \n splits this text over two lines wherever it is shown.
        /// </summary>
        public const string GiftToYou = "ﻪﮑﺳ ﯽﻠﺑﺎﻗﺎﻧ ﺭﺍﺪﻘﻣ \nﺖﻓﺮﮔ ﻖﻠﻌﺗ ﺎﻤﺷ ﻪﺑ ﻪﯾﺪﻫ ﻥﺍﻮﻨﻌﺑ ";
        public const string PurchaseSuccessful = "ﺪﺷ ﻡﺎﺠﻧﺍ ﺖﯿﻘﻓﻮﻣ ﺎﺑ ﺎﻤﺷ ﺪﯾﺮﺧ";
        public const string Completed = "ﺪﺷ ﻞﯿﻤﮑﺗ";
        public const string Cancel = "ﺪﺷ ﻮﻐﻟ";
        public const string Unkown = "!ﺺﺨﺸﻣﺎﻧ";
        public const string Expiring = ".ﺪﯿﻨﮐ ﺵﻼﺗ ﺩﺪﺠﻣ ًﺎﻔﻄﻟ";
        public const string VideoUncompleted = ".ﻩﺪﻧﺎﻣ ﻡﺎﻤﺗﺎﻧ ﻮﯾﺪﯾﻭ";
        public const string VideoWatching = "...ﺎﺷﺎﻤﺗ ﻝﺎﺣ ﺭﺩ";
        public const string VideoNoAvailable = "!ﺖﺴﯿﻧ ﺩﻮﺟﻮﻣ ﻮﯾﺪﯾﻭ";
        public const string VideoNoNetwork = "!ﺖﺴﯿﻧ ﺱﺮﺘﺳﺩ ﺭﺩ ﺖﻧﺮﺘﻨﯾﺍ";
        /// <summary>
        /// Composite format string with placeholders {0}, {1} and {2}, so string.Format needs at
        /// least three arguments or it throws FormatException.
        /// </summary>
        public const string ChanceDescription = "{0} ﺲﻧﺎﺷ\nﻦﯿﺑ ﻕﻭﺪﻨﺻ ﻦﯾﺍ ﺭﺩ\n{2} ﺎﺗ {1}\n.ﺪﺷﺎﺑﯽﻣ";
    }

    /// <summary>
    /// Null holds the four-letter text "Null", not a null reference, so comparing a value against
    /// null does not match it.
    /// </summary>
    public struct PowerupName
    {
        public const string Dunky = "Dunky";
        public const string Level = "Level";
        public const string Null = "Null";
    }

    /// <summary>
    /// When these are passed to scene loading by name, they must match the scene names exactly.
    /// </summary>
    public struct ScenesName
    {
        public const string MainMenu = "Main_Menu";
        public const string ChapterNumberOne = "Chapter_Number_One";
        public const string SplashScreen = "Splash_Screen";
    }
    /// <summary>
    /// Lowercase "coin" is a different value from Tags.Coin ("Coin"), and exact string comparisons
    /// do not treat them as equal.
    /// </summary>
    public const string Coin = "coin";
    public const string Heart = "heart";
    public const string Player = "Player";
    public const string DoubleGem = "DoubleGem";
    public const string FaceBook = "FaceBook";
    public const string Instagram = "Instagram";
    public const string Youtube = "Youtube";
    public const string Rate = "Rate";
    public const string Twitter = "Twitter";
    public const string EscButton = "Cancel";
    /// <summary>
    /// Animator lookups by string are case-sensitive, so these values must match the controller's
    /// names exactly.
    /// </summary>
    public const string AnimIdle = "Idle";
    public const string AnimBlend = "Blend";
    public const string AnimShow = "Show";
    public const string AnimHide = "Hide";
    public const string AnimPlay = "Play";
    public const string AnimOpen = "Open";
    public const string AnimActive = "Active";
    public const string AnimAlarm = "Alarm";
    public const string CharacterSelected = "CharacterSelected";
    public const string AnimStart = "Start";
    public const string AnimStop = "Stop";
    public const string AnimState = "State";
    public const string PlayConter = "PlayConter";
    public const string Enjoy = "Enjoy";
    /// <summary>
    /// Where these serve as storage keys, changing a value leaves data saved under the old key
    /// unreachable.
    /// </summary>
    public const string Nickname = "Nickname";
    public const string AvatarID = "AvatartID";
    public const string Social = "Social";
    public const string Setting = "Setting";
    public const string PlayerData = "PlayerData";
    public const string PlayerStatus = "PlayerStatus";
    public const string PlayerAchievement = "PlayerAchievement";
    public const string PlayerHighScore = "PlayerHighScore";
    public const string UiTutorial = "UiTutorial";
    public const string MusicIndex = "MusicIndex";
    public const string PowerupProperty = "PowerupProperty";
    public const string TakenPowerup = "TakenPowerup";
    public const string Tapsell = "Tapsell";
    public const string PayLoadKey = "CyberioPayLoad";
    /// <summary>
    /// Custom numeric format with group separators and at least one digit, e.g. 1234567 gives
    /// "1,234,567" and 0 gives "0".
    /// </summary>
    public const string CountStyle = "###,###,###,##0";
    public const string PurchaseToken = "purchaseToken";
}
