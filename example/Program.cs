/*
 * A small Windows Forms viewer that opens one GPSToolKit on the port, baud rate and protocol from
 * the command line and adds a timestamped line to a list box for every toolkit event. The
 * constructor wires all handlers first, then defers Open to the form's Load event and Dispose to
 * FormClosed, so the port is open only while the window exists.
 */
using System;
using System.Windows.Forms;
using PelnoTia.GPSToolKit;

namespace GpsExample
{
	/// <summary>
	/// Opens the port, baud rate and protocol given on the command line and shows each event of
	/// the GPSToolKit as it arrives: GpsExample PORT BAUD Garmin|NMEA0183
	/// </summary>
	public class MainForm : Form
	{
		/// <summary>
		/// Created with the form and released in the FormClosed handler, so each form owns exactly
		/// one toolkit and one open port.
		/// </summary>
		private GPSToolKit m_GPS = new GPSToolKit();
		private ListBox m_Events = new ListBox();

		public MainForm(string portName, int baudRate, Protocol protocol)
		{
			Text = "GPSToolKit on " + portName;
			Width = 640;
			Height = 400;
			m_Events.Dock = DockStyle.Fill;
			Controls.Add(m_Events);

			// The handlers belong to this form, so the toolkit runs them on its UI thread.
			m_GPS.GPSConnected += OnGPSConnected;
			m_GPS.GPSDisconnected += OnGPSDisconnected;
			m_GPS.PositionUpdate += OnPositionUpdate;
			m_GPS.SatelliteUpdate += OnSatelliteUpdate;
			m_GPS.NavigationUpdate += OnNavigationUpdate;
			m_GPS.RawDataReceived += OnRawDataReceived;
			// Opening in Load rather than in the constructor means the form's window exists before
			// the first event is passed to its thread.
			Load += delegate { m_GPS.Open(portName, baudRate, protocol); };
			// Dispose releases the port when the window closes; without it the port would stay
			// held until the process ends.
			FormClosed += delegate { m_GPS.Dispose(); };
		}

		/// <summary>
		/// Every handler funnels through here, so each line gets the same clock prefix, for example
		/// "14:02:07 Connected".
		/// </summary>
		private void ShowEvent(string text)
		{
			m_Events.Items.Add(DateTime.Now.ToString("HH:mm:ss ") + text);
			// Moving TopIndex to the last item keeps the newest event in view as the list grows.
			m_Events.TopIndex = m_Events.Items.Count - 1;
		}

		private void OnGPSConnected(object sender, EventArgs e)
		{
			ShowEvent("Connected");
		}

		private void OnGPSDisconnected(object sender, EventArgs e)
		{
			ShowEvent("Disconnected");
		}

		private void OnPositionUpdate(object sender, PositionUpdateEventArgs e)
		{
			// Speed is shown to one decimal in km/h and course rounded to whole degrees.
			ShowEvent("Position " + e.Position.Latitude.ToDegreesMinutesString() + " " + e.Position.Longitude.ToDegreesMinutesString() +
				", " + e.Speed.ValueInKPH.ToString("0.0") + " km/h, course " + e.TrueCourse.ValueInDegrees.ToString("0") + "°");
		}

		private void OnSatelliteUpdate(object sender, SatelliteUpdateEventArgs e)
		{
			ShowEvent("Satellites in view: " + e.Satellites.Count);
		}

		private void OnNavigationUpdate(object sender, NavigationUpdateEventArgs e)
		{
			ShowEvent("Navigation to " + e.NavData.DestWptName + ": " + e.NavData.DistanceToDestWpt.ValueInNauticalMiles.ToString("0.00") + " nm");
		}

		private void OnRawDataReceived(object sender, RawDataReceivedEventArgs e)
		{
			// Trim drops the line ending that the raw text keeps, as the NMEA raw-data test shows
			// with its trailing CR LF.
			ShowEvent("Raw " + e.RawDataString.Trim());
		}

		[STAThread]
		public static void Main(string[] args)
		{
			// Any other argument count prints the usage and exits without opening a window.
			if (args.Length != 3)
			{
				Console.Error.WriteLine("usage: GpsExample PORT BAUD Garmin|NMEA0183");
				return;
			}
			// int.Parse and Enum.Parse throw on a non-numeric baud rate or a protocol name that is
			// not a Protocol member, so bad input ends the program before the form appears.
			Application.Run(new MainForm(args[0], int.Parse(args[1]), (Protocol)Enum.Parse(typeof(Protocol), args[2])));
		}
	}
}
