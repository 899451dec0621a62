namespace PelnoTia.GPSToolKit.Garmin.Waypoints
{
	/// <summary>
	/// Base of the Garmin waypoint formats.
	/// </summary>
	internal abstract class GarminWaypoint
	{
		/// <summary>
		/// The data part of the waypoint packet, as received or as built to be sent.
		/// </summary>
		public byte[] RawData;

		/// <summary>
		/// Converts the Garmin waypoint to a (GPS ToolKit) Waypoint.
		/// </summary>
		public abstract Waypoint ToWaypoint();
	}
}
