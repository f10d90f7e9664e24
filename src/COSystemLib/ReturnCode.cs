/*
 * Holds one database call's outcome: Code equals Success (100) or is negative, alongside the error
 * message and the number of rows affected or read.
 */
namespace COSystemLib
{
    /// <summary>
    /// 数据库操作的返回结果，成功时Code为100，出错时为负数
    /// </summary>
    public class ReturnCode
    {
        public const int Success = 100;

        public ReturnCode(int code, string message, int rows)
        {
            Code = code;
            Message = message;
            Rows = rows;
        }

        public int Code { get; }

        public string Message { get; }

        /// <summary>
        /// 影响或读取的行数
        /// </summary>
        public int Rows { get; }
    }
}
