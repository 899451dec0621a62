/*
 * Two detection exceptions, each carrying a fixed message that points to the other way of
 * connecting: auto-detection after a failed port check, or opening a port directly.
 */
using System;

namespace PelnoTia.GPSToolKit
{
	namespace Exceptions
	{
		public class NoGPSDetectedException : System.ApplicationException
		{
			public NoGPSDetectedException() : base("Unable to detect GPS on the specified port with the baudrate/protocol combination specified (if any).  You may be able to detect the GPS using AutoDetectGPS."){}
		}

		public class GPSAutoDetectException : System.ApplicationException
		{
			public GPSAutoDetectException() : base("Unable to automatically detect GPS.  You may still be able to open a port directly using the Open() method.") {}
		}
	}
}
