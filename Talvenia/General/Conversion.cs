using System;
#if !pocketpc
using System.Security.Cryptography;
#endif

namespace Talvenia
{
    namespace General
    {
        /// <summary>
        /// Contains functionality to convert object values to useable types
        /// </summary>
        public class ObjectConversion
        {
            public ObjectConversion() { }

            /// <summary>
            /// Converts a value of type object to a bool.
            /// </summary>
            /// <param name="toConvert">value to convert</param>
            /// <param name="defaultValue">value to return if value cannot be converted</param>
            /// <returns>the converted value</returns>
            public static bool ConvertToBool(object toConvert, bool defaultValue)
            {
                try
                {
                    if (toConvert == null || toConvert == DBNull.Value)
                    {
                        return defaultValue;
                    }
                    else
                    {
                        bool converted;

                        if (bool.TryParse(toConvert.ToString(), out converted))
                        {
                            return converted;
                        }
                        else
                        {
                            return defaultValue;
                        }
                    }
                }
                catch
                {
                    return defaultValue;
                }
            }

            /// <summary>
            /// Converts a value of type object to a System.DateTime.
            /// </summary>
            /// <param name="toConvert">value to convert</param>
            /// <param name="defaultValue">value to return if value cannot be converted</param>
            /// <returns>the converted value</returns>
            public static DateTime ConvertToDateTime(object toConvert, DateTime defaultValue)
            {
                try
                {
                    if (toConvert == null || toConvert == DBNull.Value)
                    {
                        return defaultValue;
                    }
                    else
                    {
                        DateTime converted;

                        if (DateTime.TryParse(toConvert.ToString(), out converted))
                        {
                            return converted;
                        }
                        else
                        {
                            return defaultValue;
                        }
                    }
                }
                catch
                {
                    return defaultValue;
                }
            }

            /// <summary>
            /// Converts a value of type object to a System.DateTime.
            /// </summary>
            /// <param name="toConvert">value to convert</param>
            /// <param name="defaultValue">value to return if value cannot be converted</param>
            /// <returns>the converted value</returns>
            public static DateTime ConvertToDateTime(string toConvert, DateTime defaultValue)
            {
                try
                {
                    if (string.IsNullOrWhiteSpace(toConvert))
                    {
                        return defaultValue;
                    }
                    else
                    {
                        DateTime converted;

                        if (DateTime.TryParse(toConvert, out converted))
                        {
                            return converted;
                        }
                        else
                        {
                            return defaultValue;
                        }
                    }
                }
                catch
                {
                    return defaultValue;
                }
            }


            /// <summary>
            /// Converts a value of type object to an int32.
            /// </summary>
            /// <param name="toConvert">value to convert</param>
            /// <param name="defaultValue">value to return if value cannot be converted</param>
            /// <returns>the converted value</returns>
            public static int ConvertToInt32(object toConvert, int defaultValue)
            {
                try
                {
                    if (toConvert == null || toConvert == DBNull.Value)
                    {
                        return defaultValue;
                    }
                    else
                    {
                        int converted;

                        if (int.TryParse(toConvert.ToString(), out converted))
                        {
                            return converted;
                        }
                        else
                        {
                            return defaultValue;
                        }
                    }
                }
                catch
                {
                    return defaultValue;
                }
            }

            /// <summary>
            /// Converts a value of type object to string.
            /// </summary>
            /// <param name="toConvert">value to convert</param>
            /// <param name="defaultValue">value to return if value cannot be converted</param>
            /// <returns>the converted value</returns>
            public static string ConvertToString(object toConvert, string defaultValue)
            {
                try
                {
                    if (toConvert == null || toConvert == DBNull.Value)
                    {
                        return defaultValue;
                    }
                    else
                    {

                        return Convert.ToString(toConvert);
                    }
                }
                catch
                {
                    return defaultValue;
                }
            }

            /// <summary>
            /// Converts a value of type object to string.
            /// </summary>
            /// <param name="toConvert">value to convert</param>
            /// <returns>the converted value</returns>
            public static string ConvertToString(object toConvert)
            {
                return ConvertToString(toConvert, string.Empty);
            }

            /// <summary>
            /// Converts a value of type object to an int64.
            /// </summary>
            /// <param name="toConvert">value to convert</param>
            /// <param name="defaultValue">value to return if value cannot be converted</param>
            /// <returns>the converted value</returns>
            public static Int64 ConvertToInt64(object toConvert, Int64 defaultValue)
            {
                try
                {
                    if (toConvert == null || toConvert == DBNull.Value)
                    {
                        return defaultValue;
                    }
                    else
                    {
                        Int64 converted;

                        if (Int64.TryParse(toConvert.ToString(), out converted))
                        {
                            return converted;
                        }
                        else
                        {
                            return defaultValue;
                        }
                    }
                }
                catch
                {
                    return defaultValue;
                }
            }
        }

        internal class DiffData
        {
            internal DiffData(int[] initData)
            {
                data = initData;
                Length = initData.Length;
                modified = new bool[Length + 2];
            }

            internal int Length;
            internal int[] data;
            internal bool[] modified;
        }
    }
}
