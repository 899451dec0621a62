/*
 * Checks the Garmin record layouts by building raw records byte by byte, wrapping them in link
 * frames with Frame, and reading them through the packet and format classes. It also writes
 * waypoints and track headers with those classes and reads them back or compares their bytes. The
 * colour values used in the tests are 9 for Red and 255 for the default colour, in both waypoints
 * and track headers.
 */
using System;
using System.Linq;
using System.Text;
using PelnoTia.GPSToolKit.Garmin.Packets;
using PelnoTia.GPSToolKit.Garmin.Tracks;
using PelnoTia.GPSToolKit.Garmin.Waypoints;
using Xunit;

namespace PelnoTia.GPSToolKit.Tests
{
	/// <summary>
	/// The Garmin waypoint (D108, D155) and track header (D310) formats, read from records laid
	/// out by hand after the device interface specification and written back.
	/// </summary>
	public class GarminDataFormatTests
	{
		private const byte WPT_DATA = 35;
		private const byte TRK_HDR = 99;
		/// <summary>
		/// Garmin positions are signed 32-bit semicircles where 2^31 is 180 degrees, so 2^29
		/// (0x20000000) is 45 degrees and -2^30 is -90.
		/// </summary>
		private const int SEMICIRCLES_45_DEGREES = 0x20000000;
		private const int SEMICIRCLES_MINUS_90_DEGREES = -0x40000000;

		/// <summary>
		/// Wraps data in a frame as the link receives it: DLE id size data checksum DLE ETX.
		/// </summary>
		private static byte[] Frame(byte id, byte[] data)
		{
			// The checksum byte is the two's complement of the byte sum of id, size and data, so
			// all of them add up to 0 modulo 256; for id 35, size 2 and data {1, 2} the sum is 40
			// and the checksum is 216.
			byte sum = (byte)(id + data.Length + data.Sum(b => b));
			return new byte[] { 16, id, (byte)data.Length }.Concat(data)
				.Concat(new byte[] { (byte)-sum, 16, 3 }).ToArray();
		}

		/// <summary>
		/// Writes the bytes into the record at the offset; the record must already be long enough
		/// or CopyTo throws.
		/// </summary>
		private static void Put(byte[] record, int offset, byte[] bytes)
		{
			bytes.CopyTo(record, offset);
		}

		[Theory]
		[InlineData(250.5f, 9, true, Waypoint.WaypointColor.Red)]
		[InlineData(1.0e25f, 255, false, Waypoint.WaypointColor.DefaultColor)]
		public void D108RecordReadsBack(float alt, byte color, bool altitudeValid, Waypoint.WaypointColor expectedColor)
		{
			// The variable-length strings follow the fixed 48 bytes, each ending in a zero: the
			// name, the comment and then empty strings for the remaining fields.
			byte[] strings = Encoding.Default.GetBytes("HOME\0Front door\0\0\0\0\0");
			byte[] record = new byte[48 + strings.Length];
			record[1] = color;
			Put(record, 4, BitConverter.GetBytes((ushort)Waypoint.WaypointSymbol.Anchor));
			Put(record, 24, BitConverter.GetBytes(SEMICIRCLES_45_DEGREES));
			Put(record, 28, BitConverter.GetBytes(SEMICIRCLES_MINUS_90_DEGREES));
			Put(record, 32, BitConverter.GetBytes(alt));
			Put(record, 48, strings);

			Waypoint wpt = new D108_Waypoint(new WaypointDataPacket(Frame(WPT_DATA, record))).ToWaypoint();

			Assert.Equal("HOME", wpt.Name);
			Assert.Equal("Front door", wpt.Comment);
			Assert.Equal(45.0, wpt.Position.Latitude.ValueInDegrees, 9);
			Assert.Equal(-90.0, wpt.Position.Longitude.ValueInDegrees, 9);
			Assert.Equal(altitudeValid, wpt.Position.Altitude.IsValid);
			if (altitudeValid)
			{
				Assert.Equal(250.5, wpt.Position.Altitude.ValueInMeters, 3);
			}
			Assert.Equal(Waypoint.WaypointSymbol.Anchor, wpt.Symbol);
			Assert.Equal(expectedColor, wpt.Color);
		}

