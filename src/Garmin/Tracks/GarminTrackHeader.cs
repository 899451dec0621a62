namespace PelnoTia.GPSToolKit.Garmin.Tracks
{
	/// <summary>
	/// Holds a track name and its encoded bytes.
	/// </summary>
	internal class GarminTrackHeader
	{
		public byte[] RawData;

		public string Name;
	}
}
