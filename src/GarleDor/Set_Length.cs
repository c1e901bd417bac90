namespace GarleDor
{
    /// <summary>
    /// Length summary of one print set.
    /// </summary>
    public class Set_Length
    {
        public int iPR_OneSet_Seg { get; set; }
        public uint lSegLength_OneSet_mmd10 { get; set; }
    }

    /// <summary>
    /// Counter type codes stored in Data_Seg.iContType.
    /// </summary>
    public static class ContinuousMode
    {
        public const ushort NONE = 0;
        public const ushort OCT = 1;
        public const ushort DEC = 2;
        public const ushort HEX = 3;
        public const ushort CHAR = 4;
    }

    /// <summary>
    /// The same codes as an enum; the code compares only Disable (0).
    /// </summary>
    public enum ContinuousType
    {
        Disable = 0,
    }
}
