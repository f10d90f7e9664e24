using System;
using System.Data;
using System.IO;
using COSystemLib.Ado;
using MeetingManagerLib;
using SqlServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MeetingManagerLib.Tests
{
    public class MeetingTests
    {
        private readonly Meeting meeting = new Meeting();

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own empty database
        /// file.
        /// </summary>
        public MeetingTests()
        {
            DataSource.Factory = SqlServerFactory.Instance;
            DataSource.ConnectionString = "Data Source=" + Path.GetTempFileName();
            exec(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Schema.sql")));
            exec("INSERT INTO System_Users VALUES ('u1','张三'); INSERT INTO System_Users VALUES ('u2','李四');"
                + " INSERT INTO System_MeetingRoom VALUES ('R1','一号会议室'); INSERT INTO WF_FLOW VALUES ('F1','会议审批',4);"
                + " INSERT INTO WF_FlowUser VALUES ('F1','u2'); INSERT INTO System_File VALUES (4);");
        }

        private static void exec(string sql)
        {
            // 100 is ReturnCode.Success, so a failing setup statement stops the test here.
            Assert.Equal(100, new DataSource().Execute(sql, null).Code);
        }

        /// <summary>
        /// Adds a meeting in flow F1 and room R1 that starts and ends at begin and is published by
        /// the given user. Each call returns the new MeetingID, counting from 1 in each fresh
        /// database.
        /// </summary>
        private long add(string title, string persons, string publisher, string begin)
        {
            long fileId;
            return meeting.add("F1", "R1", title, persons, "", "", "", begin, begin, null, publisher, null, null, out fileId);
        }

        [Fact]
        public void MeetingAddUpdateStatusDelete()
        {
            long fileId;
            Assert.Equal(1, meeting.add("F1", "R1", "周例会", "张三", "李四", "", "进度", "2026-12-11 09:00:00", "2026-12-11 10:00:00", "总结", "u1", "u1", "张三", out fileId));
            // One above the seeded FileID 4, the same max-plus-one result that
            // SystemFile.getFileId gives.
            Assert.Equal(5, fileId);
            Assert.Equal(2, add("评审", "", "u1", "2026-12-11 09:00:00"));
            Assert.Equal(1, meeting.update("R1", "O'Brien 周会", "张三", "", "", "", "2026-12-12 09:00:00", "2026-12-12 10:00:00", null, null, null, "1"));
            Assert.Equal(1, meeting.update("2", "1"));
            DataRow row = meeting.find("0", "O'Brien", "", "").Rows[0];
            Assert.Equal("O'Brien 周会", row["Title"]);
            Assert.Equal("2026-12-12 09:00:00", row["BeginDate"]);
            // update passed null in the position after the end date, and the test expects the
            // Summary set by add to remain.
            Assert.Equal("总结", row["Summary"]);
            // Set by update("2", "1") on meeting 1.
            Assert.Equal("2", row["MeetingStatus"]);
            Assert.Equal("张三", row["UserName"]);
            Assert.Equal(1, meeting.delete(1));
            // findbyMeetingId returns a count: 0 once meeting 1 is deleted, and 1 for meeting 2.
            Assert.Equal(0, meeting.findbyMeetingId("1"));
            Assert.Equal(1, meeting.findbyMeetingId("2"));
        }

        [Fact]
        public void FindByUserCountsAndKeepsRows()
        {
            add("一", "", "u1", "2026-12-11 09:00:00");
            add("二", "", "u2", "2026-12-11 09:00:00");
            add("三", "", "u1", "2026-12-11 09:00:00");
            // u1 published two of the three meetings, so the count is 2. Result keeps both rows,
            // joined to the room's name.
            Assert.Equal(2, meeting.findByUser("u1"));
            Assert.Equal(2, meeting.Result.Rows.Count);
            Assert.Equal("一号会议室", meeting.Result.Rows[0]["RoomName"]);
            // A user ID containing quotes and OR must match no rows, so the text has to reach the
            // query as a value rather than as SQL.
            Assert.Equal(0, meeting.findByUser("u1' OR '1'='1"));
        }

        [Fact]
        public void FindByDayStartsOnSundayAndFiltersByUser()
        {
            // 2026-12-06 is a Sunday, so 周日 falls at the first moment of that week and 周六 one
            // second before it.
            add("周日", "", "u1", "2026-12-06 00:00:00");
            add("周六", "", "u1", "2026-12-05 23:59:59");
            add("列席", "张三,李四", "u2", "2026-12-10 09:00:00");
            add("未批", "", "u1", "2026-12-09 09:00:00");
            add("他人", "李四", "u2", "2026-12-09 09:00:00");
            // Every meeting except the fourth (未批) is marked approved.
            exec("UPDATE Meeting_Meeting SET BusinessStatus='1' WHERE MeetingID<>4");
            DataTable dt = meeting.findByDay("u1", "2026-12-06");
            // For u1 in that week, 列席 counts because its attendees include 张三 (u1), and 周日 counts
            // as approved and in range. 周六, 未批 and 他人 (attended only by 李四) drop out.
            Assert.Equal(2, dt.Rows.Count);
            // The later start comes first, and Start is shown as MM-dd HH:mm.
            Assert.Equal("列席", dt.Rows[0]["Title"]);
            Assert.Equal("12-10 09:00", dt.Rows[0]["Start"]);
            Assert.Equal("周日", dt.Rows[1]["Title"]);
            // With no user and another day of the same week, four rows are expected.
            Assert.Equal(4, meeting.findByDay(null, "2026-12-11").Rows.Count);
            for (int i = 0; i < 6; i++)
            {
                add("会" + i, "", "u1", "2026-12-07 09:00:00");
            }
            // Six more meetings on Monday 2026-12-07 raise the expected count only to 7.
            Assert.Equal(7, meeting.findByDay("", "2026-12-11").Rows.Count);
        }

        [Fact]
        public void FindFiltersByUserTitleAndCreateDate()
        {
            add("周例会", "", "u1", "2026-12-11 09:00:00");
            add("评审会", "", "u2", "2026-12-11 09:00:00");
            add("周报", "", "u2", "2026-12-11 09:00:00");
            // CreateDate becomes 2026-01-01, 2026-02-01 and 2026-03-01 for meetings 1 to 3.
            exec("UPDATE Meeting_Meeting SET CreateDate='2026-0'||MeetingID||'-01 00:00:00'");
            // User "0" is expected to select every publisher.
            Assert.Equal(3, meeting.find("0", "", "", "").Rows.Count);
            Assert.Equal(2, meeting.find("u2", null, null, null).Rows.Count);
            Assert.Equal("周报", meeting.find("0", "周", "", "").Rows[0]["Title"]);
            // The range from 01-15 to 03-15 covers meetings 2 and 3, newest first, with the flow
            // name joined in.
            DataTable dt = meeting.find("0", "", "2026-01-15", "2026-03-15");
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("周报", dt.Rows[0]["Title"]);
            Assert.Equal("会议审批", dt.Rows[0]["FlowName"]);
        }

        [Fact]
        public void FindResultCountsProgressAboveOne()
        {
            exec("INSERT INTO WF_MainProgress VALUES ('P1','F1',1,1); INSERT INTO WF_MainProgress VALUES ('P2','F1',1,9);"
                + " INSERT INTO WF_MainProgress VALUES ('P3','F1',2,2);");
            // For meeting 1 only P2 (status 9) is expected, not P1 (status 1). With no meeting
            // given, P2 and P3 make two rows.
            DataTable dt = meeting.findResult("F1", "1");
            Assert.Single(dt.Rows);
            Assert.Equal(9L, dt.Rows[0]["ProgressStatus"]);
            Assert.Equal(2, meeting.findResult("F1", null).Rows.Count);
        }

        [Fact]
        public void ScheduleJobs()
        {
            MeetingSchedule schedule = new MeetingSchedule();
            Assert.Equal(1, schedule.add("1", "回顾", "张三", null, null, "1"));
            Assert.Equal(1, schedule.add("1", "计划", null, null, null, null));
            Assert.Equal(1, schedule.add("2", "其他", null, null, null, null));
            // The last argument picks ScheduleID 1, and the quote in the topic is stored as
            // written.
            Assert.Equal(1, schedule.update("回顾'", "李四", "OA", "客户", "0", "1"));
            DataTable dt = schedule.findBymid("1");
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("回顾'", dt.Rows[0]["Topic"]);
            Assert.Equal("客户", dt.Rows[0]["Customer"]);
            Assert.Equal(2L, dt.Rows[1]["ScheduleID"]);
            // delete removes one schedule by ID, and deletem then removes the one left for meeting
            // 1. Meeting 2's schedule keeps ID 3.
            Assert.Equal(1, schedule.delete(1));
            Assert.Equal(1, schedule.deletem("1"));
            Assert.Empty(schedule.findBymid("1").Rows);
            Assert.Equal(3L, schedule.findBymid("2").Rows[0]["ScheduleID"]);
        }

        [Fact]
        public void NoteJobs()
        {
            MeetingNote note = new MeetingNote();
            Assert.Equal(1, note.add("1", "发布", "李四", null, "2026-12-11 09:00:00", null));
            Assert.Equal(1, note.add("1", "评审", null, null, null, null));
            Assert.Equal(1, note.add("2", "其他", null, null, null, null));
            // Updates DecideID 1; the test expects the fifth argument to land in EndDate.
            Assert.Equal(1, note.update("发布'", "张三", "李四", null, "2026-12-18 09:00:00", "1"));
            DataTable dt = note.findBymid("1");
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("发布'", dt.Rows[0]["Topic"]);
            Assert.Equal("2026-12-18 09:00:00", dt.Rows[0]["EndDate"]);
            Assert.Equal(2L, dt.Rows[1]["DecideID"]);
            Assert.Equal(1, note.delete(1));
            Assert.Equal(1, note.deletem("1"));
            Assert.Empty(note.findBymid("1").Rows);
            Assert.Equal(3L, note.findBymid("2").Rows[0]["DecideID"]);
        }

        [Fact]
        public void MonitorProgressListsOpenProgressOfUsersFlows()
        {
            add("周例会", "", "u1", "2026-12-11 09:00:00");
            add("评审", "", "u2", "2026-12-11 09:00:00");
            exec("INSERT INTO WF_MainProgress VALUES ('P1','F1',1,2); INSERT INTO WF_MainProgress VALUES ('P2','F1',2,9);"
                + " INSERT INTO WF_MainProgress VALUES ('P3','F1',2,1);");
            // u2 is F1's flow user, so it sees P1 (status 2, read as 处理中) and P2 (status 9, read
            // as 已完成) but not P3 (status 1). u1 sees no rows.
            DataTable dt = new MeetingFlow().monitorProgress("u2");
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal(1L, dt.Rows[0]["mtID"]);
            Assert.Equal("张三", dt.Rows[0]["UserName"]);
            Assert.Equal("处理中", dt.Rows[0]["StatusName"]);
            Assert.Equal("李四", dt.Rows[1]["UserName"]);
            Assert.Equal("已完成", dt.Rows[1]["StatusName"]);
            Assert.Empty(new MeetingFlow().monitorProgress("u1").Rows);
        }

        [Fact]
        public void CancelDeletesProgressAndMeeting()
        {
            add("周例会", "", "u1", "2026-12-11 09:00:00");
            exec("INSERT INTO WF_MainProgress VALUES ('P1','F1',1,2)");
            MeetingFlow flow = new MeetingFlow();
            // No progress P2 exists, so the test expects -100 and meeting 1 to be left alone.
            Assert.Equal(-100, flow.cancel("P2", "u2"));
            Assert.Equal(1, meeting.findbyMeetingId("1"));
            // Cancelling P1 removes both the progress row and meeting 1.
            Assert.Equal(1, flow.cancel("P1", "u2"));
            Assert.Equal(0, meeting.findbyMeetingId("1"));
            Assert.Empty(meeting.findResult("F1", null).Rows);
        }

        [Fact]
        public void DatabaseErrorsComeBackAsNegativeCodes()
        {
            add("周例会", "", "u1", "2026-12-11 09:00:00");
            // A null status is expected to fail in the database and come back as a negative code,
            // not as an exception.
            Assert.True(meeting.update(null, "1") < 0);
            // Opening a database under a folder named missing is expected to fail, which
            // DataSource also reports as a negative code.
            DataSource.ConnectionString = "Data Source=" + Path.Combine(Path.GetTempPath(), "missing", "x.db");
            Assert.True(new MeetingFlow().cancel("P1", "u2") < 0);
        }
    }
}
