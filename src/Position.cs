/*
 * Holds a latitude, longitude and altitude, and computes the great-circle distance and initial
 * bearing between two positions. A position is valid when both its latitude and longitude are
 * valid; altitude is ignored. Distance and bearing return an unset Distance or Angle when either
 * side is invalid. The Waypoint overloads pass the waypoint's Position on.
 */
using System;

namespace PelnoTia.GPSToolKit
{
    public class Position
    {
        public Latitude Latitude;

        public Longitude Longitude;

        public Altitude Altitude;

        public Position()
        {
            this.Latitude = new Latitude();
            this.Longitude = new Longitude();
            this.Altitude = new Altitude();
        }

        public Position( double LatitudeInDecimalDegrees,  double LongitudeInDecimalDegrees)
        {
            this.Latitude = new Latitude(LatitudeInDecimalDegrees);
            this.Longitude = new Longitude(LongitudeInDecimalDegrees);
            this.Altitude = new Altitude();
        }

        public Position( double LatitudeInDecimalDegrees, 
            double LongitudeInDecimalDegrees, 
            double Altitude)
        {
            this.Latitude = new Latitude(LatitudeInDecimalDegrees);
            this.Longitude = new Longitude(LongitudeInDecimalDegrees);
            this.Altitude = new Altitude(Altitude);
        }

        public bool IsValid
        {
            get
            {
                return this.Latitude.IsValid && this.Longitude.IsValid ;
            }
        }

        public Distance DistanceTo(Position Pos)
        {
            if ( !(Pos.IsValid && this.IsValid) )
                return new Distance();

            double long1 = (System.Math.PI / 180) * this.Longitude.ValueInDegrees;
            double long2 = (System.Math.PI / 180) * Pos.Longitude.ValueInDegrees;
            double lat1 = (System.Math.PI / 180) * this.Latitude.ValueInDegrees;
            double lat2 = (System.Math.PI / 180) * Pos.Latitude.ValueInDegrees;

            // Haversine formula: a is the central angle in radians between the two points.
            double a = 2*System.Math.Asin(System.Math.Sqrt((Math.Pow(System.Math.Sin((lat1 - lat2) / 2), 2)) + System.Math.Cos(lat1) * System.Math.Cos(lat2) * System.Math.Pow(System.Math.Sin((long1 - long2) / 2), 2)));
		    
            // For example, a = 0.001 rad gives about 3.44 NM, which converts to about 6366 m.
            double NMDistance = 3437.7467707849396 * a;
			
			return new Distance( LinearMeasurement.NauticalMilesToMeters( NMDistance ));
        }

        public Angle BearingTo(Position Pos)
        {
			if ( !(Pos.IsValid && this.IsValid) )
				return new Angle();

			double long1 = (System.Math.PI / 180) * this.Longitude.ValueInDegrees;
            double lat1 = (System.Math.PI / 180) * this.Latitude.ValueInDegrees;                
            double long2 = (System.Math.PI / 180) * Pos.Longitude.ValueInDegrees;                
            double lat2 = (System.Math.PI / 180) * Pos.Latitude.ValueInDegrees;                

            // Atan2 returns a value from -π to π; adding 2π and taking it modulo 2π maps it into 0
            // to 2π. For example, -π/2 becomes 3π/2, which is 270 degrees.
            double bearing = ((System.Math.Atan2( ( System.Math.Sin( long2 - long1 ) * System.Math.Cos( lat2 ) ) , 
			                                      ( System.Math.Cos( lat1 ) * System.Math.Sin( lat2 ) - System.Math.Sin( lat1 ) 
                                                    * System.Math.Cos( lat2 ) * System.Math.Cos( long2 - long1 ) ) ) + 2 * System.Math.PI) % (2 * System.Math.PI));

			return new Angle( bearing * ( 180 / System.Math.PI ) ) ;
        }

        public Angle BearingFrom(Position Pos)
        {
            // This is the initial bearing from Pos toward this position, which on a sphere is
            // generally not BearingTo plus 180 degrees.
            return Pos.BearingTo(this);
        }
		
		#region new functions that take waypoints as arguments

		public Distance DistanceTo(Waypoint Wpt)
		{
			return this.DistanceTo(Wpt.Position);
		}

		public Angle BearingTo(Waypoint Wpt)
		{
			return this.BearingTo(Wpt.Position) ;
		}

		public Angle BearingFrom(Waypoint Wpt)
		{
			return this.BearingFrom(Wpt.Position);
		}
		#endregion
    }
}
