using System;
using System.Runtime.InteropServices;
using System.Threading;
using PelnoTia.GPSToolKit;
using PelnoTia.GPSToolKit.Collections;
using PelnoTia.GPSToolKit.Serial;
using PelnoTia.GPSToolKit.Garmin.Packets;
using PelnoTia.GPSToolKit.Garmin.Protocols;
using PelnoTia.GPSToolKit.Garmin.Tracks;
using PelnoTia.GPSToolKit.Garmin.Routes;
using PelnoTia.GPSToolKit.Garmin.Waypoints;
using PelnoTia.GPSToolKit.Garmin.LinkProtocol;
using PelnoTia.GPSToolKit.Garmin.Exceptions;
using PelnoTia.GPSToolKit.Exceptions;

namespace PelnoTia.GPSToolKit
{
	namespace Garmin
	{
		/// <summary>
		/// Serial-port driver for one receiver: requests device info and live position updates,
		/// keeps a connection watchdog, and moves waypoints, routes and tracks in whichever data
		/// formats the device reported in its protocol array.
		/// </summary>
		internal class GarminDevice : PelnoTia.GPSToolKit.GPSDevice
		{
			/// <summary>
			/// Waits on several native event handles at once so a download can tell "another record
			/// arrived" apart from "transfer complete".
			/// </summary>
			[DllImport("Coredll.dll")]
			private static extern int WaitForMultipleObjects(
				int numHandles,    // # of handles in array
				IntPtr[] handleArrays,   // address of array of handles
				bool waitAll,      // flag: wait for all?
				int timeOut          // time-out interval in milliseconds
				);
				/// <summary>
				/// A return of WAIT_OBJECT_0 + n means handle n in the array was signalled.
				/// </summary>
				private const int WAIT_TIMEOUT = 0x00000102;
				private const int WAIT_OBJECT_0 = 0x00000000;

			[DllImport("kernel32.dll")]
			private static extern long WaitForSingleObject(
				IntPtr handle,      // handle to object to wait for
				int timeOut   // time-out interval in milliseconds
				);

			[DllImport("coredll.dll", SetLastError = true)]
			private static extern int EventModify(
				IntPtr hEvent,         // handle of event object for called server
				EventAction action     // RESET, SET, or PULSE
				);

			/// <summary>
			/// The platform exposes EventModify rather than SetEvent/ResetEvent, so these wrappers
			/// map onto it; nonzero means success.
			/// </summary>
			private static bool SetEvent(IntPtr hEvent)
			{
				return Convert.ToBoolean(EventModify(hEvent, EventAction.EVENT_SET));
			}

			private static bool ResetEvent(IntPtr hEvent)
			{
				return Convert.ToBoolean(EventModify(hEvent, EventAction.EVENT_RESET));
			}

			UpdateEvents m_UpdateEvents = new UpdateEvents();
			GarminDeviceInfo m_DeviceInfo;
			SupportedApplicationProtocols m_SupportedAppProtocols;

			/// <summary>
			/// Used both as the ACK timeout per packet and as the longest allowed gap between
			/// records during a download.
			/// </summary>
			const int RequestTimeoutMsecs = 4000;

			private PelnoTia.GPSToolKit.Collections.WaypointCollection m_Waypoints = new PelnoTia.GPSToolKit.Collections.WaypointCollection();
			private PelnoTia.GPSToolKit.Collections.RouteCollection m_Routes = new PelnoTia.GPSToolKit.Collections.RouteCollection();
			private Route m_Route = new Route(string.Empty);
			private Track m_Track = new Track(string.Empty);
			private PelnoTia.GPSToolKit.Collections.TrackCollection m_Tracks = new PelnoTia.GPSToolKit.Collections.TrackCollection();

			private System.Threading.Timer ConnectionTimer;

			internal LinkProtocol.Link m_Link;

