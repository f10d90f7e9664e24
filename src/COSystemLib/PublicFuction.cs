/*
 * Small conversions for dates and nullable database values, all done with the invariant culture so
 * results do not depend on the machine's settings.
 */
using System;
using System.Globalization;

namespace COSystemLib
{
    /// <summary>
    /// 公共转换函数
    /// </summary>
    public static class PublicFuction
    {
        /// <summary>
        /// 日期转为 yyyy-MM-dd HH:mm:ss
        /// </summary>
        public static string CDateToStr(DateTime date)
        {
            return date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 空值转为空字符串
        /// </summary>
        public static string CNullToStr(object value)
        {
            return value == null || value is DBNull ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 空值转为0
        /// </summary>
        public static long CNullToInt64(object value)
        {
            // Null and DBNull give 0; text that is not a number makes Convert.ToInt64 throw.
            return value == null || value is DBNull ? 0 : Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }
    }
}
