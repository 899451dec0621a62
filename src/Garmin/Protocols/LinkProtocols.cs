using System;

namespace PelnoTia.GPSToolKit.Garmin.Protocols
{
    /// <summary>
    /// [Link Protocols] Link protocols ensure data integrity of the communications link; they also 
    /// provide a basic communications architecture upon which more complex activity can occur.
    /// </summary>
    /// <remarks>Version 2.0</remarks>
	internal enum LinkProtocols : int
	{
        /// <summary>
        /// L001 Link Protocol 1
        /// </summary>
		L001_LinkProtocol1 =	1,
        /// <summary>
        /// L002 Link Protocol 2
        /// </summary>
        L002_LinkProtocol2 =	2
    }
}
