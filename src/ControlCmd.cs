namespace BraveTra
{
    /// <summary>
    /// 发送到任务的控制码
    /// </summary>
    public enum ControlCmd
    {
        /// <summary>
        /// 任务开始,收到该命令则开始任务
        /// </summary>
        controlOnStart,
        /// <summary>
        /// 任务停止,收到该命令立即停止任务
        /// </summary>
        controlOnStop,
        /// <summary>
        /// 刷新标志,收到该命令则发送状态标志到服务器,正在执行的任务需返回最新状态,没有执行的任务不需要返回
        /// </summary>
        controlRefresh,
        /// <summary>
        /// 时间脉冲
        /// </summary>
        controlTimePulse,
        /// <summary>
        /// 显示配置界面
        /// </summary>
        controlShowConfigForm,
        /// <summary>
        /// 显示显示状态窗口
        /// </summary>
        controlShowStatusForm
    }

}
