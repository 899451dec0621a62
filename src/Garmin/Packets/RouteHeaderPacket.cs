using System;
using PelnoTia.GPSToolKit.Garmin.Routes;

namespace PelnoTia.GPSToolKit.Garmin.Packets
{
	/// <summary>
	/// Wrapper class around GarminRouteHeader.
	/// </summary>
	internal class RouteHeaderPacket : GarminPacket
	{
		/// <summary>
		/// Constructs a RouteHeaderPacket object from a byte array.
		/// </summary>
		/// <param name="packet">Array of bytes received from GPS or file.</param>
		public RouteHeaderPacket( byte[] packet )

		{
			// Save the packet in RawData for future reference
			SetRawData( packet );
		}
		
		/// <summary>
		/// Constructs a RouteHeaderPacket object from a GarminRouteHeader.
		/// </summary>
		/// <param name="hdr">GarminRouteHeader instance.</param>
		public RouteHeaderPacket( GarminRouteHeader hdr )
		{
			// Set the raw data for future reference or transfer
			RawData = hdr.RawData;
		}
	}
}
