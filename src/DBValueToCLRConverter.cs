using System;

namespace DBRestore
{
    /// <summary>
    /// Converts values read from the database to CLR types
    /// </summary>
    public static class DBValueToCLRConverter
    {
        /// <summary>
        /// Returns null for DBNull or null, else the value as int
        /// </summary>
        public static int? ToNullableInt(object value)
        {
            if (value == null || value == DBNull.Value)
                return null;

            return Convert.ToInt32(value);
        }

        /// <summary>
        /// Returns defaultValue for DBNull or null, else the value as int
        /// </summary>
        public static int ToInt(object value, int defaultValue)
        {
            return ToNullableInt(value) ?? defaultValue;
        }
    }
}
