/*
 * Keeps an ordered list of Waypoint objects on top of CollectionBase. Its typed indexer and its
 * add, find, insert and remove members pass straight to the inner List.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace PelnoTia.GPSToolKit.Collections
{
	public class WaypointCollection : CollectionBase
	{
		public Waypoint this[int index]
		{
			get
			{
				return (Waypoint)List[index];
			}
			set
			{
				List[index] = value;
			}
		}
		
		public int Add( Waypoint value )
		{
			return List.Add( value );
		}

		public int IndexOf( Waypoint value )
		{
			return List.IndexOf( value );
		}

		public void Insert( int index,Waypoint value )
		{
			List.Insert( index, value );
		}

		public void Remove( Waypoint value )
		{
			List.Remove(value);
		}
        
        /// <summary>
        /// Makes a shallow copy: the new collection refers to the same Waypoint objects, so a
        /// change to one waypoint shows in both collections.
        /// </summary>
        public WaypointCollection Clone()
        {
			WaypointCollection tmp = new WaypointCollection();
            
			foreach(Waypoint wpt in List)
			{
				tmp.Add(wpt);
			}

            return tmp;
        }
	}
}
