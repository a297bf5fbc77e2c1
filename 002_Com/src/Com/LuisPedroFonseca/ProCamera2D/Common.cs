/*
 * Shared enums, data structs and interfaces used across the game and inside the ProCamera2D
 * namespace, with no logic of their own. Enums without explicit values number their members from
 * zero in declaration order. Several enums set their values by hand, so their integer casts stay
 * fixed or line up with another enum. TapsellStatus, AdResult and LoadErrorStatus are consumed by
 * TapsellPlugin in this program. Structs marked Serializable can be stored in Unity inspector
 * fields, and the Multiline attributes show their strings as text areas. The six interfaces in the
 * namespace each pair one method taking deltaTime with an integer order property.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using System;
using UnityEngine;
using UnityEngine.UI;


#region Common Types

/// <summary>
/// NotDetermined is 0, so a default-initialised field of this type reads as NotDetermined.
/// </summary>
public enum OSNotificationPermission
{
    NotDetermined = 0,
    Authorized = 1,
    Denied = 2
}

public enum ScreenStatus
{
    None = 0,
    Hide = 1,
    Show = 2
}

/// <summary>
/// TapsellPlugin raises NoAvailable, NoNetwork and Expiring through EvnStatusAd; None is the zero
/// default.
/// </summary>
public enum TapsellStatus
{
    None = 0,
    NoAvailable = 1,
    NoNetwork = 2,
    Error = 3,
    Expiring = 4
}

public enum CurrencyType
{
    Coin = 0,
    Heart,
    Key
}

public enum SocialType
{
    Facebook = 0,
    Instagram,
    Telegram
}

/// <summary>
/// Implicit values run from TotalCoin = 0 to Childs = 9, so inserting a member in the middle shifts
/// every later value.
/// </summary>
public enum PlayerStatusModel
{
    TotalCoin,
    TotalBreakStick,
    TotalKill,
    WolfTypeOneKill,
    WolfTypeTwoKill,
    WolfTypeThreeKill,
    SquirrelKill,
    SawKill,
    MushroomKill,
    Childs
}

public enum AudioClipType
{
    Grandom,
    Enemies,
    Chest
}

public enum TutorialMessageIconType
{
    Hi,
    Attention,
    What
}

[Serializable]
public struct UpgradePackageInfo
{
    public string Name;
    [Multiline(3)]
    public string PreviewDescription;
    [Multiline(4)]
    public string[] Descriptions;



}

[Serializable]
public struct AchievementInfo
{
    public string Name;
    [Multiline(2)]
    public string Description;
}


#endregion

#region Special Enums


/// <summary>
/// Members take 0 to 7 in order. Shield, Bolt, Dunky and Magnet hold the same values 0 to 3 as in
/// PowerupType, so an int cast between the two enums keeps those four names.
/// </summary>
public enum CardType
    {
        Shield = 0,
        Bolt,
        Dunky,
        Magnet,
        Stick,
        Coin,
        Heart,
        Key
    }

    /// <summary>
    /// Heart is set to -1, which leaves Shield at 0 and Bolt, Dunky and Magnet at 1 to 3, the same
    /// values they have in CardType.
    /// </summary>
    public enum PowerupType
    {
        Heart = -1,
        Shield = 0,
        Bolt,
        Dunky,
        Magnet,




    }

    public enum ShopPage
    {
        Coin = 0,
        Heart = 1,
        Free = 2
    }
#endregion



#region Game Center Type

/// <summary>
/// Values 0 to 7 are set explicitly, so reordering the members does not change their integer codes.
/// </summary>
public enum MessageType2
{
    GameOver = 0,
    Play = 1,
    Hide = 2,
    Show = 3,
    Revive = 4,
    Heart = 5,
    Coin = 6,
    Video = 7
}

#endregion



#region Packages Selector

    #region Powerup Package

    [Serializable]
    public struct PowerupProperty
{
    public float Time;
    public float Cooldown;
    public int AmountPrice;
    public int UpgradePrice;
}

    /// <summary>
    /// Pairs a level and an amount with the PowerupProperty block, which holds time, cooldown and
    /// the two prices.
    /// </summary>
    [Serializable]
    public struct PowerupPackage
    {
        public int Level;
        public int Amount;
        public PowerupProperty Package;
    }

    #endregion


#endregion

#region Player UI


    [Serializable]
    public struct GameInputProperty
{
    public RectTransform ButtonRect;
    public Image JumpImage;
    public Image FallImage;
}

    #endregion

#region Setting & Sound



    [Serializable]
    public struct ObjectValue
    {
        public GameObject Prefab;
        public int MaxAmount;
    }

    #endregion

/// <summary>
/// NoInternet sits at -1, below the results numbered 0 to 4.
/// </summary>
public enum GameCenterCallBack
{
    NoInternet = -1,
    Sucessful = 0,
    ValueExist = 1,
    ServerDown = 2,
    UserBaneded = 3,
    AccessDenied = 4,

}

public enum TokenResult
{
    TOKEN_NOT_FOUND = 0,
    TOKEN_EXPIRED = 1,
    NOT_USED = 2,
    SUCCESS = 3,
    INTERNAL_ERROR = 4
}

/// <summary>
/// TapsellPlugin.OnAdResult switches on these values; AD_AVAILABLE and LOAD_ERROR_STATUS have no
/// case there and pass through without effect.
/// </summary>
public enum AdResult
{
    NO_INTERNET_ACSSES = 0,
    BAD_TOKEN_USED = 1,
    NO_AD_READY = 2,
    INTERNAL_ERROR = 3,
    AD_AVAILABLE = 4,
    AD_VIEWED_COMPLETELY = 5,
    AD_CLICKED = 6,
    AD_IMAGE_CLOSED = 7,
    AD_VIDEO_CLOSED_AFTER_FULL_VIEW = 8,
    AD_VIDEO_CLOSED_ON_VIEW = 9,
    LOAD_ERROR_STATUS = 10

}

/// <summary>
/// Passed to TapsellPlugin.OnLoadError, which logs the value and counts the failure in the same way
/// whichever member arrives.
/// </summary>
public enum LoadErrorStatus
{
    NO_INTERNET_ACCSSES = 0,
    BAD_TOKEN_USED = 1,
    AD_UNIT_DISABLED = 2,
    AD_UNIT_NOT_FOUND = 3,
    INTERNAL_ERROR = 4,
    NO_AD_READY = 5

}

/// <summary>
/// Persian is 1 and no member is 0, so default(LanguageType) matches no named member.
/// </summary>
public enum LanguageType
{
    Persian = 1,
}

namespace Com.LuisPedroFonseca.ProCamera2D
{
public enum AutoScaleMode
{
    None,
    Floor,
    Ceil,
    Round
}

public enum EaseType
{
    EaseInOut,
    EaseOut,
    EaseIn,
    Linear
}

    public enum FollowMode
    {
        BothAxis,
        HorizontalAxis,
        VerticalAxis
    }

    /// <summary>
    /// AdjustDelta receives the original delta for the step and returns the delta to use instead;
    /// PDCOrder is an integer that the implementer exposes and can set.
    /// </summary>
    public interface IPositionDeltaChanger
{
    Vector3 AdjustDelta(float deltaTime, Vector3 originalDelta);
    int PDCOrder { get; set; }
}

    public interface IPositionOverrider
    {
        Vector3 OverridePosition(float deltaTime, Vector3 originalPosition);
        int POOrder { get; set; }
    }

    public interface IPostMover
    {
        void PostMove(float deltaTime);
        int PMOrder { get; set; }
    }

    public interface IPreMover
    {
        void PreMove(float deltaTime);
        int PrMOrder { get; set; }
    }

    public interface ISizeDeltaChanger
{
    float AdjustSize(float deltaTime, float originalDelta);
    int SDCOrder { get; set; }
}

    public interface ISizeOverrider
    {
        float OverrideSize(float deltaTime, float originalSize);
        int SOOrder { get; set; }
    }

    public enum MovementAxis
    {
        XY,
        XZ,
        YZ
    }

[Serializable]
public struct ShakePreset
{
    public string Name;
    public Vector3 Strength;
    public float Duration;
    public int Vibrato;
    public float Randomness;
    public float Smoothness;
    public float InitialAngle;
    public Vector3 Rotation;
    public bool IgnoreTimeScale;
}

    /// <summary>
    /// Holds four corner positions. The struct is not marked Serializable, so Unity does not store
    /// it in inspector fields.
    /// </summary>
    public struct RaycastOrigins
    {
        public Vector3 TopRight;
        public Vector3 TopLeft;
        public Vector3 BottomRight;
        public Vector3 BottomLeft;
    }

    public enum TransitionFXDirection
    {
        Horizontal,
        Vertical
    }

    public enum TransitionFXSide
    {
        Left,
        Right,
        Up,
        Down
    }

    public enum TransitionsFXShaders
    {
        Fade,
        Circle,
        Shutters,
        Wipe,
        Blinds,
        Texture
    }

    public enum TriggerRailsMode
    {
        Disable,
        Enable
    }
}
