/*
 * Extends WorkFlow with meeting-specific work on WF_MainProgress. monitorProgress lists progress
 * rows joined to their meetings and publishers. cancel removes a workflow progress together with
 * the meeting it belongs to. A meeting is tied to a progress row by matching FlowId plus
 * BusinessId against MeetingID.
 */
using System.Data;
using COSystemLib;
using COSystemLib.Base;
using WorkFlowLib;

namespace MeetingManagerLib
{
    public class MeetingFlow : WorkFlow
    {
        public MeetingFlow()
            : base()
        {
        }

        public DataTable monitorProgress(string userId)
        {
            // StatusName maps statuses 1, 2 and 9 to labels, and any other status gives NULL. The
            // inner join keeps only flows whose FLowCatalog is 4, and rows with status 1 are
            // excluded.
            string SQLString = "SELECT *,B.id as mtID,D.UserName,CASE WHEN ProgressStatus='1' THEN '新建' WHEN ProgressStatus='2' THEN '处理中' " +
                                                "WHEN ProgressStatus='9' THEN '已完成' END AS 'StatusName'  FROM WF_MainProgress A \n"
                                + " LEFT JOIN Meeting_Meeting B ON A.FlowId=B.FlowId AND A.businessId=B.MeetingID\n"
                                + " LEFT JOIN System_Users D ON B.PublishUserID = D.UserID \n"
                                + " INNER join WF_FLOW C on A.FLowID= C.FLowID and C.FLowCatalog =4\n"
                                + " WHERE 1=1 AND A.progressStatus<>1 ";

            // A user id limits results to flows that list this user in WF_FlowUser, while null
            // returns all of them.
            if (userId != null)
            {
                SQLString += "  AND A.FlowId IN ( SELECT FlowId FROM WF_FlowUser D "
                     + " WHERE D.UserId = " + SqlText.Quote(userId) + ") \n";
            }

            SQLString += " ORDER BY A.businessId ";
            DataTable dt = new DataTable();

            DataSource.Query(SQLString, null, dt);
            return dt;
        }

        /// <summary>
        /// 撤消一个流程
        /// </summary>
        public int cancel(string progressId, string userId)
        {
            // -100 comes back when the lookup succeeds but finds no meeting for the progress id. A
            // failed query returns its own code instead.
            int result = -100;
            long meetingId = 0;

            // 查询会议ID
            string SQLString = " SELECT A.Id FROM Meeting_Meeting A \n"
                                + " LEFT JOIN WF_Mainprogress B ON A.FlowId = B.FlowId"
                                + " And A.MeetingId = B.BusinessId  WHERE B.ProgressId = " + SqlText.Quote(progressId);

            DataTable dt = new DataTable();

            ReturnCode ret = DataSource.Query(SQLString, null, dt);
            if (ret.Code == ReturnCode.Success)
            {
                if (dt.Rows.Count > 0)
                {
                    meetingId = PublicFuction.CNullToInt64(dt.Rows[0]["Id"]);
                    // 撤消流程
                    delete(progressId, userId);

                    Meeting met = new Meeting();
                    result = met.delete(meetingId);
                }
            }
            else
            {
                result = ret.Code;
            }

            return result;
        }
    }
}
