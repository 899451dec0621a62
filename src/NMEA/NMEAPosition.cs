using System;
using System.Globalization;
using PelnoTia.GPSToolKit;
using PelnoTia.GPSToolKit.NMEA.Exceptions;

namespace PelnoTia.GPSToolKit.NMEA
{
	/// <summary>
	/// Summary description for NMEAPosition.
	/// </summary>
	internal class NMEAPosition
	{
        /// <summary>
        /// Each field starts invalid and becomes valid only after a successful parse.
        /// </summary>
        public Latitude Latitude = new Latitude();

        public Longitude Longitude = new Longitude();

        public Altitude Altitude = new Altitude();
		
		public NMEAPosition()
		{
		}

		/// <summary>
		/// The Position argument is not read; the instance stays invalid.
		/// </summary>
		public NMEAPosition(Position Position)
		{
		}

		/// <summary>
		/// Constructor that takes latitude and longitude in decimal degrees
		/// </summary>
		/// <param name="LatitudeInDecimalDegrees">Latitude in decimal degrees</param>
		/// <param name="LongitudeInDecimalDegrees">Longitude in decimal degrees</param>
		public NMEAPosition( double LatitudeInDecimalDegrees, 
					double LongitudeInDecimalDegrees )
		{
				this.Latitude = new Latitude( LatitudeInDecimalDegrees );
				this.Longitude = new Longitude( LongitudeInDecimalDegrees );
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="strLat">Latitude in ddmm.mmmm format</param>
		/// <param name="strLatHemisphere">N or S</param>
		/// <param name="strLon">Longitude in ddmm.mmmm format</param>
		/// <param name="strLonHemisphere">E or W</param>
		public NMEAPosition(string strLat, string strLatHemisphere, string strLon, string strLonHemisphere)
		{
			SetPoint( strLat, strLatHemisphere, strLon, strLonHemisphere );
		}
 
		/// <summary>
		/// Altitude is kept only when units are meters and the text parses; otherwise it stays
		/// invalid and the position is still parsed.
		/// </summary>
		public NMEAPosition( string strLat, string strLatHemisphere, string strLon, string strLonHemisphere, string strAltitude, string strAltUnits)
		{
			if ( strAltitude != string.Empty )
			{
				try
				{
					if ( ( strAltUnits != "M" ) && (strAltUnits != "m" ) )
					{
						throw new InvalidNMEASentenceException();
					}

				this.Altitude = new Altitude( System.Convert.ToDouble(strAltitude, CultureInfo.InvariantCulture) );
				}
				catch
				{
				//unable to convert

				}
			}
			SetPoint( strLat, strLatHemisphere, strLon, strLonHemisphere );
		}
		/// <summary>
		/// Any failure leaves both latitude and longitude invalid, because they are assigned
		/// together only at the end.
		/// </summary>
		private void SetPoint( string strLat, string strLatHemisphere, string strLon, string strLonHemisphere )
		{
			try
			{

				if  ( strLat != string.Empty && strLatHemisphere != string.Empty 
					&& strLon  != string.Empty && strLonHemisphere  != string.Empty  )
				{
					
					// convert Lat ddmm.mmmm to Decimal Degrees
					// Example: "2956.8930,N" should be converted to 29.948216666666666666666666666667
					int dotPos = strLat.IndexOf(".");

					// A dot at position 0 or 1 leaves fewer than two minute digits, so the
					// Substring call throws and the catch leaves the position invalid.
					if ( dotPos < 1 )
						throw new InvalidNMEASentenceException() ;

					// Degrees are everything before the last two digits ahead of the dot. Example:
					// "2956.8930" gives 29 + 56.8930/60 = 29.948216...
					string DegreesPart = strLat.Substring( 0 , dotPos - 2 ) ;
					string MinutesPart = strLat.Substring(dotPos-2);

					double latitude = Convert.ToDouble(DegreesPart, CultureInfo.InvariantCulture) + ( Convert.ToDouble(MinutesPart, CultureInfo.InvariantCulture) / 60 ) ;
					
					//reject negative values, the sign comes from the hemisphere
					if (  latitude < 0 ) 
						throw new InvalidNMEASentenceException() ;

					// convert hemisphere indicator to +- latitude
					// N is ignored because it is same as no indicator
					if ( strLatHemisphere ==  "S" || strLatHemisphere ==  "s" )
					{
						latitude = latitude * -1;
					}
					else if ( strLatHemisphere !="N" && strLatHemisphere !="n")
					{
						throw new InvalidNMEASentenceException() ;
					}

					dotPos = strLon.IndexOf(".");

					if ( dotPos < 1 )
					throw new InvalidNMEASentenceException();

					// "09722.1234" gives 97 + 22.1234/60 = 97.3687...
					DegreesPart = strLon.Substring( 0 , dotPos - 2 );
					MinutesPart = strLon.Substring(dotPos-2 );

					double longitude = Convert.ToDouble(DegreesPart, CultureInfo.InvariantCulture) + ( Convert.ToDouble(MinutesPart, CultureInfo.InvariantCulture) / 60 ) ;

					//reject negative values, the sign comes from the hemisphere
                    if ( longitude < 0 )
						throw new InvalidNMEASentenceException() ;

					// convert hemisphere indicator to +- Longitude
					// E is ignored because it is same as no indicator
					if ( strLonHemisphere ==  "W" || strLonHemisphere ==  "w")
					{
                        longitude= longitude * -1;
					}
					else if (strLonHemisphere != "E" && strLonHemisphere != "e")
					{
						throw new InvalidNMEASentenceException() ;
					}


					this.Latitude = new Latitude( latitude );
					this.Longitude = new Longitude( longitude );
				}
			}
			catch
			{
				//unable to convert
			}
		}

		/// <summary>
		/// Returns an empty Position unless both coordinates are valid, and adds altitude only when
		/// it is valid.
		/// </summary>
		public Position ToPosition()
		{
            if(!Latitude.IsValid  || !Longitude.IsValid)
                return new Position();
            
            if ( Latitude.IsValid && Longitude.IsValid && !Altitude.IsValid )
                return new Position( Latitude.ValueInDegrees,Longitude.ValueInDegrees);
			
			return new Position( Latitude.ValueInDegrees, Longitude.ValueInDegrees, Altitude.ValueInMeters );
		}
	}
}
