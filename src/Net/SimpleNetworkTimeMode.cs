namespace System.Net {
    /// <summary>
    ///     Represents the protocol mode in SNTP packet.
    /// </summary>
    public enum SimpleNetworkTimeMode {
        /// <summary>
        ///     The reserved mode.
        /// </summary>
        Reserved,
        /// <summary>
        ///     The symmetric active mode.
        /// </summary>
        SymmetricActive,
        /// <summary>
        ///     The symmetric passive mode.
        /// </summary>
        SymmetricPassive,
        /// <summary>
        ///     The client mode.
        /// </summary>
        Client,
        /// <summary>
        ///     The server mode.
        /// </summary>
        Server,
        /// <summary>
        ///     The broadcast mode.
        /// </summary>
        Broadcast,
        /// <summary>
        ///     The reserved mode for SNTP.
        /// </summary>
        SntpReserved,
        /// <summary>
        ///     The reserved mode for private use.
        /// </summary>
        PrivateReserved,
    }
}
