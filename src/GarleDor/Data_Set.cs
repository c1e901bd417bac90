/*
 * Holds the editable layout of a label as a Data_Set that owns an array of Data_Seg segments. Each
 * segment has a fixed-size array of Data_Seg_Line text lines, and a line may carry a
 * Data_Seg_Line_BarCode. Add, Insert and Delete reshape the segment array, and every new segment
 * is filled through dSeg_inherit. That method copies formatting from an earlier segment or, for a
 * first segment with no reference, from the shared preferences, the first font and
 * First_BarcodeSetting. Inside a segment, lines after the first copy their formatting down a chain
 * from the line above, and a segment can also be loaded from an FI_Segment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RensaRel;


namespace GarleDor
{
    /// <summary>
    /// Label-wide settings plus the segment array. dSeg is null until assigned, and Add, Insert and
    /// Delete all read its Length, so it must be set before any of them runs.
    /// </summary>
    public class Data_Set
    {
        public Data_Set() {}
        
        private ushort _iCore = 0;
        /// <summary>
        /// Values above 3 fall back to 0 instead of being rejected, so setting 5 stores 0. The
        /// &gt;= 0 test always holds for a ushort.
        /// </summary>
        public ushort iCore { get { return _iCore; } set { _iCore = value >= 0 && value <= 3 ? value : (ushort)0; } }
        private ushort _iMaterial = 0;
        /// <summary>
        /// Same 0 to 3 rule as iCore: anything larger stores 0.
        /// </summary>
        public ushort iMaterial { get { return _iMaterial; } set { _iMaterial = value >= 0 && value <= 3 ? value : (ushort)0; } }
        private ushort    _iMTSize;
        private ushort    _iHCutMethod;
        private ushort    _iDuplMethod;
        private ushort    _iCS69;
        private ushort    _iCSIJ;
        private ushort    _iAlignAL;
        private ushort    _iSLMIN;
        private ushort    _iNSG;
        private Data_Seg[] _dSeg;
        public ushort iMTSize { get => _iMTSize; set => _iMTSize = value; }
        public ushort iHCutMethod { get => _iHCutMethod; set => _iHCutMethod = value; }
        public ushort iDuplMethod { get => _iDuplMethod; set => _iDuplMethod = value; }
        public ushort iCS69 { get => _iCS69; set => _iCS69 = value; }
        public ushort iCSIJ { get => _iCSIJ; set => _iCSIJ = value; }
        public ushort iAlignAL { get => _iAlignAL; set => _iAlignAL = value; }
        public ushort iSLMIN { get => _iSLMIN; set => _iSLMIN = value; }
        public ushort iNSG { get => _iNSG; set => _iNSG = value; }
        public Data_Seg[] dSeg { get => _dSeg; set => _dSeg = value; }

        /// <summary>
        /// Pairs a file name with image content kept as a Base64 string. The constructor stores
        /// both without checking them.
        /// </summary>
        public class Picture
        {
            private string _FileName;
            private string _Base64;
            public string FileName { get => _FileName; set => _FileName = value; }
            public string Base64 { get => _Base64; set => _Base64 = value; }

            public Picture(string fileName, string base64)
            {
                FileName = fileName;
                Base64 = base64;
            }
        }


        private Picture[] _dPictures;
        public Picture[] dPictures { get => _dPictures; set => _dPictures = value; }
        /// <summary>
        /// Out-of-range values reset to 1, not to the nearest limit: 3.5 or -0.2 store 1, while 2.5
        /// is kept.
        /// </summary>
        private        double _dBitmapFactor = 1; public double dBitmapFactor { get { return _dBitmapFactor; } set { _dBitmapFactor = value < 0 || value > 3 ? 1 : value; } }
        private ushort _iPXHeight;
        private ushort _iPXStart;
        public ushort __iPXHeight { get => _iPXHeight; set => _iPXHeight = value; }
        public ushort __iPXStart { get => _iPXStart; set => _iPXStart = value; }

        /// <summary>
        /// Appends n segments at the end, each inheriting from the segment just before it, so
        /// several new ones all chain back to the old last segment. If the array started empty, the
        /// first new slot is index 0 with reference -1 and takes the preference defaults. n of 0
        /// leaves the array unchanged.
        /// </summary>
        public void Add(int n = 1)
        {
            // The old length is saved before resizing so the loop touches only the new slots.
            int LO = dSeg.Length;
            Array.Resize(ref _dSeg, _dSeg.Length + n);
            for(int i = LO; i < LO + n; i ++)
            {
                dSeg[i] = new Data_Seg(); dSeg_inherit(i);
            }
        }
        /// <summary>
        /// Opens n slots at Index by growing the array and moving the tail up by n, then fills
        /// them. Away from the start, each new segment copies the one before it. At Index 0 the
        /// first slot gets the preference defaults and the rest copy from position n, which after
        /// the shift holds the former first segment. Example: 3 segments, Insert(1, 2) gives length
        /// 5; old 1 and 2 move to 3 and 4, and new 1 and 2 both chain from old 0.
        /// </summary>
        public void Insert(int Index, int n) // 插入到指定位置。
        {
            Array.Resize(ref _dSeg, _dSeg.Length + n);

            // Runs from the end downward so no element is overwritten before it has been moved up.
            for (int i = dSeg.Length - 1; i >= Index + n; i--)
            {
                dSeg[i] = dSeg[i - n];
            }

            for (int i = Index; i < Index + n; i++)
            {
                dSeg[i] = new Data_Seg();
                // Index 0 with i > 0 is the only case that uses an explicit reference instead of i
                // - 1.
                if (Index != 0 || i == 0) { dSeg_inherit(i);
                } else { dSeg_inherit(i, n); }
            }
        }
        /// <summary>
        /// Compacts in place: kept segments slide down over removed ones starting at the first
        /// listed index, then the array is cut by the list's Count. Expects a non-empty list of
        /// distinct, in-range indices whose first entry is the smallest; an empty list throws at
        /// rowsToDelete[0]. Example: 5 segments, rows {1, 3} writes dSeg[1] = old 2 and dSeg[2] =
        /// old 4, then resizes to 3, leaving old 0, 2 and 4.
        /// </summary>
        public void Delete(List<int> rowsToDelete)
        {
            int nOK = rowsToDelete[0];
            for (int i = nOK; i < dSeg.Length; i++)
            {
                if (!rowsToDelete.Contains(i)) { dSeg[nOK++] = dSeg[i]; }
            }
            Array.Resize(ref _dSeg, _dSeg.Length - rowsToDelete.Count);
        }

        /// <summary>
        /// Public form that always copies from the previous segment. With i = 0 the reference
        /// becomes -1, which selects the preference defaults.
        /// </summary>
        public void dSeg_inherit(int i) { dSeg_inherit(i, i - 1); }


        /// <summary>
        /// Barcode template read only when segment 0 is built from defaults. When it is null, that
        /// segment gets no barcode.
        /// </summary>
        public BarcodeSetting First_BarcodeSetting { get => _First_BarcodeSetting; set => _First_BarcodeSetting = value; }
        private BarcodeSetting _First_BarcodeSetting;

        private void dSeg_inherit(int i, int iReference)
        {
            // Defaults apply only when both conditions hold. Every other pair goes to the copy
            // branch, which reads dSeg[iReference].
            if (i == 0 && iReference < 0)
            {
                dSeg[i].iMultiple           = frm_Main.Preference.PF.iMultiple    ;
                dSeg[i].iSegLength          = frm_Main.Preference.PF.iSegLength   ;
                dSeg[i].iCharVSpace         = frm_Main.Preference.PF.iCharVSpace  ;
                // Orientation and border start at 0 here instead of coming from preferences.
                dSeg[i].iCharHV             = 0                                   ;
                dSeg[i].iBorder             = 0                                   ;
                dSeg[i].iInverse            = frm_Font.FirstFont.Inverse          ;

                dSeg[i].Line[0].sText       = ""                                  ;
                dSeg[i].Line[0].iFontSize   = frm_Main.Preference.PF.iFontSize    ;
                dSeg[i].Line[0].iCharWidth  = frm_Main.Preference.PF.iCharWidth   ;
                dSeg[i].Line[0].iCharSpace  = frm_Main.Preference.PF.iCharSpace   ;
                dSeg[i].Line[0].sFontName   = frm_Font.FirstFont.FontName         ;
                dSeg[i].Line[0].iBold       = frm_Font.FirstFont.Bold             ;
                dSeg[i].Line[0].iItalic     = frm_Font.FirstFont.Italic           ;
                if (First_BarcodeSetting != null)
                {
                    // A new barcode object is built so this segment does not share the template.
                    // Only format, height, font size and width are set on it.
                    dSeg[i].Line[0].BarCode = new Data_Seg_Line_BarCode();
                    dSeg[i].Line[0].BarCode.sFormat = First_BarcodeSetting.Format;
                    dSeg[i].Line[0].BarCode.iHeight = First_BarcodeSetting.Height;
                    dSeg[i].Line[0].BarCode.iFontSize = First_BarcodeSetting.FontSize;
                    dSeg[i].Line[0].BarCode.iWidth = First_BarcodeSetting.Width;
                }
                else
                {
                    dSeg[i].Line[0].BarCode = null;
                }

                for (int j = 1; j < Zenvorix_ETB.MAX_LINE; j++)
                {
                    dSeg[i].dSeg_Line_inherit(j, j - 1);
                }
            }
            else
            {
                dSeg[i].iMultiple         = dSeg[iReference].iMultiple     ;
                dSeg[i].iSegLength        = dSeg[iReference].iSegLength    ;
                dSeg[i].iCharVSpace       = dSeg[iReference].iCharVSpace   ;
                dSeg[i].iCharHV           = dSeg[iReference].iCharHV       ;  
                dSeg[i].iBorder           = dSeg[iReference].iBorder       ;
                dSeg[i].iInverse          = dSeg[iReference].iInverse      ;   
                                                                           
                dSeg[i].Line[0].sText     = ""                                  ;
                dSeg[i].Line[0].iFontSize = dSeg[iReference].Line[0].iFontSize  ;
                dSeg[i].Line[0].iCharWidth = dSeg[iReference].Line[0].iCharWidth;
                dSeg[i].Line[0].iCharSpace = dSeg[iReference].Line[0].iCharSpace;
                dSeg[i].Line[0].sFontName = dSeg[iReference].Line[0].sFontName  ;
                dSeg[i].Line[0].iBold     = dSeg[iReference].Line[0].iBold      ;
                dSeg[i].Line[0].iItalic   = dSeg[iReference].Line[0].iItalic    ;
                if (dSeg[iReference].Line[0].BarCode != null)
                {
                    // Deep copy of four fields into a fresh object. iOption1 and __iMinWidth stay
                    // at 0 on the new barcode.
                    dSeg[i].Line[0].BarCode = new Data_Seg_Line_BarCode();
                    dSeg[i].Line[0].BarCode.sFormat = dSeg[iReference].Line[0].BarCode.sFormat;
                    dSeg[i].Line[0].BarCode.iHeight = dSeg[iReference].Line[0].BarCode.iHeight;
                    dSeg[i].Line[0].BarCode.iFontSize = dSeg[iReference].Line[0].BarCode.iFontSize;
                    dSeg[i].Line[0].BarCode.iWidth = dSeg[iReference].Line[0].BarCode.iWidth;
                }
                else
                    dSeg[i].Line[0].BarCode = null;

                for (int j = 1; j < Zenvorix_ETB.MAX_LINE; j++)
                {
                    dSeg[i].dSeg_Line_inherit(j, j - 1);
                }        
            }
        }

    }
    /// <summary>
    /// One segment: its settings, a Line array sized by Zenvorix_ETB.MAX_LINE, and
    /// double-underscore fields. Of those fields, this class writes only __iCalc_nLine, in
    /// Calc_nLine.
    /// </summary>
    public class Data_Seg
    {
        public System.Drawing.Bitmap bmp;
        public System.Drawing.Bitmap bmpSegResize;  // for 條碼專用

        public int __iMAX_Width;
        public int __iMAX_Height;
        public ushort __iCalc_ActualPrintLength_pixel;  // 實際上需要印出來的的長度
        public ushort __iCalc_ActualPrintHeight_pixel;  // 實際上需要印出來的的高度
        public ushort __iCalc_nLine;            
        public ushort __iCalc_nLineMAX;         // 最大文字行數
        public ushort __iCalc_SegLength;        // 計算後的這欄 (Segment) 長度
        public UInt32 __lCalc_TTL_PRLength_mmd10;       // 預計這片標籤裡面，所有要印這欄所佔的長度
        public UInt32 __lCalc_OneSeg_PRLength_mmd10;    // 預計這片標籤裡面，一欄佔的長度
        public bool __bContNumber;
        public ushort __iCalc_ContMAXDigit;    // 最多印到幾位數
        public ushort __iCalc_ContMul;         // 為了計算方便做的縮小倍率，注意是「縮小」
        public ushort __iBorder_H_Extra;
        public ushort __iBorder_W_Extra;

        /// <summary>
        /// Both constructors allocate the full Line array first, so every index below MAX_LINE is
        /// non-null before any copy runs.
        /// </summary>
        public Data_Seg() { New_Data_Seg_Line(); }
        public Data_Seg(FI_Segment SG) { New_Data_Seg_Line(); Set_Data_From_FI_Segment(SG); }

        private        ushort   _iMultiple;
        private        ushort   _iSegLength;
        private        ushort   _iInverse;
        private        int      _nLineValue;
        private        string   _sContStart;  // 計數開始
        private        string   _sContStop;  // 計數結束
        private        ushort   _iContStep;
        private        ushort   _iCharVSpace;
        private        ViolationMode _Violation = ViolationMode.NONE; //違規列印模式
        /// <summary>
        /// iContType, iBorder and iCharHV share one pattern: a value above the limit stores 0. For
        /// example, iBorder = 9 stores 0 while 7 is kept.
        /// </summary>
        private        ushort   _iContType = 0; public ushort iContType { get { return _iContType; } set { _iContType = value >= 0 && value <= 4 ? value : (ushort)0; } }
        private        ushort   _iBorder = 0; public ushort iBorder { get { return _iBorder; } set { _iBorder = value >= 0 && value <= 7 ? value : (ushort)0; } }
        private        ushort   _iCharHV = 0; public ushort iCharHV { get { return _iCharHV; } set { _iCharHV = value >= 0 && value <= 2 ? value : (ushort)0; } }
        private        PrintMode _PrintMode = PrintMode.Text;
        public ushort iMultiple { get => _iMultiple; set => _iMultiple = value; }                               // 倍列
        public ushort iSegLength { get => _iSegLength; set => _iSegLength = value; }                              // 欄長
        public ushort iInverse { get => _iInverse; set => _iInverse = value; }                                // 反轉列印
        public int _nLine { get => _nLineValue; set => _nLineValue = value; }
        public ViolationMode Violation { 
            get { return _Violation; } 
            set { _Violation = value; } 
        }   // 違規列印模式
        public string sContStart { get => _sContStart; set => _sContStart = value; }
        public string sContStop { get => _sContStop; set => _sContStop = value; }
        public ushort iContStep { get => _iContStep; set => _iContStep = value; }
        public ushort iCharVSpace { get => _iCharVSpace; set => _iCharVSpace = value; }
        private bool _bNoCutNoLine = false;
        public bool bNoCutNoLine {
            get { return _bNoCutNoLine; }
            set { _bNoCutNoLine = value; }
        }
        //執行列印模式
        public PrintMode PrintMode {
            get { return _PrintMode; }
            set { _PrintMode = value; }
        }
        

        /// <summary>
        /// Copies segment and per-line values from an FI_Segment. Out-of-range BFT, CSLO or CN
        /// become 0 through the setters. For each index that SG.L covers, text comes from the
        /// matching '\n'-separated piece of SG.TX and sizes come from SG.L, while font name, bold
        /// and italic are left as they were. Indices past SG.L copy the line above, and L entries
        /// beyond MAX_LINE are ignored.
        /// </summary>
        public void Set_Data_From_FI_Segment(FI_Segment SG)
        {
            iMultiple = SG.MU;
            iSegLength = SG.SL;
            iCharVSpace = SG.LS;
            iBorder = SG.BFT;
            iCharHV = SG.CSLO;
            iInverse = SG.INV;
            iContType = SG.CN;
            sContStart = SG.CA;
            sContStop = SG.CZ;
            iContStep = SG.CSTP;

            for (int i = 0; i < Zenvorix_ETB.MAX_LINE; i++)
            {
                // An empty L shows a message box and returns with the header fields already
                // assigned and the lines untouched.
                if (SG.L.Length == 0) { System.Windows.Forms.MessageBox.Show("FI_Segment 格式錯誤，Line == 0 (至少需要 1 行)"); return; }

                // TX is split again on every pass. It needs at least as many pieces as SG.L has
                // entries, or lines[i] is out of range.
                string[] lines = SG.TX.Split('\n');
                if (i < SG.L.Length)
                {
                    Line[i].sText = lines[i];
                    Line[i].iFontSize = SG.L[i].CSFS;
                    Line[i].iCharWidth = SG.L[i].CSCW;
                    Line[i].iCharSpace = SG.L[i].CSLS;
                }
                else
                {
                    dSeg_Line_inherit(i, i - 1);
                }
            }
        }
        public Data_Seg_Line[] Line { get => _Line; set => _Line = value; }
        private Data_Seg_Line[] _Line;

        /// <summary>
        /// Copies font size, width, spacing, name, bold and italic from line iReference and clears
        /// the text. BarCode and the __iCalc values are not copied.
        /// </summary>
        public void dSeg_Line_inherit(int i, int iReference)
        {
            Line[i].sText         = ""                          ;
            Line[i].iFontSize     = Line[iReference].iFontSize  ;
            Line[i].iCharWidth    = Line[iReference].iCharWidth ;
            Line[i].iCharSpace    = Line[iReference].iCharSpace ;

            Line[i].sFontName     = Line[iReference].sFontName  ;
            Line[i].iBold         = Line[iReference].iBold      ;
            Line[i].iItalic       = Line[iReference].iItalic   ;
        }

        public void Calc_nLine()
        {
            int nL = 5;
            for(; nL >= 0; nL --)
            {
                if(Line[nL].sText != "")
                {
                    break;
                }
            }
            __iCalc_nLine = (ushort)(nL + 1);
        }
        
        /// <summary>
        /// Fresh lines have null text and null BarCode until an inherit or FI_Segment copy fills
        /// them.
        /// </summary>
        private void New_Data_Seg_Line()
        {
            Line = new Data_Seg_Line[Zenvorix_ETB.MAX_LINE];
            for (int i = 0; i < Zenvorix_ETB.MAX_LINE; i++) Line[i] = new Data_Seg_Line();
        }
    }
    /// <summary>
    /// One text line of a segment with its font settings and an optional barcode. The __iCalc
    /// properties are plain storage with no checks.
    /// </summary>
    public class Data_Seg_Line
    {
        private string _sText;
        private string _sAttrib;
        private ushort _iFontSize;
        private ushort _iCharWidth;
        private ushort _iCharSpace;

        public string sText { get => _sText; set => _sText = value; }
        public string sAttrib { get => _sAttrib; set => _sAttrib = value; }
        public ushort iFontSize { get => _iFontSize; set => _iFontSize = value; }
        public ushort iCharWidth { get => _iCharWidth; set => _iCharWidth = value; }
        public ushort iCharSpace { get => _iCharSpace; set => _iCharSpace = value; }
        private string _sFontName;
        private ushort _iBold;
        private ushort _iItalic;
        private Data_Seg_Line_BarCode _BarCode;

        public string sFontName { get => _sFontName; set => _sFontName = value; }
        public ushort iBold { get => _iBold; set => _iBold = value; }
        public ushort iItalic { get => _iItalic; set => _iItalic = value; }
        public Data_Seg_Line_BarCode BarCode { get => _BarCode; set => _BarCode = value; }
        
        private ushort _iCalcFontSize;
        private ushort _iCalcFontHeight_Pixel;
        private ushort _iCalcFontWidth_Pixel;
        private ushort _iCalcSubFontSize;
        private ushort _iCalcSubFontHeight_Pixel;
        private ushort _iCalcSubFontWidth_Pixel;
        private ushort _iCalc_LineLength_pixel;
        public ushort __iCalcFontSize { get => _iCalcFontSize; set => _iCalcFontSize = value; }
        public ushort __iCalcFontHeight_Pixel { get => _iCalcFontHeight_Pixel; set => _iCalcFontHeight_Pixel = value; }
        public ushort __iCalcFontWidth_Pixel { get => _iCalcFontWidth_Pixel; set => _iCalcFontWidth_Pixel = value; }
        public ushort __iCalcSubFontSize { get => _iCalcSubFontSize; set => _iCalcSubFontSize = value; }
        public ushort __iCalcSubFontHeight_Pixel { get => _iCalcSubFontHeight_Pixel; set => _iCalcSubFontHeight_Pixel = value; }
        public ushort __iCalcSubFontWidth_Pixel { get => _iCalcSubFontWidth_Pixel; set => _iCalcSubFontWidth_Pixel = value; }
        public ushort __iCalc_LineLength_pixel { get => _iCalc_LineLength_pixel; set => _iCalc_LineLength_pixel = value; }

        public Data_Seg_Line() { }

    }
    /// <summary>
    /// Barcode settings attached to a line. A null BarCode on the line means the line has none.
    /// </summary>
    public class Data_Seg_Line_BarCode
    {
        private string _sFormat;
        private ushort _iHeight;
        private ushort _iWidth;
        private ushort _iFontSize;
        private ushort _iOption1;
        private ushort _iMinWidth;

        public string sFormat { get => _sFormat; set => _sFormat = value; }
        public ushort iHeight { get => _iHeight; set => _iHeight = value; }
        public ushort iWidth { get => _iWidth; set => _iWidth = value; }
        public ushort iFontSize { get => _iFontSize; set => _iFontSize = value; }
        public ushort iOption1 { get => _iOption1; set => _iOption1 = value; }
        public ushort __iMinWidth { get => _iMinWidth; set => _iMinWidth = value; }

        public Data_Seg_Line_BarCode() { }
    }
    /// <summary>
    /// Plain pair of material and size numbers, stored without checks.
    /// </summary>
    public class TP_Model_Core_Maerial_Size
    {
        private ushort _iMaterial;
        private ushort _iMTSize;

        public TP_Model_Core_Maerial_Size() { }


        public ushort iMaterial { get => _iMaterial; set => _iMaterial = value; }
        public ushort iMTSize { get => _iMTSize; set => _iMTSize = value; }


    }

    /// <summary>
    /// Core record with resolution, print width, margins, frame values, segment length limits and
    /// its materials. Values are stored as given, and the pixel margins are separate fields that
    /// are not derived here.
    /// </summary>
    public class TP_Core
    {
        private string _sCoreName;
        private ushort _iDPI;
        private ushort _iPRINT_WIDTH;
        private ushort _iMARGIN_LR;
        private ushort _iMARGIN_TB;
        private ushort _iFrame_GapY;
        private ushort _iFrame_Width;
        private ushort _iSEGLENGTH_MAX;
        private ushort _iSEGLENGTH_MIN;
        private TP_Material[] _TP_Material;
        public string sCoreName { get => _sCoreName; set => _sCoreName = value; }
        public ushort iDPI { get => _iDPI; set => _iDPI = value; }
        public ushort iPRINT_WIDTH { get => _iPRINT_WIDTH; set => _iPRINT_WIDTH = value; }
        public ushort iMARGIN_LR { get => _iMARGIN_LR; set => _iMARGIN_LR = value; }
        public ushort iMARGIN_TB { get => _iMARGIN_TB; set => _iMARGIN_TB = value; }
        public ushort iFrame_GapY { get => _iFrame_GapY; set => _iFrame_GapY = value; }
        public ushort iFrame_Width { get => _iFrame_Width; set => _iFrame_Width = value; }
        public ushort iSEGLENGTH_MAX { get => _iSEGLENGTH_MAX; set => _iSEGLENGTH_MAX = value; }
        public ushort iSEGLENGTH_MIN { get => _iSEGLENGTH_MIN; set => _iSEGLENGTH_MIN = value; }
        public TP_Material[] TP_Material { get => _TP_Material; set => _TP_Material = value; }
        private ushort _iMARGIN_PIXEL_LR;
        private ushort _iMARGIN_PIXEL_TB;
        public ushort __iMARGIN_PIXEL_LR { get => _iMARGIN_PIXEL_LR; set => _iMARGIN_PIXEL_LR = value; }
        public ushort __iMARGIN_PIXEL_TB { get => _iMARGIN_PIXEL_TB; set => _iMARGIN_PIXEL_TB = value; }

        public TP_Core() { }


    }
    /// <summary>
    /// Named material holding its array of sizes, the middle level under TP_Core.
    /// </summary>
    public class TP_Material
    {
        private string _sMaterialName;
        private TP_MTSize[] _TP_MTSize;
        public string sMaterialName { get => _sMaterialName; set => _sMaterialName = value; }
        public TP_MTSize[] TP_MTSize { get => _TP_MTSize; set => _TP_MTSize = value; }

        public TP_Material() { }


    }
    /// <summary>
    /// Named size with a pixel start and height, the bottom level of the TP_Core tree.
    /// </summary>
    public class TP_MTSize
    {
        private string _sMTSizeName;
        private ushort _iPXStart;
        private ushort _iPXHeight;
        public string sMTSizeName { get => _sMTSizeName; set => _sMTSizeName = value; }
        public ushort iPXStart { get => _iPXStart; set => _iPXStart = value; }
        public ushort iPXHeight { get => _iPXHeight; set => _iPXHeight = value; }

        public TP_MTSize() { }


    }


}
