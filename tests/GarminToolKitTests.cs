/*
 * Runs GPSToolKit in Garmin mode against StandInReceiver, which serves a fixed position and
 * motion, and against ScriptedGarmin, which reports the protocol and data formats it is given and
 * records every packet it receives. Each test opens its own toolkit, waits on a ManualResetEvent
 * for an event raised on the toolkit's thread, or calls a transfer method that returns its result
 * directly, and then checks the data that came back. The using blocks dispose the toolkit before
 * the receiver, so the port is released at the end of every test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PelnoTia.GPSToolKit.Collections;
using PelnoTia.GPSToolKit.Exceptions;
using PelnoTia.GPSToolKit.Garmin.Tracks;
using Xunit;

namespace PelnoTia.GPSToolKit.Tests
{
	/// <summary>
	/// GPSToolKit on the stand-in receiver in garmin mode, one test a job.
	/// </summary>
	public class GarminToolKitTests
	{
		/// <summary>
		/// Milliseconds to wait for an event before the test fails.
		/// </summary>
		const int Wait = 10000;

		static GPSToolKit Open(StandInReceiver gps)
		{
			GPSToolKit kit = new GPSToolKit();
			// The returned toolkit is already open; callers wrap it in using so that Dispose
			// closes the port.
			kit.Open(gps.Port, 9600, Protocol.Garmin);
			return kit;
		}

		[Fact]
		public void OpenConnectsAndCloseReleasesThePort()
		{
			using (StandInReceiver gps = StandInReceiver.Garmin(47, 8, 500, 0, 0))
			using (GPSToolKit kit = new GPSToolKit())
			{
				// Subscribing before Open ensures that a GPSConnected raised during the handshake
				// is not missed.
				ManualResetEvent connected = new ManualResetEvent(false);
				kit.GPSConnected += delegate { connected.Set(); };
				kit.Open(gps.Port, 9600, Protocol.Garmin);

				Assert.True(connected.WaitOne(Wait));
				Assert.True(kit.IsPortOpen);
				Assert.True(kit.IsGPSConnected);
				Assert.Equal(gps.Port, kit.PortName);
				Assert.Equal(9600, kit.BaudRate);
				Assert.Equal(Protocol.Garmin, kit.Protocol);

				kit.Close();
				Assert.False(kit.IsPortOpen);
				Assert.False(kit.IsGPSConnected);
				// Close resets the protocol to Unknown, and any later device call throws
				// PortClosedException.
				Assert.Equal(Protocol.Unknown, kit.Protocol);
				Assert.Throws<PortClosedException>(() => kit.GetGPSInfo());
			}
		}

		[Fact]
		public void PositionUpdateCarriesTheReceiversFix()
		{
			// Moving due south at 5 m/s: course 180, 18 km/h.
			using (StandInReceiver gps = StandInReceiver.Garmin(47, 8, 500, 0, -5))
			using (GPSToolKit kit = new GPSToolKit())
			{
				PositionUpdateEventArgs update = null;
				ManualResetEvent updated = new ManualResetEvent(false);
				kit.PositionUpdate += delegate(object sender, PositionUpdateEventArgs e)
				{
					update = e;
					updated.Set();
				};
				kit.Open(gps.Port, 9600, Protocol.Garmin);

				Assert.True(updated.WaitOne(Wait));
				// Latitude is compared only to two places because the southward motion changes it
				// between fixes; longitude stays at 8 degrees.
				Assert.Equal(47, update.Position.Latitude.ValueInDegrees, 2);
				Assert.Equal(8, update.Position.Longitude.ValueInDegrees, 6);
				Assert.Equal(500, update.Position.Altitude.ValueInMeters, 3);
				// A speed of 5 m/s times 3.6 gives 18 km/h.
				Assert.Equal(18, update.Speed.ValueInKPH, 3);
				Assert.Equal(180, update.TrueCourse.ValueInDegrees, 3);
				// The update time is compared with UtcNow, so the toolkit stamps fixes in UTC; the
				// five-second window allows for delivery delay.
				Assert.InRange((DateTime.UtcNow - update.LastPositionUpdateTime).TotalSeconds, -5, 5);
				Assert.Equal(ExtendedFixData.FixModeValue.Fix_3D, update.ExtendedFixData.FixMode);
				Assert.True(kit.Position.IsValid);
				Assert.Equal(18, kit.Speed.ValueInKPH, 3);
			}
		}

		[Fact]
		public void GetGPSInfoGivesTheProductData()
		{
			using (StandInReceiver gps = StandInReceiver.Garmin(47, 8, 500, 0, 0))
			using (GPSToolKit kit = Open(gps))
			{
				GPSInfo info = kit.GetGPSInfo();
				Assert.Equal(StandInReceiver.ProductID, info.ProductID);
				Assert.Equal(StandInReceiver.SoftwareVersion, info.SoftwareVersion);
				Assert.Equal(StandInReceiver.ProductDescription, info.ProductDescription);
			}
		}

		[Fact]
		public void WaypointGoesUpAndComesBack()
		{
			using (StandInReceiver gps = StandInReceiver.Garmin(47, 8, 500, 0, 0))
			using (GPSToolKit kit = Open(gps))
			{
				// AddWaypoint returns after the transfer, so the download that follows already
				// sees the waypoint.
				kit.AddWaypoint(new Waypoint("HOME", new Position(47.5, -8.25, 410), Waypoint.WaypointSymbol.House, Waypoint.WaypointColor.Red, "front door"));

				WaypointCollection waypoints = kit.GetAllWaypoints();
				Assert.Single(waypoints);
				Assert.Equal("HOME", waypoints[0].Name);
				Assert.Equal("front door", waypoints[0].Comment);
				Assert.Equal(47.5, waypoints[0].Position.Latitude.ValueInDegrees, 6);
				Assert.Equal(-8.25, waypoints[0].Position.Longitude.ValueInDegrees, 6);
				Assert.Equal(410, waypoints[0].Position.Altitude.ValueInMeters, 3);
				Assert.Equal(Waypoint.WaypointSymbol.House, waypoints[0].Symbol);
				Assert.Equal(Waypoint.WaypointColor.Red, waypoints[0].Color);
			}
		}

		[Fact]
		public void RouteGoesUpAndComesBack()
		{
			using (StandInReceiver gps = StandInReceiver.Garmin(47, 8, 500, 0, 0))
			using (GPSToolKit kit = Open(gps))
			{
				Route route = new Route("TO WORK");
				route.Waypoints.Add(new Waypoint("A", 47.1, 8.1));
				route.Waypoints.Add(new Waypoint("B", 47.2, 8.2));
				route.Waypoints.Add(new Waypoint("C", 47.3, 8.3));
				// The route's three waypoints must come back in the order in which they were
				// added, which is checked through the last one, "C".
				kit.AddRoute(route);

				RouteCollection routes = kit.GetAllRoutes();
				Assert.Single(routes);
				Assert.Equal("TO WORK", routes[0].Name);
				Assert.Equal(3, routes[0].Waypoints.Count);
				Assert.Equal("C", routes[0].Waypoints[2].Name);
				Assert.Equal(47.3, routes[0].Waypoints[2].Position.Latitude.ValueInDegrees, 6);
			}
		}

		[Fact]
		public void TracksComeBackOnceEachWithTheirPoints()
		{
			using (StandInReceiver gps = StandInReceiver.Garmin(47, 8, 500, 0, 0))
			using (GPSToolKit kit = Open(gps))
			{
				Track first = new Track("FIRST");
				first.TrackPoints.Add(new TrackPoint(47.1, 8.1, true));
				first.TrackPoints.Add(new TrackPoint(47.2, 8.2, false));
				first.TrackPoints.Add(new TrackPoint(47.3, 8.3, false));
				Track second = new Track("SECOND");
				second.TrackPoints.Add(new TrackPoint(46.1, 7.1, true));
				second.TrackPoints.Add(new TrackPoint(46.2, 7.2, false));
				kit.AddTrack(first);
				kit.AddTrack(second);

				// GetAllTracks returns a plain IList, so each item is cast to Track.
				System.Collections.IList tracks = kit.GetAllTracks();
				Assert.Equal(2, tracks.Count);
				Track back = (Track)tracks[0];
				Assert.Equal("FIRST", back.Name);
				Assert.Equal(3, back.TrackPoints.Count);
				// The segment flag of the first point must survive the round trip.
				Assert.True(back.TrackPoints[0].NewTrackSegment);
				Assert.Equal(47.3, back.TrackPoints[2].Position.Latitude.ValueInDegrees, 6);
				Assert.Equal("SECOND", ((Track)tracks[1]).Name);
				Assert.Equal(2, ((Track)tracks[1]).TrackPoints.Count);
			}
		}

		[Fact]
		public void TrackUploadCountsItsHeaderAndPointsButNotTheCompletion()
		{
			// ScriptedGarmin reports these protocols, so the upload uses a D310 header and D301
			// points.
			using (ScriptedGarmin gps = new ScriptedGarmin("A010", "A301", "D310", "D301"))
			using (GPSToolKit kit = new GPSToolKit())
			{
				kit.Open(gps.Port, 9600, Protocol.Garmin);
				Track track = new Track("T");
				track.TrackPoints.Add(new TrackPoint(47.1, 8.1, true));
				track.TrackPoints.Add(new TrackPoint(47.2, 8.2, false));
				kit.AddTrack(track);

				// The receiver records packets on its own thread, so the list is read under its
				// lock.
				lock (gps.Received)
				{
					// Records (27), Trk_Hdr (99), two Trk_Data (34), Xfer_Cmplt (12).
					List<KeyValuePair<byte, byte[]>> upload = gps.Received.SkipWhile(p => p.Key != 27).ToList();
					Assert.Equal(new byte[] { 27, 99, 34, 34, 12 }, upload.Select(p => p.Key));
					// The Records count is a little-endian ushort: one header plus two points
					// gives 3, and the completion packet is not counted.
					Assert.Equal(3, BitConverter.ToUInt16(upload[0].Value, 0));
				}
			}
		}

		[Fact]
		public void TrackUploadToAD302OnlyReceiverIsRefused()
		{
			// This receiver takes only D302 points, and the toolkit refuses the upload by throwing
			// before it sends the track.
			using (ScriptedGarmin gps = new ScriptedGarmin("A010", "A301", "D310", "D302"))
			using (GPSToolKit kit = new GPSToolKit())
			{
				kit.Open(gps.Port, 9600, Protocol.Garmin);
				Track track = new Track("T");
				track.TrackPoints.Add(new TrackPoint(47.1, 8.1, true));

				Assert.Throws<ProtocolNotSupportedException>(() => kit.AddTrack(track));
			}
		}

		[Theory]
		[InlineData("D311", new byte[] { 7, 0 }, "7")]
		[InlineData("D312", new byte[] { 1, 255, (byte)'L', (byte)'A', (byte)'K', (byte)'E', 0 }, "LAKE")]
		public void D311AndD312TrackHeadersNameTheirTracks(string format, byte[] header, string name)
		{
			using (ScriptedGarmin gps = new ScriptedGarmin("A010", "A301", format, "D301"))
			using (GPSToolKit kit = new GPSToolKit())
			{
				// TrackDownload holds the packets the receiver sends on a track download, in
				// order: one header, then one point.
				gps.TrackDownload.Add(new KeyValuePair<byte, byte[]>(99, header));
				gps.TrackDownload.Add(new KeyValuePair<byte, byte[]>(34, new D301_TrackPoint(new TrackPoint(47.1, 8.1, true)).RawData));
				kit.Open(gps.Port, 9600, Protocol.Garmin);

				System.Collections.IList tracks = kit.GetAllTracks();
				Assert.Single(tracks);
				Assert.Equal(name, ((Track)tracks[0]).Name);
				Assert.Single(((Track)tracks[0]).TrackPoints);
			}
		}

		[Fact]
		public void HeaderlessTracksOfTwoDownloadsStayApart()
		{
			// A300 with D300 points sends no header packet, so the toolkit must decide where
			// tracks begin from the points alone.
			using (ScriptedGarmin gps = new ScriptedGarmin("A010", "A300", "D300"))
			using (GPSToolKit kit = new GPSToolKit())
			{
				gps.TrackDownload.Add(new KeyValuePair<byte, byte[]>(34, new D300_TrackPoint(new TrackPoint(47.1, 8.1, true)).RawData));
				gps.TrackDownload.Add(new KeyValuePair<byte, byte[]>(34, new D300_TrackPoint(new TrackPoint(47.2, 8.2, false)).RawData));
				kit.Open(gps.Port, 9600, Protocol.Garmin);

				// The first download's result is discarded; the second must still hold one track
				// of two points, not four, so nothing is carried over from the earlier download.
				kit.GetAllTracks();
				System.Collections.IList tracks = kit.GetAllTracks();
				Assert.Single(tracks);
				Assert.Equal(2, ((Track)tracks[0]).TrackPoints.Count);
			}
		}

		[Fact]
		public void ShutOffGPSEndsInGPSDisconnected()
		{
			using (StandInReceiver gps = StandInReceiver.Garmin(47, 8, 500, 0, 0))
			using (GPSToolKit kit = new GPSToolKit())
			{
				ManualResetEvent disconnected = new ManualResetEvent(false);
				kit.GPSDisconnected += delegate { disconnected.Set(); };
				kit.Open(gps.Port, 9600, Protocol.Garmin);

				kit.ShutOffGPS();

				// This uses a longer wait than Wait because GPSDisconnected follows only after the
				// receiver has stopped answering.
				Assert.True(disconnected.WaitOne(30000));
				Assert.False(kit.IsGPSConnected);
			}
		}

		[Fact]
		public void AFormsHandlerRunsOnTheFormsThread()
		{
			using (StandInReceiver gps = StandInReceiver.Garmin(47, 8, 500, 0, 0))
			using (GPSToolKit kit = new GPSToolKit())
			{
				ProbeForm form = null;
				ManualResetEvent shown = new ManualResetEvent(false);
				// The form needs its own STA thread running a message loop so that the toolkit has
				// a thread to pass the handler's call to.
				Thread ui = new Thread(delegate()
				{
					form = new ProbeForm();
					form.Shown += delegate { shown.Set(); };
					Application.Run(form);
				});
				ui.SetApartmentState(ApartmentState.STA);
				ui.Start();
				// Waiting for Shown ensures the form's window exists before the handler is
				// attached and the port is opened.
				Assert.True(shown.WaitOne(Wait));

				// The handler is a method of the form, which is how the toolkit decides to run it
				// on the form's thread.
				kit.GPSConnected += form.OnGPSConnected;
				kit.Open(gps.Port, 9600, Protocol.Garmin);

				Assert.True(form.Connected.WaitOne(Wait));
				Assert.Equal(ui.ManagedThreadId, form.HandlerThreadID);
				// Close must run on the form's own thread, so it is queued with BeginInvoke, and
				// Join waits for the message loop to end.
				form.BeginInvoke(new MethodInvoker(form.Close));
				ui.Join(Wait);
			}
		}

		[Fact]
		public void AddWaypointWithNoPortOpenThrowsPortClosed()
		{
			using (GPSToolKit kit = new GPSToolKit())
			{
				// With no Open call, a transfer fails with PortClosedException rather than trying
				// to reach a device.
				Assert.Throws<PortClosedException>(() => kit.AddWaypoint(new Waypoint("A", 1, 2)));
			}
		}

		class ProbeForm : Form
		{
			/// <summary>
			/// Set on the thread that runs the handler and compared with the UI thread's id.
			/// </summary>
			public int HandlerThreadID;
			public ManualResetEvent Connected = new ManualResetEvent(false);

			public void OnGPSConnected(object sender, EventArgs e)
			{
				HandlerThreadID = Thread.CurrentThread.ManagedThreadId;
				Connected.Set();
			}
		}
	}
}
