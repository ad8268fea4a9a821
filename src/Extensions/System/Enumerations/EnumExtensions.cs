/*
 * Helpers on enum types: a value picked at random with Unity's Random.
 */
namespace Extensions.System.Enumerations
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Uno de los valores declarados del enum T, todos con la misma probabilidad; default si T no
        /// declara ninguno.
        /// </summary>
        public static T RandomItem<T>() where T : struct, global::System.Enum
        {
            T[] values = (T[])global::System.Enum.GetValues(typeof(T));
            if (values.Length == 0)
            {
                return default(T);
            }
            return values[global::UnityEngine.Random.Range(0, values.Length)];
        }
    }
}
