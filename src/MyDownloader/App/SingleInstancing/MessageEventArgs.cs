using System;

namespace MyDownloader.App.SingleInstancing
{
    /// <summary>
    /// Carries the command line of a second start to the running window.
    /// </summary>
    public class MessageEventArgs : EventArgs
    {
        /// <summary>
        /// For a second start with arguments, this is the string array of its arguments.
        /// </summary>
        private object message;

        public MessageEventArgs(object message)
        {
            this.message = message;
        }

        public object GetMessage()
        {
            return message;
        }
    }
}
