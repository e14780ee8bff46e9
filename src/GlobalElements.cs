public static class GlobalElements
{
    /// <summary>
    /// Runs lost since start.
    /// </summary>
    public static int gamesCount;
}
