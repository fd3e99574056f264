namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// ReadCacheOrNetwork is 0, so it is the default value.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Prefers network data over cache, but will fall back to cache.
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Use network only - fail if not connected to the network
        /// </summary>
        ReadNetworkOnly,
    }
}
