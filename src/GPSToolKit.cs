using System;
using System.ComponentModel;
using System.Collections;
using System.IO.Ports;
using Microsoft.CompactFramework.Design;
using PelnoTia.GPSToolKit.Exceptions;

namespace PelnoTia.GPSToolKit
{
	#region Event Arguments

	/// <summary>
	/// Carries no data. Handlers read the current fix from the toolkit's own properties.
	/// </summary>
	public partial class PositionUpdateEventArgs : EventArgs 
	{
		/// <summary>
		/// Initializes a new <see cref="PositionUpdateEventArgs"/>
		/// constructor.
		/// </summary>
		public PositionUpdateEventArgs() 
		{
		}
	}

	/// <summary>
	/// The in-view satellites are passed as a SortedList.
	/// </summary>
	public class SatelliteUpdateEventArgs : EventArgs 
	{
		/// <summary>
		/// Initializes a new <see cref="SatelliteUpdateEventArgs"/>
		/// constructor.
		/// </summary>
		public SatelliteUpdateEventArgs(SortedList newInViewList) 
		{
			Satellites = new Collections.SatelliteCollection(newInViewList);
		}

		/// <summary>
		/// The satellites in view.
		/// </summary>
		public readonly Collections.SatelliteCollection Satellites;
	}

	/// <summary>
	/// The second constructor takes an existing NavData instead of the individual fields.
	/// </summary>
	public class NavigationUpdateEventArgs : EventArgs 
	{
		/// <summary>
		/// Initializes a new <see cref="NavigationUpdateEventArgs"/>
		/// constructor.
		/// </summary>
		public NavigationUpdateEventArgs(
			bool newValid, 
			bool newMagneticVariationEast, 
			string newMagneticVariationString,
			string newTransitionBetweenWaypoints,
			Position newWaypointPosition,
			Distance newDestinationDistance,
			Distance newToWaypointDistance,
			Angle newDestinationHeading,
			Angle newToWaypointHeading,
			Angle newCourseDeviationAngle,
			Speed newDestinationSpeed,
			Route newRoute) 
		{
		}

		/// <summary>
		/// Initializes a new <see cref="NavigationUpdateEventArgs"/> constructor.
		/// </summary>
		public NavigationUpdateEventArgs(NavData navData) 
		{
			NavData = new NavData(navData);
		}

		/// <summary>
		/// The navigation data when the event was raised.
		/// </summary>
		public readonly NavData NavData;
	}

	#endregion
			
	/// <summary>
	/// Summary description for GPSToolKit.
	/// </summary>
	[DesktopCompatible(true)]
	public class GPSToolKit : System.ComponentModel.Component
	{
		/// <summary>
		/// The value a measurement returns while it holds no valid data.
		/// </summary>
		public const short DATA_NOT_VALID = -1;

		#region GPS Events

		/// <summary>
		/// Called when a GPS connection has been established
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>		
		public delegate void GPSConnectedHandler(object sender, EventArgs e);
		/// <summary>
		/// This delegate has the same signature as GPSConnectedHandler.
		/// </summary>
		public delegate void GPSDisconnectedHandler(object sender, EventArgs e);

		/// <summary>
		/// Called when position information has been updated.
		/// </summary>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">Arguments for event handler.</param>
		
		public delegate void PositionUpdateHandler(object sender, PositionUpdateEventArgs e);

		/// <summary>
		/// Called when satellite information has been updated.
		/// </summary>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">Arguments for event handler.</param>
		
		public delegate void SatelliteUpdateHandler(object sender, SatelliteUpdateEventArgs e);

		/// <summary>
		/// Called when navigation information has been updated.
		/// </summary>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">Arguments for event handler.</param>
		
		public delegate void NavigationUpdateHandler(object sender, NavigationUpdateEventArgs e);

		/// <summary>
		/// Called when data has been received from the GPS device.
		/// </summary>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">Arguments for event handler.</param>
		public delegate void RawDataReceivedHandler(object sender, RawDataReceivedEventArgs e);
		#endregion

		#region Events

