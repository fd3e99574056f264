namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Gravity is only applicable when we have to show UI for Android. On IOS it does nothing.
    /// It specifies where the pop ups should be shown.
    /// </summary>
    public enum Gravity
    {
        /// <summary>
        /// Values mirror Android Gravity constants; e.g. TOP | CENTER_HORIZONTAL is 49.
        /// </summary>
        TOP = 48,
        BOTTOM = 80,
        LEFT = 3,
        RIGHT = 5,
        CENTER_HORIZONTAL = 1,
    }
}
