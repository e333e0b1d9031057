/*
 * Callback signatures for the asynchronous API calls, such as those MAMessagesForm makes. Results
 * arrive as Hashtable for one JSON object or ArrayList for an array, the same shapes
 * JSON.JsonDecode builds. Failure-style callbacks take no arguments.
 */
using System.Collections;

namespace Metro_Alert
{
    delegate void Failure();
    delegate void CreatedUser();
    delegate void UserExists();
    /// <summary>
    /// The id arrives as a string, and MAMessagesForm turns it into an int with int.Parse.
    /// </summary>
    delegate void LoggedIn(string userId, bool local);
    delegate void GotThreads(ArrayList threads);
    delegate void ArchivedThread();
    delegate void GotArchivedThread(string content);
    delegate void GotMessages(ArrayList messages);
    delegate void GotUsers(ArrayList users);
    delegate void AddedUser();
    delegate void RemovedUser();
    delegate void StartedThread(Hashtable thread);
    delegate void SentMessage();
    delegate void GotTransfer(Hashtable transfer);
    delegate void UpdatedTimeRemaining(Hashtable thread);
    delegate void UpdatedStandby(Hashtable thread);
    delegate void PredefinedMessages(ArrayList messages);
    delegate void MergedThreads();
}
