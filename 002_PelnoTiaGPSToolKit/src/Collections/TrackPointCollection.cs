namespace PelnoTia.GPSToolKit.Collections
{
	/// <summary>
	/// Summary description for TrackPointCollection.
	/// </summary>
	public class TrackPointCollection : WaypointCollection
	{
		#region Constructors		
		/// <summary>
		/// Initializes an empty TrackPointCollection
		/// </summary>
		public TrackPointCollection()
		{
		}
		#endregion

		#region Methods
		/// <summary>
		/// Adds a WaypointCollection to the end of a TrackPointCollection
		/// </summary>
		/// <param name="c">the WaypointCollection to add to the end of the Collection</param>
		public void Add(WaypointCollection c)
		{
 			// Writes to InnerList, which bypasses CollectionBase's OnInsert and OnValidate hooks,
 			// unlike List.Insert. Items are appended in the source collection's order.
 			base.InnerList.AddRange( c );
		}

		/// <summary>
		/// Inserts a TrackPoint into the Collection
		/// </summary>
		/// <param name="pos">The position to insert the TrackPoint at</param>
		/// <param name="trackPoint">The TrackPoint to insert</param>
		public void Insert(int pos, TrackPoint trackPoint)
		{
			// This overload sits beside the inherited Waypoint overload. A TrackPoint is a
			// Waypoint, so either overload can store it.
			List.Insert(pos, trackPoint);
		}

		/// <summary>
		/// Removes a TrackPoint from the Collection
		/// </summary>
		/// <param name="trackPoint">The TrackPoint to remove</param>
		public void Remove(TrackPoint trackPoint)
		{
			// Removing a point that is not in the collection throws ArgumentException.
			List.Remove(trackPoint);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Sets a Trackpoint at the specified position.
		/// </summary>
		public TrackPoint this[int pos]
		{
			// This setter hides the base one. Reading by index has to go through the list
			// interface.
			set 
			{
				List[pos] = value;
			}

		}
		#endregion
	}
}
