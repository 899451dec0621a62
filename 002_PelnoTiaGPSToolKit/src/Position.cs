using System;

namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// Summary description for Position.
	/// </summary>
	public partial class Position
	{
		#region Constructors
		public Position()
		{
		}

		/// <summary>
		/// Latitude and longitude are given in decimal degrees.
		/// </summary>
		public Position(double latitude,
			double longitude)
		{
		}

		public Position(double latitude,
			double longitude,
			double altitude)
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// Returns true if the Position has fix
		/// </summary>
		public bool IsValid
		{
			get 
			{
				// Latitude accepts exactly ±90, but longitude must be strictly inside ±180, so a
				// point on 180 reads as invalid.
				if(Math.Abs(Latitude.ValueInDegrees) <= (double) 90 &&
					Math.Abs(Longitude.ValueInDegrees) < (double) 180)
					return true;
				else
					return false;
			}
		}
		#endregion

	}
}
