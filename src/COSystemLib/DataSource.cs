/*
 * Runs SQL text with named parameters against the provider and connection string held in static
 * properties, opening one connection per call. Query fills a caller's DataTable, and Execute runs
 * statements that return no rows. Both go through run, which binds Parameters.Values and turns any
 * exception into a ReturnCode with code -1 instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 数据库访问，每次调用打开并关闭自己的连接
    /// </summary>
    public class DataSource
    {
        /// <summary>
        /// 数据提供程序，默认为SQL Server
        /// </summary>
        public static DbProviderFactory Factory { get; set; } = SqlClientFactory.Instance;

        /// <summary>
        /// Shared by every instance, so it must be set before the first call.
        /// </summary>
        public static string ConnectionString { get; set; }

        /// <summary>
        /// 执行查询并填充dt
        /// </summary>
        public ReturnCode Query(string sql, Parameters parameters, DataTable dt)
        {
            return run(sql, parameters, delegate(DbCommand command)
            {
                DbDataAdapter adapter = Factory.CreateDataAdapter();
                adapter.SelectCommand = command;
                // Fill returns the number of rows added, which becomes ReturnCode.Rows.
                return adapter.Fill(dt);
            });
        }

        /// <summary>
        /// 执行语句（可为多条），返回影响的行数
        /// </summary>
        public ReturnCode Execute(string sql, Parameters parameters)
        {
            return run(sql, parameters, delegate(DbCommand command)
            {
                return command.ExecuteNonQuery();
            });
        }

        private ReturnCode run(string sql, Parameters parameters, Func<DbCommand, int> action)
        {
            try
            {
                using (DbConnection connection = Factory.CreateConnection())
                {
                    connection.ConnectionString = ConnectionString;
                    connection.Open();
                    DbCommand command = connection.CreateCommand();
                    command.CommandText = sql;
                    if (parameters != null)
                    {
                        foreach (KeyValuePair<string, object> value in parameters.Values)
                        {
                            DbParameter parameter = command.CreateParameter();
                            parameter.ParameterName = value.Key;
                            // A null value is sent as DBNull, since ADO.NET parameters need DBNull
                            // to mean SQL NULL.
                            parameter.Value = value.Value ?? DBNull.Value;
                            command.Parameters.Add(parameter);
                        }
                    }
                    return new ReturnCode(ReturnCode.Success, "", action(command));
                }
            }
            catch (Exception ex)
            {
                // Failures in opening, in the SQL or in reading all arrive here and come back with
                // the exception message.
                return new ReturnCode(-1, ex.Message, 0);
            }
        }
    }
}
