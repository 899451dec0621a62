using System;

namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// Contains information about an angle (used in deg/min/sec format).
	/// </summary>
	public class Angle
	{
		//fields
		private double m_Degrees;
		/// <summary>
		/// Stays false until a value is assigned, so an Angle built with the default constructor
		/// reads as not valid.
		/// </summary>
		private bool m_IsValid;
		protected static string DefaultDegLabel = System.Convert.ToString( '°' );
		protected static string DefaultMinLabel = "\'";
		protected static string DefaultSecLabel = "\"";

		//constructors
		public Angle()
		{	//default constructor used for serializing
		}

		public Angle( double Degrees )
		{
			this.Degrees = Degrees;
		}

		//properties
		public double ValueInDegrees
		{
			get
			{
				return this.Degrees; 
			}
		}

		public bool IsValid 
		{
			get
			{
				return m_IsValid;
			}
		}

		//methods

		// This property mainly here to ensure that the 
		// private Degrees variable has been set already.
		protected double Degrees
		{
			get
			{
				//return the not-valid marker if value isn't valid
				if( !m_IsValid )
				{
					// Callers get the DATA_NOT_VALID marker and not zero when no value has been
					// set.
					return GPSToolKit.DATA_NOT_VALID;
				}
				else
				{
					return m_Degrees;
				}
			}
			set
			{
				m_Degrees = value;
				// Any assigned value, including NaN, marks the angle valid.
				m_IsValid = true;
			}
		}
	}
}
