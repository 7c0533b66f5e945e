// The start: it will run the game's scenes on the simulated frame loop. For now it registers no
// scene and exits.
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
