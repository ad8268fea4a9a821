/*
 * Helpers on generic lists: an index check and the middle element of a list.
 */
using System.Collections.Generic;

namespace Extensions.System.Colections
{
    public static class ListExtensions
    {
        /// <summary>
        /// true si index es una posicion valida de la lista (de 0 a Count - 1).
        /// </summary>
        public static bool IndexInRange<T>(this List<T> list, int index)
        {
            return list != null && index >= 0 && index < list.Count;
        }

        /// <summary>
        /// El elemento central (Count / 2; con 4 elementos, el tercero), o default si la lista esta
        /// vacia.
        /// </summary>
        public static T MiddleItem<T>(this List<T> list)
        {
            if (list == null || list.Count == 0)
            {
                return default(T);
            }
            return list[list.Count / 2];
        }
    }
}
