using System.Collections;

namespace PelnoTia.GPSToolKit.Collections
{
	/// <summary>
	/// Summary description for RouteCollection.
	/// </summary>
	public class RouteCollection : CollectionBase
	{
		#region Methods

		/// <summary>
		/// Adds a Route into the collection
		/// </summary>
		/// <param name="pos">The index the Route is to be inserted at</param>
		/// <param name="route">The Route to be inserted</param>
		public void Insert(int pos, Route route)
		{
			// pos must lie between 0 and Count inclusive; anything else throws
			// ArgumentOutOfRangeException.
			List.Insert(pos, route);
		}

		/// <summary>
		/// removes a Route from the collection
		/// </summary>
		/// <param name="route">The route to remove</param>
		public void Remove(Route route)
		{
			// Removing a route that is not in the collection throws ArgumentException.
			List.Remove(route);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Sets a Route at the specified position
		/// </summary>
		public Route this[int pos]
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
