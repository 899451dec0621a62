using System.Collections;

namespace PelnoTia.GPSToolKit.Collections
{
	/// <summary>
	/// Summary description for TrackCollection.
	/// </summary>
	public class TrackCollection : CollectionBase
	{
		#region Methods

		/// <summary>Appends a track to the end of the collection.</summary>
		/// <param name="track">Track to add</param>
		/// <returns>Index where track was added</returns>
		public int Add(Track track)
		{
			return List.Add(track);
		}

		/// <summary>Creates a new collection from the existing collection.</summary>
		public TrackCollection Clone()
		{
			// Shallow, as RouteCollection.Clone: both collections hold the same Track objects.
			TrackCollection newCollection = new TrackCollection();

			foreach (Track track in List)
				newCollection.Add(track);

			return newCollection;
		}

		/// <summary>
		/// Adds a Track into the collection
		/// </summary>
		/// <param name="pos">The index the track is to be inserted at</param>
		/// <param name="track">The Track to be inserted</param>
		public void Insert(int pos, Track track)
		{
			// pos must lie between 0 and Count inclusive; anything else throws
			// ArgumentOutOfRangeException.
			List.Insert(pos, track);
		}

		/// <summary>
		/// removes a track from the collection
		/// </summary>
		/// <param name="track">The track to remove</param>
		public void Remove(Track track)
		{
			// Removing a track that is not in the collection throws ArgumentException.
			List.Remove(track);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Sets a track at the specified position
		/// </summary>
		public Track this[int pos]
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