			/// <summary>
			/// Opens the port, then must get a product reply and a position-stream ACK before
			/// returning; any failure closes the port and rethrows.
			/// </summary>
			public GarminDevice(string PortName, int BaudRate, GPSToolKit.GPSConnectedHandler GPSConnected, GPSToolKit.GPSDisconnectedHandler GPSDisconnected, GPSToolKit.PositionUpdateHandler  PositionUpdate , GPSToolKit.RawDataReceivedHandler RawDataReceived)
			{
				try
				{
					m_PositionUpdateHandler = PositionUpdate;
					m_GPSConnectedHandler = GPSConnected;
					m_GPSDisconnectedHandler = GPSDisconnected;

					m_RawDataReceivedHandler = RawDataReceived;

					m_Link = new LinkProtocol.Link();
					m_Link.m_GarminSerial.SerialPort.BaudRate = BaudRate;

					m_BaudRate = BaudRate;

					m_Link.m_GarminSerial.SerialPort.Open(PortName);
		
					// Subscribes before GetDeviceInfo, because that call blocks until
					// OnPacketReceived signals the product data.
					m_Link.OnPacketReceived += new Link.OnPacketReceivedHandler(OnPacketReceived);

					GetDeviceInfo();
					RequestPVTData();

					// Watchdog starts after the first successful handshake; every received packet
					// pushes it back, so it only fires after 5 seconds of silence.
					ConnectionTimer = new Timer(new System.Threading.TimerCallback(OnConnectionTimer), null, 5000, 5000);
		
				}
				catch (Exception e)
				{
					Dispose(true);
					throw e;
				}
			}

			/// <summary>
			/// Re-polls the device; if either request fails the device counts as gone, which raises
			/// the disconnect event once and clears the last position.
			/// </summary>
			private void OnConnectionTimer(object s)
			{
				try
				{
					GetDeviceInfo();
			
					RequestPVTData();

				}
				catch
				{
					//no longer connected
					if (m_GPSConnected)
					{
						m_GPSConnected = false;
						OnGPSDisconnected();
						m_PVT = new PVTData();
					}
				}
			}

