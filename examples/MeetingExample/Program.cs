using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using COSystemLib;
using COSystemLib.Ado;
using MeetingManagerLib;
using SqlServer;

namespace MeetingExample
{
    public class Program
    {
        public static void Main()
        {
            // 宿主的部分：数据源（SQL Server 的替身）、表结构、日志，以及办公系统其他部分维护的数据
            string file = Path.Combine(Path.GetTempPath(), "meeting-example.db");
            // File.Delete does nothing when the file is absent, so the first run and every later
            // run start from an empty database.
            File.Delete(file);
            // Both settings are static and are read on every DataSource call, so they must be set
            // before the first statement below.
            DataSource.Factory = SqlServerFactory.Instance;
            DataSource.ConnectionString = "Data Source=" + file;
            // Sends Trace output to the console, including the lines written by
            // BusinessBase.submit and WorkFlow.delete.
            Trace.Listeners.Add(new ConsoleTraceListener());
            DataSource db = new DataSource();
            db.Execute(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Schema.sql")), null);
            db.Execute("INSERT INTO System_Users VALUES ('u1','张三'); INSERT INTO System_Users VALUES ('u2','李四');"
                + " INSERT INTO System_MeetingRoom VALUES ('R1','一号会议室'); INSERT INTO WF_FLOW VALUES ('F1','会议审批',4);"
                + " INSERT INTO WF_FlowUser VALUES ('F1','u2'); INSERT INTO System_File VALUES (1);", null);

            string begin = PublicFuction.CDateToStr(DateTime.Today.AddHours(9));
            string end = PublicFuction.CDateToStr(DateTime.Today.AddHours(10));
            Meeting meeting = new Meeting();
            long fileId;
            show("Meeting.add", meeting.add("F1", "R1", "周例会", "张三,李四", "李四", "", "进度", begin, end, "本周进度", "u1", "u1", "张三", out fileId) + ", FileID " + fileId);
            show("Meeting.add", meeting.add("F1", "R1", "O'Brien's review", "李四", "李四", "", "评审", begin, end, null, "u2", null, null, out fileId) + ", FileID " + fileId);
            // 工作流引擎写入进程，并在审批后设置 BusinessStatus
            db.Execute("INSERT INTO WF_MainProgress VALUES ('P1','F1',1,2); UPDATE Meeting_Meeting SET BusinessStatus='1' WHERE MeetingID=1;", null);

            MeetingSchedule schedule = new MeetingSchedule();
            show("MeetingSchedule.add", schedule.add("1", "上周回顾", "张三", "OA", null, "1"));
            show("MeetingSchedule.update", schedule.update("上周回顾与计划", "张三,李四", "OA", null, "1", "1"));
            MeetingNote note = new MeetingNote();
            show("MeetingNote.add", note.add("1", "周五前发布", "李四", "张三", begin, end));
            show("MeetingNote.update", note.update("下周一前发布", "李四", "张三", begin, end, "1"));
            show("Meeting.update", meeting.update("R1", "周例会（改）", "张三,李四", "李四", "", "进度", begin, end, null, null, null, "1"));
            show("Meeting.update status", meeting.update("2", "1"));

            show("Meeting.findByUser", meeting.findByUser("u1"));
            // findByUser returns only a count, so the matching rows are read from Result straight
            // after the call that filled them.
            show("Meeting.findByUser rows", meeting.Result);
            show("Meeting.findByDay", meeting.findByDay("u2", DateTime.Today.ToString("yyyy-MM-dd")));
            show("Meeting.find", meeting.find("0", "review", PublicFuction.CDateToStr(DateTime.Today), ""));
            show("Meeting.findbyMeetingId", meeting.findbyMeetingId("1"));
            show("MeetingSchedule.findBymid", schedule.findBymid("1"));
            show("MeetingNote.findBymid", note.findBymid("1"));
            show("Meeting.findResult", meeting.findResult("F1", "1"));
            MeetingFlow flow = new MeetingFlow();
            show("MeetingFlow.monitorProgress", flow.monitorProgress("u2"));
            // The next line looks meeting 1 up again to show what cancelling progress P1 did to
            // it.
            show("MeetingFlow.cancel", flow.cancel("P1", "u2"));
            show("Meeting.findbyMeetingId after cancel", meeting.findbyMeetingId("1"));
        }

        private static void show(string call, object result)
        {
            DataTable dt = result as DataTable;
            // A DataTable prints as its row count, followed by one line per row with its columns
            // joined by " | ". Any other result, such as an int, prints as itself.
            Console.WriteLine(call + ": " + (dt == null ? result : dt.Rows.Count + " rows"));
            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    Console.WriteLine("    " + string.Join(" | ", row.ItemArray));
                }
            }
        }
    }
}
