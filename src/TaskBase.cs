/*
 * Abstract base for a loadable task: subclasses supply config, success check, load/unload and
 * command handling, while the host answers queries such as the current operator.
 */
using System;
using System.Collections.Generic;

namespace BraveTra
{
    public abstract class TaskBase
    {
        /// <summary>
        /// Volatile, so a stop set from another thread is seen promptly by the running task.
        /// </summary>
        public volatile bool _shouldStop = false;//外部线程可改变
        public ITaskHost _taskHost;
        /// <summary>
        /// 任务名负责人(系统为实时任务写值)
        /// </summary>
        public string TaskOperator
        {
            get
            {
                // With no host assigned yet, the operator reads as null instead of throwing.
                if (_taskHost == null)
                    return null;
                // The direct cast throws if the host returns a non-string for this key.
                return (string) _taskHost.GetObject(ObjectKey.TaskOperator);
            }
        }
        public string TaskName { get; set; }
        /// <summary>
        /// 显示任务配置界面所需参数
        /// </summary>
        public object ShowTaskOptionFormParameters { get; set; }

        /// <summary>
        /// 由子类实现配置窗口
        /// </summary>
        public virtual void ShowTaskOptionForm()
        {
        }
        public abstract string GetTaskConfig();

        public abstract bool IsTaskRunSuccess();

        /// <summary>
        /// 任务动态链接库加载成功后会回调OnLoad,DLL作者需要提供获取库版本信息和初始化库的函数。
        /// </summary>
        /// <returns>返回值需要设置任务的运行优先级。系统将按照任务优先级依次调用任务实例的OnStart,OnTimePulse等函数。优先级高的任务，将在优先级低的任务之前被调用</returns>
        public abstract int OnLoad(out List<Action> Actions);

        public abstract void OnUnLoad();       

        public abstract int Control(ControlCmd cmd, object obj, out object objOut);




    }
}
