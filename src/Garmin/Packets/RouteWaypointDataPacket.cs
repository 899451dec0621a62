/*
 * Waypoint data packet used within routes; both constructors hand their argument to the waypoint
 * packet base.
 */
using PelnoTia.GPSToolKit.Garmin.Waypoints;

namespace PelnoTia.GPSToolKit.Garmin.Packets
{
	internal class RouteWaypointDataPacket : WaypointDataPacket
	{
		public RouteWaypointDataPacket(byte[] packet) : base(packet)
		{
		}
		
		public RouteWaypointDataPacket(GarminWaypoint wp) : base(wp)
		{
		}
	}
}
