using System;

namespace PelnoTia.GPSToolKit.Garmin.Exceptions
{
	/// <summary>
	/// Summary description for ACKNotReceivedException.
	/// </summary>
	internal class ACKNotReceivedException : ApplicationException
	{
		/// <summary>
		/// Thrown when the device does not acknowledge a packet.
		/// </summary>
		public ACKNotReceivedException() : base( "No ACK was received from device")
		{
		}
	}
}
