using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Infrastructure.Extensions
{
	/// <summary>
	/// IEnumerable extension methods
	/// </summary>
	public static class IEnumerableExtensions
	{
		/// <summary>
		/// Returns the indexth elements of the given collection
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="collection"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		/// <exception cref="ArgumentOutOfRangeException"></exception>
		public static T GetElement<T>(this IEnumerable collection, int index)
		{
			// Walks the collection from the start on every call, so cost grows with the index.
			int i = 0;
			foreach (T obj in collection)
			{
				if (i == index)
				{
					return obj;
				}
				i++;
			}
			// Reached for a negative index or one at or past the end; i then holds the element
			// count.
			throw new ArgumentOutOfRangeException("index", $"expected value less then {i}");
		}

		/// <summary>
		/// Add new item to collection
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="collection"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public static IEnumerable Add<T>(this IEnumerable collection, T value)
		{
			// Deferred: the source is enumerated only when the result is, and later changes to the
			// source show up.
			foreach (object result in collection)
			{
				yield return result;
			}
			yield return value;
		}

		/// <summary>
		/// Returns index of element in collection
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="collection"></param>
		/// <param name="value"></param>
		/// <param name="comparer"></param>
		/// <returns></returns>
		/// <exception cref="ArgumentOutOfRangeException"></exception>
		public static int IndexOf<T>(this IEnumerable<T> collection, T value, IEqualityComparer<T> comparer)
		{
			// A null comparer falls back to the default equality for T.
			if (comparer == null)
			{
				comparer = EqualityComparer<T>.Default;
			}

			// The first match wins, so with duplicates the lowest index is returned.
			var item = collection.Select((a, i) => new { a, i })
						.FirstOrDefault(x => comparer.Equals(x.a, value));

			if (item != null)
			{
				return item.i;
			}
			return -1;
		}

		/// <summary>
		/// Returns index of object in collection
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="list"></param>
		/// <param name="item"></param>
		/// <returns></returns>
		public static int IndexOf<T>(this IEnumerable<T> list, T item)
		{
			// Calls Count and GetElement on each pass, each of which re-walks the sequence, so a
			// list of n items costs on the order of n² steps; a sequence that yields different
			// items on each walk can give inconsistent results.
			for (int index = 0; index < list.Count(); index++)
			{
				var listItem = list.GetElement<T>(index);
				// Null elements are skipped, so searching for null always returns -1.
				if (listItem is null) continue;
				if (listItem.Equals(item)) return index;
			}
			return -1;
		}

		/// <summary>
		/// Gets count of member of collection
		/// </summary>
		/// <param name="collection"></param>
		/// <returns></returns>
		public static int Count(this IEnumerable collection)
		{
			var counter = 0;
			foreach (var item in collection)
			{
				counter++;
			}
			return counter;
		}
	}
}
