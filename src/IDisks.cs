using System;

/// <summary>
/// The elevator's disks interface: State is the pose the last Check matched, as an int of DisksStates.
/// </summary>
public interface IDisks
{
    int State { get; }

    bool HasLamp(string lampName);
    void SetDisksState(int state);
    void Disconnect();
    void Check(Action onComplete);

    enum DisksStates
    {
        Moon = 0,
        Neo = 1,
        Tech = 2,
        Party = 3,
        Blitz = 4,
        Snow = 5,
        Tree = 6
    }
}
