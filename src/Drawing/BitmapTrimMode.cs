namespace System.Drawing {
    /// <summary>
    ///     Represents the trim mode.
    /// </summary>
    [Flags]
    public enum BitmapTrimMode : byte {
        /// <summary>
        ///     Do not trim the top edge.
        /// </summary>
        Top = 1,
        /// <summary>
        ///     Do not trim the right edge.
        /// </summary>
        Right = 2,
        /// <summary>
        ///     Do not trim the bottom edge.
        /// </summary>
        Bottom = 4,
        /// <summary>
        ///     Do not trim the left edge.
        /// </summary>
        Left = 8,
        /// <summary>
        ///     Do not trim all edges.
        /// </summary>
        All = 0xF,
    }
}
