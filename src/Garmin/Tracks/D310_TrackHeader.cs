using System;
using PelnoTia.GPSToolKit.Garmin.Packets;

namespace PelnoTia.GPSToolKit.Garmin.Tracks
{
	/// <summary>
	/// A Garmin Track Header with the attributes defined in type D310: display flag at 0, colour
	/// at 1, null-terminated ident from 2.
	/// </summary>
	internal class D310_TrackHeader : GarminTrackHeader
	{
		/// <summary>
		/// The colour byte that stands for the device's default colour.
		/// </summary>
		private const byte DEFAULT_COLOR = 0xFF;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="p">Raw Data Packet for Track Header.</param>
		public D310_TrackHeader(TrackHeaderPacket p)
		{
			RawData = p.RawData;

			System.Text.Encoding enc = System.Text.Encoding.Default;
			// The ident ends at the first zero byte, or with the data when there is none.
			int trmIdx = Array.IndexOf<byte>(RawData, (byte)0, 2);
			if (trmIdx < 0)
			{
				trmIdx = RawData.Length;
			}
			Name = enc.GetString(RawData, 2, trmIdx - 2);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="name">Name of track.</param>
		/// <param name="color">Colour of the track; DefaultColor leaves it to the device.</param>
		/// <param name="display">Whether the device shows the track on its map.</param>
		public D310_TrackHeader(string name, Waypoint.WaypointColor color, bool display)
		{
			Name = name;

			byte[] ident = System.Text.Encoding.Default.GetBytes(name);
			// Display flag, colour, ident and its terminating zero byte.
			RawData = new byte[ident.Length + 3];
			RawData[0] = Convert.ToByte(display);
			RawData[1] = (color == Waypoint.WaypointColor.DefaultColor) ? DEFAULT_COLOR : (byte)color;
			ident.CopyTo(RawData, 2);
		}
	}
}
