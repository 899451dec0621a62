using PelnoTia.GPSToolKit.Garmin.Packets;

namespace PelnoTia.GPSToolKit.Garmin.Routes
{
	/// <summary>
	/// Summary description for D200RouteHeader.
	/// </summary>
	internal class D200_RouteHeader : GarminRouteHeader
	{
		public D200_RouteHeader(RouteHeaderPacket p)
		{
			// Only the first raw byte is used, written as its decimal number.
			this.Name = p.RawData[0].ToString();
		}
		/// <summary>
		/// used internally by the D200 helper class to generate routes on the Garmin
		/// </summary>
		public D200_RouteHeader(byte RouteNumber)
		{
			// The name is the route number in decimal, matching the packet constructor.
			this.Name = RouteNumber.ToString();
		}
	}
}
