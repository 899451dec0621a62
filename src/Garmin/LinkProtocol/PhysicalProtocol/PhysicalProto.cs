namespace PelnoTia.GPSToolKit.Garmin.LinkProtocol.PhysicalProtocol
{
	/// <summary>
	/// Byte values of the physical layer's frame: DLE, id, size, data, checksum, DLE, ETX.
	/// </summary>
	internal class PhysicalProto
	{
		/// <summary>
		/// Starts and ends a frame; a size, data or checksum byte of this value is sent twice.
		/// </summary>
		public const byte DLE = (byte)ASCIIValues.DLE;

		/// <summary>
		/// The last byte of a frame.
		/// </summary>
		public const byte ETX = (byte)ASCIIValues.ETX;

		/// <summary>
		/// The frame bytes besides the data: DLE, id, size, checksum, DLE, ETX.
		/// </summary>
		public const byte FIXED_PACKET_FIELDS_LEN = 6;
	}
}
