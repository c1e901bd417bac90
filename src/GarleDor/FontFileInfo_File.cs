/*
 * Plain data classes mirroring FontFileInfo.Json. Json.NET fills them through the public property
 * names, so those names are the JSON keys, and renaming one leaves that key unread.
 */
namespace GarleDor
{
    public class FontFileInfo_File
    {
        private string _fileName;
        private string _builtDate;
        private int _numFonts;
        private Font_Pixel[] _pixel;
        private int _numCodePair;
        private Font_Code_Pair[] _codePair;

        public string File_Name
        {
            get => _fileName;
            set => _fileName = value;
        }

        public string sBuilt_Date
        {
            get => _builtDate;
            set => _builtDate = value;
        }

        /// <summary>
        /// FontFileInfo reads Pixel[0] through Pixel[Num_Fonts-1] by this count rather than by
        /// Pixel.Length, and adds two built-in sizes after them.
        /// </summary>
        public int Num_Fonts
        {
            get => _numFonts;
            set => _numFonts = value;
        }

        public Font_Pixel[] Pixel
        {
            get => _pixel;
            set => _pixel = value;
        }

        /// <summary>
        /// FontFileInfo walks Code_Pair.Length rather than this count.
        /// </summary>
        public int Num_Code_Pair
        {
            get => _numCodePair;
            set => _numCodePair = value;
        }

        public Font_Code_Pair[] Code_Pair
        {
            get => _codePair;
            set => _codePair = value;
        }
    }

    public class Font_Pixel
    {
        private ushort _fontNumber;
        private ushort _fontHeight;
        private ushort _fontWidth;

        /// <summary>
        /// FontFileInfo places sizes by their array order into slots 1 upward and does not use this
        /// number for placement.
        /// </summary>
        public ushort Font_Number
        {
            get => _fontNumber;
            set => _fontNumber = value;
        }

        public ushort Font_Height
        {
            get => _fontHeight;
            set => _fontHeight = value;
        }

        public ushort Font_Width
        {
            get => _fontWidth;
            set => _fontWidth = value;
        }
    }

    public class Font_Code_Pair
    {
        private ushort _codeStart;
        private ushort _codeEnd;

        /// <summary>
        /// Code_Start and Code_End bound an inclusive range, and a start above the end marks no
        /// code points.
        /// </summary>
        public ushort Code_Start
        {
            get => _codeStart;
            set => _codeStart = value;
        }

        public ushort Code_End
        {
            get => _codeEnd;
            set => _codeEnd = value;
        }
    }
}
