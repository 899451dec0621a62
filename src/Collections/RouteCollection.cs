using System.Collections;

namespace PelnoTia.GPSToolKit.Collections
{
	/// <summary>Collection of routes.</summary>
	public class RouteCollection : CollectionBase
	{
		/// <summary>Returns the route at the specified index in the collection.</summary>
		public Route this [int index]
		{
			get { return (Route) List[index]; }
			set { List[index] = value; }
		}
		
		/// <summary>Appends a route to the end of the collection.</summary>
		/// <param name="value">Route to add</param>
		/// <returns>Index where route was added</returns>
		public int Add(Route value)
		{
			// Returns the index the route was stored at, which is the previous Count.
			return List.Add(value);
		}
		
		/// <summary>Locates and returns the index of the specified route if it is found in the collection.</summary> 
		/// <param name="value">Route to search for</param>
		/// <returns>Index of the route specified, or -1 if not found</returns>
		public int IndexOf(Route value)
		{
			return List.IndexOf(value);
		}
		
		/// <summary>Inserts a route at a given index in the collection.</summary>
		/// <param name="index">Index at which to insert route</param>
		/// <param name="value">Route to insert</param>
		public void Insert(int index, Route value)
		{
			List.Insert(index, value);
		}
		
		/// <summary>Removes a route from the collection.</summary>
		/// <param name="value">Route to remove</param>
		public void Remove(Route value)
		{
			List.Remove(value);
		}

		/// <summary>Creates a new collection from the existing collection.</summary> 
		public RouteCollection Clone()
		{
			// The copy is shallow: both collections hold the same Route objects, so editing a
			// route through one shows in the other.
			RouteCollection newCollection = new RouteCollection();
			
			// Only the list is new; adding or removing in the copy leaves the source unchanged.
			foreach (Route route in List)
				newCollection.Add(route);

			return newCollection;
		}
	}
}
