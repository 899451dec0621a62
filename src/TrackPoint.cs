using System;

namespace PelnoTia.GPSToolKit
{
	/// <summary>
	/// A waypoint with a UTC timestamp and a flag that marks the start of a new track segment.
	/// </summary>
	public class TrackPoint : Waypoint
	{
		/// <summary>
		/// TrackDateTime is the date and time of the track point, reported in UTC.
		/// This reflects the time reported by the device.
		/// </summary>
		public DateTime TrackDateTime;

		/// <summary>
		/// Indicates whether the point marks the beginning of a new
		/// track segment
		/// </summary>
		public bool NewTrackSegment;

		/// <summary>
		/// Copies only the position reference, not the name or other fields, so the two objects
		/// share one Position. TrackDateTime stays at DateTime.MinValue.
		/// </summary>
		public TrackPoint(Waypoint Wpt)
		{
			this.Position = Wpt.Position;
			this.NewTrackSegment = false;
		}

		public TrackPoint(double Latitude ,double Longitude, bool NewTrackSegment) : base()
		{
			this.Position = new Position(Latitude,Longitude);
			this.NewTrackSegment = NewTrackSegment;
		}
	}
}
