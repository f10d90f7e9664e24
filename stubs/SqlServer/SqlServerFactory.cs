// Stand-in for SQL Server: an ADO.NET provider whose connections are SQLite's,
// whose commands rewrite the T-SQL that MeetingManagerLib sends before SQLite runs it.
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
    public class SqlServerFactory : DbProviderFactory
    {
        public static readonly SqlServerFactory Instance = new SqlServerFactory();

        public override DbConnection CreateConnection()
        {
            return new SqlServerConnection();
        }

        public override DbParameter CreateParameter()
        {
            return new SqliteParameter();
        }

        public override DbDataAdapter CreateDataAdapter()
        {
            return new SqlServerDataAdapter();
        }
    }

    public class SqlServerDataAdapter : DbDataAdapter
    {
    }

    public class SqlServerConnection : SqliteConnection
    {
        public override void Open()
        {
            base.Open();
            TSql.addFunctions(this);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlServerCommand { Connection = this };
        }
    }

    public class SqlServerCommand : SqliteCommand
    {
        public override string CommandText
        {
            get { return base.CommandText; }
            // Every CommandText that is set passes through TSql.rewrite before SQLite sees it,
            // whereas a SqlClient command keeps the text as given.
            set { base.CommandText = TSql.rewrite(value); }
        }
    }
}
