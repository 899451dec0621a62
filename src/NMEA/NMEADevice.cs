using System;
using System.Collections;
using System.Threading;
using PelnoTia.GPSToolKit.Collections;
using PelnoTia.GPSToolKit.Exceptions;
using PelnoTia.GPSToolKit.Serial;
using PelnoTia.GPSToolKit.NMEA.Sentences;

namespace PelnoTia.GPSToolKit.NMEA
{
	/// <summary>
	/// Serial-port driver for an NMEA 0183 receiver: reads its sentences, merges them into
	/// position, satellite and navigation data, and keeps a connection watchdog.
	/// </summary>
	internal class NMEADevice : PelnoTia.GPSToolKit.GPSDevice
	{
		private SerialPort m_SerialPort;

		/// <summary>
		/// Bytes received after the last complete line.
		/// </summary>
		private System.IO.MemoryStream m_Received = new System.IO.MemoryStream();

		private System.Threading.Timer ConnectionTimer;

		/// <summary>
		/// Starts the watchdog and opens the port; a failure closes the port and rethrows.
		/// </summary>
		public NMEADevice(string PortName, int BaudRate, GPSToolKit.GPSConnectedHandler GPSConnected, GPSToolKit.GPSDisconnectedHandler GPSDisconnected, GPSToolKit.PositionUpdateHandler PositionUpdate, GPSToolKit.SatelliteUpdateHandler SatelliteUpdate, GPSToolKit.NavigationUpdateHandler NavigationUpdate, GPSToolKit.RawDataReceivedHandler RawDataReceived)
		{
			try
			{
				m_GPSConnectedHandler = GPSConnected;
				m_GPSDisconnectedHandler = GPSDisconnected;
				m_PositionUpdateHandler = PositionUpdate;
				m_SatelliteUpdateHandler = SatelliteUpdate;
				m_NavigationUpdateHandler = NavigationUpdate;
				m_RawDataReceivedHandler = RawDataReceived;

				// Every sentence pushes the watchdog back, so it only fires after 5 seconds of
				// silence. It starts before the port opens, since sentences may arrive at once.
				ConnectionTimer = new Timer(new System.Threading.TimerCallback(OnConnectionTimer), null, 5000, 5000);

				m_SerialPort = new SerialPort();
				m_SerialPort.BaudRate = BaudRate;
				m_BaudRate = BaudRate;
				m_SerialPort.DataReceived += new EventHandler(OnDataReceived);

				m_SerialPort.Open(PortName);
			}
			catch
			{
				Dispose(true);
				throw;
			}
		}

		/// <summary>
		/// Raises the disconnect event once and clears the last position.
		/// </summary>
		private void OnConnectionTimer(object s)
		{
			if (m_GPSConnected)
			{
				m_GPSConnected = false;
				OnGPSDisconnected();
				m_PVT = new PVTData();
			}
		}