			/// <summary>
			/// Runs for every packet the link delivers; any packet at all counts as proof the
			/// device is connected.
			/// </summary>
			private void OnPacketReceived(object sender, Link.OnPacketReceivedEventArgs e)
			{

				if (ConnectionTimer != null)
					ConnectionTimer.Change(5000, 5000);

				if (m_GPSConnected == false)
				{
					m_GPSConnected = true;
					OnGPSConnected();
				}

				// Packet types are matched by exact type, so a subclass of one of these packet
				// classes falls through unhandled.
				if (e.Packet.GetType() == typeof(ProductDataPacket))
				{
					m_DeviceInfo = new GarminDeviceInfo((ProductDataPacket)e.Packet);
					m_UpdateEvents.ProductDataUpdate.Set();
				}
				else if (e.Packet.GetType() == typeof(ProtocolArrayPacket))
				{
					m_SupportedAppProtocols = new SupportedApplicationProtocols((ProtocolArrayPacket)e.Packet);
					// The command table depends on the protocol array, so it is refreshed before
					// waiters are released.
					CommandIDTable.Update(m_SupportedAppProtocols);
					m_UpdateEvents.ProtocolArrayUpdate.Set();
				}
				else if (e.Packet.GetType() == typeof(PVTDataPacket))
				{
					GarminPVTData PVTData = new GarminPVTData((PVTDataPacket)e.Packet);

					m_PVT = PVTData.ToPVTData();

					OnPositionUpdate(new PositionUpdateEventArgs(m_PVT));
				}
				else if (e.Packet.GetType() == typeof(RecordsPacket))
				{
					// A records packet starts a new download, so earlier results are dropped; the
					// collections already handed out are not cleared.
					m_Waypoints  = new PelnoTia.GPSToolKit.Collections.WaypointCollection();
					m_Routes = new PelnoTia.GPSToolKit.Collections.RouteCollection();
					m_Tracks  = new PelnoTia.GPSToolKit.Collections.TrackCollection();
					m_Track = new Track(String.Empty);

				}
				else if (e.Packet.GetType() == typeof(TrackHeaderPacket))
				{

					GarminTrackHeader TrackHeader = null;

					if (m_SupportedAppProtocols.Contains(DataTypes.D310_TrkHdrType))
					{
						TrackHeader = new D310_TrackHeader((TrackHeaderPacket)e.Packet);
					}
					else if (m_SupportedAppProtocols.Contains(DataTypes.D311_TrkHdrType))
					{
						// D311 holds only the track's index (uint16), which names the track.
						TrackHeader = new GarminTrackHeader();
						TrackHeader.Name = BitConverter.ToUInt16(e.Packet.RawData, 0).ToString();
					}
					else if (m_SupportedAppProtocols.Contains(DataTypes.D312_TrkHdrType))
					{
						// D312 lays out the display flag, colour and ident as D310 does.
						TrackHeader = new D310_TrackHeader((TrackHeaderPacket)e.Packet);
					}

					// Each header starts a named track that takes the points that follow.
					m_Track = new Track(TrackHeader.Name);
					m_Tracks.Add(m_Track);

				}
				else if (e.Packet.GetType() == typeof(TrackPointDataPacket))
				{
					GarminTrackPoint GarminTrkPoint = null;

					// Formats are tried in order, so a device listing both D300 and D301 is
					// decoded as D300.
					if (m_SupportedAppProtocols.Contains(DataTypes.D300_TrkPointType))
					{
						GarminTrkPoint = new D300_TrackPoint((TrackPointDataPacket)e.Packet);
					}
					else if (m_SupportedAppProtocols.Contains(DataTypes.D301_TrkPointType))
					{
						GarminTrkPoint = new D301_TrackPoint((TrackPointDataPacket)e.Packet);
					}
					else
					{
						// D302 Protocol not supported.  We could actually support it,
						// but if the device supports it then it must support one
						// of the previous protocols or more.
						throw new ProtocolNotSupportedException(m_SupportedAppProtocols);
					}

					TrackPoint ParsedTrackPoint;

					ParsedTrackPoint = GarminTrkPoint.ToTrackPoint();

					// A receiver that sends no headers gets its points as one unnamed track.
					if (m_Tracks.Count == 0)
						m_Tracks.Add(m_Track);
					m_Track.TrackPoints.Add(ParsedTrackPoint);

					// Wakes the waiting download loop so its timeout restarts for each record.
					SetEvent(m_UpdateEvents.TrackPointPacketReceived);

				}
				else if (e.Packet.GetType() == typeof(RouteHeaderPacket))
				{
					GarminRouteHeader RouteHeader = null;

					if (m_SupportedAppProtocols.Contains(DataTypes.D200_RteHeaderType))
					{
						RouteHeader = new D200_RouteHeader((RouteHeaderPacket)e.Packet);
					}
					else if (m_SupportedAppProtocols.Contains(DataTypes.D201_RteHeaderType))
					{
						RouteHeader = new D201_RouteHeader((RouteHeaderPacket)e.Packet);
					}
					else if (m_SupportedAppProtocols.Contains(DataTypes.D202_RteHeaderType))
					{
						RouteHeader = new D202_RouteHeader((RouteHeaderPacket)e.Packet);
					}
					else
					{
						// D203 Protocol not supported.  We could actually support it,
						// but if the device supports it then it must support one
						// of the previous protocols or more.
						throw new ProtocolNotSupportedException(m_SupportedAppProtocols);
					}
					// Following route waypoints are added to this route until the next header.
					m_Route = new Route(RouteHeader.Name);
					m_Routes.Add(m_Route);
				}
				else if (e.Packet.GetType() == typeof(RouteWaypointDataPacket))
				{
					GarminWaypoint GarminWpt = null;

					if (m_SupportedAppProtocols.Contains(DataTypes.D108_WptType))
					{
						GarminWpt = new D108_Waypoint((RouteWaypointDataPacket)e.Packet);
					}
					else if (m_SupportedAppProtocols.Contains(DataTypes.D155_WptType))
					{
						GarminWpt = new D155_Waypoint((RouteWaypointDataPacket)e.Packet);
					}
					else
					{
						// D150/D152 Protocol not supported.  We could actually support it,
						// but if the device supports it then it must support one
						// of the previous protocols or more.
						throw new ProtocolNotSupportedException(m_SupportedAppProtocols);
					}
					
					m_Route.Waypoints.Add(GarminWpt.ToWaypoint());


					SetEvent(m_UpdateEvents.RouteWaypointPacketReceived);

				}
				else if (e.Packet.GetType() == typeof(WaypointDataPacket))
				{
					GarminWaypoint GarminWpt = null;

					if (m_SupportedAppProtocols.Contains(DataTypes.D108_WptType))
					{
						GarminWpt = new D108_Waypoint((WaypointDataPacket)e.Packet);
					}
					else if (m_SupportedAppProtocols.Contains(DataTypes.D155_WptType))
					{
						GarminWpt = new D155_Waypoint((WaypointDataPacket)e.Packet);
					}
					else
					{
						// D150/D152 Protocol not supported.  We could actually support it,
						// but if the device supports it then it must support one
						// of the previous protocols or more.
						throw new ProtocolNotSupportedException(m_SupportedAppProtocols);
					}

					// m_Waypoints is normally set already; this covers a waypoint arriving with no
					// preceding records packet.
					if (m_Waypoints == null)
					{
						m_Waypoints = new PelnoTia.GPSToolKit.Collections.WaypointCollection();
					}
					m_Waypoints.Add(GarminWpt.ToWaypoint());

					SetEvent(m_UpdateEvents.WaypointPacketReceived);
				}
				else if (e.Packet.GetType() == typeof(TransferCompletePacket))
				{
					TransferCompletePacket TransferCompletePacket = (TransferCompletePacket)e.Packet;
					// The command ID tells which download just ended; the matching wait loop exits
					// on that event.
					if (TransferCompletePacket.CommandID == CommandIDTable.GetCommandID(PelnoTia.GPSToolKit.Garmin.CommandIDTable.Commands.Transfer_Wpt))
					{
						SetEvent(m_UpdateEvents.WaypointTransferComplete);
					}
					else if (TransferCompletePacket.CommandID == CommandIDTable.GetCommandID(PelnoTia.GPSToolKit.Garmin.CommandIDTable.Commands.Transfer_Rte))
					{
						SetEvent(m_UpdateEvents.RouteTransferComplete);
					}
					else if (TransferCompletePacket.CommandID == CommandIDTable.GetCommandID(PelnoTia.GPSToolKit.Garmin.CommandIDTable.Commands.Transfer_Trk))
					{
						SetEvent(m_UpdateEvents.TrackTransferComplete);
					}
				}

			}

