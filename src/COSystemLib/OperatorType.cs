namespace COSystemLib
{
    /// <summary>
    /// 数据操作类型
    /// </summary>
    public enum OperatorType
    {
        /// <summary>
        /// Select is the default value, and BusinessBase treats it as a read.
        /// </summary>
        Select,
        Insert,
        Update,
        Delete
    }

    /// <summary>
    /// 日志类型
    /// </summary>
    public enum LoggerType
    {
        Description
    }
}
