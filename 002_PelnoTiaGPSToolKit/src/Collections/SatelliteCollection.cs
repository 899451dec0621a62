using System.Collections;

namespace PelnoTia.GPSToolKit.Collections
{
	/// <summary>
	/// Summary description for SatelliteCollection.
	/// </summary>
	public class SatelliteCollection : CollectionBase
	{
		#region Methods

		/// <summary>
		/// Adds a Satellite into the collection
		/// </summary>
		/// <param name="pos">The index the Satellite is to be inserted at</param>
		/// <param name="satellite">The Satellite to be inserted</param>
		public void Insert(int pos, Satellite satellite)
		{
			// pos must lie between 0 and Count inclusive; anything else throws
			// ArgumentOutOfRangeException.
			List.Insert(pos, satellite);
		}

		/// <summary>
		/// removes a Satellite from the collection
		/// </summary>
		/// <param name="satellite">The Satellite to remove</param>
		public void Remove(Satellite satellite)
		{
			// Removing a satellite that is not in the collection throws ArgumentException.
			List.Remove(satellite);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Sets a Satellite at the specified position
		/// </summary>
		public Satellite this[int pos]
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
