using System;

namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// Summary description for Angle.
	/// </summary>
	public class Angle
	{
		/// <summary>
		/// Held in decimal degrees. Derived types set it through Degrees.
		/// </summary>
		private double degrees;

		#region Constructors
		
		public Angle()
		{
		}

		public Angle(double angleInDegrees)
		{
		}
		#endregion

		#region Properties

		/// <summary>
		/// Returns the angle's value in decimal degrees
		/// </summary>
		public double ValueInDegrees
		{
			get { return(degrees); }
		}

		/// <summary>
		/// Sets the angle's value in decimal degrees
		/// </summary>
		protected double Degrees
		{
			set { degrees = value; }
		}

		/// <summary>
		/// Returns true if the value of the angle is valid.
		/// </summary>
		public bool IsValid
		{
			get
			{
				// The valid range is open, from -360 to 360, so exactly ±360 reads as invalid.
				if(Math.Abs(degrees) < 360) return(true);
				return(false);
			}
		}
		#endregion
	}
}
