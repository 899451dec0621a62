/*
 * Garmin D300 track point that decodes position, time and new-segment flag from a packet, or
 * builds that record from a TrackPoint with time zero. It converts back to a TrackPoint whose time
 * counts seconds from the Garmin epoch.
 */
using System;
using PelnoTia.GPSToolKit.Garmin.Packets;
namespace PelnoTia.GPSToolKit.Garmin.Tracks
{
	internal class D300_TrackPoint : GarminTrackPoint
	{
		public D300_TrackPoint(TrackPointDataPacket p)
		{
			// Latitude is in bytes 0-3 and longitude in bytes 4-7, both in semicircles; time is in
			// bytes 8-11 and the segment flag in byte 12.
			m_Position = new GarminPosition(BitConverter.ToInt32(p.RawData, 0), BitConverter.ToInt32(p.RawData, 4));
			m_GarminTime = BitConverter.ToUInt32(p.RawData, 8);

			//Spec says 0x7fffffff = 2147483647 denotes invalid
			//0xffffffff = 4294967295 is treated as invalid as well
			if(m_GarminTime == 2147483647 || m_GarminTime == 4294967295)
				m_GarminTime = 0;
			m_NewTrackSegment = BitConverter.ToBoolean(p.RawData, 12);
		}
		
		public D300_TrackPoint(TrackPoint TrkPoint) : base()
		{
			m_Position = new GarminPosition(TrkPoint.Position);
			m_NewTrackSegment = TrkPoint.NewTrackSegment;
			m_GarminTime = 0;

			BuildRawData();
		}

		void BuildRawData()
		{
			byte[] lat = BitConverter.GetBytes(m_Position.LatitudeInSemicircles);
			byte[] lon = BitConverter.GetBytes(m_Position.LongitudeInSemicircles);
			byte[] tm = BitConverter.GetBytes(m_GarminTime);

			RawData = new byte[lat.Length+lon.Length+tm.Length+1];
			int index = 0;
			
			lat.CopyTo(RawData, index);
			index += lat.Length;
			lon.CopyTo(RawData, index);
			index += lon.Length;

			tm.CopyTo(RawData, index);
			index += lat.Length;
			
			RawData[index] = Convert.ToByte(m_NewTrackSegment);
		}

		public override TrackPoint ToTrackPoint()
		{
			TrackPoint p = new TrackPoint(m_Position.Latitude, m_Position.Longitude, m_NewTrackSegment);
			
			DateTime DGarminEpoch = new DateTime(1989, 12, 31, 0, 0, 0);
			// For example, a time of 3600 gives one hour past the epoch, and an invalid time
			// cleared to 0 gives the epoch itself.
			p.TrackDateTime = DGarminEpoch.AddSeconds(m_GarminTime);
			
			return p;
		}
	}
}
