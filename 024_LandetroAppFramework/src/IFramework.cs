#region Using Directives

using System;
using LandetroAppFramework.Services;

#endregion

namespace LandetroAppFramework
{
    /// <summary>
    /// the host of the pages: requests between pages, objects shared by the pages,
    /// the status bar, the bottom note bar and the host services
    /// </summary>
    public interface IFramework
    {
        /// <summary>
        /// sends a request to a page, loading the page first when it is not loaded yet
        /// </summary>
        /// <param name="senderId">id of the sender</param>
        /// <param name="recipientId">id of the page that must answer the request</param>
        /// <param name="method">request name, passed unchanged to the page</param>
        /// <param name="bringToFront">true to show the page before the request is made</param>
        /// <param name="list">request arguments</param>
        /// <returns>the page's answer, or null</returns>
        object SendRequest(string senderId, string recipientId, string method, bool bringToFront, params object[] list);

        /// <summary>
        /// sends a request to a page
        /// </summary>
        /// <param name="senderId">id of the sender</param>
        /// <param name="recipientId">id of the page that must answer the request</param>
        /// <param name="method">request name, passed unchanged to the page</param>
        /// <param name="bringToFront">true to show the page before the request is made</param>
        /// <param name="loadPlugin">true to load the page when it is not loaded yet; when false an
        /// unloaded page does not get the request</param>
        /// <param name="list">request arguments</param>
        /// <returns>the page's answer, or null</returns>
        object SendRequest(string senderId, string recipientId, string method, bool bringToFront, bool loadPlugin, params object[] list);

        /// <summary>
        /// sends a request to every loaded page
        /// </summary>
        void BroadcastRequest(string senderId, string method, params object[] list);

        /// <summary>
        /// returns the object stored under the name, or null
        /// </summary>
        object GetSharedObject(string name);

        /// <summary>
        /// stores an object under a name, for all the pages
        /// </summary>
        void SetSharedObject(string name, object value);

        /// <summary>
        /// services offered by the host
        /// </summary>
        ServicesManager ServicesManager { get; }

        /// <summary>
        /// shows a note at the bottom of the main window; an empty message hides it
        /// </summary>
        /// <param name="message">the note</param>
        /// <param name="type">kind of note</param>
        /// <param name="onClick">called when the note is clicked, may be null</param>
        void ShowBottomNoteBar(string message, BottomNoteType type, EventHandler onClick);

        /// <summary>
        /// shows a text in the status bar of the main window
        /// </summary>
        /// <param name="text">status text</param>
        /// <param name="progress">progress, 0..100</param>
        /// <param name="showProgress">true to show the progress bar</param>
        void SetStatusBar(string text, int progress, bool showProgress);
    }
}
