/*
 * Helpers on arrays: an index check.
 */
namespace Extensions.System.SequentialArray
{
    public static class ArrayExtensions
    {
        /// <summary>
        /// true si index es una posicion valida del array (de 0 a Length - 1).
        /// </summary>
        public static bool IndexInRange<T>(this T[] array, int index)
        {
            return array != null && index >= 0 && index < array.Length;
        }
    }
}
