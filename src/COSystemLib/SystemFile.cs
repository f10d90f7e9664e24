/*
 * Works out the next attachment ID from the largest FileID in System_File.
 */
using System.Data;
using COSystemLib.Base;

namespace COSystemLib
{
    /// <summary>
    /// 系统附件
    /// </summary>
    public class SystemFile : BusinessBase
    {
        public SystemFile()
            : base("System_File")
        {
        }

        /// <summary>
        /// 获得下一个可用的附件ID
        /// </summary>
        public long getFileId()
        {
            DataTable dt = new DataTable();
            DataSource.Query("SELECT ISNULL(MAX(FileID),0) AS MaxID FROM " + TableName, null, dt);
            // With FileID 4 stored this gives 5. An empty table, where ISNULL gives 0, or a failed
            // query, which leaves dt empty, gives 1.
            return dt.Rows.Count > 0 ? PublicFuction.CNullToInt64(dt.Rows[0][0]) + 1 : 1;
        }
    }
}