			/// <summary>
			/// Sent with a zero timeout so no ACK is awaited.
			/// </summary>
			public override void ShutOffGPS()
			{
				CommandDataPacket packet;

				packet = new CommandDataPacket(CommandIDTable.Commands.Turn_Off_Pwr);
				m_Link.SendPacket(packet, 0);
				//there's no point in trying to confirm the return...
				//because the device won't be responsive
			}

			/// <summary>
			/// Blocks until the device signals completion; each waypoint packet resets the timeout,
			/// so a long list only fails when a single gap passes RequestTimeoutMsecs.
			/// </summary>
			public PelnoTia.GPSToolKit.Collections.WaypointCollection TransferWaypointsFromGPS()
			{

				CommandDataPacket packet;

				packet = new CommandDataPacket(CommandIDTable.Commands.Transfer_Wpt);
				if (m_Link.SendPacket(packet, RequestTimeoutMsecs) == false)
				{
					throw new ACKNotReceivedException();
				}

				IntPtr[] arHandles = new IntPtr[2];

				arHandles[0] = m_UpdateEvents.WaypointPacketReceived;
				arHandles[1] = m_UpdateEvents.WaypointTransferComplete;
			
				int wait;

				//We'll continue to wait until the Tranfer complete event happens

				do
				{
					// Index 0 (a record) loops again; index 1 (complete) ends the wait.
					wait = WaitForMultipleObjects(2, arHandles, false, RequestTimeoutMsecs);
					if (wait == WAIT_TIMEOUT)
					{
						throw new PelnoTia.GPSToolKit.Exceptions.TransferTimeoutException();
					}
				}
				while (wait != WAIT_OBJECT_0 + 1);


				// Returns the live collection, which the next download replaces; GetAllWaypoints
				// hands out a clone.
				return m_Waypoints;

			}

