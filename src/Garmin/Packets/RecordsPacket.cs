using System;

namespace PelnoTia.GPSToolKit.Garmin.Packets
{
	/// <summary>
	/// Starts a transfer: the number of data packets that follow, the transfer complete packet
	/// not counted.
	/// </summary>
	internal class RecordsPacket : GarminPacket
	{
		public RecordsPacket( byte[] packet )
		{
			SetRawData( packet );
		}

		/// <summary>
		/// The data is the count as a two-byte number, in machine byte order.
		/// </summary>
		public RecordsPacket( UInt16 NumRecords )
		{
			RawData = BitConverter.GetBytes( NumRecords );
		}
	}
}
