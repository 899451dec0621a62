namespace PelnoTia.GPSToolKit.Garmin.Waypoints
{
    /// <summary>
    /// A Garmin Waypoint with the attributes defined in waypoint type D100.
    /// </summary>
    /// <remarks>v2.1.1</remarks>
    internal class D100_Waypoint : GarminWaypoint
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public D100_Waypoint() { }

        /// <summary>
        /// Converts Garmin Waypoint to a (GPS ToolKit) Waypoint.
        /// </summary>
        /// <returns>
        ///     Waypoint
        /// </returns>
        public override Waypoint ToWaypoint()
		{
			// This returns null for every D100 waypoint, so callers receive no Waypoint from this
			// type.
			return null;
		}
	}
}
