namespace System.Net {
    /// <summary>
    ///     Represents the stratum level in SNTP packet.
    /// </summary>
    public enum SimpleNetworkTimeStratum {
        /// <summary>
        ///     The unspecified level.
        /// </summary>
        Unspecified,
        /// <summary>
        ///     The primary server level.
        /// </summary>
        PrimaryReference,
        /// <summary>
        ///     The secondary server level.
        /// </summary>
        SecondaryReference,
        /// <summary>
        ///     The reserved level.
        /// </summary>
        Reserved,
    }
}