		[Fact]
		public void D155RecordReadsIdentAsName()
		{
			// Filling with spaces first leaves every text field that the test does not set
			// blank-padded, the way fixed-width D155 text is laid out.
			byte[] record = new byte[127];
			for (int i = 0; i < record.Length; i++)
			{
				record[i] = (byte)' ';
			}
			Put(record, 0, Encoding.Default.GetBytes("CAMP"));
			// Half of the -90 degree constant gives -45 degrees of latitude.
			Put(record, 6, BitConverter.GetBytes(SEMICIRCLES_MINUS_90_DEGREES / 2));
			Put(record, 10, BitConverter.GetBytes(SEMICIRCLES_45_DEGREES));
			Put(record, 14, new byte[4]);
			Put(record, 18, Encoding.Default.GetBytes("By the lake"));
			Put(record, 58, BitConverter.GetBytes(0f));
			Put(record, 62, Encoding.Default.GetBytes("Lake facility"));
			// The altitude comes from this signed 16-bit field, read as -12 metres, and not from
			// the four zero bytes at offset 14.
			Put(record, 118, BitConverter.GetBytes((short)-12));
			record[122] = 0;
			record[123] = 4;
			Put(record, 124, BitConverter.GetBytes((ushort)Waypoint.WaypointSymbol.Camp));
			record[126] = 3;

			Waypoint wpt = new D155_Waypoint(new RouteWaypointDataPacket(Frame(30, record))).ToWaypoint();

			Assert.Equal("CAMP", wpt.Name);
			Assert.Equal("By the lake", wpt.Comment);
			Assert.Equal(-45.0, wpt.Position.Latitude.ValueInDegrees, 9);
			Assert.Equal(45.0, wpt.Position.Longitude.ValueInDegrees, 9);
			Assert.Equal(-12.0, wpt.Position.Altitude.ValueInMeters);
			Assert.Equal(Waypoint.WaypointSymbol.Camp, wpt.Symbol);
			// With no colour field in D155, the reader always returns the default colour.
			Assert.Equal(Waypoint.WaypointColor.DefaultColor, wpt.Color);
		}

		/// <summary>
		/// D155 has no colour field and no unknown altitude: a missing altitude is sent as 0.
		/// </summary>
		[Theory]
		[InlineData("D108", Waypoint.WaypointColor.Red, true, Waypoint.WaypointColor.Red)]
		[InlineData("D108", Waypoint.WaypointColor.DefaultColor, false, Waypoint.WaypointColor.DefaultColor)]
		[InlineData("D155", Waypoint.WaypointColor.Red, true, Waypoint.WaypointColor.DefaultColor)]
		[InlineData("D155", Waypoint.WaypointColor.Red, false, Waypoint.WaypointColor.DefaultColor)]
		public void WrittenWaypointReadsBack(string format, Waypoint.WaypointColor color, bool withAltitude, Waypoint.WaypointColor expectedColor)
		{
			// The two-argument Position has no altitude, which shows the difference between the
			// formats when written.
			Position pos = withAltitude ? new Position(47.5, 8.25, 123) : new Position(47.5, 8.25);
			Waypoint sent = new Waypoint("CAMP", pos, Waypoint.WaypointSymbol.Flag, color, "Tents");

			Waypoint read;
			if (format == "D108")
			{
				byte[] frame = Frame(WPT_DATA, new D108_Waypoint(sent).RawData);
				read = new D108_Waypoint(new WaypointDataPacket(frame)).ToWaypoint();
			}
			else
			{
				byte[] frame = Frame(WPT_DATA, new D155_Waypoint(sent).RawData);
				read = new D155_Waypoint(new WaypointDataPacket(frame)).ToWaypoint();
			}

			Assert.Equal("CAMP", read.Name);
			Assert.Equal("Tents", read.Comment);
			Assert.Equal(47.5, read.Position.Latitude.ValueInDegrees, 6);
			Assert.Equal(8.25, read.Position.Longitude.ValueInDegrees, 6);
			// D108 keeps an unknown altitude unknown, but D155 writes it as 0, so a D155 waypoint
			// always reads back with a valid altitude.
			Assert.Equal(withAltitude || format == "D155", read.Position.Altitude.IsValid);
			if (read.Position.Altitude.IsValid)
			{
				Assert.Equal(withAltitude ? 123.0 : 0.0, read.Position.Altitude.ValueInMeters, 3);
			}
			Assert.Equal(Waypoint.WaypointSymbol.Flag, read.Symbol);
			Assert.Equal(expectedColor, read.Color);
		}

