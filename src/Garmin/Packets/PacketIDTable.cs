/*
 * Maps packet classes to their L001 ids in both directions: a static table, filled once from class
 * to id, serves packets being sent, and a switch on the id byte of a received frame builds the
 * matching class. The table and the switch list the ids separately, and Product_Rqst appears only
 * in the table.
 */
using System;
using System.Collections;

namespace PelnoTia.GPSToolKit.Garmin.Packets
{
	/// <summary>
	/// The L001 link protocol's packet ids, from a packet class to its id and back.
	/// </summary>
	internal class PacketIDTable
	{
		private const byte Command_Data = 10;
		private const byte Xfer_Cmplt = 12;
		private const byte Records = 27;
		private const byte Rte_Hdr = 29;
		private const byte Rte_Wpt_Data = 30;
		private const byte Trk_Data = 34;
		private const byte Wpt_Data = 35;
		private const byte Pvt_Data = 51;
		private const byte Rte_Link_Data = 98;
		private const byte Trk_Hdr = 99;
		private const byte Protocol_Array = 253;
		private const byte Product_Rqst = 254;
		private const byte Product_Data = 255;

		/// <summary>
		/// Keys are packet classes and values are boxed bytes; Hashtable.Add throws if a class is
		/// added twice.
		/// </summary>
		private static Hashtable PacketIDs = new Hashtable();

		static PacketIDTable()
		{
			PacketIDs.Add(typeof(CommandDataPacket), Command_Data);
			PacketIDs.Add(typeof(TransferCompletePacket), Xfer_Cmplt);
			PacketIDs.Add(typeof(RecordsPacket), Records);
			PacketIDs.Add(typeof(RouteHeaderPacket), Rte_Hdr);
			PacketIDs.Add(typeof(RouteWaypointDataPacket), Rte_Wpt_Data);
			PacketIDs.Add(typeof(TrackPointDataPacket), Trk_Data);
			PacketIDs.Add(typeof(WaypointDataPacket), Wpt_Data);
			PacketIDs.Add(typeof(PVTDataPacket), Pvt_Data);
			PacketIDs.Add(typeof(RouteLinkPacket), Rte_Link_Data);
			PacketIDs.Add(typeof(TrackHeaderPacket), Trk_Hdr);
			PacketIDs.Add(typeof(ProtocolArrayPacket), Protocol_Array);
			PacketIDs.Add(typeof(ProductRequestPacket), Product_Rqst);
			PacketIDs.Add(typeof(ProductDataPacket), Product_Data);
		}

		/// <summary>
		/// The id sent with packets of this class.
		/// </summary>
		public static byte GetPacketID(Type PacketType)
		{
			// The byte cast works only because the constants are bytes; it unboxes the stored
			// value. Only classes added in the static constructor may be passed.
			return (byte)PacketIDs[PacketType];
		}

		/// <summary>
		/// Builds the packet class of a received frame (DLE, id, size, data, checksum, DLE, ETX);
		/// null when no class takes that id.
		/// </summary>
		public static GarminPacket CreatePacket(byte[] RawPacket)
		{
			// Index 0 of the frame is DLE, so index 1 is the id.
			switch (RawPacket[1])
			{
				case Command_Data:
					return new CommandDataPacket(RawPacket);
				case Xfer_Cmplt:
					return new TransferCompletePacket(RawPacket);
				case Records:
					return new RecordsPacket(RawPacket);
				case Rte_Hdr:
					return new RouteHeaderPacket(RawPacket);
				case Rte_Wpt_Data:
					return new RouteWaypointDataPacket(RawPacket);
				case Trk_Data:
					return new TrackPointDataPacket(RawPacket);
				case Wpt_Data:
					return new WaypointDataPacket(RawPacket);
				case Pvt_Data:
					return new PVTDataPacket(RawPacket);
				case Rte_Link_Data:
					return new RouteLinkPacket(RawPacket);
				case Trk_Hdr:
					return new TrackHeaderPacket(RawPacket);
				case Protocol_Array:
					return new ProtocolArrayPacket(RawPacket);
				case Product_Data:
					return new ProductDataPacket(RawPacket);
				// A Product_Rqst frame and any unlisted id land here, and Link then raises no
				// OnPacketReceived event for them.
				default:
					return null;
			}
		}
	}
}
