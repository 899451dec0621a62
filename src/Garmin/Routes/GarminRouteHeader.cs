/*
 * Plain holder for a route header's raw bytes and its name.
 */
using PelnoTia.GPSToolKit;

namespace PelnoTia.GPSToolKit.Garmin.Routes
{
	internal class GarminRouteHeader
	{
        public byte[] RawData;

		public string Name;
	}
}
