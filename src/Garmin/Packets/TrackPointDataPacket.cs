/*
 * Track point packet holding either the data part of a received raw packet or a Garmin track
 * point's raw bytes.
 */
namespace PelnoTia.GPSToolKit.Garmin.Packets
{
    /// <summary>
	/// Summary description for TrackPointDataPacket.
	/// </summary>
	internal class TrackPointDataPacket: GarminPacket
	{
		public TrackPointDataPacket( byte[] packet )
		{
			SetRawData( packet );
		}

		public TrackPointDataPacket( Tracks.GarminTrackPoint Trk )
		{
			this.RawData = Trk.RawData ;
		}
	}
}
