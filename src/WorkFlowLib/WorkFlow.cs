/*
 * Deletes one workflow progress row from WF_MainProgress by its ID through BusinessBase's
 * condition-then-submit path, and logs which user did it.
 */
using System.Diagnostics;
using COSystemLib;
using COSystemLib.Base;

namespace WorkFlowLib
{
    /// <summary>
    /// 工作流主进程
    /// </summary>
    public class WorkFlow : BusinessBase
    {
        public WorkFlow()
            : base("WF_MainProgress")
        {
        }

        /// <summary>
        /// 撤消流程：删除进程记录，返回影响的行数
        /// </summary>
        /// <param name="progressId">进程ID</param>
        /// <param name="userId">撤消的用户</param>
        public int delete(string progressId, string userId)
        {
            // Quotes are doubled, so O'B becomes 'O''B' inside the WHERE text.
            Parameters.addConditions("AND", "ProgressID='" + progressId.Replace("'", "''") + "'");
            Trace.WriteLine(TableName + " Delete ProgressID=" + progressId + " by " + userId);
            return submit(OperatorType.Delete);
        }
    }
}
