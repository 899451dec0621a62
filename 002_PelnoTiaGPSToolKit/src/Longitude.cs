/*
 * A longitude Angle that reports its hemisphere from the inherited degree value.
 */
using System;

namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// Summary description for Longitude.
	/// </summary>
	public class Longitude : Angle
	{
		#region Constructors
		public Longitude()
		{
		}

		public Longitude(double longAsDegrees)
		{
		}
		#endregion

		#region Properties
		public Boolean IsWesternHemisphere
		{
			get 
			{
				// Zero counts as western: 0 yields true, 12.5 yields false.
				if(ValueInDegrees > 0)
					return false;
				else
					return true;
			}
		}
		#endregion

	}
}
