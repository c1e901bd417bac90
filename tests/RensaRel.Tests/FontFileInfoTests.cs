/*
 * Writes a temporary FontFileInfo.Json with three pixel fonts and two code ranges, then loads it
 * through FontFileInfo. It checks the parsed header, the font table after two larger fixed sizes
 * are added, the sub-font chosen for each size, and the code-coverage bitmap. The finally block
 * deletes the directory even when an assertion fails.
 */
using System;
using System.IO;
using GarleDor;
using Xunit;

namespace RensaRel.Tests
{
    public class FontFileInfoTests
    {
        [Fact]
        public void ReadsSizesAndCoverage_AddsFixedSizes_PicksSubFonts()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            File.WriteAllText(dir + "FontFileInfo.Json", @"{ ""File_Name"": ""T"", ""sBuilt_Date"": ""2026-01-01"", ""Num_Fonts"": 3,
  ""Pixel"": [ { ""Font_Number"": 1, ""Font_Height"": 24, ""Font_Width"": 14 }, { ""Font_Number"": 2, ""Font_Height"": 36, ""Font_Width"": 22 },
             { ""Font_Number"": 3, ""Font_Height"": 85, ""Font_Width"": 50 } ],
  ""Num_Code_Pair"": 2, ""Code_Pair"": [ { ""Code_Start"": 65, ""Code_End"": 66 }, { ""Code_Start"": 19968, ""Code_End"": 19969 } ] }");
            try
            {
                FontFileInfo ffi = new FontFileInfo(dir);

                Assert.Equal("T", ffi.FFIF.File_Name);
                Assert.Equal(5, ffi.__N_Font);
                // Slot 0 stays 0. Slots 1 to 3 come from the file and slots 4 and 5 are the added
                // sizes, which is why __N_Font is 5 and not Num_Fonts.
                Assert.Equal(new ushort[] { 0, 24, 36, 85, 106, 128 }, ffi.iFont_Height_Pixel);
                Assert.Equal(new ushort[] { 0, 14, 22, 50, 65, 77 }, ffi.iFont_Width_Pixel);
                // Nearest two thirds of the own height among the lower fonts: 128 takes 85, not 106.
                Assert.Equal(new ushort[] { 0, 1, 1, 2, 3, 3 }, ffi.iSubFont_Number);
                // Coverage keeps one bit per code. 0x41 and 0x42 both fall in byte 65/8 = 8, at
                // bits 1 and 2, so the byte is 2 + 4 = 6.
                Assert.Equal(6, ffi.__bUniCode_Exist[8]);
                Assert.True(ffi.bCode_Exist(0x41) && ffi.bCode_Exist(0x42) && ffi.bCode_Exist(0x4E01));
                // The codes just past each Code_End are absent, so both ends of a range are
                // inclusive.
                Assert.False(ffi.bCode_Exist(0x43) || ffi.bCode_Exist(0x4E02));
            }
            finally { Directory.Delete(dir, true); }
        }
    }
}
