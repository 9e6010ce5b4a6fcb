namespace System {
    /// <summary>
    ///     Represents the endian-type.
    /// </summary>
    public enum Endian {
        /// <summary>
        ///     The little-endian type.
        /// </summary>
        Little,
        /// <summary>
        ///     The big-endian type.
        /// </summary>
        Big,
    }
}