		[Fact]
		public void WrittenWaypointsFillTheFormatDefaults()
		{
			Waypoint wpt = new Waypoint("LONGNAME", 10, 20);

			byte[] d108 = new D108_Waypoint(wpt).RawData;
			// Byte 1 is 255, the default colour, because the waypoint was made without a colour.
			Assert.Equal(new byte[] { 0, 255, 0, 0x60 }, d108.Take(4));
			Assert.Equal(Enumerable.Repeat((byte)0, 6).Concat(Enumerable.Repeat((byte)0xFF, 12)), d108.Skip(6).Take(18));
			// The floats at offsets 36 and 40 get the same 1.0e25 value that the reader treats as
			// unknown.
			Assert.Equal(1.0e25f, BitConverter.ToSingle(d108, 36));
			Assert.Equal(1.0e25f, BitConverter.ToSingle(d108, 40));
			// D108 keeps the full eight-character name; four space bytes come before it, and the
			// zero-terminated empty strings follow it.
			Assert.Equal("    LONGNAME\0\0\0\0\0\0", Encoding.Default.GetString(d108, 44, d108.Length - 44));

			byte[] d155 = new D155_Waypoint(wpt).RawData;
			Assert.Equal(127, d155.Length);
			// D155's name field is six bytes wide, so "LONGNAME" is cut to "LONGNA".
			Assert.Equal("LONGNA", Encoding.Default.GetString(d155, 0, 6));
			Assert.Equal(new string(' ', 56), Encoding.Default.GetString(d155, 62, 56));
			Assert.Equal(new byte[] { (byte)' ', (byte)' ', 0, 4 }, d155.Skip(120).Take(4));
			Assert.Equal(3, d155[126]);
		}

		[Fact]
		public void D310RecordReadsName()
		{
			// The first two bytes are the display flag and colour; the name follows and ends in a
			// zero.
			byte[] record = new byte[] { 1, 3 }.Concat(Encoding.Default.GetBytes("TRACK 1\0")).ToArray();

			Assert.Equal("TRACK 1", new D310_TrackHeader(new TrackHeaderPacket(Frame(TRK_HDR, record))).Name);
		}

		[Theory]
		[InlineData(Waypoint.WaypointColor.Red, true, 1, 9)]
		[InlineData(Waypoint.WaypointColor.DefaultColor, false, 0, 255)]
		public void D310HeaderIsWritten(Waypoint.WaypointColor color, bool display, byte dspl, byte colorByte)
		{
			// A displayed Red track writes {1, 9}; a hidden track with the default colour writes
			// {0, 255}, followed by the name and its zero.
			byte[] expected = new byte[] { dspl, colorByte }.Concat(Encoding.Default.GetBytes("TRK\0")).ToArray();

			Assert.Equal(expected, new D310_TrackHeader("TRK", color, display).RawData);
		}
	}
}
