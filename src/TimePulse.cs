namespace BraveTra
{
    /// <summary>
    /// Values are implicit from declaration order, from seconds up to years; reordering changes the
    /// numbers.
    /// </summary>
    public enum TimePulse
    {
        /// <summary>
        /// 秒
        /// </summary>
        pulseSecond,
        /// <summary>
        /// 分钟
        /// </summary>
        pulseMinute,
        /// <summary>
        /// 小时
        /// </summary>
        pulseHour,
        /// <summary>
        /// 日
        /// </summary>
        pulseDay,
        /// <summary>
        /// 月
        /// </summary>
        pulseMonth,
        /// <summary>
        /// 年
        /// </summary>
        pulseYear
    }
}
