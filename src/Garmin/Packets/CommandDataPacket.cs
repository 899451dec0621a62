/*
 * Garmin packet holding one command, built either from a received raw packet or from a command
 * enum that is looked up in CommandIDTable.
 */
using System;
using PelnoTia.GPSToolKit.Garmin.Packets;

namespace PelnoTia.GPSToolKit.Garmin.Packets
{

	internal class CommandDataPacket : GarminPacket
	{
		public ushort CommandID;
		public CommandDataPacket(byte[] packet)
		{
			SetRawData(packet);	//raw data is command ID
		}
		
		public CommandDataPacket(CommandIDTable.Commands command) : base()
		{
			CommandID = CommandIDTable.GetCommandID(command);

			// The ID is a ushort, so the payload is two bytes in BitConverter's host byte order.
			RawData = BitConverter.GetBytes(CommandID);
		}		
	}
}
