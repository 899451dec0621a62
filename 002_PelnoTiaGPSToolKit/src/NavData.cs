namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// Summary description for NavData.
	/// </summary>
	public class NavData
	{

		#region Constructors

		/// <summary>
		/// The constructors below take either every navigation field or an existing NavData to
		/// copy.
		/// </summary>
		public NavData()
		{
		}

		/// <summary>
		/// Constructor requiring all navigation information
		/// </summary>
		public NavData(bool newDataIsValid,
			bool newMagneticVariationIsEast,
			string newMagneticVariation,
			string newTransitionBetweenWaypoints,
			Latitude newDestinationLatitude,
			Longitude newDestinationLongitude,
			Distance newDestinationDistance,
			Distance newToWaypointDistance,
			Angle newDestinationHeading,
			Angle newToWaypointHeading,
			Angle newCourseDeviationAngle,
			Speed newDestinationSpeed,
			Route newWaypointRoute)
		{
		}

		/// <summary>
		/// Initializes a new instance of NavData.  This new instance will be
		/// a copy of the NavData passed to the constructor.
		/// </summary>
		/// <param name="copyFrom">A NavDate to make a copy of</param>
		public NavData(NavData copyFrom)
		{
		}

		#endregion

	}
}
