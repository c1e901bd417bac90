/*
 * Collects a start, end and step for a sequence in one of four bases (octal, decimal, hexadecimal
 * or letters), filters keystrokes to what the chosen base allows, builds the values and hands them
 * to the editor passed in. The constructor stores the editor, sets its ContType and presets the
 * fields and radio button. Load then tags the radios, wires the handlers and sets localized texts.
 * A radio change updates the editor's ContType and the field lengths, and the key filter reads
 * ContType back from the editor. Submit writes the range and the comma-joined list to the editor,
 * calls Insert_SeqNum and closes.
 */
using TellaZo;
using GarleDor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RensaRel
{
    public partial class frm_SeqNum : Form
    {
        /// <summary>
        /// The defaults give empty boxes, step 1 and decimal. Any contType outside the four cases
        /// below leaves the designer's default, Decimal, checked.
        /// </summary>
        public frm_SeqNum(frm_TP_Editor editor, string start = "", string stop = "", ushort step = 1, ushort contType = ContinuousMode.DEC)
        {
            InitializeComponent();

            // 保存傳遞進來的編輯器實例
            _targetEditor = editor;

            // 註冊事件
            this.Shown += this.frm_SeqNum_Shown;

            // ContType lives on the editor, not on this form, and is written here before any
            // dialog result, so cancelling keeps it. Every key filter below reads it from there.
            _targetEditor.ContType = contType;
            t_string_start.Text = start;
            t_string_end.Text = stop;
            t_string_step.Text = step.ToString();

            // These Checked assignments run before Load wires CheckedChanged, so they never clear
            // the preset start and end texts.
            switch (contType)
            {
                case ContinuousMode.OCT:
                    r_Oct.Checked = true;
                    break;
                case ContinuousMode.DEC:
                    r_Dec.Checked = true;
                    break;
                case ContinuousMode.HEX:
                    r_Hex.Checked = true;
                    break;
                case ContinuousMode.CHAR:
                    r_Letter.Checked = true;
                    break;

            }

            //禁止縮放與最大化
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            SizeGripStyle = SizeGripStyle.Hide;
        }

        /// <summary>
        /// While _isLoading is true, Radiobtn_CheckedChanged keeps the text boxes as they are.
        /// </summary>
        private void frm_SeqNum_Load(object sender, EventArgs e)
        {
            _isLoading = true; // 開始初始化
            // 1. 關聯 Tag 與控制項
            r_Oct.Tag = "Octal"; 
            // These Tag strings are the exact keys that Radiobtn_CheckedChanged compares against.
            r_Dec.Tag = "Decimal";
            r_Hex.Tag = "Hexadecimal";
            r_Letter.Tag = "Letter";

            // 2. 統一註冊事件
            r_Oct.CheckedChanged += Radiobtn_CheckedChanged;
            r_Dec.CheckedChanged += Radiobtn_CheckedChanged;
            r_Hex.CheckedChanged += Radiobtn_CheckedChanged;
            r_Letter.CheckedChanged += Radiobtn_CheckedChanged;

            t_string_start.KeyPress += t_string_KeyPress;
            t_string_end.KeyPress += t_string_KeyPress;
            t_string_step.KeyPress += t_string_KeyPress;
            // Only start and end get Enter, so leaving step as "0" is corrected once focus moves
            // to either of them.
            t_string_start.Enter += t_string_Enter;
            t_string_end.Enter += t_string_Enter;

            // Captions are looked up by key, so the designer's fixed texts are replaced at load.
            this.Text = Zenvorix_Language.sLang("frm_AddString");
            r_Oct.Text = Zenvorix_Language.sLang("r_Oct");
            r_Dec.Text = Zenvorix_Language.sLang("r_Dec");
            r_Hex.Text = Zenvorix_Language.sLang("r_Hex");
            r_Letter.Text = Zenvorix_Language.sLang("r_Letter");
            l_string_start.Text = Zenvorix_Language.sLang("l_string_start");
            l_string_end.Text = Zenvorix_Language.sLang("l_string_end");
            l_string_step.Text = Zenvorix_Language.sLang("l_string_step");
            b_submit.Text = Zenvorix_Language.sLang("b_submit");
            b_cancel.Text = Zenvorix_Language.sLang("b_cancel");

            _isLoading = false; // 初始化結束，恢復正常清除邏輯
        }

        /// <summary>
        /// Switching radios raises CheckedChanged on both the button being cleared and the one
        /// being set. Only the newly checked one acts, so the boxes are cleared once per switch.
        /// </summary>
        private void Radiobtn_CheckedChanged(object sender, EventArgs e)
        {
            var radio = sender as RadioButton;

            // 關鍵：只在「選中」時執行，避免取消選中一個時又觸發清除另一個
            if (radio.Checked && radio.Tag != null)
            {
                //切換進位時修改欄位限制
                if (radio.Tag.ToString() == "Letter")
                {
                    // A letter range is one character per end. The other bases allow four,
                    // matching the designer's MaxLength.
                    t_string_start.MaxLength = 1;
                    t_string_end.MaxLength = 1;
                }
                else
                {
                    t_string_start.MaxLength = 4;
                    t_string_end.MaxLength = 4;
                }

                // 執行共用邏輯：更新編輯器類型
                if (radio.Tag.ToString() == "Octal") _targetEditor.ContType = ContinuousMode.OCT;
                else if (radio.Tag.ToString() == "Decimal") _targetEditor.ContType = ContinuousMode.DEC;
                else if (radio.Tag.ToString() == "Hexadecimal") _targetEditor.ContType = ContinuousMode.HEX;
                else if (radio.Tag.ToString() == "Letter") _targetEditor.ContType = ContinuousMode.CHAR;
                else _targetEditor.ContType = ContinuousMode.NONE;

                // 執行共用邏輯：清空輸入框，避免資料格式不相容
                if (!_isLoading)
                {
                    // The old text may not be valid in the new base, so the fields are emptied and
                    // step is reset to its default.
                    t_string_start.Clear();
                    t_string_end.Clear();
                    t_string_step.Text = "1";
                }

            }
        }

        /// <summary>
        /// Runs in stages: a length limit for start and end, a per-base character filter, a 1–99
        /// check for step, then case folding in hex and letter modes. Setting e.Handled drops the
        /// key.
        /// </summary>
        private void t_string_KeyPress(object sender, KeyPressEventArgs e)
        {
            var tb = sender as TextBox;

            // 🚀 核心修正：在「位數檢查」之前 step 因切換 continuation 類型時，t_string_start 及 t_string_end 會 Clear() 引起錯誤
            if (tb.Name != "t_string_step")
            {
                int totalLen = tb.Text.Length;
                int selection = tb.SelectionLength;
                // Counts the text left after the selection is replaced. With "12A4" and two
                // characters selected, 4−2=2, so typing is allowed. With "FFFF" and nothing
                // selected it is 4, so only Backspace passes.
                int predictLen = totalLen - selection; // 預估輸入後的長度

                // 執行位數檢查
                if ((_targetEditor.ContType == ContinuousMode.CHAR && predictLen >= 1 && e.KeyChar != (char)Keys.Back) ||
                    (_targetEditor.ContType != ContinuousMode.CHAR && predictLen >= 4 && e.KeyChar != (char)Keys.Back))
                {
                    e.Handled = true;
                    return;
                }
            }

            // 2. 連續型別的「輸入驗證」：不合法直接攔截，不准進入
            switch (_targetEditor.ContType)
            {
                // Step is a count, not an octal value, so it takes 8 and 9 as well.
                case ContinuousMode.OCT: // 八進位
                    if (tb.Name == "t_string_step")
                    {
                        //step 的規範為：只允許數字 (0-9) 和退格鍵
                        if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != (char)Keys.Back)
                            e.Handled = true;
                    }
                    else
                    {
                        //其他格式規範為：只允許 0-7 和退格鍵
                        if ((e.KeyChar < '0' || e.KeyChar > '7') && e.KeyChar != (char)Keys.Back)
                            e.Handled = true;
                    }
                    break;

                case ContinuousMode.DEC: // 十進位 (0-9)
                    if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != (char)Keys.Back)
                        e.Handled = true;
                    break;

                case ContinuousMode.HEX: // 十六進位 (0-9, A-F, a-f)
                    if ((e.KeyChar < '0' || e.KeyChar > '9') && !(e.KeyChar >= 'A' && e.KeyChar <= 'F')
                        && !(e.KeyChar >= 'a' && e.KeyChar <= 'f') && e.KeyChar != (char)Keys.Back)
                        e.Handled = true;
                    break;

                // Non-letters other than Backspace are dropped. The box is then emptied, so a
                // typed letter replaces whatever was there. The length check above lets this point
                // be reached only when the box is empty, fully selected, or the key is Backspace.
                case ContinuousMode.CHAR: // 字母
                    if (tb.Name == "t_string_start" || tb.Name == "t_string_end")
                    {
                        if (!char.IsLetter(e.KeyChar) && e.KeyChar != (char)Keys.Back)
                        {
                            e.Handled = true;
                        }                            

                        //非英文字母輸入退格
                        if (tb.Name == "t_string_start")
                            t_string_start.Text = "";
                        else if (tb.Name == "t_string_end")
                            t_string_end.Text = "";
                    }
                        
                    break;
            }

            // Step ignores the base: only Backspace or a digit whose result stays in range passes.
            // Hex letters that got past the hex filter are dropped here.
            if (tb.Name == "t_string_step")
            {
                // 1. 允許退格鍵
                if (e.KeyChar == (char)Keys.Back) return;

                // 2. 數字範圍檢查 (1-99)
                if ((e.KeyChar >= '0' && e.KeyChar <= '9'))
                {
                    // 預估輸入後的結果：取得游標位置並替換
                    int start = tb.SelectionStart;
                    int length = tb.SelectionLength;
                    // Builds the text as it would look after the key. For "5" with the caret at 0
                    // and key '0', this gives "05", which parses to 5 and is accepted. For an
                    // empty box and key '0' it gives "0", which is rejected.
                    string preText = tb.Text.Remove(start, length).Insert(start, e.KeyChar.ToString());

                    // 3. 數值範圍檢查 (1 ~ 99)
                    if (int.TryParse(preText, out int val))
                    {
                        // Matches the step box's MaxLength of 2.
                        if (val >= 1 && val <= 99)
                        {
                            //驗證通過，允許輸入
                            return;
                        }
                    }

                }

                // 不合法則擋下
                e.Handled = true;
            }

            //自動轉大寫(十六、字母系輸入格式)
            if (_targetEditor.ContType == ContinuousMode.HEX || _targetEditor.ContType == ContinuousMode.CHAR)
            {
                // Both boxes take the case of the letter just typed. The caret positions and
                // selections are saved because assigning Text moves them.
                int startPos = t_string_start.SelectionStart, startLen = t_string_start.SelectionLength;
                int endPos = t_string_end.SelectionStart, endLen = t_string_end.SelectionLength;

                // Both boxes follow the case of the key just typed. The key itself is inserted
                // after this handler, so with start "ab", typing 'C' into end turns start into
                // "AB". Digits are neither upper nor lower and leave the texts unchanged.
                if (char.IsUpper(e.KeyChar))
                {
                    t_string_start.Text = t_string_start.Text.ToUpper();
                    t_string_end.Text = t_string_end.Text.ToUpper();
                }
                else if (char.IsLower(e.KeyChar))
                {
                    t_string_start.Text = t_string_start.Text.ToLower();
                    t_string_end.Text = t_string_end.Text.ToLower();
                }

                t_string_start.Select(startPos, startLen);
                t_string_end.Select(endPos, endLen);
            }
        }

        /// <summary>
        /// Backspace can leave step at "0" or "00", which would not be a valid step.
        /// </summary>
        private void t_string_Enter(object sender, EventArgs e)
        {
            if (t_string_step.Text == "0" || t_string_step.Text == "00")
            {
                t_string_step.Text = "1";
            }
        }

        private void b_submit_Click(object sender, EventArgs e)
        {
            // 1. 取得輸入值與空值防呆
            if (string.IsNullOrWhiteSpace(t_string_start.Text) || string.IsNullOrWhiteSpace(t_string_end.Text))
            {
                // Whitespace-only input counts as empty.
                MessageBox.Show("請輸入開始與結束字元。", "輸入錯誤", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            string start = t_string_start.Text.Trim();
            string end = t_string_end.Text.Trim();
            string stepStr = t_string_step.Text.Trim();
            // An empty, unparsable or zero step falls back to 1. stepStr is reset too, because it
            // is parsed again into ContStep below.
            if (!int.TryParse(stepStr, out int step) || step < 1)
            {
                step = 1;
                stepStr = "1";
            }

            List<string> list = new List<string>();
            string mode = string.Empty;

            // If no radio is checked, mode stays empty, and the list and result stay empty.
            if (r_Oct.Checked) mode = "Octal";
            else if (r_Dec.Checked) mode = "Decimal";
            else if (r_Hex.Checked) mode = "Hexadecimal";
            else if (r_Letter.Checked) mode = "Letter";

            // 2. 數字處理 (Decimal, Octal, Hex)
            if (mode == "Decimal" || mode == "Octal" || mode == "Hexadecimal")
            {
                
                int startVal, endVal;
                // 解析數值
                try
                {
                    if (mode == "Octal")
                    {
                        // Convert.ToInt32 with base 8 or 16 throws FormatException on a bad digit,
                        // which is caught below.
                        startVal = Convert.ToInt32(start, 8);
                        endVal = Convert.ToInt32(end, 8);
                    }
                    else if (mode == "Hexadecimal")
                    {
                        startVal = Convert.ToInt32(start, 16);
                        endVal = Convert.ToInt32(end, 16);
                    }
                    else
                    {
                        startVal = int.Parse(start);
                        endVal = int.Parse(end);
                    }
                }
                catch (FormatException)
                {
                    MessageBox.Show("請輸入開始與結束字元。", "輸入錯誤", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // A start above the end counts downward, so "10" to "7" gives 10, 9, 8, 7.
                int dir = (startVal <= endVal) ? 1 : -1; // 判斷遞增或遞減

                // 判斷是否要補零
                //在範圍中不一致的數字開頭有 0，則會以較少數字的補 0
                //EX: 009 - 15 ==> 009, 010, 011, 012, 013, 014, 015
                //EX2:009 - 015 ==> 009, 010, 011, 012, 013, 014, 015
                //EX3:09 - 0A ==> 09, 0a
                //EX4:9 - 10 ==> 9, 10
                bool hasPadding = start.StartsWith("0") || end.StartsWith("0");
                // Padding width is the longer input. For hex "0A" to "F" with step 2 this gives
                // width 2, and the output is 0a, 0c, 0e.
                int maxLen = Math.Max(start.Length, end.Length);

                // The end is included only when a step lands on it: 1 to 10 with step 4 gives 1,
                // 5, 9.
                for (int i = startVal; (dir > 0) ? i <= endVal : i >= endVal; i += (step * dir))
                {
                    string val = null;

                    switch (mode)
                    {
                        case "Decimal":
                            val = hasPadding ? i.ToString().PadLeft(maxLen, '0') : i.ToString();
                            break;
                        case "Octal":
                            val = hasPadding ? Convert.ToString(i, 8).PadLeft(maxLen, '0') : Convert.ToString(i, 8);
                            break;
                        case "Hexadecimal":
                            // Hex output is always lowercase, whatever case was typed.
                            val = hasPadding ? Convert.ToString(i, 16).ToLower().PadLeft(maxLen, '0') : Convert.ToString(i, 16).ToLower();
                            break;
                    }

                    list.Add(val);
                }

            }
            // 3. 英文字母處理
            else if (mode == "Letter")
            {
                // 取字母出來轉 ASCII
                //因程式已保證start & end build in decimal, octal, hex 的規範
                //所以這邊直接判斷第一個字就好
                char s = start[0];
                // Letters step through character codes: 'a' to 'e' with step 2 gives a, c, e. A
                // range such as 'A' to 'c' also passes through the non-letter characters that lie
                // between 'Z' and 'a'.
                char eChar = end[0];

                int dir = (s <= eChar) ? 1 : -1;

                for (int i = s; (dir > 0) ? i <= eChar : i >= eChar; i += step * dir)
                {
                    list.Add(((char)i).ToString()); // 產出字母
                }
            }

            //取出字元，多個字元間由逗點隔開
            string result = string.Join(", ", list);

            // 設定編碼數值型式為 0-9/A-F，多國編碼方式 "N" (0-9,), "Q" (0-9,A-F)
            string s_SymbolBase = GlobalSymbols.SymbolBase;

            // The editor receives the trimmed texts as typed, unpadded, together with the joined
            // list, and all of them are set before Insert_SeqNum is called.
            _targetEditor.ContStart = start;
            _targetEditor.ContStop = end;
            // stepStr here is either the digits accepted by the step filter or the "1" fallback,
            // so "05" parses to 5.
            _targetEditor.ContStep = ushort.Parse(stepStr);
            _targetEditor.SymbolBase = s_SymbolBase;
            _targetEditor.ValuesString = result;

            // 一切順利，呼叫插入
            _targetEditor.Insert_SeqNum();

            // 關閉視窗
            this.Close();

        }

        /// <summary>
        /// Focus is given in Shown, once the form is visible. The preset values are kept.
        /// </summary>
        private void frm_SeqNum_Shown(object sender, EventArgs e)
        {
            t_string_start.Focus();
        }

        private void b_cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Set by the caller. While it is null, OnLocationChanged does not limit where the dialog
        /// moves.
        /// </summary>
        public Form FormSize_ref
        {
            get { return formSizeRef; }
            set { formSizeRef = value; }
        }

        /// <summary>
        /// Pulls the dialog back inside FormSize_ref's bounds. With bounds (0,0) to (800,600), a
        /// 300-wide dialog dropped at X=650 overflows, since 650+300 exceeds 800, so it moves to
        /// X=500.
        /// </summary>
        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);

            // 強制編輯區內移動 - 放在最後 SizeGrip 沒有正常顯示
            if (FormSize_ref != null)
            {
                Rectangle refBounds = FormSize_ref.Bounds;
                Rectangle myBounds = this.Bounds;

                int newX = myBounds.X;
                int newY = myBounds.Y;

                // 檢查並修正座標，防止任何一角超出父視窗
                if (myBounds.Left < refBounds.Left) newX = refBounds.Left;
                if (myBounds.Top < refBounds.Top) newY = refBounds.Top;
                if (newX + myBounds.Width > refBounds.Right) newX = refBounds.Right - myBounds.Width;
                // When the dialog is larger than the reference, the right and bottom checks run
                // last and decide the position.
                if (newY + myBounds.Height > refBounds.Bottom) newY = refBounds.Bottom - myBounds.Height;

                // 只有當座標發生實質修改時才重新設定 (避免遞迴觸發)
                if (newX != myBounds.X || newY != myBounds.Y)
                {
                    // Setting Location raises this method again. The corrected position then needs
                    // no change, so the repeat stops.
                    this.Location = new Point(newX, newY);
                }
            }
        }

    }
}
