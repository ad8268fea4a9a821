/*
 * Helpers on Transform: moving or placing one coordinate in local or world space, and destroying
 * every child object.
 */
using UnityEngine;

namespace Extensions.UnityEngine
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Suma deltaX a la coordenada x de la posicion (local o de mundo), sin tocar y ni z.
        /// </summary>
        public static void TranslatePositionX(this Transform transform, float deltaX, TransformSpace space)
        {
            if (space == TransformSpace.Local)
            {
                Vector3 position = transform.localPosition;
                position.x += deltaX;
                transform.localPosition = position;
            }
            else
            {
                Vector3 position = transform.position;
                position.x += deltaX;
                transform.position = position;
            }
        }

        /// <summary>
        /// Pone la coordenada z de la posicion (local o de mundo) a z, sin tocar x ni y.
        /// </summary>
        public static void SetPositionZ(this Transform transform, float z, TransformSpace space)
        {
            if (space == TransformSpace.Local)
            {
                Vector3 position = transform.localPosition;
                position.z = z;
                transform.localPosition = position;
            }
            else
            {
                Vector3 position = transform.position;
                position.z = z;
                transform.position = position;
            }
        }

        /// <summary>
        /// Destruye el GameObject de cada hijo directo (al final del frame, como Destroy).
        /// </summary>
        public static void DestroyChildren(this Transform transform)
        {
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                global::UnityEngine.Object.Destroy(transform.GetChild(i).gameObject);
            }
        }
    }
}
