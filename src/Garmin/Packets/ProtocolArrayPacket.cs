using System;

namespace PelnoTia.GPSToolKit.Garmin.Packets
{
	/// <summary>
	/// One record of the protocol array: a tag ('P', 'L', 'A' or 'D') and a protocol number.
	/// </summary>
	internal class ProtocolData
	{
		public byte Tag;
		public UInt16 Data;

		public ProtocolData( byte Tag, UInt16 Data )
		{
			this.Tag = Tag;
			this.Data = Data;
		}
	}

	/// <summary>
	/// The protocols and data types the device supports, sent after its product data.
	/// </summary>
	internal class ProtocolArrayPacket : GarminPacket
	{
		public ProtocolData[] ProtocolDataArray;

		/// <summary>
		/// The data is a run of 3-byte records; a trailing partial record is ignored.
		/// </summary>
		public ProtocolArrayPacket( byte[] packet )
		{
			SetRawData( packet );

			ProtocolDataArray = new ProtocolData[ RawData.Length / 3 ];
			for( int i = 0; i < ProtocolDataArray.Length; i++ )
			{
				ProtocolDataArray[ i ] = new ProtocolData( RawData[ i * 3 ],
					BitConverter.ToUInt16( RawData, i * 3 + 1 ) );
			}
		}
	}
}