		/// <summary>
		/// Fired when a GPS connection has been established.
		/// </summary>
		[DescriptionAttribute("Fired when GPS position is updated.")]
		public event GPSConnectedHandler GPSConnected
		{
			// Add and remove are written out explicitly, so subscribing runs only the code in
			// these accessors.
			[DescriptionAttribute("Fired when GPS position is updated.")]
			add 
			{
				m_GPSConnectedHandler += value;
				if (m_Device != null)
					m_Device.m_GPSConnectedHandler += value;
			}

			[DescriptionAttribute("Fired when GPS position is updated.")]
			remove 
			{
				m_GPSConnectedHandler -= value;
				if (m_Device != null)
					m_Device.m_GPSConnectedHandler -= value;
			}

		}

		/// <summary>
		/// A field-like event. It stays null until a handler is subscribed, so it must be
		/// null-checked before raising.
		/// </summary>
		[DescriptionAttribute("Triggered when no data has been received from the GPS for five seconds.")]
		[method: DescriptionAttribute("Triggered when no data has been received from the GPS for five seconds.")]
		public event GPSDisconnectedHandler GPSDisconnected;

		/// <summary>
		/// Fired when GPS position is updated.
		/// </summary>
		[DescriptionAttribute("Fired when GPS position is updated.")]
		public event PositionUpdateHandler PositionUpdate
		{
			// Subscribing runs only the code in this explicit accessor.
			[DescriptionAttribute("Fired when GPS position is updated.")]
			add
			{
				m_PositionUpdateHandler += value;
				if (m_Device != null)
					m_Device.m_PositionUpdateHandler += value;
			}

			[DescriptionAttribute("Fired when GPS position is updated.")]
			remove
			{
				m_PositionUpdateHandler -= value;
				if (m_Device != null)
					m_Device.m_PositionUpdateHandler -= value;
			}
		
		}

		/// <summary>
		/// Fired when new satellite information has been received from the GPS
		/// </summary>
		[DescriptionAttribute("Fired when new satellite information has been received from the GPS.")]
		public event SatelliteUpdateHandler SatelliteUpdate
		{
			// Subscribing runs only the code in this explicit accessor.
			[DescriptionAttribute("Fired when new satellite information has been received from the GPS.")]
			add
			{
				m_SatelliteUpdateHandler += value;
				if (m_Device != null)
					m_Device.m_SatelliteUpdateHandler += value;
			}

			[DescriptionAttribute("Fired when new satellite information has been received from the GPS.")]
			remove
			{
				m_SatelliteUpdateHandler -= value;
				if (m_Device != null)
					m_Device.m_SatelliteUpdateHandler -= value;
			}

		}


		/// <summary>
		/// Fired when the new navigational information has been received from the GPS.
		/// </summary>
		[DescriptionAttribute("Fired when the new navigational information has been received from the GPS.")]
		public event NavigationUpdateHandler NavigationUpdate
		{
			// Subscribing runs only the code in this explicit accessor.
			[DescriptionAttribute("Fired when the new navigational information has been received from the GPS.")]
			add
			{
				m_NavigationUpdateHandler += value;
				if (m_Device != null)
					m_Device.m_NavigationUpdateHandler += value;
			}

			[DescriptionAttribute("Fired when the new navigational information has been received from the GPS.")]
			remove
			{
				m_NavigationUpdateHandler -= value;
				if (m_Device != null)
					m_Device.m_NavigationUpdateHandler -= value;
			}

		}

		/// <summary>
		/// Fired when a complete NMEA 0183 sentence has been received from the GPS.
		/// </summary>
		[DescriptionAttribute("Fired when a complete NMEA 0183 sentence has been received from the GPS.")]
		public event RawDataReceivedHandler RawDataReceived
		{
			// Subscribing runs only the code in this explicit accessor.
			[DescriptionAttribute("Fired when a complete NMEA 0183 sentence has been received from the GPS.")]
			add
			{
				m_RawDataReceivedHandler += value;
				if (m_Device != null)
					m_Device.m_RawDataReceivedHandler += value;
			}

			[DescriptionAttribute("Fired when a complete NMEA 0183 sentence has been received from the GPS.")]
			remove
			{
				m_RawDataReceivedHandler -= value;
				if (m_Device != null)
					m_Device.m_RawDataReceivedHandler -= value;
			}

		}
		#endregion

		#region Fields
		private GPSDevice m_Device;
		private Protocol m_Protocol;
		private GPSConnectedHandler m_GPSConnectedHandler;
		private PositionUpdateHandler m_PositionUpdateHandler;
		private SatelliteUpdateHandler m_SatelliteUpdateHandler;
		private NavigationUpdateHandler m_NavigationUpdateHandler;
		private RawDataReceivedHandler m_RawDataReceivedHandler;
		#endregion

