/*
 * VERSION_Mode has uint codes 0–4 and VER_NODATA at 999, with VER_SAME as the default.
 */
namespace SolveRio
{
    public enum VERSION_Mode : uint
    {
        VER_SAME = 0,
        VER_NEW = 1,
        VER_EOF = 2,
        VER_sLogClassEMPTY = 3,
        VER_DB_NOData = 4,
        VER_NODATA = 999,
    }
}
