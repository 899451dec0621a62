using System;

namespace PelnoTia.GPSToolKit.Garmin.Protocols
{
    /// <summary>
    /// [Application Protocols] Application protocols identify the type of information within the 
    /// packet and how the receiver should respond upon receipt of the packet.
    /// </summary>
    /// <remarks>Version 2.0</remarks>
	internal enum ApplicationProtocols : int
	{
        /// <summary>
        /// A010 Device Command Protocol
        /// </summary>
		A010_DeviceCommandProtocol =		10,
        /// <summary>
        /// A011 Device Command Protocol - Created as part of API.
        /// </summary>
        A011_DeviceCommandProtocol =        11,
        /// <summary>
        /// A100 Waypoint Transfer Protocol
        /// </summary>  
		A100_WaypointTransferProtocol =		100,
        /// <summary>
        /// A101 Waypoint Category Transfer Protocol - Created as part of API.
        /// </summary>
        A101_WaypointCategoryTransferProtocol = 101,
        /// <summary>
        /// A200 Route Transfer Protocol
        /// </summary>
		A200_RouteTransferProtocol =		200,
        /// <summary>
        /// A201 Route Transfer Protocol.
        /// </summary>
		A201_RouteTransferProtocol =		201,
        /// <summary>
        /// A300 Track Log Transfer Protocol
        /// </summary>
		A300_TrackLogTransferProtocol =		300,
        /// <summary>
        /// A301 Track Log Transfer Protocol
        /// </summary>
		A301_TrackLogTransferProtocol =		301,
        /// <summary>
        /// A302 Track Log Transfer Protocol
        /// </summary>
        A302_TrackLogTransferProtocol = 302,
        /// <summary>
        /// A400 Proximity Waypoint Transfer Protocol
        /// </summary>
		A400_ProximityWaypointTransferProtocol =	400,
        /// <summary>
        /// A500 Almanac Transfer Protocol
        /// </summary>
		A500_AlmanacTransferProtocol =		500,
        /// <summary>
        /// A600 Date And Time Initialization Protocol
        /// </summary>
		A600_DateAndTimeInitializationProtocol = 600,
        /// <summary>
        /// A700 Position Initialization Protocol - Created as part of API.
        /// </summary>
        A700_PositionInitializationProtocol = 700,
        /// <summary>
        /// A800 PVT Protocol
        /// </summary>
		A800_PVTProtocol =			800,
        /// <summary>
        /// A906 Lap Transfer Protocol
        /// </summary>
        A906_LapTransferProtocol =            906
	}
}
