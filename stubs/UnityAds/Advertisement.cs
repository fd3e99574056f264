// Stand-in for Unity Ads: every placement is ready once initialized, and a shown ad finishes at once.
namespace UnityEngine.Advertisements
{
    using System;

    public static class Advertisement
    {
        private static bool initialized;

        public static void Initialize(string gameId)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return initialized;
        }

        /// <summary>
        /// Prints "Ad shown: placement" and answers Finished; before Initialize it shows nothing
        /// and answers Failed.
        /// </summary>
        public static void Show(string placementId, ShowOptions options)
        {
            if (!initialized)
            {
                options?.resultCallback?.Invoke(ShowResult.Failed);
                return;
            }

            Console.WriteLine("Ad shown: " + placementId);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }

        /// <summary>
        /// Back to uninitialized, for tests that load the game again in one process.
        /// </summary>
        public static void Reset()
        {
            initialized = false;
        }
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }
}
