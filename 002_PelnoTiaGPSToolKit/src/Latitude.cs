namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// Summary description for Latitude.
	/// </summary>
	public class Latitude : Angle
	{
		#region Constructors
		public Latitude()
		{
		}

		/// <summary>
		/// The parameter is a latitude in decimal degrees.
		/// </summary>
		public Latitude(double latAsDegrees)
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// Returns true if the Latitude is in the northern hemisphere
		/// </summary>
		public bool IsNorthernHemisphere
		{
			get 
			{
				// Zero, the equator, counts as northern. Only negative values are southern.
				if(ValueInDegrees >=0)
					return true;
				else
					return false;
			}
		}
		
		#endregion

	}
}