		#region Constructors

		/// <summary>
		/// Releases all COM port resources necessary for GPS communication.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			Close();
			base.Dispose(disposing);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Creates a serial pipe to a GPS reciever and allows .NET GPS
		/// applications to read and write to the GPS.
		/// </summary>
		/// <param name="portName">The COM port number in "COMXX" format.</param>
		/// <param name="newBaudRate">The baud rate to open the port with.</param>
		/// <param name="newProtocol">The protocol to use.</param>
		public void Open(string portName, int newBaudRate, Protocol newProtocol)
		{
			if (m_Device != null)
				throw new PortAlreadyOpenException();

			if (newProtocol == Protocol.Garmin)
				m_Device = new Garmin.GarminDevice(portName, newBaudRate, m_GPSConnectedHandler, GPSDisconnected, m_PositionUpdateHandler, m_RawDataReceivedHandler);
			else if (newProtocol == Protocol.NMEA0183)
				m_Device = new NMEA.NMEADevice(portName, newBaudRate, m_GPSConnectedHandler, GPSDisconnected, m_PositionUpdateHandler, m_SatelliteUpdateHandler, m_NavigationUpdateHandler, m_RawDataReceivedHandler);
			else
				throw new ArgumentException("Unknown protocol.", "newProtocol");

			m_Protocol = newProtocol;
		}

		/// <summary>
		/// Closes the current port and sets GPS device to IDLE.
		/// </summary>
		public void Close()
		{
			if (m_Device != null)
			{
				m_Device.Dispose();
				m_Device = null;
			}
		}

		/// <summary>
		/// Sends a waypoint to a GPS
		/// </summary>
		/// <param name="waypoint">The WayPoint to send to the GPS</param>
		public void AddWaypoint(Waypoint waypoint)
		{
			OpenDevice.AddWaypoint(waypoint);
		}

		/// <summary>
		/// Sends a route to a GPSSend
		/// </summary>
		/// <param name="route">The Route to send to the GPS</param>	
		public void AddRoute(Route route)
		{	
			OpenDevice.AddRoute(route);
		}

		/// <summary>
		/// Sends a track to the GPS
		/// </summary>
		/// <param name="track">The Track to send to the GPS</param>
		public void AddTrack(Track track)
		{
			OpenDevice.AddTrack(track);
		}

		/// <summary>
		/// Gets the product data of the GPS.
		/// </summary>
		public GPSInfo GetGPSInfo()
		{
			return OpenDevice.GetGPSInfo();
		}

		/// <summary>
		/// Gets all waypoints stored in the GPS.
		/// </summary>
		public Collections.WaypointCollection GetAllWaypoints()
		{
			return OpenDevice.GetAllWaypoints();
		}

		/// <summary>
		/// Gets all routes stored in the GPS.
		/// </summary>
		public Collections.RouteCollection GetAllRoutes()
		{
			return OpenDevice.GetAllRoutes();
		}

		/// <summary>
		/// Gets all tracks stored in the GPS.
		/// </summary>
		public Collections.TrackCollection GetAllTracks()
		{
			return OpenDevice.GetAllTracks();
		}

		/// <summary>
		/// Writes text to the GPS as it is.
		/// </summary>
		/// <param name="text">The text to write</param>
		/// <returns>The number of bytes written</returns>
		public int WriteRawToGPS(string text)
		{
			return OpenDevice.WriteRawToGPS(text);
		}

		/// <summary>
		/// The device of the open port; throws PortClosedException while no port is open.
		/// </summary>
		private GPSDevice OpenDevice
		{
			get
			{
				if (m_Device == null)
					throw new PortClosedException();
				return m_Device;
			}
		}

		#endregion

		#region Properties

		//low level
		
		/// <summary>
		/// Shuts off the GPS
		/// </summary>
		/// <remarks>This method is valid for internal GPS devices only</remarks>
		public void ShutOffGPS()
		{
			OpenDevice.ShutOffGPS();
		}

		/// <summary>
		/// A DateTime containing the last position update date and time.
		/// </summary>
		[DescriptionAttribute("A DateTime containing the last position update date and time.")]
		[CategoryAttribute("Position")]
		public DateTime LastPositionUpdateTime
		{
			// default(DateTime) is DateTime.MinValue.
			get { return m_Device == null ? default(DateTime) : m_Device.LastPositionUpdateTime; }
		}

