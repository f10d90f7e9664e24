/*
 * Stores agenda entries for meetings in Meeting_Schedule, each tied to a meeting by meetingID and
 * numbered by scheduleID. add takes the next scheduleID from this class's getMaxBusinessId and
 * inserts using Parameters and submit. update and delete act on one row by its ID column, and
 * deletem removes every entry of a meeting. findBymid reads the entries of one meeting, or all
 * entries when no id is given.
 */
using System;

using System.Data;
using System.Data.SqlClient;

using COSystemLib;
using COSystemLib.Base;

namespace MeetingManagerLib
{
    public class MeetingSchedule : BusinessBase
    {
        #region 会议日程信息
        public MeetingSchedule()
            : base("Meeting_Schedule")
        {

        }
        /// <summary>
        /// 查询会议日程信息
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        public DataTable findBymid(string meetingId)
        {
            string SQLString = " SELECT * FROM " + TableName;

            // A null or empty id leaves out the WHERE clause, so the whole table is returned.
            if (meetingId != null && !meetingId.Equals(""))
            {
                SQLString += " WHERE meetingId = '" + SqlText.Escape(meetingId) + "'";
            }

            DataTable dt = new DataTable();
            DataSource.Query(SQLString, null, dt);
            return dt;
        }

        /// <summary>
        /// 获得最大的日程ID
        /// </summary>
        public new long getMaxBusinessId()
        {
            // An empty table gives 0, so the first scheduleID is 1. The base value is used only
            // when the query returns no row.
            string SQLString = " SELECT ISNULL(MAX(scheduleID),0) AS MaxID FROM " + TableName;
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
        public int add(string meetingID, string topic, string persons, string project, string customer, string isPublic)
        {
            // The id is the current maximum plus one, read in a separate query just before the
            // insert.
            long scheduleID = getMaxBusinessId() + 1;
            Parameters.addParameter("@scheduleID", Convert.ToString(scheduleID));
            Parameters.addParameter("@meetingID", meetingID);
            Parameters.addParameter("@topic", topic);

            // meetingID and topic are always sent. persons, project, customer and isPublic are
            // added only when not null.
            if (persons != null)
            {
                Parameters.addParameter("@persons", persons);
            }

            if (project != null)
            {
                Parameters.addParameter("@project", project);
            }

            if (customer != null)
            {
                Parameters.addParameter("@customer", customer);
            }

            if (isPublic != null)
            {
                Parameters.addParameter("@isPublic", isPublic);
            }

            // 执行添加
            return submit(OperatorType.Insert, LoggerType.Description);
        }

        /// <summary>
        /// 删除会议信息
        /// </summary>
        /// <param name="Id">会议ID</param>
        public int delete(long Id)
        {
            // Matches the numeric ID column, not scheduleID or meetingID.
            Parameters.addConditions("AND", "ID=" + Convert.ToString(Id));
            return submit(OperatorType.Delete);
        }

        /// <summary>
        /// 修改会议信息结构
        /// </summary>
        public int update(string topic, string persons, string project, string customer, string isPublic, string id)
        {
            // Topic is always added, even when null. The other fields join the parameter set only
            // when not null.
            Parameters.addParameter("@topic", topic);
            if (persons != null)
            {
                Parameters.addParameter("@persons", persons);
            }

            if (project != null)
            {
                Parameters.addParameter("@project", project);
            }

            if (customer != null)
            {
                Parameters.addParameter("@customer", customer);
            }

            if (isPublic != null)
            {
                Parameters.addParameter("@isPublic", isPublic);
            }

            // The target row is picked by its ID column, with the id quoted.
            Parameters.addConditions("AND", "ID=" + SqlText.Quote(id));

            return submit(OperatorType.Update, LoggerType.Description);
        }

        /// <summary>
        /// 删除会议信息
        /// </summary>
        /// <param name="meetingID">会议主ID</param>
        public int deletem(string meetingID)
        {
            // Removes every schedule row of the meeting. A null id becomes the unquoted literal
            // NULL by way of SqlText.Quote.
            Parameters.addConditions("AND", "meetingID=" + SqlText.Quote(meetingID));
            return submit(OperatorType.Delete);
        }

        #endregion 会议日程信息

    }
}
