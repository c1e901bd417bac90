/*
 * Loads FontFileInfo.Json from a folder and derives lookup tables from it. It builds per-font
 * pixel heights and widths indexed from 1, a bitmap of the 16-bit code points the fonts cover, and
 * for each font the index of a smaller font whose height is nearest two thirds of its own. The
 * constructor's order matters: FFIF must be loaded before the tables are filled, and the height
 * table must be complete before GetSubFontSize reads it. bCode_Exist then answers coverage queries
 * from the bitmap.
 */
using System;
using System.IO;

namespace GarleDor
{
    public class FontFileInfo
    {
        public FontFileInfo_File FFIF;
        private int _nFont;
        public int __N_Font
        {
            get => _nFont;
            set => _nFont = value;
        }
        /// <summary>
        /// One bit per 16-bit code point: 0x2000 bytes hold 65536 bits, so any ushort indexes
        /// within range in bCode_Exist.
        /// </summary>
        public byte[] __bUniCode_Exist = new byte[0x2000];
        public ushort[] iFont_Height_Pixel = new ushort[0];
        public ushort[] iFont_Width_Pixel = new ushort[0];
        public ushort[] iSubFont_Number = new ushort[0];
        public ushort[] iSubFont_Height_Pixel = new ushort[0];
        public ushort[] iSubFont_Width_Pixel = new ushort[0];
        public byte[] bit_mask = new byte[] { 1, 2, 4, 8, 16, 32, 64, 128 };

        public FontFileInfo(string sPath)
        {
            FFIF = bFont_File_Information_ReadLocalFile(sPath);
            if (FFIF == null)
                throw new InvalidDataException(sPath + @"FontFileInfo.Json");

            // Two sizes beyond the file's fonts are appended, and index 0 stays 0. With Num_Fonts
            // 3, __N_Font is 5 and the arrays have length 6: slots 1 to 3 come from Pixel, slot 4
            // is 106x65 and slot 5 is 128x77.
            __N_Font = FFIF.Num_Fonts + 2;

            Array.Resize(ref iFont_Height_Pixel, __N_Font + 1);
            Array.Resize(ref iFont_Width_Pixel, __N_Font + 1);
            Array.Resize(ref iSubFont_Height_Pixel, __N_Font + 1);
            Array.Resize(ref iSubFont_Width_Pixel, __N_Font + 1);

            for (int i = 0; i < FFIF.Num_Fonts; i++)
            {
                iFont_Height_Pixel[i + 1] = FFIF.Pixel[i].Font_Height;
                iFont_Width_Pixel[i + 1] = FFIF.Pixel[i].Font_Width;
            }

            iFont_Height_Pixel[FFIF.Num_Fonts + 1] = 106;
            iFont_Width_Pixel[FFIF.Num_Fonts + 1] = 65;

            iFont_Height_Pixel[FFIF.Num_Fonts + 2] = 128;
            iFont_Width_Pixel[FFIF.Num_Fonts + 2] = 77;

            GenbUniCode_Exist();
            GetSubFontSize();
        }

        private FontFileInfo_File bFont_File_Information_ReadLocalFile(string sPath)
        {
            FontFileInfo_File CloadFFIF = null;
            string FjsonFile;

            string path = sPath + @"FontFileInfo.Json";



            if (File.Exists(path))
            {
                StreamReader CStreamReader = null;
                try
                {
                    CStreamReader = new StreamReader(path);
                    FjsonFile = CStreamReader.ReadToEnd();
                    CStreamReader.Close();

                    // Any occurrence of the text null, even inside a string value, makes this
                    // method return null, and the constructor then throws.
                    if (FjsonFile.IndexOf("null") == -1)
                    {
                        CloadFFIF = Newtonsoft.Json.JsonConvert.DeserializeObject<FontFileInfo_File>(FjsonFile);

                        // Too many fonts or no code pairs only blank File_Name, and the object is
                        // still returned. A missing Code_Pair throws here and is rewrapped as
                        // InvalidDataException below.
                        if ((CloadFFIF.Num_Fonts > 7) || (CloadFFIF.Code_Pair.Length == 0))
                        {
                            CloadFFIF.File_Name = "";
                        }
                    }
                }
                catch (Exception ex) { throw new InvalidDataException(path, ex); }
            }

            return CloadFFIF;
        }

        private void GenbUniCode_Exist()
        {
            int i;
            int f;

            for (i = 0; i < 0x2000; i++)
                __bUniCode_Exist[i] = 0;

            for (i = 0; i < FFIF.Code_Pair.Length; i++)
            {
                for (f = FFIF.Code_Pair[i].Code_Start; f <= FFIF.Code_Pair[i].Code_End; f++)
                    __bUniCode_Exist[f / 8] |= bit_mask[f % 8];
            }
        }

        private void GetSubFontSize()
        {
            int M;
            int i;
            double D;
            double Dmin;

            Array.Resize(ref iSubFont_Number, __N_Font + 1);

            // Font 1 has only index 0 below it, so it is mapped to itself rather than searched.
            iSubFont_Number[1] = 1;
            for (M = 2; M <= __N_Font; M++)
            {
                Dmin = 99999;
                // Scans downward from M-1 to 0 for the height closest to two thirds of font M, and
                // strict less-than keeps the higher index on a tie. With height 24 at slot 1 and
                // 36 at slot 2, M=2 picks 1 because 24/36 is exactly 2/3. Index 0 has height 0, so
                // its distance is 0.667 and it wins only when nothing is closer.
                for (i = M - 1; i >= 0; i--)
                {
                    D = Math.Abs(((double)iFont_Height_Pixel[i] / (double)iFont_Height_Pixel[M]) - 0.6666666666666666);
                    if (D < Dmin)
                    {
                        Dmin = D;
                        iSubFont_Number[M] = (ushort)i;
                    }
                }
            }
        }

        public bool bCode_Exist(ushort unicode)
        {
            return (__bUniCode_Exist[unicode / 8] & bit_mask[unicode % 8]) != 0;
        }
    }
}
