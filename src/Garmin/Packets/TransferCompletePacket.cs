using System;
using PelnoTia.GPSToolKit.Garmin.Protocols;

namespace PelnoTia.GPSToolKit.Garmin.Packets
{
	/// <summary>
	/// Description of GarminTransferCompletePacket.
	/// </summary>
	internal class TransferCompletePacket : GarminPacket
	{
		private CommandIDTable.Commands m_CommandID;

		/// <summary>
		/// Constructs a GarminTransferCompletePacket object from a received
		/// data packet.
		/// </summary>
		/// <param name="packet">TransferComplete packet received from GPS.</param>
		public TransferCompletePacket( byte[] packet )
		{
			// Save the packet in RawData for future reference
			SetRawData( packet );

			// Convert command ID
			m_CommandID = 
				(CommandIDTable.Commands) BitConverter.ToUInt16( RawData, 0 );
		}

		/// <summary>
		/// Constructs a GarminTransferCompletePacket object from a command ID.
		/// </summary>
		/// <param name="command">Command for which the transfer is being 
		/// completed.</param>
		public TransferCompletePacket( CommandIDTable.Commands command )
		{
			m_CommandID = command;

			// The raw data is the two-byte ID of the command, the same layout the other
			// constructor reads back.
			RawData = BitConverter.GetBytes( 
				CommandIDTable.GetCommandID( command ) );
		}

		/// <summary>
		/// Returns the command ID of the last transfer. 
		/// </summary>
		/// <example>
		/// <code>
		/// A_COMPLETE_XFER_CMD would mean that the routes, waypoints, trip 
		/// points, or proximity waypoints were completely transferred.
		/// </code>
		/// </example>
		public ushort CommandID
		{
			get
			{
				// The ID is mapped back through CommandIDTable rather than read from the raw
				// bytes.
				return CommandIDTable.GetCommandID( m_CommandID );
			}
		}
	}
}
