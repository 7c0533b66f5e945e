/// <summary>
/// Integer ids for world events, passed as eventName to WorldEvents. The values run from 1 to 15
/// and are all distinct, so none collides with another or with 0. The dragon birth cutscene records
/// START.
/// </summary>
public class WorldEventsList
{
    public const int KILL_SHAMAN = 1;
    public const int KILL_GOP1 = 2;
    public const int KILL_SHIPASTIK = 3;
    public const int KILL_CHUKCHA = 4;
    public const int KILL_GOMER = 5;
    public const int KILL_MRCAP = 6;
    public const int KILL_KING = 7;
    public const int KILL_OUTSIDER = 8;
    public const int KILL_GUARD = 9;
    public const int STEAL_ENERGON = 10;
    public const int DROP_FISH = 11;
    public const int DROP_FOLWERS = 12;
    public const int HAS_SPACELAMP = 13;
    public const int PASS_BILLETER = 14;
    public const int START = 15;
}
