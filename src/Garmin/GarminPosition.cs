/*
 * Holds a latitude and longitude in decimal degrees and converts them to and from Garmin
 * semicircle integers, radians or a Position. Every constructor assigns through the range-checked
 * Latitude and Longitude setters, so out-of-range input throws ArgumentException.
 */
using System;

namespace PelnoTia.GPSToolKit.Garmin
{
	/// <summary>
	/// Summary description for GarminPosition.
	/// </summary>
	internal class GarminPosition
	{
		/// <summary>
		/// One semicircle is 180 / 2^31 degrees, so 0x40000000 semicircles read back as 90.0
		/// degrees.
		/// </summary>
		protected const double SEMICIRCLES_TO_DECIMAL_DEGREES = 180.0 / (0x80000000U);
		protected const double DECIMAL_DEGREES_TO_SEMICIRCLES = 0x80000000U / 180.0;
		internal const double RAD_TO_DEG = 180 / Math.PI;

		private double m_Latitude;
		private double m_Longitude;

		public GarminPosition(Position Position)
		{
			this.Latitude = Position.Latitude.ValueInDegrees;
			this.Longitude = Position.Longitude.ValueInDegrees;
		}

		public GarminPosition(double LatitudeInDecimalDegrees,double LongitudeInDecimalDegrees)
		{
			Latitude = LatitudeInDecimalDegrees;
			Longitude = LongitudeInDecimalDegrees;
		}

		/// <summary>
		/// IsRad is not read; it only keeps this overload's signature distinct from the
		/// decimal-degree constructor.
		/// </summary>
		public GarminPosition(double LatitudeInRadians,double LongitudeInRadians,bool IsRad)
		{
			Latitude = LatitudeInRadians * RAD_TO_DEG;
			Longitude = LongitudeInRadians * RAD_TO_DEG;
		}

		public GarminPosition(int LatitudeInSemicircles,int LongitudeInSemiCircles)
		{
			Latitude = LatitudeInSemicircles * SEMICIRCLES_TO_DECIMAL_DEGREES;
			Longitude = LongitudeInSemiCircles * SEMICIRCLES_TO_DECIMAL_DEGREES;
		}

		public int LatitudeInSemicircles
		{
			get
			{
				// The cast truncates toward zero, so 45.0 degrees gives 536870912 (0x20000000).
				return (int)(Latitude * DECIMAL_DEGREES_TO_SEMICIRCLES);
			}
		}

		public int LongitudeInSemicircles
		{
			get
			{
				return (int)(Longitude * DECIMAL_DEGREES_TO_SEMICIRCLES);
			}
		}

		public double Latitude
		{
			get
			{
				return m_Latitude;
			}
			set
			{
				// Bounds are inclusive, so exactly -90 and 90 are accepted.
				if ((value < -90.0) || (value > 90.0))
					throw new ArgumentException("Latitude must be between -90 and 90 degrees.");
					
				m_Latitude = value;
			}
		}

		public double Longitude
		{
			get
			{
				return m_Longitude;
			}
			set
			{
				if ((value < -180.0) || (value > 180.0))
					throw new ArgumentException("Longitude must be between -180 and 180 degrees.");
					
				m_Longitude = value;
			}
		}
	}
}
