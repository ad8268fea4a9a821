/*
 * Small helpers on int used by the missions and the panels: clamping, conversion to float for
 * interpolation, rounding to a multiple and reading a run of decimal digits.
 */
namespace Extensions.System.Numeric
{
    public static class NumericExtensions
    {
        /// <summary>
        /// El valor limitado al intervalo [min, max].
        /// </summary>
        public static int ClampTo(this int value, int min, int max)
        {
            if (value < min)
            {
                return min;
            }
            return value > max ? max : value;
        }

        /// <summary>
        /// El valor, o 0 si es negativo.
        /// </summary>
        public static int ClampToPositive(this int value)
        {
            return value < 0 ? 0 : value;
        }

        public static float ToFloat(this int value)
        {
            return (float)value;
        }

        /// <summary>
        /// El multiplo de multiple mas cercano al valor; a medio camino se redondea alejandose de 0
        /// (137 con 20 da 140, 130 con 20 da 140, 129 con 20 da 120). Un multiple no positivo deja
        /// el valor como esta.
        /// </summary>
        public static int FitToMultiple(this int value, int multiple)
        {
            if (multiple <= 0)
            {
                return value;
            }
            int remainder = value % multiple;
            int down = value - remainder;
            if (remainder >= 0)
            {
                return remainder * 2 >= multiple ? down + multiple : down;
            }
            return -remainder * 2 >= multiple ? down - multiple : down;
        }

        /// <summary>
        /// count cifras decimales del valor empezando por la cifra first, contada desde las unidades
        /// (0). El signo no cuenta: 12345.GetDigits(0, 2) da 45 y 12345.GetDigits(1, 3) da 234.
        /// </summary>
        public static int GetDigits(this int value, int first, int count)
        {
            long magnitude = value < 0 ? -(long)value : value;
            for (int i = 0; i < first && magnitude > 0; i++)
            {
                magnitude /= 10;
            }
            long result = 0;
            long weight = 1;
            for (int i = 0; i < count && magnitude > 0; i++)
            {
                result += (magnitude % 10) * weight;
                magnitude /= 10;
                weight *= 10;
            }
            return (int)result;
        }
    }
}
