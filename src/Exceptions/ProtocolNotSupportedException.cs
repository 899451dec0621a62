using System;
using PelnoTia.GPSToolKit.Garmin;

namespace PelnoTia.GPSToolKit.Exceptions
{
    /// <summary>
    /// Occurs when the API is told to do something with an unsupported protocol/data type pair.
    /// </summary>
    /// <remarks>v2.1.1</remarks>
    public class ProtocolNotSupportedException : System.ApplicationException
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sp">Array of supported protocol/data type pairs on the connected GPS.
        /// This list is passed to GarminGPS.</param>
        internal ProtocolNotSupportedException(SupportedApplicationProtocols sp) : 
            base("GPS ToolKit does not currently support this protocol/data type.  The GPS device supports the following protocols:\n" + sp.ListProtocols()) 
        { }
    }
}
