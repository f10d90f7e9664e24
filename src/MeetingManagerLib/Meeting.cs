/*
 * Reads and writes meeting records in the Meeting_Meeting table using the BusinessBase helpers.
 * Query methods build SQL text by joining caller values through SqlText.Escape or SqlText.Quote.
 * They then either run it with DataSource.Query into a new DataTable or pass it to submit. Write
 * methods load named values into Parameters and AND conditions, then call submit with the
 * operation type. add calls getMaxBusinessId to number a new meeting, and findResult reads
 * WF_MainProgress to get a meeting's workflow status.
 */
using System;

using System.Data;
using System.Data.SqlClient;

using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace MeetingManagerLib
{
    public class Meeting : BusinessBase
    {
        #region 会议信息
        public Meeting(): base("Meeting_Meeting")
        {

        }

        /// <summary>
        /// 检索会议信息
        /// </summary>
        /// <param name="userId">用户ID</param>
        public int findByUser(string userId)
        {
            // A LEFT JOIN adds RoomName and keeps meetings with no matching room, where RoomName
            // is null. Rows are ordered newest first by CreateDate. The method returns what submit
            // gives for a Select, not the rows themselves.
            string SQLString = " SELECT A.*,B.RoomName From Meeting_Meeting A \n"
                                + "LEFT JOIN System_MeetingRoom B on A.RoomID = B.RoomID \n"
                                + "Where A.PublishUserID = '" + SqlText.Escape(userId) + "' order by a.createdate desc\n";

            return submit(SQLString, OperatorType.Select);
        }

        /// <summary>
        /// 查询一周之内的所有会议
        /// </summary>
        public DataTable findByDay(string userId, string date)
        {
            // Start is built as MM-dd HH:mm. Style 120 gives yyyy-mm-dd hh:mi:ss, so the last five
            // of its first ten characters are month and day. Style 108 cut to five characters
            // keeps hour and minute.
            string SQLString = " SELECT Top 7 *,Right(Convert(char(10),BeginDate,120),5)+' '+Convert(char(5),BeginDate,108) As Start FROM " + TableName;
            // DATEDIFF(wk, 0, date) counts the Sunday week boundaries since day 0. Adding that
            // many weeks to day -1, which is a Sunday, gives the Sunday that starts the date's
            // week. A Wednesday maps to the Sunday three days earlier, and a Sunday maps to
            // itself. Only meetings starting on or after that Sunday qualify, and there is no
            // upper bound.
            SQLString+=" WHERE BeginDate >= DATEADD(wk, DATEDIFF(wk,0, '"+SqlText.Escape(date)+"'), -1) ";

            // With a null or empty user id, the status filter, the person filter and the ordering
            // are all skipped, so TOP 7 takes rows in whatever order the server returns.
            if (userId != null && !userId.Equals(""))
            {
                SQLString += " AND  businessstatus = '1'  \n";
                SQLString += " AND (PublishUserID = '" + SqlText.Escape(userId) + "' \n";
                // Also matches meetings whose Persons text contains the user's UserName anywhere
                // as a substring. If the user id has no row in System_Users, the subquery is NULL
                // and this branch matches nothing.
                SQLString += " OR Persons like '%'+(select UserName From System_Users where userID=" + SqlText.Quote(userId) + ")+'%') \n";
                SQLString += " Order By BeginDate  Desc \n";
            }

            DataTable dt = new DataTable();
            DataSource.Query(SQLString, null, dt);
            return dt;
        }

        /// <summary>
        /// 条件查询
        /// </summary>
        /// <param name="userId">用户ID</param>
        /// <param name="title">会议主题</param>
        /// <param name="beginDate">开始日期</param>
        /// <param name="endDate">结束时间</param>
        public DataTable find(string userId, string title, string beginDate, string endDate)
        {
            DataTable dtResult = new DataTable();

            string SQLString = "SELECT A.*,B.FlowName,C.UserName FROM " + TableName  + " A \n"
                                + " LEFT JOIN WF_FLOW B ON A.FlowID = B.FlowID \n"
                                + " LEFT JOIN System_Users C ON A.PublishUserId = C.UserID \n"
                                + " WHERE 1=1 ";

            // An id of "0", like null, means no publisher filter.
            if (userId != null && !userId.Equals("0"))
            {
                SQLString += " AND A.PublishUserId = " + SqlText.Quote(userId);
            }

            if (title != null && !title.Equals(""))
            {
                // The title matches as a substring anywhere in the column.
                SQLString += " AND A.title LIKE '%" + SqlText.Escape(title) + "%' ";
            }

            if (beginDate != null && !beginDate.Equals(""))
            {
                // Both date bounds are strict comparisons on CreateDate. Each is added only when
                // given, so either end can stay open.
                SQLString += " AND A.CreateDate>'" + SqlText.Escape(beginDate) + "' ";
            }

            if (endDate != null && !endDate.Equals(""))
            {
                SQLString += " AND A.CreateDate<'" + SqlText.Escape(endDate) + "' ";
            }

            SQLString += " order by a.createdate desc \n";

            DataSource.Query(SQLString, null, dtResult);
            return dtResult;
        }

        /// <summary>
        /// 查询此会议ID是否已存在
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        public int findbyMeetingId(string meetingId)
        {
            string SQLString = " SELECT * FROM " + TableName;

            // A null or empty id leaves out the WHERE clause, so the statement selects every
            // meeting.
            if (meetingId != null && !meetingId.Equals(""))
            {
                SQLString += " WHERE meetingId = '" + SqlText.Escape(meetingId) + "'";
            }

            return submit(SQLString, OperatorType.Select);
        }

        /// <summary>
        /// 查询返回状态
        /// </summary>
        /// <param name="flowId">流程ID</param>
        /// <param name="meetingId">事务ID</param>
        public DataTable findResult(string flowId, string meetingId)
        {
            // Only progress rows past status 1 are returned. A null meetingId drops the business
            // filter and returns rows for every business under the flow.
            string SQLString = "SELECT ProgressStatus FROM WF_MainProgress "
                                + " WHERE flowid= "+SqlText.Quote(flowId);

            if (meetingId!=null)
            {
                SQLString += " AND businessId = " + SqlText.Quote(meetingId);
            }

            SQLString += " AND ProgressStatus>1";
            DataTable dt = new DataTable();
            DataSource.Query(SQLString, null, dt);
            return dt;
        }

        /// <summary>
        /// 获得最大的会议ID
        /// </summary>
        public override long getMaxBusinessId()
        {
            // ISNULL turns the MAX of an empty table into 0, so the first meeting gets number 1.
            // The base value is used only when the query returns no row.
            string SQLString = " SELECT ISNULL(MAX(meetingId),0) AS MaxID FROM " + TableName;
            DataTable dt = new DataTable();
            DataSource.Query(SQLString, null, dt);
            if (dt != null && dt.Rows.Count > 0)
            {
                return Convert.ToInt64(dt.Rows[0].ItemArray[0]);
            }

            return base.getMaxBusinessId();
        }

        /// <summary>
        /// 添加会议信息
        /// </summary>
        public long add(string flowId, string roomId, string title, string persons, string recordPersons,
            string otherPerson, string schedule, string beginDate, string endDate, string summary,
            string publishUserID, string ChairID, string ChairName, out long outFileId)
        {
            // The next number is the current maximum plus one, read in a separate query before the
            // insert. The file id is taken from SystemFile at the same point.
            long meetingId = getMaxBusinessId() + 1;
            long fileId = new SystemFile().getFileId();
            // outFileId stays -1 unless the insert result is non-negative.
            outFileId = -1;

            Parameters.addParameter("@meetingId", Convert.ToString(meetingId));
            Parameters.addParameter("@flowId", flowId);
            Parameters.addParameter("@roomId", roomId);
            Parameters.addParameter("@title", title);
            Parameters.addParameter("@persons", persons);
            Parameters.addParameter("@recordPersons", recordPersons);
            Parameters.addParameter("@otherPerson", otherPerson);
            Parameters.addParameter("@schedule", schedule);
            Parameters.addParameter("@beginDate", beginDate);
            Parameters.addParameter("@endDate", endDate);

            // Null summary and chair values are not added as parameters at all, instead of being
            // sent as nulls.
            if (summary != null)
                Parameters.addParameter("@summary", summary);
            if (ChairID != null)
                Parameters.addParameter("@ChairID", ChairID);
            if (ChairName != null)
                Parameters.addParameter("@ChairName", ChairName);
            Parameters.addParameter("@publishUserID", publishUserID);
            Parameters.addParameter("@createDate", PublicFuction.CDateToStr(DateTime.Now));
            Parameters.addParameter("@fileID", PublicFuction.CNullToStr(fileId));

            // 执行添加
            long result = submit(OperatorType.Insert, LoggerType.Description);

            // 添加成功
            if (result >= 0)
            {
                outFileId = fileId;
                result = meetingId;
            }
            return result;
        }

        /// <summary>
        /// 删除会议信息
        /// </summary>
        /// <param name="Id">会议ID</param>
        public int delete(long Id)
        {
            // The row is matched on the ID column, which is a different column from the MeetingID
            // number that add assigns. MeetingFlow.cancel looks this ID up before calling here.
            Parameters.addConditions("AND", "ID=" + Convert.ToString(Id));
            return submit(OperatorType.Delete);
        }

        /// <summary>
        /// 修改会议信息结构
        /// </summary>
        public int update(string roomId, string title, string persons, string recordPersons, string otherPerson,
            string schedule, string beginDate, string endDate, string summary, string ChairID,
            string ChairName, string Id)
        {
            Parameters.addParameter("@roomId", roomId);
            Parameters.addParameter("@title", title);
            Parameters.addParameter("@persons", persons);
            Parameters.addParameter("@recordPersons", recordPersons);
            Parameters.addParameter("@otherPerson", otherPerson);
            Parameters.addParameter("@schedule", schedule);
            Parameters.addParameter("@beginDate", beginDate);
            Parameters.addParameter("@endDate", endDate);

            if (summary != null)
                Parameters.addParameter("@summary", summary);
            if (ChairID != null)
                Parameters.addParameter("@ChairID", ChairID);
            if (ChairName != null)
                Parameters.addParameter("@ChairName", ChairName);

            // The row is matched on its ID column, with the value quoted by SqlText.Quote.
            Parameters.addConditions("AND", "ID=" + SqlText.Quote(Id));

            return submit(OperatorType.Update, LoggerType.Description);
        }

        public int update(string meetingStatus, string meetingId)
        {
            // A null status adds no column value, so submit receives only the MeetingID condition.
            if (meetingStatus != null)
            {
                Parameters.addParameter("@meetingStatus", meetingStatus);
            }
            Parameters.addConditions("AND", "MeetingID=" + SqlText.Quote(meetingId));

            return submit(OperatorType.Update);
        }

        #endregion 会议信息

    }
}