			public void TransferWaypointToGPS(Waypoint wpt)
			{
				PelnoTia.GPSToolKit.Collections.WaypointCollection WptColl = new PelnoTia.GPSToolKit.Collections.WaypointCollection();

				WptColl.Add(wpt);

				TransferWaypointsToGPS(WptColl);

			}

			public void TransferWaypointsToGPS(PelnoTia.GPSToolKit.Collections.WaypointCollection WptColl)
			{

				RecordsPacket Records;
				WaypointDataPacket WptPacket;

				// The count tells the device how many data packets follow; a count over 65535
				// wraps in the UInt16 cast.
				Records = new RecordsPacket((UInt16)WptColl.Count);

				if (m_Link.SendPacket(Records, RequestTimeoutMsecs) == false)
				{
					throw new ACKNotReceivedException();
				}

				GarminWaypoint GarminWpt = null;

				// Every waypoint must be ACKed; a failure midway leaves the device with a partial
				// transfer.
				foreach (Waypoint Wpt in WptColl)
				{
					if (m_SupportedAppProtocols.Contains(DataTypes.D108_WptType))
					{
						GarminWpt = new D108_Waypoint(Wpt);
					}
					else if (m_SupportedAppProtocols.Contains(DataTypes.D155_WptType))
					{
						GarminWpt = new D155_Waypoint(Wpt);
					}
					else
					{
						// D150/D152 Protocol not supported.  We could actually support it,
						// but if the device supports it then it must support one
						// of the previous protocols or more.
						throw new ProtocolNotSupportedException(m_SupportedAppProtocols);
					}

					WptPacket = new WaypointDataPacket(GarminWpt);
					if (m_Link.SendPacket(WptPacket, RequestTimeoutMsecs) == false)
					{
						throw new ACKNotReceivedException();
					}
				}

				TransferCompletePacket Complete;
				Complete = new TransferCompletePacket(CommandIDTable.Commands.Transfer_Wpt);
				// Its ACK result is not checked.
				m_Link.SendPacket(Complete, RequestTimeoutMsecs);

			}

			public void TransferRouteToGPS(PelnoTia.GPSToolKit.Collections.WaypointCollection WptColl)
			{
				Route Rte = new Route(String.Empty);

				Rte.Waypoints = WptColl;

				TransferRouteToGPS(Rte);
			}

