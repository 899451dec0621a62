using System;
using PelnoTia.GPSToolKit.Garmin.Packets;

namespace PelnoTia.GPSToolKit.Garmin.Waypoints
{
	/// <summary>
	/// A Garmin Waypoint with the attributes defined in waypoint type D108: 48 fixed bytes
	/// (class 0, colour 1, dspl 2, attr 3, smbl 4, subclass 6, lat 24, lon 28, alt 32, dpth 36,
	/// dist 40, state 44, cc 46), then the null-terminated ident, comment, facility, city, addr
	/// and cross_road.
	/// </summary>
	internal class D108_Waypoint : GarminWaypoint
	{
		#region private members
		/// <summary>
		/// Marker the format uses for an unknown altitude, depth or distance.
		/// </summary>
		private const float UNKNOWN_VALUE = 1.0E+25f;

		/// <summary>
		/// The colour byte that stands for the device's default colour.
		/// </summary>
		private const byte DEFAULT_COLOR = 0xFF;

		private const int STRINGS_OFFSET = 48;

		private Waypoint m_Waypoint;
		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="p">Received waypoint (or route waypoint) packet.</param>
		public D108_Waypoint(WaypointDataPacket p)
		{
			RawData = p.RawData;

			GarminPosition pos = new GarminPosition(BitConverter.ToInt32(RawData, 24), BitConverter.ToInt32(RawData, 28));
			Position position = new Position(pos.Latitude, pos.Longitude);
			float alt = BitConverter.ToSingle(RawData, 32);
			if (alt != UNKNOWN_VALUE)
			{
				position.Altitude = new Altitude(alt);
			}

			Waypoint.WaypointColor color = (Waypoint.WaypointColor)RawData[1];
			if (RawData[1] == DEFAULT_COLOR)
			{
				color = Waypoint.WaypointColor.DefaultColor;
			}

			int index = STRINGS_OFFSET;
			string ident = ReadString(ref index);
			string comment = ReadString(ref index);

			m_Waypoint = new Waypoint(ident, position, (Waypoint.WaypointSymbol)BitConverter.ToUInt16(RawData, 4), color, comment);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="Wpt">Waypoint to send to the device.</param>
		public D108_Waypoint(Waypoint Wpt)
		{
			m_Waypoint = Wpt;
			BuildRawData();
		}

		/// <summary>
		/// Reads the null-terminated string at index and moves index past its terminator.
		/// </summary>
		private string ReadString(ref int index)
		{
			int trmIdx = Array.IndexOf<byte>(RawData, (byte)0, index);
			string s = System.Text.Encoding.Default.GetString(RawData, index, trmIdx - index);
			index = trmIdx + 1;
			return s;
		}

		/// <summary>
		/// Construct RawData array.
		/// </summary>
		private void BuildRawData()
		{
			System.Text.Encoding enc = System.Text.Encoding.Default;
			byte[] ident = enc.GetBytes(m_Waypoint.Name);
			byte[] comment = enc.GetBytes(m_Waypoint.Comment);

			// The fixed part, ident and comment with their terminators, and four empty strings
			// (facility, city, addr, cross_road) that are a terminator each.
			RawData = new byte[STRINGS_OFFSET + ident.Length + 1 + comment.Length + 1 + 4];

			// wpt_class 0 (user waypoint) at 0 and dspl 0 at 2 stay zero.
			if (m_Waypoint.Color == Waypoint.WaypointColor.DefaultColor)
			{
				RawData[1] = DEFAULT_COLOR;
			}
			else
			{
				RawData[1] = (byte)m_Waypoint.Color;
			}
			RawData[3] = 0x60;
			BitConverter.GetBytes((ushort)m_Waypoint.Symbol).CopyTo(RawData, 4);

			// subclass: six 0x00 bytes (already zero) then twelve 0xFF bytes.
			for (int i = 12; i < 24; i++)
			{
				RawData[i] = 0xFF;
			}

			GarminPosition pos = new GarminPosition(m_Waypoint.Position);
			BitConverter.GetBytes(pos.LatitudeInSemicircles).CopyTo(RawData, 24);
			BitConverter.GetBytes(pos.LongitudeInSemicircles).CopyTo(RawData, 28);

			float alt = UNKNOWN_VALUE;
			if (m_Waypoint.Position.Altitude.IsValid)
			{
				alt = (float)m_Waypoint.Position.Altitude.ValueInMeters;
			}
			BitConverter.GetBytes(alt).CopyTo(RawData, 32);
			BitConverter.GetBytes(UNKNOWN_VALUE).CopyTo(RawData, 36);
			BitConverter.GetBytes(UNKNOWN_VALUE).CopyTo(RawData, 40);

			// state and cc: two spaces each.
			enc.GetBytes("    ").CopyTo(RawData, 44);

			ident.CopyTo(RawData, STRINGS_OFFSET);
			comment.CopyTo(RawData, STRINGS_OFFSET + ident.Length + 1);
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
