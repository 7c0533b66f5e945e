// Stand-in for the data types of Stan's Assets' Google Play part: GPAchievement, GP_Snapshot,
// GP_SnapshotMeta and GP_SnapshotConflict. Nothing here makes any: Google Play never signs in.
using UnityEngine;

public class GPAchievement
{
    public string Id;
    public string Name;
    public string Description;
    public GPAchievementType Type;
    public GPAchievementState State;
    public int CurrentSteps;
    public int TotalSteps;
}

public class GP_SnapshotMeta
{
    public string Title;
    public string Description;
    public string CoverImageUrl;
    /// <summary>Milliseconds since 1970-01-01 UTC.</summary>
    public long LastModifiedTimestamp;
    /// <summary>Milliseconds.</summary>
    public long TotalPlayedTime;
}

public class GP_Snapshot
{
    public GP_SnapshotMeta meta;
    public byte[] bytes;
}

/// <summary>
/// Two versions of one saved game. Resolve keeps the chosen one in Resolution and logs it; cloud
/// saves are unavailable, so nothing is written.
/// </summary>
public class GP_SnapshotConflict
{
    public GP_Snapshot Snapshot { get; private set; }

    public GP_Snapshot ConflictingSnapshot { get; private set; }

    /// <summary>Host-facing: the snapshot passed to Resolve, or null.</summary>
    public GP_Snapshot Resolution { get; private set; }

    public GP_SnapshotConflict(GP_Snapshot snapshot, GP_Snapshot conflictingSnapshot)
    {
        Snapshot = snapshot;
        ConflictingSnapshot = conflictingSnapshot;
    }

    public void Resolve(GP_Snapshot snapshot)
    {
        Resolution = snapshot;
        Debug.Log("GP_SnapshotConflict: resolved with " + (snapshot != null && snapshot.meta != null ? snapshot.meta.Title : "null"));
    }
}
