namespace System.Drawing {
    /// <summary>
    ///     Represents the trim mode.
    /// </summary>
    [Flags]
    public enum BitmapTrimMode : byte {
        /// <summary>
        ///     Trim the top edge.
        /// </summary>
        Top = 1,
        /// <summary>
        ///     Trim the right edge.
        /// </summary>
        Right = 2,
        /// <summary>
        ///     Trim the bottom edge.
        /// </summary>
        Bottom = 4,
        /// <summary>
        ///     Trim the left edge.
        /// </summary>
        Left = 8,
        /// <summary>
        ///     Trim all edges.
        /// </summary>
        All = 0xF,
    }
}
