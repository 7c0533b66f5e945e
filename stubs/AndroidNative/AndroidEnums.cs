// Stand-in for the enums of Stan's Assets' Android Native plugin and its Google Play part:
// AN_Permission, AndroidDialogResult, AndroidDialogTheme, GPConnectionState,
// GP_ConnectionResultCode, GPAchievementType, GPAchievementState.
public enum AN_Permission
{
    READ_EXTERNAL_STORAGE
}

public enum AndroidDialogResult
{
    YES,
    NO
}

public enum AndroidDialogTheme
{
    THEME_HOLO_DARK
}

public enum GPConnectionState
{
    STATE_DISCONNECTED,
    STATE_CONNECTING,
    STATE_CONNECTED
}

public enum GP_ConnectionResultCode
{
    SUCCESS,
    NETWORK_ERROR,
    NotSignedInException
}

public enum GPAchievementType
{
    TYPE_STANDARD,
    TYPE_INCREMENTAL
}

public enum GPAchievementState
{
    STATE_UNLOCKED,
    STATE_REVEALED,
    STATE_HIDDEN
}
