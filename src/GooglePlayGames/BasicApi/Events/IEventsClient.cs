using GooglePlayGames;
using GooglePlayGames.BasicApi.Video;
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// IncrementEvent takes a uint, so an increment can never be negative.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Fetches are asynchronous: the callback gets a response status with the result, and
        /// source picks cache or network.
        /// </summary>
        void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);
        void FetchEvent(DataSource source, String eventId, Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments the specified event.
        /// </summary>
        /// <param name="eventId">The event id of the event to be incremented.</param>
        /// <param name="stepsToIncrement">The number of steps to increment.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
