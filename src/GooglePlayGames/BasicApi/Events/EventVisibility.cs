namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Revealed is 2 and Hidden is 1; 0 names neither.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>A flag indicating that an event should be visible in the user interface.</summary>
        Revealed = 2,

        /// <summary>A flag indicating that an event should NOT be visible in the user interface.</summary>
        Hidden = 1,
    }
}
