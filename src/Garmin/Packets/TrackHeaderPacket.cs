using PelnoTia.GPSToolKit.Garmin;
using PelnoTia.GPSToolKit.Garmin.Tracks;

namespace PelnoTia.GPSToolKit.Garmin.Packets
{
    /// <summary>
    /// GarminPacket containing a Track Header
    /// </summary>
    /// <remarks>v2.1.1</remarks>
    internal class TrackHeaderPacket : GarminPacket
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="packet"></param>
        public TrackHeaderPacket(byte[] packet)
        {
            SetRawData(packet);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public TrackHeaderPacket(GarminTrackHeader hdr)
        {
            // RawData is taken from the header directly instead of going through SetRawData, as
            // the byte[] constructor does.
            RawData = hdr.RawData;
        }
    }
}
