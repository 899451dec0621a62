namespace PelnoTia.GPSToolKit
{
    /// <summary>
    /// Supported data communication protocols.
    /// </summary>
    /// <remarks>v2.1.1</remarks>
    public enum Protocol
    {
        /// <summary>
        /// Unknown protocol.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// NMEA 0183 version 3.01 protocol.
        /// </summary>
        NMEA0183 = 1,

        /// <summary>
        /// Garmin proprietary protocol.
        /// </summary>
        Garmin = 2
    }
}
