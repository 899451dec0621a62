/*
 * Runs GPSToolKit in NMEA mode against StandInReceiver, which replays data/nmea.txt, and checks
 * the events it raises; the later tests parse single sentences and merge route sentences directly.
 * The event tests attach a handler that keeps the first matching event and sets a
 * ManualResetEvent, open the port, and then check the kept event. Sentences built with Sentence
 * get a correct checksum, while the last test passes sentences with a wrong one.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using PelnoTia.GPSToolKit.Exceptions;
using PelnoTia.GPSToolKit.NMEA;
using PelnoTia.GPSToolKit.NMEA.Exceptions;
using PelnoTia.GPSToolKit.NMEA.Sentences;
using Xunit;

namespace PelnoTia.GPSToolKit.Tests
{
	/// <summary>
	/// GPSToolKit on the stand-in receiver in nmea mode sending data/nmea.txt, one test a job;
	/// then the sentences and the navigation merge beneath.
	/// </summary>
	public class NmeaTests
	{
		const int Wait = 10000;

		/// <summary>
		/// The data file is found next to the test assembly; CodeBase is a URI, so it is turned
		/// into a local path first.
		/// </summary>
		static readonly string DataFile = Path.Combine(Path.GetDirectoryName(new Uri(typeof(NmeaTests).Assembly.CodeBase).LocalPath), "data", "nmea.txt");

		static GPSToolKit Open(StandInReceiver gps, GPSToolKit kit)
		{
			// 4800 baud is the usual NMEA 0183 serial rate.
			kit.Open(gps.Port, 4800, Protocol.NMEA0183);
			return kit;
		}

		/// <summary>
		/// "$" + body + "*" + its checksum.
		/// </summary>
		static string Sentence(string body)
		{
			int sum = 0;
			foreach (char c in body)
				sum ^= c;
			// The checksum is the XOR of every character between "$" and "*", written as two
			// uppercase hex digits; for the body "A" that is 0x41, giving "$A*41".
			return "$" + body + "*" + sum.ToString("X2");
		}

		[Fact]
		public void PositionUpdateCarriesPositionSpeedCourseAndFixData()
		{
			using (StandInReceiver gps = StandInReceiver.Nmea(DataFile))
			using (GPSToolKit kit = new GPSToolKit())
			{
				PositionUpdateEventArgs update = null;
				ManualResetEvent updated = new ManualResetEvent(false);
				// GGA gives the 2D fix that the following GSA raises to 3D.
				kit.PositionUpdate += delegate(object sender, PositionUpdateEventArgs e)
				{
					// Only the first 3D update is kept; update == null stops later events from
					// replacing it while the asserts run.
					if (e.ExtendedFixData.FixMode == ExtendedFixData.FixModeValue.Fix_3D && update == null)
					{
						update = e;
						updated.Set();
					}
				};
				Open(gps, kit);

				Assert.True(updated.WaitOne(Wait));
				// NMEA gives degrees and minutes, so 4807.038 is 48 + 7.038 / 60 = 48.1173
				// degrees.
				Assert.Equal(48.1173, update.Position.Latitude.ValueInDegrees, 6);
				Assert.Equal(11 + 31.0 / 60, update.Position.Longitude.ValueInDegrees, 6);
				Assert.Equal(545.4, update.Position.Altitude.ValueInMeters, 6);
				// The speed is sent in knots: 22.4 knots times 1.852 gives about 41.48 km/h.
				Assert.Equal(22.4 * 1.852, update.Speed.ValueInKPH, 6);
				Assert.Equal(84.4, update.TrueCourse.ValueInDegrees, 6);
				Assert.Equal(new DateTime(2026, 3, 23), update.LastPositionUpdateTime.Date);
				Assert.Equal(2.5, update.ExtendedFixData.PDOP, 6);
				Assert.Equal(1.3, update.ExtendedFixData.HDOP, 6);
				Assert.Equal(2.1, update.ExtendedFixData.VDOP, 6);
				Assert.Equal(8, update.ExtendedFixData.NumSatellitesInView);
				// A westerly variation is returned as negative degrees.
				Assert.Equal(-3.1, update.ExtendedFixData.MagneticVariation.ValueInDegrees, 6);
				Assert.True(kit.IsGPSConnected);
				Assert.True(kit.Position.IsValid);
			}
		}

		[Fact]
		public void SatelliteUpdateCarriesTheSatellitesInView()
		{
			using (StandInReceiver gps = StandInReceiver.Nmea(DataFile))
			using (GPSToolKit kit = new GPSToolKit())
			{
				SatelliteUpdateEventArgs update = null;
				int count = 0;
				ManualResetEvent updated = new ManualResetEvent(false);
				// The first set may have been joined halfway; the second is whole, GSA before it.
				kit.SatelliteUpdate += delegate(object sender, SatelliteUpdateEventArgs e)
				{
					// The count is taken before the comparison, so the second SatelliteUpdate is
					// the one kept.
					if (++count == 2)
					{
						update = e;
						updated.Set();
					}
				};
				Open(gps, kit);

				Assert.True(updated.WaitOne(Wait));
				Assert.Equal(6, update.Satellites.Count);
				Satellite first = update.Satellites[0];
				Assert.Equal(4, first.PRN);
				Assert.Equal(40, first.Elevation.ValueInDegrees);
				Assert.Equal(83, first.Azimuth.ValueInDegrees);
				Assert.Equal(46, first.SNR);
				Assert.True(first.UsedInFix);
				Satellite last = update.Satellites[5];
				Assert.Equal(31, last.PRN);
				// An empty SNR field comes back as DATA_NOT_VALID.
				Assert.Equal(GPSToolKit.DATA_NOT_VALID, last.SNR);
				Assert.False(last.UsedInFix);
				Assert.Equal(6, kit.Satellites.Count);
			}
		}

		[Fact]
		public void NavigationUpdateCarriesNavDataAndTheActiveRoute()
		{
			using (StandInReceiver gps = StandInReceiver.Nmea(DataFile))
			using (GPSToolKit kit = new GPSToolKit())
			{
				NavData nav = null;
				ManualResetEvent updated = new ManualResetEvent(false);
				kit.NavigationUpdate += delegate(object sender, NavigationUpdateEventArgs e)
				{
					// Waiting for five waypoints keeps only an update after the whole route set
					// has been merged.
					if (nav == null && e.NavData.IsValid && e.NavData.ActiveRoute.Waypoints.Count == 5)
					{
						nav = e.NavData;
						updated.Set();
					}
				};
				Open(gps, kit);

				Assert.True(updated.WaitOne(Wait));
				Assert.Equal("003", nav.OriginWptName);
				Assert.Equal("004", nav.DestWptName);
				// Cross-track error is sent in nautical miles, 1852 metres each.
				Assert.Equal(0.66 * 1852, nav.CrossTrackError.ValueInMeters, 6);
				Assert.Equal(52.5, nav.TrueBearingToDestWpt.ValueInDegrees, 6);
				Assert.Equal(97, nav.TrueBearingFromOriginToDest.ValueInDegrees, 6);
				Assert.Equal(103.2, nav.MagBearingFromOriginToDest.ValueInDegrees, 6);
				Assert.Equal("HOME", nav.ActiveRoute.Name);
				string[] names = { "003", "004", "005", "006", "007" };
				for (int i = 0; i < names.Length; i++)
					Assert.Equal(names[i], nav.ActiveRoute.Waypoints[i].Name);
				Assert.Equal("HOME", kit.NavigationData.ActiveRoute.Name);
			}
		}

		[Fact]
		public void RawDataReceivedCarriesEachSentence()
		{
			using (StandInReceiver gps = StandInReceiver.Nmea(DataFile))
			using (GPSToolKit kit = new GPSToolKit())
			{
				RawDataReceivedEventArgs raw = null;
				ManualResetEvent received = new ManualResetEvent(false);
				kit.RawDataReceived += delegate(object sender, RawDataReceivedEventArgs e)
				{
					if (raw == null && e.RawDataString.StartsWith("$GPGGA"))
					{
						raw = e;
						received.Set();
					}
				};
				Open(gps, kit);

				Assert.True(received.WaitOne(Wait));
				string line = File.ReadAllLines(DataFile)[0] + "\r\n";
				// The raw string keeps the sentence's CR LF ending, and the raw bytes are its
				// ASCII encoding.
				Assert.Equal(line, raw.RawDataString);
				Assert.Equal(Encoding.ASCII.GetBytes(line), raw.RawDataBytes);
			}
		}

		[Fact]
		public void GPSDisconnectedFiresWhenTheReceiverFallsSilent()
		{
			using (StandInReceiver gps = StandInReceiver.Nmea(DataFile))
			using (GPSToolKit kit = new GPSToolKit())
			{
				ManualResetEvent connected = new ManualResetEvent(false);
				ManualResetEvent disconnected = new ManualResetEvent(false);
				kit.GPSConnected += delegate { connected.Set(); };
				kit.GPSDisconnected += delegate { disconnected.Set(); };
				Open(gps, kit);
				Assert.True(connected.WaitOne(Wait));

				// Stopping the replay leaves the port open but silent, so the disconnect comes
				// from the silence alone.
				gps.Stop();

				Assert.True(disconnected.WaitOne(Wait));
				Assert.False(kit.IsGPSConnected);
				// The port stays open after the disconnect, so data arriving again can reconnect
				// without a new Open.
				Assert.True(kit.IsPortOpen);
			}
		}

		[Fact]
		public void TransfersAndDeviceInfoAreRefused()
		{
			using (StandInReceiver gps = StandInReceiver.Nmea(DataFile))
			using (GPSToolKit kit = Open(gps, new GPSToolKit()))
			{
				// Transfers fail with NotSupportedException and device info with
				// DeviceInfoNotAvailableException, which are two different exception types.
				Assert.Throws<NotSupportedException>(() => kit.AddWaypoint(new Waypoint("HOME")));
				Assert.Throws<DeviceInfoNotAvailableException>(() => kit.GetGPSInfo());
			}
		}

		[Fact]
		public void RmcAndGllGiveTheirFields()
		{
			GPRMCSentence rmc = new GPRMCSentence(Sentence("GPRMC,123519,A,4807.038,N,01131.000,E,022.4,084.4,230326,003.1,W"));
			Assert.Equal(new DateTime(2026, 3, 23, 12, 35, 19), rmc.FixDateTime);
			Assert.True(rmc.FixGood);
			Assert.Equal(48.1173, rmc.NmeaPosition.ToPosition().Latitude.ValueInDegrees, 6);
			Assert.Equal(22.4 * 1.852, rmc.Speed.ValueInKPH, 6);
			Assert.Equal(84.4, rmc.TrueCourse.ValueInDegrees, 6);
			// Variation 003.1 W comes back as -3.1 degrees.
			Assert.Equal(-3.1, rmc.MagVariation.ValueInDegrees, 6);

			GPGLLSentence gll = new GPGLLSentence(Sentence("GPGLL,4807.038,N,01131.000,W,123520,A"));
			// A W longitude becomes negative degrees.
			Assert.Equal(-(11 + 31.0 / 60), gll.NmeaPosition.ToPosition().Longitude.ValueInDegrees, 6);
			Assert.Equal(new TimeSpan(12, 35, 20), gll.FixDateTime.TimeOfDay);
		}

		[Fact]
		public void RmbAndBodGiveTheirFields()
		{
			GPRMBSentence rmb = new GPRMBSentence(Sentence("GPRMB,A,0.66,L,003,004,4917.24,N,12309.57,W,001.3,052.5,000.5,A"));
			Assert.True(rmb.IsValid);
			Assert.Equal(0.66 * 1852, rmb.CrossTrackError.ValueInMeters, 6);
			Assert.Equal("003", rmb.OriginWptName);
			Assert.Equal("004", rmb.DestWptName);
			Position dest = rmb.DestWptNmeaPosition.ToPosition();
			// 4917.24 N is 49 + 17.24 / 60 degrees, and 12309.57 W is the negative of 123 + 9.57 /
			// 60.
			Assert.Equal(49 + 17.24 / 60, dest.Latitude.ValueInDegrees, 6);
			Assert.Equal(-(123 + 9.57 / 60), dest.Longitude.ValueInDegrees, 6);
			Assert.Equal(1.3 * 1852, rmb.DistanceToDestWpt.ValueInMeters, 6);
			Assert.Equal(52.5, rmb.TrueBearingToDestWpt.ValueInDegrees, 6);
			Assert.Equal(0.5 * 1.852, rmb.VelocityTowardDestWpt.ValueInKPH, 6);
			// The final "A" is the arrival status, read as arrived.
			Assert.True(rmb.ArrivedAtDest);

			GPBODSentence bod = new GPBODSentence(Sentence("GPBOD,097.0,T,103.2,M,004,003"));
			Assert.Equal(97, bod.TrueBearing.ValueInDegrees, 6);
			Assert.Equal(103.2, bod.MagBearing.ValueInDegrees, 6);
			// BOD lists the destination before the origin, the reverse of RMB.
			Assert.Equal("004", bod.DestWptName);
			Assert.Equal("003", bod.OriginWptName);
		}

		[Fact]
		public void EmptyFieldsLeaveValuesNotValid()
		{
			GPRMCSentence rmc = new GPRMCSentence(Sentence("GPRMC,123519,V,,,,,,,230326,,"));
			Assert.False(rmc.FixGood);
			Assert.False(rmc.NmeaPosition.ToPosition().IsValid);
			// RMC leaves its missing speed, course and variation null, while RMB below returns
			// objects whose IsValid is false.
			Assert.Null(rmc.Speed);
			Assert.Null(rmc.TrueCourse);
			Assert.Null(rmc.MagVariation);

			Assert.False(new GPGLLSentence(Sentence("GPGLL,,,,,,V")).NmeaPosition.ToPosition().IsValid);

			GPRMBSentence rmb = new GPRMBSentence(Sentence("GPRMB,V,,,,,,,,,,,,V"));
			Assert.False(rmb.IsValid);
			Assert.False(rmb.CrossTrackError.IsValid);
			// An empty waypoint name comes back as an empty string, not null.
			Assert.Equal(string.Empty, rmb.DestWptName);
			Assert.False(rmb.DestWptNmeaPosition.ToPosition().IsValid);
			Assert.False(rmb.DistanceToDestWpt.IsValid);
			Assert.False(rmb.TrueBearingToDestWpt.IsValid);
			Assert.False(rmb.VelocityTowardDestWpt.IsValid);
			Assert.False(rmb.ArrivedAtDest);

			GPBODSentence bod = new GPBODSentence(Sentence("GPBOD,,T,,M,,"));
			Assert.False(bod.TrueBearing.IsValid);
			Assert.False(bod.MagBearing.IsValid);
		}

		[Fact]
		public void RteSetGathersItsWaypointsUntilTheLastSentence()
		{
			// A whole one-sentence set first, so names left by an unfinished set are gone.
			NavData nav = new NMEANavData(new GPRTESentence(Sentence("GPRTE,1,1,c,OLD,X"))).MergeNavData(new NavData());

			// The first part of a two-part set is held back: the route is still OLD with its
			// single waypoint.
			nav = new NMEANavData(new GPRTESentence(Sentence("GPRTE,2,1,c,HOME,003,004"))).MergeNavData(nav);
			Assert.Equal("OLD", nav.ActiveRoute.Name);
			Assert.Single(nav.ActiveRoute.Waypoints);

			// The last part completes the set, and the route now holds the names from both parts
			// in order.
			nav = new NMEANavData(new GPRTESentence(Sentence("GPRTE,2,2,c,HOME,005"))).MergeNavData(nav);
			Assert.Equal("HOME", nav.ActiveRoute.Name);
			Assert.Equal(3, nav.ActiveRoute.Waypoints.Count);
			Assert.Equal("005", nav.ActiveRoute.Waypoints[2].Name);

			// A new one-part set replaces the whole route rather than adding to it.
			nav = new NMEANavData(new GPRTESentence(Sentence("GPRTE,1,1,c,WORK,009"))).MergeNavData(nav);
			Assert.Single(nav.ActiveRoute.Waypoints);
		}

		[Theory]
		[InlineData("1", true)]
		[InlineData("0", false)]
		public void GgaFixGoodFollowsTheFixQuality(string quality, bool good)
		{
			// Quality 1 counts as a good fix and 0 as no fix.
			GPGGASentence gga = new GPGGASentence(Sentence("GPGGA,123519,4807.038,N,01131.000,E," + quality + ",08,0.9,545.4,M,46.9,M,,"));
			Assert.Equal(good, gga.FixGood);
		}

		[Fact]
		public void DottedNumbersReadTheSameUnderACommaCulture()
		{
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			// German formatting uses a comma as the decimal separator, so the parser must read the
			// dotted numbers without using the current culture.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				GPGGASentence gga = new GPGGASentence(Sentence("GPGGA,123519,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,"));
				Position position = gga.NmeaPosition.ToPosition();
				Assert.Equal(48.1173, position.Latitude.ValueInDegrees, 6);
				Assert.Equal(545.4, position.Altitude.ValueInMeters, 6);
				Assert.Equal(0.9, gga.HDOP, 6);
				Assert.Equal(46.9, gga.GeoidHeightAboveWGS84, 6);
			}
			finally
			{
				// The original culture is restored in finally so that later tests on this thread
				// are not affected.
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void GsvSatelliteWithEmptyFieldsTakesNothingFromTheOneBefore()
		{
			GPGSVSentence gsv = new GPGSVSentence("$GPGSV,1,1,03,01,40,083,46,02,17,308,,12,07,344,39*44");
			// The second satellite has an empty SNR field and must not take the 46 of the
			// satellite before it.
			Satellite second = (Satellite)gsv.SatelliteArray[1];
			Assert.Equal(2, second.PRN);
			Assert.Equal(17, second.Elevation.ValueInDegrees);
			Assert.Equal(GPSToolKit.DATA_NOT_VALID, second.SNR);
		}

		[Theory]
		[InlineData(typeof(GPGGASentence), "$GPGGA,123519,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,*00")]
		[InlineData(typeof(GPGSASentence), "$GPGSA,A,3,04,05,,09,12,,,24,,,,,2.5,1.3,2.1*00")]
		[InlineData(typeof(GPGSVSentence), "$GPGSV,1,1,01,04,40,083,46*00")]
		[InlineData(typeof(GPRTESentence), "$GPRTE,1,1,c,HOME,003*00")]
		[InlineData(typeof(GPRMCSentence), "$GPRMC,123519,A,4807.038,N,01131.000,E,022.4,084.4,230326,003.1,W*00")]
		[InlineData(typeof(GPGLLSentence), "$GPGLL,4807.038,N,01131.000,E,123520,A*00")]
		[InlineData(typeof(GPRMBSentence), "$GPRMB,A,0.66,L,003,004,4917.24,N,12309.57,W,001.3,052.5,000.5,V*00")]
		[InlineData(typeof(GPBODSentence), "$GPBOD,097.0,T,103.2,M,004,003*00")]
		public void WrongChecksumIsRefused(Type sentenceType, string text)
		{
			// Activator.CreateInstance wraps an exception thrown by the constructor in
			// TargetInvocationException, so the sentence's own exception is its inner exception.
			TargetInvocationException e = Assert.Throws<TargetInvocationException>(() => Activator.CreateInstance(sentenceType, text));
			Assert.IsType<InvalidNMEASentenceException>(e.InnerException);
		}
	}
}
