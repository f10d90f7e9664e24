/*
 * Turns the values and conditions gathered in Parameters into one INSERT, UPDATE, DELETE or SELECT
 * on the table given to the constructor. It runs that statement through DataSource and reports
 * either a row count or an error code. Callers fill Parameters first and then call submit. Every
 * submit path clears Parameters afterwards, so each call starts from an empty set. A SELECT
 * replaces Result with a new table holding the rows.
 */
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using COSystemLib.Ado;

namespace COSystemLib.Base
{
    /// <summary>
    /// 业务表的基类，按收集的字段值与条件生成并执行SQL
    /// </summary>
    public class BusinessBase
    {
        public BusinessBase(string tableName)
        {
            TableName = tableName;
        }

        public string TableName { get; }

        /// <summary>
        /// Each object gets its own DataSource, but all of them share its static connection
        /// settings.
        /// </summary>
        public DataSource DataSource { get; } = new DataSource();

        public Parameters Parameters { get; } = new Parameters();

        /// <summary>
        /// 最近一次查询的结果
        /// </summary>
        public DataTable Result { get; private set; } = new DataTable();

        /// <summary>
        /// 获得最大的业务ID
        /// </summary>
        public virtual long getMaxBusinessId()
        {
            return 0;
        }

        /// <summary>
        /// 按操作类型执行，并记录日志
        /// </summary>
        public int submit(OperatorType operatorType, LoggerType loggerType)
        {
            List<string> values = new List<string>();
            foreach (KeyValuePair<string, object> value in Parameters.Values)
            {
                values.Add(value.Key + "=" + value.Value);
            }
            Trace.WriteLine(TableName + " " + operatorType + ": " + string.Join(", ", values) + " " + string.Join(" ", Parameters.Conditions));

            return submit(operatorType);
        }

        /// <summary>
        /// 按操作类型生成SQL并执行，返回影响的行数，出错时返回负数
        /// </summary>
        public int submit(OperatorType operatorType)
        {
            List<string> columns = new List<string>();
            List<string> names = new List<string>();
            List<string> sets = new List<string>();
            foreach (KeyValuePair<string, object> value in Parameters.Values)
            {
                // Value names carry the @ prefix, so "@Title" gives column Title, placeholder
                // @Title and SET Title=@Title.
                string column = value.Key.TrimStart('@');
                columns.Add(column);
                names.Add(value.Key);
                sets.Add(column + "=" + value.Key);
            }

            // The fixed 1=1 lets each condition begin with its relation: the condition "AND
            // MeetingID=1" gives " WHERE 1=1 AND MeetingID=1". With no conditions the clause
            // matches every row.
            string where = " WHERE 1=1 " + string.Join(" ", Parameters.Conditions);
            string SQLString;
            switch (operatorType)
            {
                case OperatorType.Insert:
                    // Conditions are not used for an insert.
                    SQLString = "INSERT INTO " + TableName + " (" + string.Join(",", columns) + ") VALUES (" + string.Join(",", names) + ")";
                    break;
                case OperatorType.Update:
                    SQLString = "UPDATE " + TableName + " SET " + string.Join(",", sets) + where;
                    break;
                case OperatorType.Delete:
                    SQLString = "DELETE FROM " + TableName + where;
                    break;
                default:
                    SQLString = "SELECT * FROM " + TableName + where;
                    break;
            }

            return submit(SQLString, operatorType);
        }

        /// <summary>
        /// 执行SQL，查询时返回行数并把结果放在Result中
        /// </summary>
        public int submit(string sql, OperatorType operatorType)
        {
            ReturnCode ret;
            if (operatorType == OperatorType.Select)
            {
                // A new table is built each time, so a table taken from Result earlier keeps its
                // own rows.
                Result = new DataTable();
                ret = DataSource.Query(sql, Parameters, Result);
            }
            else
            {
                ret = DataSource.Execute(sql, Parameters);
            }
            // Runs after success and failure alike; the statement has already been executed by
            // this point.
            Parameters.clear();

            // On success the row count is returned, otherwise DataSource's negative code. So 0
            // means nothing matched, and a value below 0 means the call failed.
            return ret.Code == ReturnCode.Success ? ret.Rows : ret.Code;
        }
    }
}
