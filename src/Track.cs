using System;
using PelnoTia.GPSToolKit.Collections;

namespace PelnoTia.GPSToolKit
{
    /// <summary>
    /// Represents a track and its component TrackPoints.
    /// </summary>
    /// <remarks>Version 2.1.1</remarks>
    public class Track
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Track()
        {
            // Name starts as an empty string rather than null.
            this.Name = String.Empty;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="TrackName">Name of track.</param>
        public Track(string TrackName)
        {
            // The name is stored as given, so null is kept.
            this.Name = TrackName;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="TrackName">Track name.</param>
        /// <param name="TrackPoints">TrackPoints associate with this track.</param>
        public Track(string TrackName, TrackPointCollection TrackPoints)
        {
            this.Name = TrackName;
            // This replaces the empty default collection. Passing null leaves TrackPoints null.
            this.TrackPoints = TrackPoints;
        }

        /// <summary>
        /// Name of the track.  Does not particularly need to be unique.
        /// </summary>
        public string Name;

        /// <summary>
        /// The color for this track when displayed on a map.  Not all hardware supports this.
        /// </summary>
        public Waypoint.WaypointColor Color = Waypoint.WaypointColor.DefaultColor;

        /// <summary>
        /// Determines if track is displayed on map.
        /// </summary>
        public bool DisplayTrack = true;

        /// <summary>
        /// Collection of TrackPoints
        /// </summary>
        public TrackPointCollection TrackPoints = new TrackPointCollection();
    }
}
