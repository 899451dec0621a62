using System;

namespace PelnoTia.GPSToolKit.Exceptions
{
    /// <summary>
    /// Occurs when trying to do something with a closed port.
    /// </summary>
    /// <remarks>v2.1.1</remarks>
    public class PortClosedException : System.ApplicationException
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PortClosedException() : base("GPS port is closed.") { }
    }
}
