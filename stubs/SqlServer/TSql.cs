// Stand-in for SQL Server: turns the T-SQL that MeetingManagerLib and its Schema.sql use
// into SQLite's, and adds the T-SQL functions SQLite lacks. Text inside quotes is never touched.
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
    public static class TSql
    {
        private static readonly DateTime Zero = new DateTime(1900, 1, 1);

        /// <summary>
        /// 日期在 SQLite 中的文本形式，即样式 120
        /// </summary>
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// T-SQL 转为 SQLite：TOP n 移到语句末尾的 LIMIT n，ISNULL、CONVERT、DATEADD/DATEDIFF 的日期部分、IDENTITY，与字符串相连的 +
        /// </summary>
        public static string rewrite(string sql)
        {
            MatchCollection parts = Regex.Matches(sql ?? "", "'(?:[^']|'')*'?|[^']+");
            StringBuilder result = new StringBuilder();
            string limit = null;
            for (int i = 0; i < parts.Count; i++)
            {
                string part = parts[i].Value;
                if (!part.StartsWith("'"))
                {
                    part = Regex.Replace(part, @"\bISNULL\s*\(", "IFNULL(", RegexOptions.IgnoreCase);
                    part = Regex.Replace(part, @"\bCONVERT\s*\(\s*n?char\s*\(\s*(\d+)\s*\)\s*,", "tsql_convert($1,", RegexOptions.IgnoreCase);
                    part = Regex.Replace(part, @"\b(DATEADD|DATEDIFF)\s*\(\s*(\w+)\s*,", "$1('$2',", RegexOptions.IgnoreCase);
                    part = Regex.Replace(part, @"\bIDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)", "", RegexOptions.IgnoreCase);
                    part = Regex.Replace(part, @"\b(SELECT\s+)TOP\s+(\d+)\s+|;", delegate(Match m)
                    {
                        if (m.Value == ";")
                        {
                            string end = limit == null ? ";" : " LIMIT " + limit + ";";
                            limit = null;
                            return end;
                        }
                        limit = m.Groups[2].Value;
                        return m.Groups[1].Value;
                    }, RegexOptions.IgnoreCase);
                    if (i > 0)
                    {
                        part = Regex.Replace(part, @"^(\s*)\+", "$1||");
                    }
                    if (i < parts.Count - 1)
                    {
                        part = Regex.Replace(part, @"\+(\s*)$", "||$1");
                    }
                }
                result.Append(part);
            }
            return limit == null ? result.ToString() : result + " LIMIT " + limit;
        }

        /// <summary>
        /// 添加 SQLite 没有的函数：RIGHT、CONVERT 的日期样式 120 与 108、按周的 DATEADD 与 DATEDIFF
        /// </summary>
        public static void addFunctions(SqliteConnection connection)
        {
            connection.CreateFunction("right", delegate(string text, int n)
            {
                return text == null ? null : text.Substring(Math.Max(0, text.Length - n));
            });
            connection.CreateFunction("tsql_convert", delegate(int n, object value, int style)
            {
                if (value == null || value is DBNull)
                {
                    return null;
                }
                // Only styles 108 and 120 are handled; any other style throws
                // NotSupportedException, whereas SQL Server's CONVERT accepts many more styles.
                string text = toDate(value).ToString(style == 108 ? "HH:mm:ss" : style == 120 ? DateFormat : throw new NotSupportedException("style " + style), CultureInfo.InvariantCulture);
                return text.Substring(0, Math.Min(n, text.Length));
            });
            connection.CreateFunction("dateadd", delegate(string part, int n, object date)
            {
                // Only the wk and week dateparts work; day, month, year and the other parts SQL
                // Server accepts throw NotSupportedException in this stub.
                checkWeek(part);
                return toDate(date).AddDays(7 * n).ToString(DateFormat, CultureInfo.InvariantCulture);
            });
            connection.CreateFunction("datediff", delegate(string part, object from, object to)
            {
                checkWeek(part);
                return week(to) - week(from);
            });
        }

        private static void checkWeek(string part)
        {
            if (!part.Equals("wk", StringComparison.OrdinalIgnoreCase) && !part.Equals("week", StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException("datepart " + part);
            }
        }

        /// <summary>
        /// 自1899-12-31（星期日）起的周数，每个星期日为周的边界
        /// </summary>
        private static long week(object date)
        {
            return (long)Math.Floor(((toDate(date).Date - Zero).TotalDays + 1) / 7);
        }

        /// <summary>
        /// 日期文本，或自1900-01-01起的天数
        /// </summary>
        private static DateTime toDate(object value)
        {
            return value is string text ? DateTime.Parse(text, CultureInfo.InvariantCulture) : Zero.AddDays(Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }
    }
}
