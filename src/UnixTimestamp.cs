namespace System
{
    /// <summary>
    /// UNIX 时间戳。
    /// </summary>
    public static class UnixTimestamp
    {
        #region 变量

        /// <summary>
        /// 开始时间。
        /// </summary>
        public static DateTime Origin = new DateTime(621355968000000000L, DateTimeKind.Utc);

        #endregion

        #region 方法

        /// <summary>
        /// 当前时间。
        /// </summary>
        public static TimeSpan Now()
        {
            // DateTime.Now is local time. It is turned into UTC in FromDateTime, so the result
            // does not depend on the time zone.
            return FromDateTime(DateTime.Now);
        }

        /// <summary>
        /// 指定时间。
        /// </summary>
        /// <param name="time">时间。</param>
        public static TimeSpan FromDateTime(DateTime time)
        {
            // A time with Kind Unspecified is treated as local when it is converted to UTC.
            return time.ToUniversalTime() - Origin;
        }

        /// <summary>
        /// 指定时间间隔。
        /// </summary>
        /// <param name="span">时间间隔。</param>
        public static DateTime ToDateTime(TimeSpan span)
        {
            // The result is in UTC, so callers have to convert it if they want local time.
            return Origin.Add(span);
        }

        #endregion
    }
}
