namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// Summary description for Route.
	/// </summary>
	public class Route
	{
		#region Constructors
		public Route()
		{
		}

		/// <summary>
		/// IDName is the route's identifier.
		/// </summary>
		public Route(string IDName)
		{
		}
		#endregion
	}
}
