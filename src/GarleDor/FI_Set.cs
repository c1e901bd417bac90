namespace GarleDor
{
    /// <summary>
    /// The .ETB file: JSON of this class. It is also the intermediate form of the imports. The
    /// short names are part of the file format.
    /// </summary>
    public class FI_Set
    {
        /// <summary>
        /// Number of segments, SG.Length.
        /// </summary>
        public ushort NSG { get; set; }
        public FI_Segment[] SG { get; set; }

        // Data_Set settings: core, material, size, cut mark, print order, 6/9 style, I/J style,
        // alignment and minimum segment length (0.1 mm).
        public ushort CO { get; set; }
        public ushort MT { get; set; }
        public ushort MS { get; set; }
        public ushort ED { get; set; }
        public ushort DU { get; set; }
        public ushort CS69 { get; set; }
        public ushort CSIJ { get; set; }
        public ushort AL { get; set; }
        public ushort SLMIN { get; set; }

        /// <summary>
        /// Pictures inserted into the document (Data_Set.dPictures).
        /// </summary>
        public FI_Picture[] PIC { get; set; }

        public FI_Set() { }
    }

    /// <summary>
    /// One segment (grid row). TX holds the line texts joined with '\n'; TA has one attribute
    /// character per character of TX ('-' normal, 'U' superscript, 'D' subscript, 'N' serial
    /// number), with '-' at each '\n'.
    /// </summary>
    public class FI_Segment
    {
        public ushort MU { get; set; }
        public ushort SL { get; set; }
        public ushort LS { get; set; }
        public ushort BFT { get; set; }
        public ushort CSLO { get; set; }
        public ushort INV { get; set; }
        public ushort CN { get; set; }
        public string CA { get; set; }
        public string CZ { get; set; }
        public ushort CSTP { get; set; }
        public string TX { get; set; }
        public string TA { get; set; }
        public FI_Line[] L { get; set; }
        /// <summary>
        /// Data_Seg.bNoCutNoLine.
        /// </summary>
        public bool NC { get; set; }

        public FI_Segment() { }
    }

    /// <summary>
    /// Formats of one text line: font size, character width, character space, PC font name
    /// (null = built-in font), bold, italic and barcode.
    /// </summary>
    public class FI_Line
    {
        public ushort CSFS { get; set; }
        public ushort CSCW { get; set; }
        public ushort CSLS { get; set; }
        public string FN { get; set; }
        public ushort BO { get; set; }
        public ushort IT { get; set; }
        public FI_BarCode BC { get; set; }

        public FI_Line() { }
    }

    /// <summary>
    /// Data_Seg_Line_BarCode: format, height, width and font size.
    /// </summary>
    public class FI_BarCode
    {
        public string FMT { get; set; }
        public ushort H { get; set; }
        public ushort W { get; set; }
        public ushort FS { get; set; }

        public FI_BarCode() { }
    }

    /// <summary>
    /// Data_Set.Picture: file name and the image as Base64 text.
    /// </summary>
    public class FI_Picture
    {
        public string FileName { get; set; }
        public string Base64 { get; set; }

        public FI_Picture() { }
    }
}
