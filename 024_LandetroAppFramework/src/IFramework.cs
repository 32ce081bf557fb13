using System;
using LandetroAppFramework.Services;

namespace LandetroAppFramework
{
    /// <summary>
    /// The host of the pages: requests between pages, objects shared by the pages,
    /// the status bar, the bottom note bar and the host services.
    /// </summary>
    public interface IFramework
    {
        /// <summary>
        /// Sends a request to a page, loading the page first when it is not loaded yet.
        /// </summary>
        /// <param name="senderId">Id of the sender.</param>
        /// <param name="recipientId">Id of the page that must answer the request.</param>
        /// <param name="method">Request name, passed unchanged to the page.</param>
        /// <param name="bringToFront">True to show the page before the request is made.</param>
        /// <param name="list">Request arguments.</param>
        /// <returns>The page's answer, or null.</returns>
        object SendRequest(string senderId, string recipientId, string method, bool bringToFront, params object[] list);

        /// <summary>
        /// Sends a request to a page.
        /// </summary>
        /// <param name="senderId">Id of the sender.</param>
        /// <param name="recipientId">Id of the page that must answer the request.</param>
        /// <param name="method">Request name, passed unchanged to the page.</param>
        /// <param name="bringToFront">True to show the page before the request is made.</param>
        /// <param name="loadPlugin">True to load the page when it is not loaded yet; when false an
        /// unloaded page does not get the request.</param>
        /// <param name="list">Request arguments.</param>
        /// <returns>The page's answer, or null.</returns>
        object SendRequest(string senderId, string recipientId, string method, bool bringToFront, bool loadPlugin, params object[] list);

        /// <summary>
        /// Sends a request to every loaded page.
        /// </summary>
        void BroadcastRequest(string senderId, string method, params object[] list);

        /// <summary>
        /// Returns the object stored under the name, or null.
        /// </summary>
        object GetSharedObject(string name);

        /// <summary>
        /// Stores an object under a name, for all the pages.
        /// </summary>
        void SetSharedObject(string name, object value);

        /// <summary>
        /// Services offered by the host.
        /// </summary>
        ServicesManager ServicesManager { get; }

        /// <summary>
        /// Shows a note at the bottom of the main window; an empty message hides it.
        /// </summary>
        /// <param name="message">The note.</param>
        /// <param name="type">Kind of note.</param>
        /// <param name="onClick">Called when the note is clicked, may be null.</param>
        void ShowBottomNoteBar(string message, BottomNoteType type, EventHandler onClick);

        /// <summary>
        /// Shows a text in the status bar of the main window.
        /// </summary>
        /// <param name="text">Status text.</param>
        /// <param name="progress">Progress, 0..100.</param>
        /// <param name="showProgress">True to show the progress bar.</param>
        void SetStatusBar(string text, int progress, bool showProgress);
    }
}
