/// <summary>Saved int (and bool) values of DataManager, stored under their names.</summary>
public enum eDataTypeInt
{
    GameLaunch,
    Diamonds,
    Pins,
    StrikesBest,
    TotalGameRounds,
    TotalVideosWatched,
    PlayerRank,
    NoAds,
    IsAllUnlocked,
    IsMusicMuted,
    IsSFXMuted,
    IsVibrationEnabled,
    FacebookSocialAutoLogin,
    SocialAutoLogin,
    SocialDiamondsCollected,
    IsNotificationAllowed,
    HasDoneTutorial,
    IsRated,
    IsShowRateForbidden,
    IsAvatarHandPointingShown
}

/// <summary>Saved string values of DataManager, stored under their names.</summary>
public enum eDataTypeString
{
    CurrBallSelected,
    CurrLanesSelected,
    CurrPinsSelected,
    CurrDotsColor,
    AvatarName,
    FacebookUserName,
    GameCenterUserName,
    GooglePlayUserName
}

/// <summary>How a shot is given: two drags (power and aim, then curve) or a drawn path.</summary>
public enum InputMode
{
    PowerAndAim,
    Draw
}

/// <summary>Where the round's input stands; the scene starts on the start screen.</summary>
public enum GameInputState
{
    StartScreen,
    WaitingInput,
    InputPhase,
    Playing,
    Paused,
    OutOfContext
}

/// <summary>Social sign-in platforms.</summary>
public enum Platform
{
    Facebook,
    GameCenter,
    GooglePlay
}

public enum eAxis
{
    Horizontal,
    Vertical
}

/// <summary>Camera views of the lane.</summary>
public enum eCameraType
{
    Isometric,
    Front
}

// Imported by the game's files; nothing is used from them.
namespace MyEnums
{
}

namespace DBDefinitions
{
}
