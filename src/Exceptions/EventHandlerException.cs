using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
    /// <summary>
    /// Occurs upon receipt of an exception in a user's event handling method.
    /// </summary>
    /// <remarks>Version 2.1.1</remarks>
    public class EventHandlerException : System.ApplicationException
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="Message">Exception Message.</param>
        /// <param name="InnerException">Inner exception.</param>
        public EventHandlerException(string Message, Exception InnerException) : 
            base("This exception was caught by GPS ToolKit but is likely NOT a GPS ToolKit error.  " +
            "Try adding a try/catch block to the event handling function to determine the actual " +
            "error.  The following exception was generated in the event handler of the calling " +
            "application:\n\n" + Message, InnerException) { } 
    }
}
