using System.Collections;

namespace PelnoTia.GPSToolKit.Collections
{
	/// <summary>
	/// Summary description for WayPointCollection.
	/// </summary>
	public class WaypointCollection : CollectionBase
	{
		#region Methods

		/// <summary>
		/// Inserts a waypoint into the collection
		/// </summary>
		/// <param name="pos">The index the waypoint is to be inserted at</param>
		/// <param name="waypoint">The waypoint to be inserted</param>
		public void Insert(int pos, Waypoint waypoint)
		{
			// pos must lie between 0 and Count inclusive; anything else throws
			// ArgumentOutOfRangeException.
			List.Insert(pos, waypoint);
		}

		/// <summary>
		/// removes a waypoint from the collection
		/// </summary>
		/// <param name="waypoint">The waypoint to remove</param>
		public void Remove(Waypoint waypoint)
		{
			// Going through List means removing a waypoint that is not in the collection throws
			// ArgumentException.
			List.Remove(waypoint);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Sets a waypoint at the specified index
		/// </summary>
		public Waypoint this[int pos]
		{
			// This indexer only has a setter. Reading by index has to go through the list
			// interface.
			set 
			{
				List[pos] = value;
			}

		}


		#endregion
	}
}