		/// <summary>
		/// Reads every waiting byte and handles each line completed by a LF.
		/// </summary>
		private void OnDataReceived(object sender, EventArgs e)
		{
			lock (m_Received)
			{
				int count;
				while ((count = m_SerialPort.BytesUsedRQ()) > 0)
				{
					byte[] bytes = m_SerialPort.ReadBinary(count, 500);
					for (int i = 0; i < bytes.Length; ++i)
					{
						m_Received.WriteByte(bytes[i]);
						if (bytes[i] == '\n')
						{
							byte[] line = m_Received.ToArray();
							m_Received.SetLength(0);

							// A line without '$' is the tail of a sentence begun before the port
							// was opened.
							int start = Array.IndexOf(line, (byte)'$');
							if (start >= 0)
							{
								byte[] raw = new byte[line.Length - start];
								Array.Copy(line, start, raw, 0, raw.Length);

								// A sentence that fails to parse, or whose checksum is wrong, is
								// skipped; an exception from an event handler would otherwise end the
								// port's reader thread.
								try
								{
									OnSentenceReceived(raw);
								}
								catch{}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Handles one sentence, its CR LF included in RawData; throws when it fails to parse.
		/// </summary>
		private void OnSentenceReceived(byte[] RawData)
		{
			string text = System.Text.Encoding.Default.GetString(RawData);

			ConnectionTimer.Change(5000, 5000);

			if (m_GPSConnected == false)
			{
				m_GPSConnected = true;
				OnGPSConnected();
			}

			OnRawDataReceived(new RawDataReceivedEventArgs(text, RawData));

			NMEASentence sentence;
			string sentenceText = text.TrimEnd('\r', '\n');
			if (sentenceText.StartsWith("$GPGGA,"))
				sentence = new GPGGASentence(sentenceText);
			else if (sentenceText.StartsWith("$GPRMC,"))
				sentence = new GPRMCSentence(sentenceText);
			else if (sentenceText.StartsWith("$GPGLL,"))
				sentence = new GPGLLSentence(sentenceText);
			else if (sentenceText.StartsWith("$GPGSA,"))
				sentence = new GPGSASentence(sentenceText);
			else if (sentenceText.StartsWith("$GPGSV,"))
				sentence = new GPGSVSentence(sentenceText);
			else if (sentenceText.StartsWith("$GPRMB,"))
				sentence = new GPRMBSentence(sentenceText);
			else if (sentenceText.StartsWith("$GPBOD,"))
				sentence = new GPBODSentence(sentenceText);
			else if (sentenceText.StartsWith("$GPRTE,"))
				sentence = new GPRTESentence(sentenceText);
			else
				return;

			if (sentence is GPGGASentence || sentence is GPRMCSentence || sentence is GPGLLSentence || sentence is GPGSASentence)
			{
				m_PVT = new NMEAPVTData(sentence).MergePVTData(m_PVT);

				// GSA carries no position.
				if (!(sentence is GPGSASentence))
					OnPositionUpdate(new PositionUpdateEventArgs(m_PVT));
			}

			if (sentence is GPGSVSentence || sentence is GPGSASentence)
			{
				SortedList satellites = new NMEASatData(sentence).MergeSatData(null);

				if (sentence is GPGSVSentence && ((GPGSVSentence)sentence).LastSentenceInSet)
				{
					m_Satellites = new SatelliteCollection(satellites);
					OnSatelliteUpdate(new SatelliteUpdateEventArgs(satellites));
				}
			}

			// An RTE set changes the navigation data only with its last sentence.
			if (sentence is GPRMBSentence || sentence is GPBODSentence || sentence is GPRTESentence)
			{
				m_NavData = new NMEANavData(sentence).MergeNavData(m_NavData);

				if (!(sentence is GPRTESentence) || ((GPRTESentence)sentence).LastWptInSet)
					OnNavigationUpdate(new NavigationUpdateEventArgs(m_NavData));
			}
		}

		/// <summary>
		/// NMEA 0183 carries no product data.
		/// </summary>
		public override GPSInfo GetGPSInfo()
		{
			throw new DeviceInfoNotAvailableException();
		}

		/// <summary>
		/// Stops the watchdog and closes the port only once.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!this.m_disposed)
			{
				if (ConnectionTimer != null)
					ConnectionTimer.Dispose();
				m_SerialPort.Close();
			}
			this.m_disposed = true;
		}

		public override int WriteRawBinaryToGPS(byte[] WriteBuffer)
		{
			return m_SerialPort.WriteBinary(WriteBuffer);
		}

		public override bool IsPortOpen
		{
			get
			{
				// A zero handle means the port is not open.
				return m_SerialPort.m_hCom != IntPtr.Zero;
			}
		}

		public override string PortName
		{
			get
			{
				return m_SerialPort.m_strPortName;
			}
		}

		public override bool IsGPSConnected
		{
			get
			{
				return this.m_GPSConnected;
			}
		}
	}
}
