using System;

namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// Contains information about a latitude.
	/// </summary>
	public class Latitude : Angle
	{
		//fields
		private static string DefaultNorthernHemisphereLabel = "N";
		private static string DefaultSouthernHemisphereLabel = "S";

		//constructors
		public Latitude() : base()
		{	//default constructor used for serializing
		}

		public Latitude( double LatInDecimalDegrees )
		{
			// The bounds are inclusive, so either pole is a latitude.
			if( LatInDecimalDegrees > 90 || LatInDecimalDegrees < -90 )
				throw new ArgumentException( 
					"Latitude must be between -90 and 90 degrees." );
			else
			{
				Degrees = LatInDecimalDegrees;
			}
		}

		//methods
		/// <summary>
		/// Decimal degrees (ex. N31.40833332° or S31.40833332°).
		/// </summary>
		/// <returns>Formatted Latitude (ex. 31.40833332 N or 31.40833332 S).</returns>
		public string ToDecimalDegreesString()
		{
			return ToDecimalDegreesString( DefaultDegLabel, 
				DefaultNorthernHemisphereLabel, 
				DefaultSouthernHemisphereLabel );
		}
		/// <summary>
		/// Decimal degrees (ex. 31.40833332 N or 31.40833332 S).
		/// </summary>
		/// <param name="NorthernHemisphereLabel">Usually "N".</param>
		/// <param name="SouthernHemisphereLabel">Usually "S".</param>
		/// <returns>Formatted Latitude (ex. 31.40833332 N or 31.40833332 S).</returns>
		public string ToDecimalDegreesString( string NorthernHemisphereLabel, 
			string SouthernHemisphereLabel)
		{
			return ToDecimalDegreesString( DefaultDegLabel, 
				NorthernHemisphereLabel, 
				SouthernHemisphereLabel );
		}
		/// <summary>
		/// Decimal degrees (ex. 31.40833332° N or 31.40833332° S).
		/// </summary>
		/// <param name="DegreeLabel">Usually "°".</param>
		/// <param name="NorthernHemisphereLabel">Usually "N".</param>
		/// <param name="SouthernHemisphereLabel">Usually "S".</param>
		/// <returns>Formatted Latitude (ex. 31.40833332° N or 31.40833332° S).</returns>
		public string ToDecimalDegreesString( string DegreeLabel, 
			string NorthernHemisphereLabel, 
			string SouthernHemisphereLabel)
		{
			string lat;

			if( !IsValid )
			{
				return "Latitude not available";
			}

			// Zero counts as north, so the equator is labelled with the northern label.
			if( IsNorthernHemisphere )
			{
				// The sign is dropped and shown only by the hemisphere label; for example
				// -31.408333 gives "31.408333°  S" with two spaces before the label.
				lat = 
					Math.Abs( Degrees ).ToString( "00.000000" ) + DegreeLabel + 
					"  " + NorthernHemisphereLabel;
			}
			else
			{
				lat = 
					Math.Abs( Degrees ).ToString( "00.000000" ) + DegreeLabel + 
					"  " + SouthernHemisphereLabel;
			}

			return lat;
		}

		/// <summary>
		/// Degrees and decimal minutes (ex. N31°57.174' or S31°57.174').
		/// </summary>
		/// <returns>Formatted Latitude (ex. 31°57.174' N or 31°57.174' S).</returns>
		public string ToDegreesMinutesString()
		{
			return ToDegreesMinutesString( DefaultNorthernHemisphereLabel, 
				DefaultSouthernHemisphereLabel );
		}
		/// <summary>
		/// Degrees and decimal minutes (ex. 31°57.174' N or 31°57.174' S).
		/// </summary>
		/// <param name="NorthernHemisphereLabel">Usually "N".</param>
		/// <param name="SouthernHemisphereLabel">Usually "S".</param>
		/// <returns>Formatted Latitude (ex. 31°57.174' N or 31°57.174' S).</returns>
		public string ToDegreesMinutesString( string NorthernHemisphereLabel, 
			string SouthernHemisphereLabel )
		{
			return ToDegreesMinutesString( DefaultDegLabel, 
				DefaultMinLabel,
				NorthernHemisphereLabel, 
				SouthernHemisphereLabel );
		}
		/// <summary>
		/// Degrees and decimal minutes (ex. 31°57.174' N or 31°57.174' S).
		/// </summary>
		/// <param name="DegreesLabel">Usually "°".</param>
		/// <param name="MinutesLabel">Usually "'".</param>
		/// <param name="NorthernHemisphereLabel">Usually "N".</param>
		/// <param name="SouthernHemisphereLabel">Usually "S".</param>
		/// <returns>Formatted Latitude (ex. 31°57.174' N or 31°57.174' S).</returns>
		public string ToDegreesMinutesString( string DegreesLabel, 
			string MinutesLabel,
			string NorthernHemisphereLabel, 
			string SouthernHemisphereLabel )
		{
			string lat;
			double lat1;
			int intLat;
			double decLat;

			if( !IsValid )
			{
				return "Latitude not available";
			}

			// Works on the absolute value so that floor truncates toward zero for southern
			// latitudes too.
			lat1 = Math.Abs( this.ValueInDegrees );
			intLat = (int) Math.Floor( lat1 );
			// The fraction of a degree becomes minutes; for 31.9529 the floor is 31 and the
			// minutes are 0.9529 × 60 = 57.174.
			decLat = Math.Abs( ( lat1 - intLat ) * 60 );
			// Only interested in min and sec
			lat = 
				intLat.ToString( "00" ) + DegreesLabel + " " + 
				decLat.ToString( "00.00000" ) + MinutesLabel;

			if( IsNorthernHemisphere )
			{
				lat = lat + " " + NorthernHemisphereLabel;
			}
			else
			{
				lat = lat + " " + SouthernHemisphereLabel;
			}

			return lat;
		}

		/// <summary>
		/// Degrees, minutes, seconds (ex. N31°57'10.446" or S31°57'10.446").
		/// </summary>
		/// <returns>Formatted Latitude (ex. 31°57'10.446" N or 31°57'10.446" S).</returns>
		public string ToDegreesMinutesSecondsString()
		{
			return ToDegreesMinutesSecondsString( DefaultDegLabel, 
				DefaultMinLabel, 
				DefaultSecLabel, 
				DefaultNorthernHemisphereLabel, 
				DefaultSouthernHemisphereLabel );
		}
		/// <summary>
		/// Degrees, minutes, seconds (ex. 31°57'10.446" N or 31°57'10.446" S).
		/// </summary>
		/// <param name="NorthernHemisphereLabel">Usually "N".</param>
		/// <param name="SouthernHemisphereLabel">Usually "S".</param>
		/// <returns>Formatted Latitude (ex. 31°57'10.446" N or 31°57'10.446" S).</returns>
		public string ToDegreesMinutesSecondsString( string NorthernHemisphereLabel, 
			string SouthernHemisphereLabel)
		{
			return ToDegreesMinutesSecondsString( DefaultDegLabel, 
				DefaultMinLabel, 
				DefaultSecLabel, 
				NorthernHemisphereLabel, 
				SouthernHemisphereLabel );
		}
		/// <summary>
		/// Degrees, minutes, seconds (ex. 31°57'10.446" N or 31°57'10.446" S).
		/// </summary>
		/// <param name="DegreesLabel">Usually "°".</param>
		/// <param name="MinutesLabel">Usually "'".</param>
		/// <param name="SecondsLabel">Usually "\"".</param>
		/// <param name="NorthernHemisphereLabel">Usually "N".</param>
		/// <param name="SouthernHemisphereLabel">Usually "S".</param>
		/// <returns>Formatted Latitude (ex. 31°57'10.446" N or 31°57'10.446" S).</returns>
		public string ToDegreesMinutesSecondsString( string DegreesLabel, 
			string MinutesLabel,
			string SecondsLabel,
			string NorthernHemisphereLabel, 
			string SouthernHemisphereLabel )
		{
			string lat;
			double lat1;
			int intLat;
			double decLat;
			double min;
			double sec;

			if( !IsValid )
			{
				return "Latitude not available";
			}

			lat1 = Math.Abs( this.ValueInDegrees );
			intLat = (int) Math.Floor( lat1 );
			decLat = Math.Abs( ( lat1 - intLat ) * 60 );
			// Only interested in min and sec
			min = (int) Math.Floor( decLat );
			// The fraction of a minute becomes seconds; 57.174 minutes gives 57 and 0.174 × 60 =
			// 10.44 seconds.
			sec = Math.Abs( ( decLat - Math.Floor( decLat ) ) * 60 );
			// Seconds are rounded only when formatted, so a value such as 59.99996 can print as
			// "60.0000" without carrying into the minutes.
			lat = 
				intLat.ToString( "00" ) + DegreesLabel + " " + 
				min.ToString( "00" ) + MinutesLabel + " " + 
				sec.ToString( "00.0000" ) + SecondsLabel;

			if( IsNorthernHemisphere )
			{
				lat = lat + " " + NorthernHemisphereLabel;
			}
			else
			{
				lat = lat + " " + SouthernHemisphereLabel;
			}

			return lat;
		}

		//properties
		public bool IsNorthernHemisphere
		{
			get
			{
				// Remember to consider the possibility that
				// 0 degrees means the equator.
				return this.ValueInDegrees >= 0;
			}
		}

	}
}
