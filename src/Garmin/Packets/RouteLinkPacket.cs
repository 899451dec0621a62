/*
 * Route link packet holding either the data part of a received raw packet or the raw bytes of a
 * D210 link.
 */
using PelnoTia.GPSToolKit.Garmin.Routes;

namespace PelnoTia.GPSToolKit.Garmin.Packets
{
	/// <summary>
	/// Summary description for RouteLinkPacket.
	/// </summary>
	internal class RouteLinkPacket : GarminPacket
	{
		public RouteLinkPacket( byte[] packet )	
		{
			SetRawData( packet );
		}

		public RouteLinkPacket( D210_RouteLink Link)
		{
			this.RawData = Link.RawData;
        }
    }
}
