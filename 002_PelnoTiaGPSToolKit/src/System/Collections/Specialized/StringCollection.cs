namespace System.Collections.Specialized
{
	public class StringEnumerator
	{
		/// <summary>
		/// Gets the current element in the enumerator
		/// </summary>
		public string Current
		{
			// This always returns null, whatever the enumerator's position.
			get { return null; }
		}

		public void Reset()
		{
		}
	}

	/// <summary>
	/// This type is declared inside the System.Collections.Specialized namespace, so callers refer
	/// to it by that framework name.
	/// </summary>
	public class StringCollection
	{


		#region Constructors
		public StringCollection()
		{
		}
		#endregion

		public void AddRange(string[] values)
		{
		
		}

		public void Clear()
		{
		}

		public void CopyTo(string[] array, int index)
		{
		}

		/// <summary>
		/// inserts a specified sting into the collection at a specified index
		/// </summary>
		/// <param name="index">the inedex where the value should be placed</param>
		/// <param name="value">the value to place at the specified index</param>
		public void Insert(int index,string value)
		{
		}

		/// <summary>
		/// sets the string at a specified index
		/// </summary>
		public string this[int index] 
		{
			set 
			{

			}
		}

		/// <summary>
		/// removes a specified value within the collection
		/// </summary>
		/// <param name="value">the value to remove</param>
		public void Remove(string value)
		{
		}

		/// <summary>
		/// removes a value at a specific index in the collection
		/// </summary>
		/// <param name="index">the index of the value to remove</param>
		public void RemoveAt(int index)
		{
		}

		/// <summary>
		/// The number of elements in the collection
		/// </summary>
		public int Count 
		{
			// This always reports 0, whatever has been added.
			get { return 0;}
		}

		public bool IsReadOnly
		{
			// This always reports read-only.
			get{return true;}
		}

		public bool IsSynchronized
		{
			// IsSynchronized always reports true.
			get { return true; }
		}

		public object SyncRoot
		{
			// Returns the instance itself, so locking on SyncRoot locks the collection object.
			get { return this; }
		}
	}
}
