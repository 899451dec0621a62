using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;

// The tests share process-wide state (the library's events, the stand-in receivers), so they run
// one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PelnoTia.GPSToolKit.Tests
{
	/// <summary>
	/// Runs the stand-in GPS receiver (stubs/GpsDevice, copied beside the tests) on a fresh
	/// pseudo-terminal link, for the library to open as its port.
	/// </summary>
	internal sealed class StandInReceiver : IDisposable
	{
		/// <summary>
		/// The product id the Garmin stand-in reports (as stubs/GpsDevice/Program.cs sends it).
		/// </summary>
		public const int ProductID = 999;
		/// <summary>
		/// The software version the Garmin stand-in reports.
		/// </summary>
		public const int SoftwareVersion = 310;
		/// <summary>
		/// The product description the Garmin stand-in reports.
		/// </summary>
		public const string ProductDescription = "GpsDevice stand-in";

		private const int ReadyTimeoutMsecs = 15000;

		private Process m_process;

		/// <summary>
		/// The port name to open: a link to the receiver's pseudo-terminal.
		/// </summary>
		public string Port { get; private set; }

		private StandInReceiver(string mode, params string[] arguments)
		{
			Port = Path.Combine(Path.GetTempPath(), "gpsdevice-" + Guid.NewGuid().ToString("N"));
			// CodeBase, not Location: xunit runs a shadow copy of the test assembly, and GpsDevice.exe
			// is not beside that copy.
			string tests = Path.GetDirectoryName(new Uri(typeof(StandInReceiver).Assembly.CodeBase).LocalPath);
			string exe = Path.Combine(tests, "GpsDevice.exe");
			ProcessStartInfo info = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\" {3}", exe, mode, Port, string.Join(" ", arguments)));
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			m_process = Process.Start(info);
			DateTime deadline = DateTime.UtcNow.AddMilliseconds(ReadyTimeoutMsecs);
			while (true)
			{
				Task<string> line = m_process.StandardOutput.ReadLineAsync();
				int left = (int)(deadline - DateTime.UtcNow).TotalMilliseconds;
				if (left <= 0 || !line.Wait(left))
				{
					Stop();
					throw new TimeoutException("The stand-in GPS receiver did not get ready: " + info.Arguments);
				}
				if (line.Result == null)
				{
					m_process.WaitForExit();
					throw new InvalidOperationException("The stand-in GPS receiver ended before it was ready: " + info.Arguments);
				}
				if (line.Result.Contains("ready"))
				{
					return;
				}
			}
		}

		/// <summary>
		/// A Garmin unit at the given place (degrees, metres) moving at the given east and north
		/// speeds (m/s).
		/// </summary>
		public static StandInReceiver Garmin(double lat, double lon, double alt, double east, double north)
		{
			return new StandInReceiver("garmin", Text(lat), Text(lon), Text(alt), Text(east), Text(north));
		}

		/// <summary>
		/// An NMEA 0183 receiver sending the lines of <paramref name="file"/> over and over.
		/// </summary>
		public static StandInReceiver Nmea(string file)
		{
			return new StandInReceiver("nmea", "\"" + file + "\"");
		}

		/// <summary>
		/// Kills the receiver, waits for it to end and removes its link.
		/// </summary>
		public void Stop()
		{
			if (!m_process.HasExited)
			{
				m_process.Kill();
			}
			m_process.WaitForExit();
			File.Delete(Port);
		}

		/// <summary>
		/// Stops the receiver.
		/// </summary>
		public void Dispose()
		{
			Stop();
		}

		private static string Text(double value)
		{
			return value.ToString("R", CultureInfo.InvariantCulture);
		}
	}
}
