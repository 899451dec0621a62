using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
    /// <summary>
    /// Occurs when the SetCommState API call fails.  Use GetLastError to determine 
    /// details about the failed call.
    /// </summary>
    /// <remarks>v2.1.1</remarks>
    public class SetCommStateException : System.ApplicationException
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SetCommStateException() : base("SetCommState() call failed.") { }
    }
}
