using System.Collections;

namespace AvaloniaControls11.Extensions
{
    /// <summary>
    /// Extension methods of the non-generic IEnumerable (the controls' Items/ItemsSource).
    /// </summary>
    public static class IEnumerableExtensions
    {
        /// <summary>
        /// Returns the element at the given index of the collection.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">The index is negative or past the end.</exception>
        public static T GetElement<T>(this IEnumerable collection, int index)
        {
            int i = 0;
            foreach (T obj in collection)
            {
                if (i == index)
                {
                    return obj;
                }
                i++;
            }
            throw new ArgumentOutOfRangeException(nameof(index), $"expected value less then {i}");
        }

        /// <summary>
        /// Returns the count of elements in the collection (0 for null).
        /// </summary>
        public static int Count(this IEnumerable? collection)
        {
            int counter = 0;
            if (collection != null)
            {
                foreach (object? item in collection)
                {
                    counter++;
                }
            }
            return counter;
        }
    }
}
