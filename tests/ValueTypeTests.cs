/*
 * Uses xUnit facts to check the toolkit's value types and collections. They cover great-circle
 * distance and bearings between positions, the text forms of latitude and longitude, and unit
 * conversions for distance, altitude and speed. They also check that unset measurements read
 * DATA_NOT_VALID, and that point and track collections copy shallowly.
 */
using PelnoTia.GPSToolKit.Collections;
using Xunit;

namespace PelnoTia.GPSToolKit.Tests
{
	public class ValueTypeTests
	{
		[Fact]
		public void PositionGivesDistanceAndBearings()
		{
			Position origin = new Position(0, 0);
			// One degree east along the equator, so the expected bearing is due east (90°) and the
			// reverse bearing is 270°.
			Position east = new Position(0, 1);

			// One degree of a great circle is 60 nautical miles.
			Assert.Equal(60 * 1852, origin.DistanceTo(east).ValueInMeters, 6);
			Assert.Equal(90, origin.BearingTo(east).ValueInDegrees, 6);
			Assert.Equal(270, origin.BearingFrom(east).ValueInDegrees, 6);
			Assert.Equal(0, origin.BearingTo(new Position(1, 0)).ValueInDegrees, 6);
			// A default Position carries no coordinates, so distance and bearing to it come back
			// invalid.
			Assert.False(origin.DistanceTo(new Position()).IsValid);
			Assert.False(origin.BearingTo(new Position()).IsValid);
		}

		[Fact]
		public void LatitudeAndLongitudeTextForms()
		{
			Assert.Equal("31.952900°  S", new Latitude(-31.9529).ToDecimalDegreesString());
			Assert.Equal("31° 57.17400' S", new Latitude(-31.9529).ToDegreesMinutesString());
			// 0.5125° is 30.75 minutes, which is 30 whole minutes plus 0.75 × 60 = 45 seconds.
			Assert.Equal("10° 30' 45.0000\" N", new Latitude(10.5125).ToDegreesMinutesSecondsString());
			Assert.Equal("010° 30.75000' W", new Longitude(-10.5125).ToDegreesMinutesString());
			// Whole minutes, as Latitude takes them (30.75 must not round to 31).
			Assert.Equal("010° 30' 45.0000\" E", new Longitude(10.5125).ToDegreesMinutesSecondsString());
			Assert.Equal("Latitude not available", new Latitude().ToDegreesMinutesString());
		}

		[Fact]
		public void MeasurementsConvertUnits()
		{
			Distance nauticalMile = new Distance(1852);
			Assert.Equal(1.0, nauticalMile.ValueInNauticalMiles, 6);
			Assert.Equal(1.852, nauticalMile.ValueInKilometers, 9);
			// 1852 m divided by 1609.344 m per statute mile gives 1.150779448.
			Assert.Equal(1.150779448, nauticalMile.ValueInMiles, 9);
			Assert.Equal(328.08399, new Altitude(100).ValueInFeet, 9);
			Assert.Equal(100, new Altitude(100).ValueInMeters);

			// The constructor takes km/h: 18.52 km/h divided by 1.852 gives 10 knots.
			Speed speed = new Speed(18.52);
			Assert.Equal(10, speed.ValueInKnots, 6);
			Assert.Equal(11.50779448, speed.ValueInMPH, 6);
			Assert.Equal(18.52, SpeedMeasurement.KnotsToKPH(10), 9);
		}

		[Fact]
		public void UnsetMeasurementsReadNotValidInEveryUnit()
		{
			Altitude unknown = new Altitude();
			Assert.False(unknown.IsValid);
			Assert.Equal(GPSToolKit.DATA_NOT_VALID, unknown.ValueInMeters);
			Assert.Equal(GPSToolKit.DATA_NOT_VALID, new Speed().ValueInKPH);
			Assert.Equal(GPSToolKit.DATA_NOT_VALID, new Angle().ValueInDegrees);
		}

		[Fact]
		public void CollectionsConvertAndClone()
		{
			Waypoint wpt = new Waypoint("A", 1, 2);
			TrackPointCollection points = new TrackPointCollection();
			points.Add(wpt);
			// Adding a Waypoint stores a TrackPoint that shares the same Position instance.
			Assert.IsType<TrackPoint>(points[0]);
			Assert.Same(wpt.Position, points[0].Position);

			// The clone is shallow, with a separate list holding the same item references.
			TrackPointCollection pointsCopy = points.Clone();
			pointsCopy.Add(new TrackPoint(3, 4, true));
			Assert.Single(points);
			Assert.Same(points[0], pointsCopy[0]);

			TrackCollection tracks = new TrackCollection();
			Track track = new Track("T", points);
			tracks.Add(track);
			TrackCollection tracksCopy = tracks.Clone();
			tracksCopy.Add(new Track("U"));
			Assert.Single(tracks);
			// Reads the first element through the non-generic IList view to check it is the same
			// Track instance.
			Assert.Same(track, ((System.Collections.IList)tracksCopy)[0]);
		}
	}
}