			public void TransferRouteToGPS(Route Route)
			{
				PelnoTia.GPSToolKit.Collections.WaypointCollection WptColl;

				WptColl = Route.Waypoints;


				int NumRecords;

				// One header plus one packet per waypoint, e.g. 4 waypoints give 5 records.
				NumRecords = WptColl.Count + 1;

				// With D202, links between consecutive points are counted too: 4 waypoints give 5
				// + 3 = 8.
				if (m_SupportedAppProtocols.Contains(DataTypes.D202_RteHeaderType))
				{
					//We have to count RTELink packets too...
					NumRecords += (WptColl.Count - 1);
				}

				RecordsPacket Records;
			
				Records = new RecordsPacket((UInt16)NumRecords);

				if (m_Link.SendPacket(Records, RequestTimeoutMsecs) == false)
				{
					throw new ACKNotReceivedException();
				}

				// With D200 this default header is what gets sent.
				GarminRouteHeader Rte = new GarminRouteHeader();

				if (m_SupportedAppProtocols.Contains(DataTypes.D200_RteHeaderType))
				{
				}
				else if (m_SupportedAppProtocols.Contains(DataTypes.D201_RteHeaderType))
				{
					Rte = new D201_RouteHeader(Route.Name);
				}
				else if (m_SupportedAppProtocols.Contains(DataTypes.D202_RteHeaderType))
				{
					Rte = new D202_RouteHeader(Route.Name);
				}
				else
				{
					// D203 Protocol not supported.  We could actually support it,
					// but if the device supports it then it must support one
					// of the previous protocols or more.
					throw new ProtocolNotSupportedException(m_SupportedAppProtocols);
				}


				RouteHeaderPacket RteHdr = null;

				if (Rte != null)
				{
					RteHdr = new RouteHeaderPacket(Rte);

					if (m_Link.SendPacket(RteHdr, RequestTimeoutMsecs) == false)
					{
						throw new ACKNotReceivedException();
					}
				}

				RouteWaypointDataPacket  RteWpt = null;
				GarminWaypoint GarminWpt = null;
				int ptnum = 1;


				foreach (Waypoint Wpt in WptColl)
				{

					if (m_SupportedAppProtocols.Contains(DataTypes.D108_WptType))
					{
						GarminWpt = new D108_Waypoint(Wpt);
					}
					else if (m_SupportedAppProtocols.Contains(DataTypes.D155_WptType))
					{
						GarminWpt = new D155_Waypoint(Wpt);
					}
					else
					{
						// D150/D152 Protocol not supported.  We could actually support it,
						// but if the device supports it then it must support one
						// of the previous protocols or more.
						throw new ProtocolNotSupportedException(m_SupportedAppProtocols);
					}


					RteWpt = new RouteWaypointDataPacket(GarminWpt);
					if (m_Link.SendPacket(RteWpt, RequestTimeoutMsecs) == false)
					{
						throw new ACKNotReceivedException();
					}

					// Links go only between points, so n waypoints get n-1 links.
					if (ptnum < WptColl.Count)	//don't need a link flag on the last point
					{
						// Links are sent only under A201, and then only in the D210 format.
						if (m_SupportedAppProtocols.Contains(PelnoTia.GPSToolKit.Garmin.Protocols.ApplicationProtocols.A201_RouteTransferProtocol))
						{
							//No need to support A200 anymore
							if (m_SupportedAppProtocols.Contains(DataTypes.D210_RteLinkType))
							{
								RouteLinkPacket RteLinkPacket = null;
								D210_RouteLink D210RteLink;

								D210RteLink = new D210_RouteLink();
								RteLinkPacket = new RouteLinkPacket(D210RteLink);

								if (RteLinkPacket != null)
								{
									if (m_Link.SendPacket(RteLinkPacket, RequestTimeoutMsecs) == false)
									{
										throw new ACKNotReceivedException();
									}
								}
							}
							else
							{
								throw new ProtocolNotSupportedException(m_SupportedAppProtocols);
							}
						}
					}

					ptnum++;
				}

				TransferCompletePacket packet;
				packet = new TransferCompletePacket(CommandIDTable.Commands.Transfer_Rte);
				m_Link.SendPacket(packet, RequestTimeoutMsecs);
				//Don't need to check for ACK or wait for transfer complete, unless we want
				//to throw an exception or something...
			}

			public PelnoTia.GPSToolKit.Collections.RouteCollection TransferRoutesFromGPS()
			{
				CommandDataPacket packet;

				packet = new CommandDataPacket(CommandIDTable.Commands.Transfer_Rte);
				if (m_Link.SendPacket(packet, RequestTimeoutMsecs) == false)
				{
					throw new ACKNotReceivedException();
				}

				IntPtr[] arHandles = new IntPtr[2];

				arHandles[0] = m_UpdateEvents.RouteWaypointPacketReceived;
				arHandles[1] = m_UpdateEvents.RouteTransferComplete;

				int wait;

				do
				{
					wait = WaitForMultipleObjects(2, arHandles, false, RequestTimeoutMsecs);
					if (wait == WAIT_TIMEOUT)
					{
						throw new PelnoTia.GPSToolKit.Exceptions.TransferTimeoutException();
					}
				}
				while (wait != WAIT_OBJECT_0 + 1);

				return m_Routes;
			}

