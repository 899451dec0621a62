using PelnoTia.GPSToolKit.Garmin.Waypoints;

namespace PelnoTia.GPSToolKit.Garmin.Packets
{
	/// <summary>
	/// Summary description for GarminWaypointDataPacket.
	/// </summary>
	internal class WaypointDataPacket : GarminPacket
	{
		public WaypointDataPacket( byte[] packet )
		{
			// Save the packet in RawData for future reference
			SetRawData( packet );
		}
		/// <summary>
		/// The packet takes the waypoint's own RawData array as its content.
		/// </summary>
		public WaypointDataPacket( GarminWaypoint wp )
		{
			// Set RawData
			RawData = wp.RawData;
		}
	}
}
