namespace DorlaNix.Units
{
    /// <summary>
    /// 文件大小单位
    /// </summary>
    public enum FileSize
    {
        /// <summary>
        /// The values are 0 to 3 in declared order, each a larger unit than the one before.
        /// </summary>
        Bytes, KiloBytes, MegaBytes, GigaBytes
    }

}
