/*
 * These tests run tasks against RecordingHost, which records the keys it is asked for, the report
 * types it receives and the log lines it gets. TaskOperatorAsksTheHostOnceAttached checks how
 * TaskOperator depends on the attached host. SharedCodesKeepTheirNumbers fixes the integer value
 * of each shared enum member. HostDrivesATaskUntilStopped runs LoopTask: its start command
 * launches a worker thread that reports progress until the test sets _shouldStop, then reports
 * completion once.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Xunit;

namespace BraveTra
{
    public class TaskBaseTests
    {
        /// <summary>
        /// 记录任务调用的宿主
        /// </summary>
        class RecordingHost : ITaskHost
        {
            /// <summary>
            /// Returned for every key, letting a test choose what TaskOperator receives.
            /// </summary>
            public object Answer;
            public List<ObjectKey> Asked = new List<ObjectKey>();
            public List<ReportType> Reports = new List<ReportType>();
            public List<string> Logs = new List<string>();
            public object GetObject(ObjectKey key)
            {
                Asked.Add(key);
                return Answer;
            }
            public bool IsAllowLogToMgr { get; set; }
            public void LogWrite(int error, LogLevel level, string msg)
            {
            }
            public void TaskDllWriteLog(LogLevel logLevel, string operation, string message)
            {
                // Locked because LoopTask's worker thread writes here while the test thread reads;
                // the test locks the same list object when polling Reports.
                lock (Logs) Logs.Add(operation + ": " + message);
            }
            public void Report(ReportType type, object obj0, object obj1 = null)
            {
                lock (Reports) Reports.Add(type);
            }
            public void DoRequestExitProcess()
            {
            }
        }

        /// <summary>
        /// 开始后在另一线程循环报告进度，直到_shouldStop
        /// </summary>
        class LoopTask : TaskBase
        {
            public Thread Worker;
            public override string GetTaskConfig() => "loop";
            /// <summary>
            /// True only once a worker was started and has ended; false before start and while the
            /// loop runs.
            /// </summary>
            public override bool IsTaskRunSuccess() => Worker != null && !Worker.IsAlive;
            public override int OnLoad(out List<Action> Actions)
            {
                Actions = new List<Action> { () => { } };
                return 3;
            }
            public override void OnUnLoad()
            {
            }
            public override int Control(ControlCmd cmd, object obj, out object objOut)
            {
                objOut = null;
                if (cmd == ControlCmd.controlTimePulse)
                    _taskHost.TaskDllWriteLog(LogLevel.logNotice, "pulse", ((TimePulse) obj).ToString());
                // Only the start command goes on to create a thread; each start call makes a new
                // one and replaces Worker.
                if (cmd != ControlCmd.controlOnStart)
                    return 0;
                Worker = new Thread(() =>
                {
                    // The worker re-reads _shouldStop on every pass, reporting progress about
                    // every millisecond, and sends a single completion report once the flag is
                    // set.
                    while (!_shouldStop)
                    {
                        _taskHost.Report(ReportType.reportProgress, null);
                        Thread.Sleep(1);
                    }
                    _taskHost.Report(ReportType.reportTaskCompleted, null);
                });
                Worker.Start();
                return 0;
            }
        }

        [Fact]
        public void TaskOperatorAsksTheHostOnceAttached()
        {
            var task = new LoopTask();
            // With no host assigned, TaskOperator is expected to be null.
            Assert.Null(task.TaskOperator);
            var host = new RecordingHost { Answer = "alice" };
            task._taskHost = host;
            Assert.Equal("alice", task.TaskOperator);
            // Exactly one query, for the TaskOperator key, is expected.
            Assert.Equal(new[] { ObjectKey.TaskOperator }, host.Asked);
            host.Answer = null;
            Assert.Null(task.TaskOperator);
            host.Answer = 7;
            // A non-string answer such as 7 must throw InvalidCastException, so the host must
            // supply a string or null.
            Assert.Throws<InvalidCastException>(() => task.TaskOperator);
        }

        [Fact]
        public void SharedCodesKeepTheirNumbers()
        {
            // Pins each member to its integer so a reordered or inserted member fails here;
            // Convert.ToInt32 reads the underlying value of the boxed enum.
            var codes = new (Enum, int)[]
            {
                (LogLevel.logErr, 0), (LogLevel.logWarning, 1), (LogLevel.logNotice, 2),
                (ObjectKey.T2, 0), (ObjectKey.TaskUniqueID, 1), (ObjectKey.TaskGroupOrder, 2), (ObjectKey.TaskOrder, 3),
                (ObjectKey.TaskName, 4), (ObjectKey.TaskDll, 5), (ObjectKey.TaskConfig, 6), (ObjectKey.TaskOperator, 7),
                (ReportType.reportProgress, 0), (ReportType.reportStatusFields, 1), (ReportType.reportStatus, 2),
                (ReportType.reportTaskCompleted, 3), (ReportType.reportTaskDllLog, 4), (ReportType.reportException, 5),
                (ControlCmd.controlOnStart, 0), (ControlCmd.controlOnStop, 1), (ControlCmd.controlRefresh, 2),
                (ControlCmd.controlTimePulse, 3), (ControlCmd.controlShowConfigForm, 4), (ControlCmd.controlShowStatusForm, 5),
                (TimePulse.pulseSecond, 0), (TimePulse.pulseMinute, 1), (TimePulse.pulseHour, 2),
                (TimePulse.pulseDay, 3), (TimePulse.pulseMonth, 4), (TimePulse.pulseYear, 5),
            };
            foreach (var (code, number) in codes)
                Assert.Equal(number, Convert.ToInt32(code));
        }

        [Fact]
        public void HostDrivesATaskUntilStopped()
        {
            var host = new RecordingHost();
            var loop = new LoopTask { _taskHost = host };
            TaskBase task = loop;
            Assert.Equal(3, task.OnLoad(out List<Action> actions));
            Assert.Single(actions);
            // A pulse before start only logs; no worker thread exists yet.
            task.Control(ControlCmd.controlTimePulse, TimePulse.pulseHour, out _);
            Assert.Equal(new[] { "pulse: pulseHour" }, host.Logs);
            task.ShowTaskOptionForm();

            task.Control(ControlCmd.controlOnStart, null, out _);
            // Waits up to five seconds for the first report, which shows the worker is running;
            // success is still false because it is alive.
            Assert.True(SpinWait.SpinUntil(() => { lock (host.Reports) return host.Reports.Count > 0; }, 5000));
            Assert.False(task.IsTaskRunSuccess());
            // Setting the flag from the test thread ends the worker loop; Join confirms it
            // finished within five seconds.
            task._shouldStop = true;
            Assert.True(loop.Worker.Join(5000));
            Assert.True(task.IsTaskRunSuccess());
            Assert.Equal(ReportType.reportTaskCompleted, host.Reports[host.Reports.Count - 1]);
            // Completion must be the last report and appear only once, after all progress reports.
            Assert.DoesNotContain(ReportType.reportTaskCompleted, host.Reports.GetRange(0, host.Reports.Count - 1));
            Assert.Equal("loop", task.GetTaskConfig());
            task.OnUnLoad();
        }
    }
}