			public void TransferTrackToGPS(Track track)
			{
				int NumRecords;

				// One record per track point, e.g. 10 points give 10, or 11 with a track header;
				// the completion packet is not counted.
				NumRecords = track.TrackPoints.Count;

				if (m_SupportedAppProtocols.Contains(PelnoTia.GPSToolKit.Garmin.Protocols.ApplicationProtocols.A301_TrackLogTransferProtocol) ||
					m_SupportedAppProtocols.Contains(PelnoTia.GPSToolKit.Garmin.Protocols.ApplicationProtocols.A302_TrackLogTransferProtocol))
				{
					NumRecords++;
					//Track Header packet only supported with these protocols.
				}

				RecordsPacket Records;
			
				Records = new RecordsPacket((UInt16)NumRecords);

				if (m_Link.SendPacket(Records, RequestTimeoutMsecs) == false)
				{
					throw new ACKNotReceivedException();
				}

					GarminTrackHeader TrackHdr;

				if (m_SupportedAppProtocols.Contains(PelnoTia.GPSToolKit.Garmin.Protocols.ApplicationProtocols.A301_TrackLogTransferProtocol) ||
					m_SupportedAppProtocols.Contains(PelnoTia.GPSToolKit.Garmin.Protocols.ApplicationProtocols.A302_TrackLogTransferProtocol))
				{
					//Send a track header
					TrackHdr = null;

					if (m_SupportedAppProtocols.Contains(DataTypes.D310_TrkHdrType))
					{
						// Only D310 builds a header; with D311 alone none is sent although the
						// record count includes one.
						TrackHdr = new D310_TrackHeader(track.Name, track.Color, track.DisplayTrack);
					}
					else if (!m_SupportedAppProtocols.Contains(DataTypes.D311_TrkHdrType) &&
						!m_SupportedAppProtocols.Contains(DataTypes.D310_TrkHdrType))
					{
						throw new ProtocolNotSupportedException(m_SupportedAppProtocols);
					}

					if (TrackHdr != null)
					{
						TrackHeaderPacket TrackHdrPacket;
						TrackHdrPacket = new TrackHeaderPacket(TrackHdr);

						if (m_Link.SendPacket(TrackHdrPacket, RequestTimeoutMsecs) == false)
						{
							throw new ACKNotReceivedException();
						}
					}
				}
				
				GarminTrackPoint GarminTrkPoint = null;
				TrackPointDataPacket TrkPtPacket;
			
				foreach (TrackPoint ptTrkPoint in track.TrackPoints)
				{
					// The first listed format wins, matching how downloads are decoded.
					if (m_SupportedAppProtocols.Contains(DataTypes.D300_TrkPointType))
					{
						GarminTrkPoint = new D300_TrackPoint(ptTrkPoint);
					}
					else if (m_SupportedAppProtocols.Contains(DataTypes.D301_TrkPointType))
					{
						GarminTrkPoint = new D301_TrackPoint(ptTrkPoint);
					}
					else if (m_SupportedAppProtocols.Contains(DataTypes.D302_TrkPointType))
					{
						// D302 is not supported, as in downloads.
						throw new ProtocolNotSupportedException(m_SupportedAppProtocols);
					}
					else
					{
						// D303-312 track points not supported.  We could actually support them,
						// but if the device supports them then it must support one
						// of the previous protocols or more.
						throw new ProtocolNotSupportedException(m_SupportedAppProtocols);
					}


					TrkPtPacket = new TrackPointDataPacket(GarminTrkPoint);
					if (m_Link.SendPacket(TrkPtPacket, RequestTimeoutMsecs) == false)
					{
						throw new ACKNotReceivedException();
					}
				}

				TransferCompletePacket packet;
				packet = new TransferCompletePacket(CommandIDTable.Commands.Transfer_Trk);
				m_Link.SendPacket(packet, RequestTimeoutMsecs);
				//Don't need to check for ACK or wait for transfer complete, unless we want
				//to throw an exception or something...
			}

			/// <summary>
			/// Same wait pattern as the waypoint download, driven by track point packets.
			/// </summary>
			public PelnoTia.GPSToolKit.Collections.TrackCollection TransferTracksFromGPS()
			{
				CommandDataPacket packet;

				packet = new CommandDataPacket(CommandIDTable.Commands.Transfer_Trk);
				if (m_Link.SendPacket(packet, RequestTimeoutMsecs) == false)
				{
					throw new ACKNotReceivedException();
				}

				IntPtr[] arHandles = new IntPtr[2];

				arHandles[0] = m_UpdateEvents.TrackPointPacketReceived;
				arHandles[1] = m_UpdateEvents.TrackTransferComplete;

				int wait;

				do
				{
					wait = WaitForMultipleObjects(2, arHandles, false, RequestTimeoutMsecs);
					if (wait == WAIT_TIMEOUT)
					{
						throw new PelnoTia.GPSToolKit.Exceptions.TransferTimeoutException();
					}
				}
				while (wait != WAIT_OBJECT_0 + 1);

				return m_Tracks;
			}


