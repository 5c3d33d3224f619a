using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Interface for viewing and modifying game events.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Loads the metadata for all events associated with the current player.
        /// </summary>
        /// <param name="source">The source of the events to load.</param>
        /// <param name="callback">This is a callback that will be triggered upon completion
        /// of the operation.  The first parameter is the status code of the operation,
        /// an element of ResponseStatus.  The second argument will be the list of events
        /// if success.</param>
        void FetchAllEvents(DataSource source,
            Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Loads the metadata for a specific event.
        /// </summary>
        /// <param name="source">The source of the events to load.</param>
        /// <param name="eventId">The identifier of the event to load.</param>
        /// <param name="callback">This is a callback that will be triggered upon completion
        /// of the operation.  The first parameter is the status code of the operation,
        /// an element of ResponseStatus.</param>
        void FetchEvent(DataSource source, string eventId,
            Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments the specified event by the specified value.
        /// </summary>
        /// <param name="eventId">The identifier of the event to increment.</param>
        /// <param name="stepsToIncrement">The number of steps to increment.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
