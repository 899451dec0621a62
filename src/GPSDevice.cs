/*
 * Base for a GPS device connection: it keeps one PVTData, SatelliteCollection and NavData that
 * derived classes fill in, and its properties hand them out as they are at that moment. Derived
 * classes supply the port state, disposal, device info and raw binary writes, and may override the
 * waypoint, route, track and shut-off operations, which otherwise throw. Each kind of update is
 * raised through an On* method that walks the handlers assigned to the matching delegate field.
 */
using System;
using PelnoTia.GPSToolKit.Collections;
using PelnoTia.GPSToolKit.Exceptions;
using System.Windows.Forms;

namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// Base class for a specific GPS device.
	/// </summary>
	internal abstract class GPSDevice
	{
		#region Event Handlers
		/// <summary>
		/// Protected internal, so code elsewhere in the assembly can combine handlers into them;
		/// each stays null until a handler is added, and the matching On* method then does nothing.
		/// </summary>
		protected internal GPSToolKit.GPSConnectedHandler m_GPSConnectedHandler;
		protected internal GPSToolKit.GPSDisconnectedHandler m_GPSDisconnectedHandler;
		protected internal GPSToolKit.PositionUpdateHandler m_PositionUpdateHandler;
		protected internal GPSToolKit.SatelliteUpdateHandler m_SatelliteUpdateHandler;
		protected internal GPSToolKit.NavigationUpdateHandler m_NavigationUpdateHandler;
		protected internal GPSToolKit.RawDataReceivedHandler m_RawDataReceivedHandler;
		#endregion

		#region Fields
		/// <summary>
		/// Created with the object, so CurrentPosition, CurrentSpeed and the other pass-through
		/// properties can be read before any fix arrives; they all read this same instance.
		/// </summary>
		protected PVTData m_PVT = new PVTData();
		protected SatelliteCollection m_Satellites = new SatelliteCollection();
		protected NavData m_NavData = new NavData();
		#endregion

		#region Properties
		public Position CurrentPosition
		{
			get
			{
				return m_PVT.Position;
			}
		}
		public Speed CurrentSpeed
		{
			get
			{
				return m_PVT.Speed;
			}
		}
		public Angle CurrentTrueCourse
		{
			get
			{
				return m_PVT.TrueCourse;
			}
		}
		public DateTime LastPositionUpdateTime
		{
			get
			{
				return m_PVT.LastPositionUpdateTime;
			}
		}
		public ExtendedFixData ExtendedFixData
		{
			get
			{
				return m_PVT.ExtendedFixData;
			}
		}
		public abstract bool IsPortOpen
		{
			get;
		}
		public abstract bool IsGPSConnected
		{
			get;
		}
		public abstract string PortName
		{
			get;
		}

		/// <summary>
		/// Returns the live object rather than a snapshot, so a caller holding it sees later
		/// updates made by the derived class.
		/// </summary>
		public PVTData PVTData
		{
			get
			{
				return m_PVT;
			}
		}
		public SatelliteCollection Satellites
		{
			get
			{
				return m_Satellites;
			}
		}
		public NavData NavigationData
		{
			get
			{
				return m_NavData;
			}
		}
		/// <summary>
		/// Stays 0 until a derived class assigns m_BaudRate.
		/// </summary>
		public int BaudRate
		{
			get
			{
				return m_BaudRate;
			}
		}
		#endregion

		#region Public Instance Methods
		/// <summary>
		/// The derived Dispose(true) runs before m_GPSConnected is cleared, so its cleanup still
		/// sees the connection flag as it was.
		/// </summary>
		public void Dispose()
		{
			this.Dispose( true );
			System.GC.SuppressFinalize( this );

			m_GPSConnected = false;
		}
		protected abstract void Dispose( bool disposing );
		public abstract GPSInfo GetGPSInfo();
		public abstract int WriteRawBinaryToGPS( byte[] WriteBuffer );
		/// <summary>
		/// Returns the count from WriteRawBinaryToGPS, or 0 without writing when the port is closed
		/// or the string is null.
		/// </summary>
		public virtual int WriteRawToGPS( string WriteBuffer )
		{
			if( IsPortOpen )
			{
				if( WriteBuffer != null )
				{
					// The system's default code page turns each character into bytes; for plain
					// ASCII such as "AB" that gives 2 bytes.
					System.Text.Encoding Enc = System.Text.Encoding.Default;
					byte[] rawData = Enc.GetBytes( WriteBuffer );

					return WriteRawBinaryToGPS( rawData );
				}
				else
				{
					return 0;
				}
			}
			else
			{
				return 0;
			}
		}
		/// <summary>
		/// Protocols that can transfer waypoints override this; for the rest the call fails with
		/// NotSupportedException.
		/// </summary>
		public virtual WaypointCollection GetAllWaypoints()
		{
			throw new NotSupportedException( 
				"This protocol does not support the transferring of waypoints.  If this is a Garmin GPS, please ensure the unit interface protocol is set to Garmin." );
		}
		public virtual void AddWaypoint( Waypoint Wpt )
		{
			throw new NotSupportedException( 
				"This protocol does not support the transferring of waypoints.  If this is a Garmin GPS, please ensure the unit interface protocol is set to Garmin." );
		}

		public virtual RouteCollection GetAllRoutes()
		{
			throw new NotSupportedException(
				"This protocol does not support the transferring of routes.  If this is a Garmin GPS, please ensure the unit interface protocol is set to Garmin." );
		}
		public virtual void AddRoute( Route route )
		{
			throw new NotSupportedException(
				"This protocol does not support the transferring of routes.  If this is a Garmin GPS, please ensure the unit interface protocol is set to Garmin." );
		}

		public virtual TrackCollection GetAllTracks()
		{
			throw new NotSupportedException(
				"This protocol does not support the transferring of tracks.  If this is a Garmin GPS, please ensure the unit interface protocol is set to Garmin." );
		}
		public virtual void AddTrack( Track track )
		{
			throw new NotSupportedException(
				"This protocol does not support the transferring of tracks.  If this is a Garmin GPS, please ensure the unit interface protocol is set to Garmin." );
		}

		/// <summary>
		/// Same default as the transfer methods: only an overriding protocol can shut the unit off.
		/// </summary>
		public virtual void ShutOffGPS()
		{
			throw new NotSupportedException(
				"This protocol does not support shutting off the GPS.  If this is a Garmin GPS, please ensure the unit interface protocol is set to Garmin." );
		}
		#endregion

		#region Protected Instance Methods
		/// <summary>
		/// Each handler runs on its own: when its target derives from Control it is queued to that
		/// control's thread, otherwise it runs at once on the calling thread. IsSubclassOf is false
		/// for the Control type itself, so only derived types such as forms take the queued path.
		/// </summary>
		protected void OnGPSConnected()
		{
			try
			{
				if ( m_GPSConnectedHandler != null )
				{
					// loop to all delegates
					Delegate[] handlers = m_GPSConnectedHandler.GetInvocationList();
					foreach ( Delegate del in handlers )
					{
						// the delegate is a specific handler without any target object
						GPSToolKit.GPSConnectedHandler handler= (GPSToolKit.GPSConnectedHandler)del;

						// save the target, null for static methods
						object o = handler.Target;
						
						// invoke the event's delegate
						if ( o != null && o.GetType().IsSubclassOf( typeof( Control ) ) )
						{
							object[] args = new object[] { this, EventArgs.Empty };
							Control c = (Control)o;
							// BeginInvoke returns at once, so an exception from a queued handler
							// surfaces later on the control's thread, not in this catch.
							c.BeginInvoke( handler, args );
						}
						else
						{
							// Static handlers and non-Control targets run synchronously, so a slow
							// handler delays the caller.
							handler( this, EventArgs.Empty );
						}
					}
				}
			}
			catch ( Exception ex )
			{
				// The first failing handler ends the loop; handlers later in the list are not
				// called, and the original exception is kept as the inner one.
				throw new EventHandlerException( ex.Message, ex );
			}
		}
		/// <summary>
		/// Same dispatch as OnGPSConnected, for the disconnect delegate.
		/// </summary>
		protected void OnGPSDisconnected()
		{
			try
			{
				if ( m_GPSDisconnectedHandler != null )
				{
					// loop to all delegates
					Delegate[] handlers = m_GPSDisconnectedHandler.GetInvocationList();
					foreach ( Delegate del in handlers )
					{
						// the delegate is a specific handler without any target object
						GPSToolKit.GPSDisconnectedHandler handler= (GPSToolKit.GPSDisconnectedHandler)del;

						// save the target, null for static methods
						object o = handler.Target;
						
						// invoke the event's delegate
						if ( o != null && o.GetType().IsSubclassOf( typeof( Control ) ) )
						{
							object[] args = new object[] { this, EventArgs.Empty };
							Control c = (Control)o;
							c.BeginInvoke( handler, args );
						}
						else
						{
							handler( this, EventArgs.Empty );
						}
					}
				}
			}
			catch ( Exception ex )
			{
				throw new EventHandlerException( ex.Message, ex );
			}
		}
		/// <summary>
		/// Same dispatch as OnGPSConnected, but every handler receives the caller's e instance.
		/// </summary>
		protected void OnPositionUpdate( PositionUpdateEventArgs e )
		{
			try
			{
				if ( m_PositionUpdateHandler != null )
				{
					// loop to all delegates
					Delegate[] handlers = m_PositionUpdateHandler.GetInvocationList();
					foreach ( Delegate del in handlers )
					{
						// the delegate is a specific handler without any target object
						GPSToolKit.PositionUpdateHandler handler= (GPSToolKit.PositionUpdateHandler)del;

						// save the target, null for static methods
						object o = handler.Target;
						
						// invoke the event's delegate
						if ( o != null && o.GetType().IsSubclassOf( typeof( Control ) ) )
						{
							object[] args = new object[] { this, e };
							Control c = (Control)o;
							c.BeginInvoke( handler, args );
						}
						else
						{
							handler( this, e );
						}
					}
				}
			}
			catch ( Exception ex )
			{
				throw new EventHandlerException( ex.Message, ex );
			}
		}
		/// <summary>
		/// Same dispatch as OnPositionUpdate, for satellite updates.
		/// </summary>
		protected void OnSatelliteUpdate( SatelliteUpdateEventArgs e )
		{
			try
			{
				if ( m_SatelliteUpdateHandler != null )
				{
					// loop to all delegates
					Delegate[] handlers = m_SatelliteUpdateHandler.GetInvocationList();
					foreach ( Delegate del in handlers )
					{
						// the delegate is a specific handler without any target object
						GPSToolKit.SatelliteUpdateHandler handler= (GPSToolKit.SatelliteUpdateHandler)del;

						// save the target, null for static methods
						object o = handler.Target;
						
						// invoke the event's delegate
						if ( o != null && o.GetType().IsSubclassOf( typeof( Control ) ) )
						{
							object[] args = new object[] { this, e };
							Control c = (Control)o;
							c.BeginInvoke( handler, args );
						}
						else
						{
							handler( this, e );
						}
					}
				}
			}
			catch ( Exception ex )
			{
				throw new EventHandlerException( ex.Message, ex );
			}
		}
		/// <summary>
		/// Same dispatch as OnPositionUpdate, for navigation updates.
		/// </summary>
		protected void OnNavigationUpdate( NavigationUpdateEventArgs e )
		{
			try
			{
				if ( m_NavigationUpdateHandler != null )
				{
					// loop to all delegates
					Delegate[] handlers = m_NavigationUpdateHandler.GetInvocationList();
					foreach ( Delegate del in handlers )
					{
						// the delegate is a specific handler without any target object
						GPSToolKit.NavigationUpdateHandler handler= (GPSToolKit.NavigationUpdateHandler)del;

						// save the target, null for static methods
						object o = handler.Target;
						
						// invoke the event's delegate
						if ( o != null && o.GetType().IsSubclassOf( typeof( Control ) ) )
						{
							object[] args = new object[] { this, e };
							Control c = (Control)o;
							c.BeginInvoke( handler, args );
						}
						else
						{
							handler( this, e );
						}
					}
				}
			}
			catch ( Exception ex )
			{
				throw new EventHandlerException( ex.Message, ex );
			}
		}
		/// <summary>
		/// Same dispatch as OnPositionUpdate, for raw data.
		/// </summary>
		protected void OnRawDataReceived( RawDataReceivedEventArgs e )
		{
			try
			{
				if ( m_RawDataReceivedHandler != null )
				{
					// loop to all delegates
					Delegate[] handlers = m_RawDataReceivedHandler.GetInvocationList();
					foreach ( Delegate del in handlers )
					{
						// the delegate is a specific handler without any target object
						GPSToolKit.RawDataReceivedHandler handler= (GPSToolKit.RawDataReceivedHandler)del;

						// save the target, null for static methods
						object o = handler.Target;
						
						// invoke the event's delegate
						if ( o != null && o.GetType().IsSubclassOf( typeof( Control ) ) )
						{
							object[] args = new object[] { this, e };
							Control c = (Control)o;
							c.BeginInvoke( handler, args );
						}
						else
						{
							handler( this, e );
						}
					}
				}
			}
			catch ( Exception ex )
			{
				throw new EventHandlerException( ex.Message, ex );
			}
		}
		#endregion

		#region Fields
		/// <summary>
		/// Written only by derived classes; the base reads m_BaudRate through BaudRate and clears
		/// m_GPSConnected in Dispose.
		/// </summary>
		protected int m_BaudRate;
		protected bool m_GPSConnected;
		protected bool m_disposed;
		#endregion

		#region Constructors
		/// <summary>
		/// Protected, so instances exist only as derived device classes.
		/// </summary>
		protected GPSDevice()
		{
		}
		#endregion
	}
}
