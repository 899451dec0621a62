/*
 * Named route holding an ordered WaypointCollection that starts empty. Its name stays null unless
 * one is given.
 */
using PelnoTia.GPSToolKit.Collections;

namespace PelnoTia.GPSToolKit
{
	public class Route 
	{
		public string Name;
		
		public WaypointCollection Waypoints = new WaypointCollection();

		public Route()
		{
		}


		public Route(string RouteName)
		{
            this.Name = RouteName;
		}
	}
}
