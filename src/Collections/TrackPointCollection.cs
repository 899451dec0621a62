/*
 * Holds track points in the CollectionBase list inherited from WaypointCollection, with typed
 * members that hide the base ones. A Waypoint added alone or as part of a whole collection is
 * wrapped in a new TrackPoint, which shares the waypoint's Position and does not start a new
 * segment. A TrackPoint is stored as given.
 */
using System;
using System.Collections.Generic;

namespace PelnoTia.GPSToolKit.Collections
{
	/// <summary>
	/// Summary description for TrackPointCollection.
	/// </summary>
	public class TrackPointCollection : WaypointCollection
	{
		new public TrackPoint this[int index]
		{
			get
			{
				return (TrackPoint)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public new int Add( Waypoint value )
		{
			TrackPoint tmpValue = new TrackPoint( value );
			
			return List.Add( tmpValue );
		}
		
		public int Add( TrackPoint value )
		{
			return List.Add( value );
		}

		public void Add( WaypointCollection value )
		{
			foreach( Waypoint wpt in value )
			{
				List.Add( new TrackPoint(wpt) );
			}
		}

		public int IndexOf( TrackPoint value )
		{
			return List.IndexOf( value );
		}

		public void Insert( int index,TrackPoint value )
		{
			List.Insert( index, value );
		}

		public void Remove( TrackPoint value )
		{
			List.Remove(value);
		}
        
		/// <summary>
		/// Copies references only, so the new collection holds the same TrackPoint objects as this
		/// one.
		/// </summary>
		public new TrackPointCollection Clone()
        {
			TrackPointCollection tmp = new TrackPointCollection();
            
			foreach(TrackPoint trkPt in List)
			{
				tmp.Add(trkPt);
			}

            return tmp;
        }
	}
}
