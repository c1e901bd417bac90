/*
 * Holds the segment description that TP_Segment fills in and serializes with Json.NET for the
 * printer. A PR_Segment owns an array of PR_Block; each block carries a frame, character strings
 * and bitmaps, and each bitmap carries one PR_BitMapData per column. Several PR_Segment setters
 * never reject a value: they replace an out-of-range value with a fixed fallback.
 */
using System;

namespace GarleDor
{
    public class PR_Segment
    {
        /// <summary>
        /// Setter keeps only 0 or 1 and stores 0 for anything else, so setting 5 reads back as 0.
        /// </summary>
        public ushort BM
        {
            get => _BM;
            set => _BM = Convert.ToUInt16(value >= 0 && value <= 1 ? value : 0);
        }
        public ushort MT
        {
            get => _MT;
            set => _MT = value;
        }
        /// <summary>
        /// IOX and IOY follow the same rule as BM: any value other than 0 or 1 is stored as 0.
        /// </summary>
        public ushort IOX
        {
            get => _IOX;
            set => _IOX = Convert.ToUInt16(value >= 0 && value <= 1 ? value : 0);
        }
        public ushort IOY
        {
            get => _IOY;
            set => _IOY = Convert.ToUInt16(value >= 0 && value <= 1 ? value : 0);
        }
        /// <summary>
        /// Setter accepts 0 to 6 and stores 0 for anything larger, so 7 becomes 0. TP_Segment casts
        /// this value to MaterialSize.
        /// </summary>
        public ushort MS
        {
            get => _MS;
            set => _MS = Convert.ToUInt16(value >= 0 && value <= 6 ? value : 0);
        }
        public EDMode ED
        {
            get => _ED;
            set => _ED = value;
        }
        public ushort SR { get; set; } = 0;
        public ushort SO { get; set; } = 0;
        public ushort SB { get; set; } = 0;
        /// <summary>
        /// Setter accepts 1 to 1000 and stores 1 otherwise, so both 0 and 1001 become 1 and the
        /// stored value is never 0.
        /// </summary>
        public ushort SP
        {
            get => _SP;
            set => _SP = Convert.ToUInt16(value >= 1 && value <= 1000 ? value : 1);
        }
        public STMode ST
        {
            get => _ST;
            set => _ST = value;
        }
        /// <summary>
        /// Same 1 to 1000 rule as SP. The TP_Segment constructor sizes BK from this value, so BK
        /// gets at least one slot.
        /// </summary>
        public ushort NB
        {
            get => _NB;
            set => _NB = Convert.ToUInt16(value >= 1 && value <= 1000 ? value : 1);
        }
        /// <summary>
        /// TP_Segment reads and writes only BK[0]. Nothing here keeps the array length equal to NB.
        /// </summary>
        public PR_Block[] BK { get; set; }

        /// <summary>
        /// The defaults for SP and NB are 1, which lies inside their accepted range. ED starts as
        /// HalfCut and ST starts as FullCut.
        /// </summary>
        private ushort _BM = 0;
        private ushort _MT = 0;
        private ushort _IOX = 0;
        private ushort _IOY = 0;
        private ushort _MS = 0;
        private EDMode _ED = EDMode.HalfCut;
        private ushort _SP = 1;
        private STMode _ST = STMode.FullCut;
        private ushort _NB = 1;
    }

    public class PR_Block
    {
        public ushort BP { get; set; }
        public ushort BR { get; set; }
        public ushort BO { get; set; }
        public ushort BDK { get; set; }
        public PR_BlockFrame BF { get; set; }
        public ushort NCS { get; set; }
        public PR_CharString[] CS { get; set; }
        public ushort NBM { get; set; }
        public PR_BitMap[] BM { get; set; }
    }

    public class PR_BlockFrame
    {
        public ushort BFT { get; set; }
        public ushort BFL { get; set; }
        public ushort BFH { get; set; }
        public ushort BFW { get; set; }
        public ushort BFR { get; set; }
    }

    public class PR_CharString
    {
        public ushort CSOX { get; set; }
        public ushort CSOY { get; set; }
        public ushort CSFT { get; set; }
        public ushort CSFS { get; set; }
        public ushort CSLO { get; set; }
        public ushort CSLS { get; set; }
        public ushort CSCW { get; set; }
        public Style69 CS69 { get; set; }
        public StyleIJ CSIJ { get; set; }
        public ushort CSB { get; set; }
        public ushort CSNC { get; set; }
        public string CSCD { get; set; }
    }

    public class PR_BitMap
    {
        public ushort BOX { get; set; }
        public ushort BOY { get; set; }
        public ushort BSX { get; set; }
        public ushort BSY { get; set; }
        public ushort BEF { get; set; }
        /// <summary>
        /// TP_Segment fills BXBT for each column and leaves BXBE null, then removes the null BXBE
        /// pairs from the JSON text before sending.
        /// </summary>
        public PR_BitMapData[] BXD { get; set; }
    }

    /// <summary>
    /// One bitmap column. BXBT comes before BXBE, since the senders strip "BXBT":null, and
    /// ,"BXBE":null from the JSON as text.
    /// </summary>
    public class PR_BitMapData
    {
        public string BXBT { get; set; }
        public string BXBE { get; set; }
    }
}
