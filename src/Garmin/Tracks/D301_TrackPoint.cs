/*
 * Converts between D301 track point data and the toolkit's TrackPoint. One constructor decodes a
 * received packet's data at fixed offsets, and the other builds RawData for sending from a
 * TrackPoint. ToTrackPoint turns the stored position, device time, altitude and segment flag back
 * into a TrackPoint.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PelnoTia.GPSToolKit.Garmin.Packets;
using PelnoTia.GPSToolKit;

namespace PelnoTia.GPSToolKit.Garmin.Tracks
{
	/// <summary>
	/// Summary description for D301_TrackPoint.
	/// </summary>
	internal class D301_TrackPoint : GarminTrackPoint
	{
		#region private members
        /// <summary>
        /// UNKNOWN_VALUE means no altitude or depth. Depth is never set from a TrackPoint, so it
        /// stays unknown there.
        /// </summary>
        private float m_alt = UNKNOWN_VALUE;
		private float m_dpth = UNKNOWN_VALUE;
		#endregion

		public D301_TrackPoint( TrackPointDataPacket p )
		{
			this.m_Position = new GarminPosition(
                BitConverter.ToInt32(p.RawData,0),
				BitConverter.ToInt32(p.RawData,4));

			m_GarminTime = BitConverter.ToUInt32(p.RawData, 8);
			// Either sentinel is replaced by 0, so ToTrackPoint reports the epoch itself for it.
			if( m_GarminTime == 0x7fffffff || m_GarminTime == 0xffffffff ) 
			{
				m_GarminTime = 0;
			}

			m_alt = BitConverter.ToSingle(p.RawData, 12);
			
            m_dpth = BitConverter.ToSingle(p.RawData, 16);
		
			this.m_NewTrackSegment = BitConverter.ToBoolean(p.RawData, 20);
		}

		public D301_TrackPoint( TrackPoint TrkPoint )
		{
			this.m_Position = new GarminPosition( TrkPoint.Position ); 

			this.m_NewTrackSegment = TrkPoint.NewTrackSegment;
			this.m_GarminTime= 0;

			if( TrkPoint.Position.Altitude.IsValid )
			{
				this.m_alt = (float)TrkPoint.Position.Altitude.ValueInMeters ;
			}
			BuildRawData();
		}

        private void BuildRawData()
        {
            byte[] Lat = BitConverter.GetBytes(m_Position.LatitudeInSemicircles);
            byte[] Lon = BitConverter.GetBytes(m_Position.LongitudeInSemicircles);
            
			byte[] tmpGarminTime = BitConverter.GetBytes(this.m_GarminTime);
			
			byte[] tmpAlt = BitConverter.GetBytes(this.m_alt);
			
			byte[] tmpDpth = BitConverter.GetBytes(this.m_dpth);
			
			// There are five 4-byte fields plus a 1-byte segment flag, giving 21 bytes. ctr runs
			// 0, 4, 8, 12, 16, 20, matching the offsets the decoding constructor reads.
			this.RawData = new byte[Lat.Length + Lon.Length + tmpGarminTime.Length + tmpAlt.Length + tmpDpth.Length + 1 ];

			int ctr = 0;
			
			Lat.CopyTo( this.RawData,ctr );
            ctr += Lat.Length;
            Lon.CopyTo( this.RawData,ctr );
            ctr += Lat.Length;
            tmpGarminTime.CopyTo(this.RawData,ctr);
            ctr += Lat.Length;
            tmpAlt.CopyTo(this.RawData,ctr);
            ctr += Lat.Length;
			tmpDpth.CopyTo(this.RawData,ctr);
			ctr += Lat.Length;
			
			this.RawData[ctr] = Convert.ToByte( this.m_NewTrackSegment ) ;

        }

		public override TrackPoint ToTrackPoint()
		{
			TrackPoint tmpTrackPoint = new TrackPoint( m_Position.Latitude,m_Position.Longitude,m_NewTrackSegment );
			DateTime DGarminEpoch = new DateTime( 1989,12,31,0,0,0 );
			// m_GarminTime counts seconds from this epoch; for example, 86400 gives one day later.
			tmpTrackPoint.TrackDateTime = DGarminEpoch.AddSeconds( m_GarminTime );
			// Altitude is set only when m_alt is not UNKNOWN_VALUE. Otherwise the TrackPoint keeps
			// its unset altitude.
			if(Math.Abs(m_alt - UNKNOWN_VALUE) > FLOAT_COMPARISON_TOLERANCE )
			{
				tmpTrackPoint.Position.Altitude = new Altitude(m_alt);
			}
			
			return tmpTrackPoint;
		}

	}
}
