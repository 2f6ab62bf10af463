namespace BraveTra
{
    /// <summary>
    /// 日志等级，与服务端一致
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Numeric values are fixed to match the server's levels, so do not renumber.
        /// </summary>
        logErr = 0,
        logWarning = 1,
        logNotice = 2
    }

    /// <summary>
    /// Keys the host resolves in GetObject; TaskUniqueID is pinned to 1 and later members count up
    /// from it, so inserting one shifts the rest.
    /// </summary>
    public enum ObjectKey
    {
        /// <summary>
        /// 用于密文传输
        /// </summary>
        T2 = 0,
        /// <summary>
        /// 任务ID
        /// </summary>
        TaskUniqueID = 1,

        /// <summary>
        /// 任务任务组序号
        /// </summary>
        TaskGroupOrder,
        /// <summary>
        /// 当前任务组内任务序号
        /// </summary>
        TaskOrder,
        /// <summary>
        /// 任务名
        /// </summary>
        TaskName,
        /// <summary>
        /// 任务DLL文件名
        /// </summary>
        TaskDll,
        /// <summary>
        /// 任务配置
        /// </summary>
        TaskConfig,
        /// <summary>
        /// 任务（实时）负责人
        /// </summary>
        TaskOperator,
    }

    public interface ITaskHost
    {
        object GetObject(ObjectKey key);
        /// <summary>
        /// 任务管理器是否接受dll日志信息
        /// </summary>
        bool IsAllowLogToMgr { get; set; }
        void LogWrite(int error, LogLevel level, string msg);
        void TaskDllWriteLog(LogLevel logLevel, string operation, string message);
        void Report(ReportType type, object obj0, object obj1 = null);
        /// <summary>
        /// 【强制退出进程】强制中断当前运行的主控软件。
        /// 服务器将再次启动主控软件，并下载/下发控制命令序列任
        /// 务从头执行。注：任务组和子任务配置中止运行标志后，
        /// 调用该函数将中止整个软件。
        /// </summary>
        void DoRequestExitProcess();
    }

    public enum ReportType
    {
        /// <summary>
        /// Starts at 0 and the rest follow in declaration order, so appending keeps existing values
        /// stable.
        /// </summary>
        reportProgress = 0,
        reportStatusFields,
        reportStatus,
        reportTaskCompleted,
        reportTaskDllLog,
        /// <summary>
        /// 报告异常
        /// </summary>
        reportException
    }
}
