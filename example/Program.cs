// The console host stands in for the task manager, an outside program that is not rebuilt here.
using System;
using System.Collections.Generic;

namespace BraveTra
{
    /// <summary>
    /// 控制台宿主：从小表回答GetObject，打印任务的日志和报告
    /// </summary>
    class ConsoleHost : ITaskHost
    {
        /// <summary>
        /// Lookup table for GetObject, keyed by ObjectKey; Main stores only TaskOperator.
        /// </summary>
        public Dictionary<ObjectKey, object> Values = new Dictionary<ObjectKey, object>();
        public object GetObject(ObjectKey key)
        {
            // TryGetValue leaves value null when the key is absent, so GetObject returns null for
            // any key not stored instead of throwing.
            Values.TryGetValue(key, out object value);
            return value;
        }
        public bool IsAllowLogToMgr { get; set; } = true;
        /// <summary>
        /// Each host callback writes one console line; none of them reads IsAllowLogToMgr.
        /// </summary>
        public void LogWrite(int error, LogLevel level, string msg) => Console.WriteLine($"log {level} {error}: {msg}");
        public void TaskDllWriteLog(LogLevel logLevel, string operation, string message) => Console.WriteLine($"task log {logLevel} {operation}: {message}");
        public void Report(ReportType type, object obj0, object obj1 = null) => Console.WriteLine($"report {type}: {obj0} {obj1}");
        public void DoRequestExitProcess() => Console.WriteLine("exit process requested");
    }

    /// <summary>
    /// 每个时间脉冲计数一次的任务
    /// </summary>
    class CountingTask : TaskBase
    {
        /// <summary>
        /// Counts pulses accepted before stop; read by the progress report, IsTaskRunSuccess and
        /// GetTaskConfig.
        /// </summary>
        int _pulses;
        public override int OnLoad(out List<Action> Actions)
        {
            // The action only logs when invoked, through _taskHost, so the host must be assigned
            // before the caller runs the returned actions; Main prints the returned 1 as the
            // priority.
            Actions = new List<Action> { () => _taskHost.TaskDllWriteLog(LogLevel.logNotice, "init", TaskName + " initialised") };
            return 1;
        }
        public override int Control(ControlCmd cmd, object obj, out object objOut)
        {
            objOut = null;
            switch (cmd)
            {
                case ControlCmd.controlOnStart:
                    _taskHost.TaskDllWriteLog(LogLevel.logNotice, "start", TaskName + " started for " + TaskOperator);
                    break;
                case ControlCmd.controlTimePulse:
                    // The pre-increment makes the first report carry 1; obj, the TimePulse, is
                    // passed as the second value; pulses after stop are neither counted nor
                    // reported.
                    if (!_shouldStop)
                        _taskHost.Report(ReportType.reportProgress, ++_pulses, obj);
                    break;
                case ControlCmd.controlOnStop:
                    // The flag is set before the completion report, so any later pulse is ignored.
                    _shouldStop = true;
                    _taskHost.Report(ReportType.reportTaskCompleted, _pulses);
                    break;
            }
            // Every command, handled or not, returns 0.
            return 0;
        }
        /// <summary>
        /// Needs both a stop and at least one counted pulse; Main's three pulses and stop give true
        /// and config "pulses=3".
        /// </summary>
        public override bool IsTaskRunSuccess() => _shouldStop && _pulses > 0;
        public override string GetTaskConfig() => "pulses=" + _pulses;
        public override void OnUnLoad() => _taskHost.TaskDllWriteLog(LogLevel.logNotice, "unload", TaskName + " unloaded");
    }

    class Program
    {
        static void Main()
        {
            var host = new ConsoleHost();
            host.Values[ObjectKey.TaskOperator] = "alice";
            // The initializer sets TaskName and _taskHost before OnLoad, because the load action
            // and Control both call through _taskHost.
            TaskBase task = new CountingTask { TaskName = "counter", _taskHost = host };
            Console.WriteLine("priority " + task.OnLoad(out List<Action> actions));
            // Runs the deferred load actions, logging "counter initialised".
            actions.ForEach(action => action());
            task.Control(ControlCmd.controlOnStart, null, out _);
            // Three pulses produce progress reports carrying 1, 2 and 3.
            foreach (var pulse in new[] { TimePulse.pulseSecond, TimePulse.pulseMinute, TimePulse.pulseHour })
                task.Control(ControlCmd.controlTimePulse, pulse, out _);
            task.Control(ControlCmd.controlOnStop, null, out _);
            Console.WriteLine("success " + task.IsTaskRunSuccess() + ", config " + task.GetTaskConfig());
            task.OnUnLoad();
        }
    }
}
