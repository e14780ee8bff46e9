namespace Telretor.Audio
{
    /// <summary>
    /// Whether music is on; MusicManager reads it.
    /// </summary>
    public static class Music
    {
        public enum State
        {
            ON,
            OFF
        }

        public static State state = State.ON;
    }
}
