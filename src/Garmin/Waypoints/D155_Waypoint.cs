using System;
using PelnoTia.GPSToolKit.Garmin.Packets;

namespace PelnoTia.GPSToolKit.Garmin.Waypoints
{
	/// <summary>
	/// A Garmin Waypoint with the attributes defined in waypoint type D155 (127 bytes): ident 0,
	/// lat 6, lon 10, cmnt 18, dst 58, name 62, city 92, state 116, alt 118, cc 120, wpt_class
	/// 123, smbl 124, dspl 126. Text fields have a fixed length and are padded with spaces.
	/// </summary>
	internal class D155_Waypoint : GarminWaypoint
	{
		#region private members
		private const int IDENT_LENGTH = 6;
		private const int COMMENT_LENGTH = 40;

		/// <summary>
		/// usr_wpt_class: the class of waypoints the user creates.
		/// </summary>
		private const byte USER_WAYPOINT_CLASS = 4;

		/// <summary>
		/// dspl_smbl_name: the device shows the symbol with the ident.
		/// </summary>
		private const byte DISPLAY_SYMBOL_AND_NAME = 3;

		private Waypoint m_Waypoint;
		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="p">Received waypoint (or route waypoint) packet.</param>
		public D155_Waypoint(WaypointDataPacket p)
		{
			RawData = p.RawData;

			GarminPosition pos = new GarminPosition(BitConverter.ToInt32(RawData, 6), BitConverter.ToInt32(RawData, 10));
			// The format has no mark for an unknown altitude, so it is always taken.
			Position position = new Position(pos.Latitude, pos.Longitude, BitConverter.ToInt16(RawData, 118));

			// The Waypoint's name is the ident, which is what the device lists and routes refer
			// to; the 30-character name field is the facility name.
			m_Waypoint = new Waypoint(ReadField(0, IDENT_LENGTH), position,
				(Waypoint.WaypointSymbol)BitConverter.ToUInt16(RawData, 124),
				Waypoint.WaypointColor.DefaultColor, ReadField(18, COMMENT_LENGTH));
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="Wpt">Waypoint to send to the device.</param>
		public D155_Waypoint(Waypoint Wpt)
		{
			m_Waypoint = Wpt;
			BuildRawData();
		}

		private string ReadField(int offset, int length)
		{
			return System.Text.Encoding.Default.GetString(RawData, offset, length).TrimEnd(' ');
		}

		/// <summary>
		/// Writes text into a fixed field, cut or padded with spaces to its length.
		/// </summary>
		private void WriteField(string text, int offset, int length)
		{
			System.Text.Encoding.Default.GetBytes(text.PadRight(length, ' '), 0, length, RawData, offset);
		}

		/// <summary>
		/// Construct RawData array. The unused fields and dst stay zero.
		/// </summary>
		private void BuildRawData()
		{
			RawData = new byte[127];

			WriteField(m_Waypoint.Name, 0, IDENT_LENGTH);

			GarminPosition pos = new GarminPosition(m_Waypoint.Position);
			BitConverter.GetBytes(pos.LatitudeInSemicircles).CopyTo(RawData, 6);
			BitConverter.GetBytes(pos.LongitudeInSemicircles).CopyTo(RawData, 10);

			WriteField(m_Waypoint.Comment, 18, COMMENT_LENGTH);
			// name, city, state
			WriteField(String.Empty, 62, 56);

			if (m_Waypoint.Position.Altitude.IsValid)
			{
				BitConverter.GetBytes((short)m_Waypoint.Position.Altitude.ValueInMeters).CopyTo(RawData, 118);
			}
			WriteField(String.Empty, 120, 2);

			RawData[123] = USER_WAYPOINT_CLASS;
			BitConverter.GetBytes((ushort)m_Waypoint.Symbol).CopyTo(RawData, 124);
			RawData[126] = DISPLAY_SYMBOL_AND_NAME;
		}

		/// <summary>
		/// Converts Garmin Waypoint to a (GPS ToolKit) Waypoint.
		/// </summary>
		/// <returns>
		///     Waypoint
		/// </returns>
		public override Waypoint ToWaypoint()
		{
			return m_Waypoint;
		}
	}
}
