/*
 * Describes a collection of untyped items: items can be added with or without an argument,
 * inserted at a position, removed by item or position, read by position, and located by a string
 * id rather than by the item itself. How Add() with no argument makes its item is up to each
 * implementer.
 */
namespace TORVATIA.Objects
{
	/// <summary>
	/// Summary description for Collectable.
	/// </summary>
	public interface Collectable
	{
		/// <summary>
		/// Add an object with no parameters
		/// </summary>
		void Add();
		/// <summary>
		/// Add an object
		/// </summary>
		/// <param name="item">object to add</param>
		void Add(object item);
		/// <summary>
		/// Insert an object into a collection at the index
		/// </summary>
		/// <param name="index">index where to insert the object</param>
		/// <param name="item">object to insert</param>
		void Insert(int index, object item);
		/// <summary>
		/// Remove an object from the collection
		/// </summary>
		/// <param name="item">object to remove</param>
		void Remove(object item);
		/// <summary>
		/// Remove an object from the collectioon based on its index
		/// </summary>
		/// <param name="index">index of the object to remove</param>
		void RemoveAt(int index);
		/// <summary>
		/// Return the object in a collection based on its index
		/// </summary>
		/// <param name="index"></param>
		object this[int index]
		{
			// Read-only here; items change only through the add, insert and remove methods.
			get;
		}
		/// <summary>
		/// Get the index given an id
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		int IndexOf(string id);
		/// <summary>
		/// Return the number of items in the collection
		/// </summary>
		int Count {get;}
	}
}
