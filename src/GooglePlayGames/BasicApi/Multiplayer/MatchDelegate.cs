namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// This is the delegate called when a match is received
    /// (through a notification, on Android).
    /// </summary>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
