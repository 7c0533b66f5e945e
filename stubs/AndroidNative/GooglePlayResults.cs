// Stand-in for the result types of Stan's Assets' Google Play part: GooglePlayResult,
// GP_AchievementResult, GP_SpanshotLoadResult and GooglePlayConnectionResult.
public class GooglePlayResult
{
    public bool IsSucceeded { get; private set; }

    public string Message { get; private set; }

    public GooglePlayResult(bool isSucceeded, string message)
    {
        IsSucceeded = isSucceeded;
        Message = message;
    }
}

public class GP_AchievementResult : GooglePlayResult
{
    public GP_AchievementResult(bool isSucceeded, string message)
        : base(isSucceeded, message)
    {
    }
}

public class GP_SpanshotLoadResult : GooglePlayResult
{
    /// <summary>The snapshot loaded or saved; null when the call failed.</summary>
    public GP_Snapshot Snapshot { get; private set; }

    public GP_SpanshotLoadResult(bool isSucceeded, string message, GP_Snapshot snapshot)
        : base(isSucceeded, message)
    {
        Snapshot = snapshot;
    }
}

public class GooglePlayConnectionResult
{
    public GP_ConnectionResultCode code { get; private set; }

    public bool IsSuccess
    {
        get { return code == GP_ConnectionResultCode.SUCCESS; }
    }

    public GooglePlayConnectionResult(GP_ConnectionResultCode code)
    {
        this.code = code;
    }
}
