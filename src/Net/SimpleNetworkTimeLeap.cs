namespace System.Net {
    /// <summary>
    ///     Represents an indicator of the leap in SNTP packet.
    /// </summary>
    public enum SimpleNetworkTimeLeap {
        /// <summary>
        ///     No warning.
        /// </summary>
        NoWarning,
        /// <summary>
        ///     The 61-minute in the last minute.
        /// </summary>
        LastMinute61,
        /// <summary>
        ///     The 59-minute in the last minute.
        /// </summary>
        LastMinute59,
        /// <summary>
        ///     Unknown (clock not synchronized).
        /// </summary>
        Alarm,
    }
}