			/// <summary>
			/// Asks the device to start streaming position packets; they arrive later through
			/// OnPacketReceived.
			/// </summary>
			public void RequestPVTData()
			{
				CommandDataPacket packet;

				packet = new CommandDataPacket(CommandIDTable.Commands.Start_Pvt_Data);
				if (m_Link.SendPacket(packet, RequestTimeoutMsecs) == false)
				{
					throw new ACKNotReceivedException();
				}
			}

			/// <summary>
			/// The device answers with product data and then a protocol array; a missing product
			/// reply is fatal, while a missing protocol array is tolerated after waiting once.
			/// </summary>
			private GarminDeviceInfo GetDeviceInfo()
			{
				ProductRequestPacket packet;

				packet = new ProductRequestPacket();

				// The third argument allows no resend after a NAK.
				if (m_Link.SendPacket(packet, RequestTimeoutMsecs,0) == false)
				{
					throw new ACKNotReceivedException();
				}

				if (m_UpdateEvents.ProductDataUpdate.WaitOne(RequestTimeoutMsecs, false) == false)
				{
					throw new PelnoTia.GPSToolKit.Exceptions.DeviceInfoNotAvailableException();
				}

				m_UpdateEvents.ProtocolArrayUpdate.WaitOne(RequestTimeoutMsecs, false);

				if (m_DeviceInfo == null)
				{
					throw new PelnoTia.GPSToolKit.Exceptions.DeviceInfoNotAvailableException();
				}

				return m_DeviceInfo;
			}

			public override GPSInfo GetGPSInfo()
			{
				return m_DeviceInfo.ToGPSInfo();
			}

			/// <summary>
			/// Stops the watchdog and closes the port only once; later calls just keep the flag set.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if (!this.m_disposed)
				{
					if (ConnectionTimer != null)
						ConnectionTimer.Dispose();
					m_Link.m_GarminSerial.SerialPort.Close();
				}
				this.m_disposed = true;
			}

			private enum EventAction : uint
			{
				EVENT_PULSE = 1,
				EVENT_RESET = 2,
				EVENT_SET = 3
			}

			public override int WriteRawBinaryToGPS(byte[] WriteBuffer)
			{
				return m_Link.m_GarminSerial.SerialPort.WriteBinary(WriteBuffer);
			}

			public override bool IsPortOpen
			{
				get
				{
					// A zero handle means the port is not open.
					return this.m_Link.m_GarminSerial.SerialPort.m_hCom != IntPtr.Zero;
				}
			}

			public override string PortName
			{
				get
				{
					return this.m_Link.m_GarminSerial.SerialPort.m_strPortName;
				}
			}

			public override bool IsGPSConnected
			{
				get
				{
					return this.m_GPSConnected;
				}
			}

			public override PelnoTia.GPSToolKit.Collections.WaypointCollection GetAllWaypoints()
			{
				// Clones so the caller's copy survives the next download replacing the shared
				// collection.
				return this.TransferWaypointsFromGPS().Clone();
			}

			public override void AddWaypoint(Waypoint wpt)
			{
				this.TransferWaypointToGPS(wpt);
			}


			public override PelnoTia.GPSToolKit.Collections.RouteCollection GetAllRoutes()
			{
				return this.TransferRoutesFromGPS().Clone();
			}

			public override void AddRoute(Route route)
			{
				this.TransferRouteToGPS(route);
			}

			public override PelnoTia.GPSToolKit.Collections.TrackCollection GetAllTracks()
			{
				return this.TransferTracksFromGPS().Clone();
			}

			public override void AddTrack(Track track)
			{
				this.TransferTrackToGPS(track);
			}

		}
	}
}
