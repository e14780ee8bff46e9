public static class GlobalElements
{
    /// <summary>
    /// Games played since start, counted at each loss.
    /// </summary>
    public static int gamesCount;
}
