/*
 * Prepares caller values for splicing into SQL text. Escape doubles each single quote, so it's
 * becomes it''s. Quote wraps the escaped value in quotes, or yields NULL for null.
 */
namespace MeetingManagerLib
{
    /// <summary>
    /// 拼接SQL语句时对值进行转义
    /// </summary>
    internal static class SqlText
    {
        /// <summary>
        /// 转义单引号，用于已加引号的位置
        /// </summary>
        internal static string Escape(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 转义并加上引号，空值返回NULL
        /// </summary>
        internal static string Quote(string value)
        {
            return value == null ? "NULL" : "'" + Escape(value) + "'";
        }
    }
}
