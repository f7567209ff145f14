/*
 * Holds one error's details, fixed at construction, together with the moment the object was made.
 */
using System;

namespace LORRIRIA
{
    /// <summary>
    /// An error shown in the main window's log.
    /// </summary>
    public class MTError
    {
        public MTError(string header, Exception exception, string source, string message)
        {
            Header = header;
            Exception = exception;
            Source = source;
            Message = message;
            // Stamped with local time when this object is built, not when the exception was
            // thrown.
            Time = DateTime.Now;
        }

        public string Header { get; private set; }
        public Exception Exception { get; private set; }
        public string Source { get; private set; }
        public string Message { get; private set; }
        public DateTime Time { get; private set; }

        public override string ToString()
        {
            return string.Format("{0} {1}: {2}", Time, Header, Message);
        }
    }
}
