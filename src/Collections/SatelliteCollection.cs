using System;
using System.Collections;

namespace PelnoTia.GPSToolKit.Collections
{
	/// <summary>
	/// Strongly typed collection.
	/// </summary>
	public class SatelliteCollection : CollectionBase
	{
		/// <summary>
		/// Empty constructor.
		/// </summary>
		public SatelliteCollection()
		{
		}

		/// <summary>
		/// Entries are added in the list's key order, and every value must be a Satellite or the
		/// cast throws.
		/// </summary>
		public SatelliteCollection(SortedList SatelliteHash)
		{
			foreach (DictionaryEntry d in SatelliteHash)
			{
				this.Add((Satellite)d.Value);
			}
		}

		public Satellite this[int index]
		{
			get
			{
				// A null slot reads back as a placeholder Satellite with PRN DATA_NOT_VALID, never as null.
				if (this.List[index] == null)
				{
					return new Satellite(GPSToolKit.DATA_NOT_VALID);
				}
				else
				{
					return (Satellite)this.List[index];
				}
			}
			set 
			{
				this.List[index] = value;
			}
		}

		/// <summary>
		/// Internal, so outside callers can only Insert into the list.
		/// </summary>
		internal int Add(Satellite value)
		{
			return this.List.Add(value);
		}
		
		public int IndexOf(Satellite value)
		{
			return this.List.IndexOf(value);
		}
		
		public void Insert(int index, Satellite value)
		{
			this.List.Insert(index,value);
		}
		
		public void Remove(Satellite value)
		{
			this.List.Remove(value);
		}
		
		/// <summary>
		/// The copy is shallow: both collections hold the same Satellite objects.
		/// </summary>
		public SatelliteCollection Clone()
		{
			SatelliteCollection c = new SatelliteCollection();
			foreach (Satellite s in this.List)
				c.Add(s);
				
			return c;
		}
	}
}
