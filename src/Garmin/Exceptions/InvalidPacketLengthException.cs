using System;

namespace PelnoTia.GPSToolKit.Garmin.Exceptions
{
	/// <summary>
	/// Summary description for InvalidPacketLengthException.
	/// </summary>
	internal class InvalidPacketLengthException : ApplicationException
	{
		/// <summary>
		/// Thrown when a packet's length does not match what is expected.
		/// </summary>
		public InvalidPacketLengthException() : base("Packet length is invalid")
		{
		}

	}
}
