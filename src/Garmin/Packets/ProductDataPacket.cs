using System;
using System.Text;

namespace PelnoTia.GPSToolKit.Garmin.Packets
{
	/// <summary>
	/// Wrapper class around ProductData packet returned from GPS.
	/// </summary>
	/// <remarks>
	/// This packet is really weird.  The GPS guide does not say anything 
	/// about the packet ID, it just says the data size.  This packet is 
	/// returned by devices that use the Garmin interface.<br>Byte 0 = 0xFF; unknown.</br>
	/// <br>Byte 1 = 0x19; probably length.</br>
	/// <br>bytes 2-3 = DevID, so far (0x37 = Legend CX, 0x42 = Rino 120, 
	/// 0x52 = Forerunner 301, 0x53 = G12, 0x62 = G3, 0x7f = GPSMap 76,
	/// 0x80 = GPSMap 76 w/diff, 0x81 = GPSMap 168, 0x88 = eTrex High Sensitivity)</br>
	/// <br>byte 3 = 0x00; Unknown.</br>
	/// <br>byte 4 = 0x00; Unknown.</br>
	/// <br>byte 5 = 0x03; Probably first two digits of software version.</br>
	/// <br>byte 6 = 0x00; Probably third digit of software version?</br>
	/// <br>bytes 7-25 = GPS device ID.</br>
	/// </remarks>
	internal class ProductDataPacket : GarminPacket
	{
		public int ProductID;
		public int SoftwareVersion;
		public string ProductDescription;
		public ProductDataPacket( byte[] packet )
		{
			SetRawData( packet );
			// Product ID and software version are each read as two bytes in the machine's byte
			// order, at offsets 3 and 5.
			ProductID = BitConverter.ToUInt16( packet, 3 );
			SoftwareVersion = BitConverter.ToUInt16( packet, 5 );
			// Don't need Encoding to copy;  Just use default instead.
			Encoding enc = Encoding.Default;
			// Encoding.Default is the system ANSI code page, so description text outside that page
			// may decode differently between machines.
			int EndIndex, i;

			// The description ends at the first zero byte.
			for( i = 7; i < packet.Length; i++ )
			{
				if( packet[ i ] == 0 ) break;
			}
			// With no zero byte the description runs to the end of the packet; with a zero at byte
			// 7 it is empty.
			EndIndex = i;
			ProductDescription = enc.GetString( packet, 
				7, 
				EndIndex - 7 );
		}
		/// <summary>
		/// Product data reports 0xff here in place of an ID carried in its bytes.
		/// </summary>
		public override byte PacketID
		{
			get
			{
				return 0xff;
			}
		}
	}
}