		/// <summary>
		/// A Position object containing the containing the current GPS position.
		/// </summary>
		[CategoryAttribute("Position")]
		[DescriptionAttribute("A Position object containing the containing the current GPS position.")]
		public Position Position
		{
			// Position is a class, so this default is null. Callers must check for null before
			// reading IsValid.
			get { return m_Device == null ? default(Position) : m_Device.CurrentPosition; }
		}

		
		/// <summary>
		/// A Speed object containing the current GPS speed.
		/// </summary>
		[CategoryAttribute("Position")]
		[DescriptionAttribute("A Speed object containing the current GPS speed.")]
		public Speed Speed
		{
			// Speed is a class, so this default is null.
			get { return m_Device == null ? default(Speed) : m_Device.CurrentSpeed; }
		}

		/// <summary>
		/// An Angle object containing the current GPS true course.
		/// </summary>
		[CategoryAttribute("Position")]
		[DescriptionAttribute("An Angle object containing the current GPS speed.")]
		public Angle TrueCourse
		{
			// Angle is a class, so this default is null.
			get { return m_Device == null ? default(Angle) : m_Device.CurrentTrueCourse; }
		}

		/// <summary>
		/// CategoryAttribute and DescriptionAttribute group this property and describe it in the
		/// designer's property grid.
		/// </summary>
		[CategoryAttribute("Supplemental Data")]
		[DescriptionAttribute("ExtendedFixData contains information about the fix status, estimated precision, and supplemental data.")]
		public ExtendedFixData ExtendedFixData
		{
			// ExtendedFixData is a class, so this default is null.
			get { return m_Device == null ? default(ExtendedFixData) : m_Device.ExtendedFixData; }
		}

		/// <summary>
		/// A SatelliteCollection object containing data about each satellite currently in view.
		/// </summary>
		[CategoryAttribute("Satellites")]
		[DescriptionAttribute("A SatelliteCollection object containing data about each satellite currently in view.")]
		public Collections.SatelliteCollection Satellites
		{
			// This default is null.
			get { return m_Device == null ? default(Collections.SatelliteCollection) : m_Device.Satellites; }
		}

		/// <summary>
		/// A NavData object containing current GPS navigational information.
		/// </summary>
		[CategoryAttribute("Navigation")]
		[DescriptionAttribute("A NavData object containing current GPS navigational information.")]
		public NavData NavigationData
		{
			// This default is null.
			get { return m_Device == null ? default(NavData) : m_Device.NavigationData; }
		}

		//GPS connection properties
		[CategoryAttribute("GPS status")]
		[DescriptionAttribute("S\"Most GPS units use a baud rate of 4800 or 9600.  If you are unsure of which baud rate your GPS use")]
		public int BaudRate
		{
			get { return m_Device == null ? 0 : m_Device.BaudRate; }
		}

		/// <summary>
		/// The boolean value true if the COM port is open, false otherwise.
		/// </summary>
		[CategoryAttribute("GPS status")]
		[DescriptionAttribute("The boolean value true if the COM port is open, false otherwise.")]
		public bool IsPortOpen
		{
			get { return m_Device != null && m_Device.IsPortOpen; }
		}

		/// <summary>
		/// The boolean value true if there is an active GPS connection, false otherwise.
		/// </summary>
		[DescriptionAttribute("The boolean value true if there is an active GPS connection, false otherwise.")]
		[CategoryAttribute("GPS status")]
		public bool IsGPSConnected
		{
			get { return m_Device != null && m_Device.IsGPSConnected; }
		}

		/// <summary>
		/// A string containing the name of the open port.
		/// </summary>
		[DescriptionAttribute("A string containing the name of the open port.")]
		[CategoryAttribute("GPS status")]
		public string PortName
		{
			get { return m_Device == null ? string.Empty : m_Device.PortName; }
		}

		/// <summary>
		/// The communciations protocol currently in use.
		/// </summary>
		[CategoryAttribute("GPS status")]
		[DescriptionAttribute("The communciations protocol currently in use.")]
		public Protocol Protocol
		{
			// default(Protocol) is the zero value of that type.
			get { return m_Device == null ? default(Protocol) : m_Protocol; }
		}
		#endregion

	
	}
}
