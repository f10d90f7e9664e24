/*
 * Stores meeting notes in Meeting_Note, each linked to a meeting by meetingID and numbered by
 * DecideID. add takes the next DecideID from this class's getMaxBusinessId, then inserts using
 * Parameters and submit. update and delete act on a single row by its ID column, while deletem
 * clears all notes of one meeting. findBymid is the only read and returns rows straight from
 * DataSource.Query.
 */
using System;

using System.Data;
using System.Data.SqlClient;

using COSystemLib;
using COSystemLib.Base;

namespace MeetingManagerLib
{
    public class MeetingNote : BusinessBase
    {
        #region 会议备忘录信息
        public MeetingNote()
            : base("Meeting_Note")
        {

        }
        /// <summary>
        /// 检索会议备忘录信息
        /// </summary>
        /// <param name="meetingId">会议ID</param>
        public DataTable findBymid(string meetingId)
        {
            string SQLString = " SELECT * FROM " + TableName;

            // A null or empty id leaves out the WHERE clause, so every note in the table is
            // returned.
            if (meetingId != null && !meetingId.Equals(""))
            {
                SQLString += " WHERE meetingId = '" + SqlText.Escape(meetingId) + "'";
            }

            DataTable dt = new DataTable();
            DataSource.Query(SQLString, null, dt);
            return dt;
        }

        /// <summary>
        /// 获得最大的ID
        /// </summary>
        public new long getMaxBusinessId()
        {
            // An empty table gives 0, so the first DecideID is 1. The base value is used only when
            // no row comes back.
            string SQLString = " SELECT ISNULL(MAX(DecideID),0) AS MaxID FROM " + TableName;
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
        public int add(string meetingID, string topic, string execPerson, string duePerson, string beginDate, string endDate)
        {
            // The number is read in its own query before the insert.
            long decideID = getMaxBusinessId() + 1;
            Parameters.addParameter("@decideID", Convert.ToString(decideID));
            Parameters.addParameter("@meetingID", meetingID);
            Parameters.addParameter("@topic", topic); 

            // meetingID and topic are always sent, even when null. The remaining fields are added
            // only when not null.
            if (execPerson != null)
            {
                Parameters.addParameter("@execPerson", execPerson);
            }

            if (duePerson != null)
            {
                Parameters.addParameter("@duePerson", duePerson);
            }

            if (beginDate != null)
            {
                Parameters.addParameter("@beginDate", beginDate);
            }

            if (endDate != null)
            {
                Parameters.addParameter("@endDate", endDate);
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
            // Matches the numeric ID column, not DecideID or meetingID.
            Parameters.addConditions("AND", "ID=" + Convert.ToString(Id));
            return submit(OperatorType.Delete);
        }

        /// <summary>
        /// 删除会议信息
        /// </summary>
        /// <param name="meetingID">会议主ID</param>
        public int deletem(string meetingID)
        {
            // Removes every note of the meeting. SqlText.Quote turns a null id into the unquoted
            // literal NULL.
            Parameters.addConditions("AND", "meetingID=" + SqlText.Quote(meetingID));
            return submit(OperatorType.Delete);
        }

        /// <summary>
        /// 修改会议信息
        /// </summary>
        public int update(string topic, string execPerson, string duePerson, string beginDate, string endDate, string id)
        {
            // Topic is always added, even when null. Other null fields are left out of the
            // parameter set.
            Parameters.addParameter("@topic", topic);
            if (execPerson != null)
            {
                Parameters.addParameter("@execPerson", execPerson);
            }

            if (duePerson != null)
            {
                Parameters.addParameter("@duePerson", duePerson);
            }

            if (beginDate != null)
            {
                Parameters.addParameter("@beginDate", beginDate);
            }

            if (endDate != null)
            {
                Parameters.addParameter("@endDate", endDate);
            }

            // The target row is picked by its ID column, with the id quoted.
            Parameters.addConditions("AND", "ID=" + SqlText.Quote(id));

            return submit(OperatorType.Update, LoggerType.Description);
        }

        #endregion 会议备忘录信息

    }
}
