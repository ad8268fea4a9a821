/*
 * Draws random numbers from non-uniform distributions built on Unity's uniform Random.value: a
 * normal sample made from two uniform values, a triangular sample made by inverting its cumulative
 * distribution, and a coin flip.
 */
using System;
using UnityEngine;

namespace Extensions.UnityEngine
{
    /// <summary>
    /// Clase auxiliar para obtener numeros de una distribucion que no es uniforme.
    /// En otras palabras, se puede controlar si preferimos valores mas cercanos a los extremos,
    /// o valores cercanos a la media.
    /// </summary>
    public static class RandomExtended
    {
        /// <summary>
        /// Regresará un estimado de un numero que se distribuye de manera normal
        /// (funcion gaussiana o campana de Gauss) con media mu. Sigma está en razon de la grafica
        /// Más alta y aguda (sigma = 0) o más amplia, achatada (sigma = 2)
        /// </summary>
        public static float NextGaussian(float mu = 0, float sigma = 1)
        {
            var u1 = global::UnityEngine.Random.Range(float.Epsilon, 1f);
            var u2 = global::UnityEngine.Random.value;
 
            // This is the Box-Muller transform: two uniform values, u1 in (0,1] so that its log is
            // finite and u2 in [0,1], become one standard normal sample with mean 0 and deviation 1.
            var randStdNormal = Mathf.Sqrt(-2.0f * Mathf.Log(u1)) * Mathf.Sin(2.0f * Mathf.PI * u2);
 
            // Shifts and scales the standard sample. For example, mu 5 and sigma 2 keep about 95%
            // of results between 1 and 9.
            var randNormal = mu + sigma * randStdNormal;
 
            return randNormal;
        }
 
        /// <summary>
        /// Similar a Gaussiana pero acotado a una distribucion triangular (mucha más suave que Gauss)
        /// </summary>
        public static float NextTriangular(float min, float max, float mode)
        {
            float randomValue = global::UnityEngine.Random.value;
            // The threshold is the share of the area left of the mode. With min 0, max 10 and mode
            // 2 it is 0.2, so 0.1 maps to sqrt(0.1*10*2)≈1.41 and 0.6 maps to
            // 10-sqrt(0.4*10*8)≈4.34.
            return randomValue < (mode - min)/(max - min) ? min + Mathf.Sqrt(randomValue*(max - min)*(mode - min)) : max - Mathf.Sqrt((1f - randomValue)*(max - min)*(max - mode));
        }
        
        /// <summary>
        /// Basado en la distribucion de Bernoulli...deberia dar 50-50 de probabilidades
        /// </summary>
        public static bool NextBoolean 
        {
            get
            {
                return global::UnityEngine.Random.value > 0.5f;
            }
        }
    }
}
