/*
 * Holds one snapshot of navigation toward a destination waypoint: names, position, distances,
 * bearings, speed and the active route. Three constructors fill it: one with defaults, one with
 * explicit values, and one that takes each field from another NavData.
 */
namespace PelnoTia.GPSToolKit
{
	#region NavData
	/// <summary> 
	/// Stores navigation information.
	/// </summary>
	public class NavData
	{
		public bool IsValid;
		public bool ArrivedAtDest;
		public string OriginWptName;
		public string DestWptName;
		public Position DestWptPosition;
		public Distance CrossTrackError;
		public Distance DistanceToDestWpt;
		public Angle TrueBearingToDestWpt;
		public Angle TrueBearingFromOriginToDest;
		public Angle MagBearingFromOriginToDest;
		public Speed VelocityTowardDestWpt;
		public Route ActiveRoute;

		/// <summary>
		/// Every object field gets a new empty instance and both names the empty string, so none is
		/// null; IsValid and ArrivedAtDest stay false.
		/// </summary>
		public NavData()
		{
			OriginWptName = string.Empty;
			DestWptName = string.Empty;
			DestWptPosition = new Position();
			CrossTrackError = new Distance();
			DistanceToDestWpt = new Distance();
			TrueBearingToDestWpt = new Angle();
			TrueBearingFromOriginToDest = new Angle();
			MagBearingFromOriginToDest = new Angle();
			VelocityTowardDestWpt = new Speed();
			ActiveRoute = new Route();
		}

		public NavData(bool IsValid, bool ArrivedAtDest, string OriginWptName, string DestWptName, Latitude DestWptLatitude, Longitude DestWptLongitude, Distance CrossTrackError, Distance DistanceToDestWpt, Angle TrueBearingToDestWpt, Angle TrueBearingFromOriginToDest, Angle MagBearingFromOriginToDest, Speed VelocityTowardDestWpt, Route ActiveRoute)
		{
			this.IsValid = IsValid;
			this.ArrivedAtDest = ArrivedAtDest;
			this.OriginWptName = OriginWptName;
			this.DestWptName = DestWptName;
			// The destination is stored as a Position built from the degree values of the latitude
			// and longitude arguments, which are not themselves kept.
			this.DestWptPosition = new Position(DestWptLatitude.ValueInDegrees, DestWptLongitude.ValueInDegrees);
			this.CrossTrackError = CrossTrackError;
			this.DistanceToDestWpt = DistanceToDestWpt;
			this.TrueBearingToDestWpt = TrueBearingToDestWpt;
			this.TrueBearingFromOriginToDest = TrueBearingFromOriginToDest;
			this.MagBearingFromOriginToDest = MagBearingFromOriginToDest;
			this.VelocityTowardDestWpt = VelocityTowardDestWpt;
			this.ActiveRoute = ActiveRoute;
		}
		
		public NavData(NavData navData)
		{
			// Fields are assigned directly from the source; unlike the other constructors, no new
			// Position or other object is built here.
			IsValid = navData.IsValid;
			ArrivedAtDest = navData.ArrivedAtDest;
			OriginWptName = navData.OriginWptName;
			DestWptName = navData.DestWptName;
			DestWptPosition = navData.DestWptPosition;
			CrossTrackError = navData.CrossTrackError;
			DistanceToDestWpt = navData.DistanceToDestWpt;
			TrueBearingToDestWpt = navData.TrueBearingToDestWpt;
			TrueBearingFromOriginToDest = navData.TrueBearingFromOriginToDest;
			MagBearingFromOriginToDest = navData.MagBearingFromOriginToDest;
			VelocityTowardDestWpt = navData.VelocityTowardDestWpt;
			ActiveRoute = navData.ActiveRoute;
		}
	}
	#endregion
}
