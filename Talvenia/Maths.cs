using System;

namespace Talvenia
{
    public static class Maths
    {
        /// <summary>
        /// Gives max value from a set of values
        /// </summary>
        /// <param name="num1"></param>
        /// <param name="num2"></param>
        /// <param name="num3"></param>
        /// <returns></returns>
        public static decimal Max(decimal num1, decimal num2, decimal num3)
        {
            return Math.Max(num1, Math.Max(num2, num3));
        }

        /// <summary>
        /// Gives min value from a set of values
        /// </summary>
        /// <param name="num1"></param>
        /// <param name="num2"></param>
        /// <param name="num3"></param>
        /// <returns></returns>
        public static decimal Min(decimal num1, decimal num2, decimal num3)
        {
            return Math.Min(num1, Math.Min(num2, num3));
        }
    }
}
