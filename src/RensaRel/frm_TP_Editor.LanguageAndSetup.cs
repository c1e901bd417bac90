/*
 * Builds and localizes the tube-printer editor's setup combo boxes and its segment grid, using the
 * core and material tables in frm_Main.TP_Core and the stored choices in frm_Main.Preference.PF.
 * InitializeSetupControl fills the core and material lists and puts numbered placeholder items
 * into the option combos, and SetControlDefaultValue then selects stored indexes in those lists.
 * InitializeDataGridView creates the grid columns by name, builds the right-click menu and
 * subscribes the grid's and the side controls' event handlers. UpdateLanguage overwrites combo
 * items by position and grid headers by column name, so it needs the other two setup methods to
 * have run first.
 */
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GarleDor;
using TellaZo;

using Newtonsoft.Json.Linq;
using System.Linq;
using System.Data.SqlClient;
using System.Drawing.Printing;

namespace RensaRel
{
    public partial class frm_TP_Editor : Form
    {
        /// <summary>
        /// Every text is looked up with sLang by key and written over the current one. Combo items
        /// are replaced by index and grid headers are found by column name, so both must already
        /// exist. The column-name indexer returns null for a missing name, and reading HeaderText
        /// on it then throws.
        /// </summary>
        private void UpdateLanguage()
        {
            l_TubePrinter.Text = TellaZo.Zenvorix_Language.sLang("l_TubePrinter");
            // The printer label is always reset to the offline text here, so the status line built
            // below reads "<printer label>: <offline label>" after each language change.
            l_TPName.Text = TellaZo.Zenvorix_Language.sLang("l_Offline");

            toolStripStatusLabel1.Text = l_TubePrinter.Text + ": " + l_TPName.Text;

            // The size selection is captured before the material items are rewritten and is
            // written back afterwards, so cb_Size ends on the same index whatever the rewrite sets
            // off.
            int iIndex = cb_Size.SelectedIndex;

            l_Material.Text = TellaZo.Zenvorix_Language.sLang("l_Material");

            // Items are overwritten in place, one per material of the selected core. cb_Material
            // must already hold at least that many items for the same core, or Items[i] throws; a
            // core index of -1 also throws here.
            for (int i = 0; i < frm_Main.TP_Core[cb_Core.SelectedIndex].TP_Material.Length; i++)
                cb_Material.Items[i] = TellaZo.Zenvorix_Language.sLang(frm_Main.TP_Core[cb_Core.SelectedIndex].TP_Material[i].sMaterialName);

            cb_Size.SelectedIndex = iIndex;

            l_Size.Text = TellaZo.Zenvorix_Language.sLang("l_Size");
            l_Core.Text = TellaZo.Zenvorix_Language.sLang("l_Core");
            l_SegMark.Text = TellaZo.Zenvorix_Language.sLang("l_SegMark");
            l_PRPriority.Text = TellaZo.Zenvorix_Language.sLang("l_PRPriority");


            // These positions match the placeholder counts from InitializeSetupControl: two for
            // cb_PRPriority, three for cb_69Style, two for cb_IJStyle and three for cb_Align.
            cb_PRPriority.Items[0] = TellaZo.Zenvorix_Language.sLang("cb_PRPriority_Repeat");
            cb_PRPriority.Items[1] = TellaZo.Zenvorix_Language.sLang("cb_PRPriority_SEQ");
            l_69Style.Text = TellaZo.Zenvorix_Language.sLang("l_69Style");
            cb_69Style.Items[0] = TellaZo.Zenvorix_Language.sLang("cb_69Style_Normal");
            cb_69Style.Items[1] = TellaZo.Zenvorix_Language.sLang("cb_69Style_Underline");
            cb_69Style.Items[2] = TellaZo.Zenvorix_Language.sLang("cb_69Style_Dot");

            l_IJStyle.Text = TellaZo.Zenvorix_Language.sLang("l_IJStyle");
            cb_IJStyle.Items[0] = TellaZo.Zenvorix_Language.sLang("cb_IJStyle_Head");
            cb_IJStyle.Items[1] = TellaZo.Zenvorix_Language.sLang("cb_IJStyle_NoHead");

            l_Align.Text = TellaZo.Zenvorix_Language.sLang("l_Align");
            cb_Align.Items[0] = TellaZo.Zenvorix_Language.sLang("cb_Align_Left");
            cb_Align.Items[1] = TellaZo.Zenvorix_Language.sLang("cb_Align_Center");
            cb_Align.Items[2] = TellaZo.Zenvorix_Language.sLang("cb_Align_Right");

            // Several side controls share keys with grid headers. col_SegLength is the exception:
            // its Text uses "I_SegmentLength" while the grid header below uses "col_SegLength", so
            // the two can read differently.
            column_button.Text = TellaZo.Zenvorix_Language.sLang("column_button");
            setting_button.Text = TellaZo.Zenvorix_Language.sLang("setting_button");
            display_button.Text = TellaZo.Zenvorix_Language.sLang("display_button");
            print_button.Text = TellaZo.Zenvorix_Language.sLang("print_button");
            del_button.Text = TellaZo.Zenvorix_Language.sLang("del_button");
            all_checkBox.Text = TellaZo.Zenvorix_Language.sLang("all_checkBox");
            col_SegLength.Text=TellaZo.Zenvorix_Language.sLang("I_SegmentLength");
            col_Copies.Text = TellaZo.Zenvorix_Language.sLang("col_Copies");
            col_LS.Text = TellaZo.Zenvorix_Language.sLang("col_LS");
            col_CharHV.Text = TellaZo.Zenvorix_Language.sLang("col_CharHV");
            col_FrameType.Text = TellaZo.Zenvorix_Language.sLang("col_FrameType");


            // All 23 columns from InitializeDataGridView get their header here, hidden ones
            // included, so a column shown later already carries the current language.
            dataGridView1.Columns["col_CheckBox"].HeaderText = TellaZo.Zenvorix_Language.sLang("col_CheckBox");
            dataGridView1.Columns["col_Sequence"].HeaderText = TellaZo.Zenvorix_Language.sLang("col_Sequence");
            dataGridView1.Columns["col_Line1_Text"].HeaderText = TellaZo.Zenvorix_Language.sLang("col_Line1_Text");
            dataGridView1.Columns["col_Line1_FontSize"].HeaderText = TellaZo.Zenvorix_Language.sLang("col_Line1_FontSize");
            dataGridView1.Columns["col_Line1_CharWidth"].HeaderText = TellaZo.Zenvorix_Language.sLang("col_Line1_CharWidth");
            dataGridView1.Columns["col_Line1_CharSpace"].HeaderText = TellaZo.Zenvorix_Language.sLang("col_Line1_CharSpace");

            dataGridView1.Columns["col_Line2_Text"].HeaderText = TellaZo.Zenvorix_Language.sLang("col_Line2_Text");
            dataGridView1.Columns["col_Line2_FontSize"].HeaderText = TellaZo.Zenvorix_Language.sLang("col_Line2_FontSize");
            dataGridView1.Columns["col_Line2_CharWidth"].HeaderText = TellaZo.Zenvorix_Language.sLang("col_Line2_CharWidth");
            dataGridView1.Columns["col_Line2_CharSpace"].HeaderText = TellaZo.Zenvorix_Language.sLang("col_Line2_CharSpace");

            dataGridView1.Columns["col_Line3_Text"].HeaderText = TellaZo.Zenvorix_Language.sLang("col_Line3_Text");
            dataGridView1.Columns["col_Line3_FontSize"].HeaderText = TellaZo.Zenvorix_Language.sLang("col_Line3_FontSize");
            dataGridView1.Columns["col_Line3_CharWidth"].HeaderText = TellaZo.Zenvorix_Language.sLang("col_Line3_CharWidth");
            dataGridView1.Columns["col_Line3_CharSpace"].HeaderText = TellaZo.Zenvorix_Language.sLang("col_Line3_CharSpace");

            dataGridView1.Columns["col_Line4_Text"].HeaderText = TellaZo.Zenvorix_Language.sLang("col_Line4_Text");
            dataGridView1.Columns["col_Line4_FontSize"].HeaderText = TellaZo.Zenvorix_Language.sLang("col_Line4_FontSize");
            dataGridView1.Columns["col_Line4_CharWidth"].HeaderText = TellaZo.Zenvorix_Language.sLang("col_Line4_CharWidth");
            dataGridView1.Columns["col_Line4_CharSpace"].HeaderText = TellaZo.Zenvorix_Language.sLang("col_Line4_CharSpace");

            dataGridView1.Columns["col_SegLength"].HeaderText = TellaZo.Zenvorix_Language.sLang("col_SegLength");
            dataGridView1.Columns["col_Copies"].HeaderText = TellaZo.Zenvorix_Language.sLang("col_Copies");
            dataGridView1.Columns["col_LS"].HeaderText=TellaZo.Zenvorix_Language.sLang("col_LS");
            dataGridView1.Columns["col_CharHV"].HeaderText = TellaZo.Zenvorix_Language.sLang("col_CharHV");
            dataGridView1.Columns["col_FrameType"].HeaderText = TellaZo.Zenvorix_Language.sLang("col_FrameType");

            col_text.Text = TellaZo.Zenvorix_Language.sLang("col_text");
            col_fontsize.Text = TellaZo.Zenvorix_Language.sLang("col_fontsize");
            col_charwidth.Text = TellaZo.Zenvorix_Language.sLang("col_charwidth");
            col_charspace.Text = TellaZo.Zenvorix_Language.sLang("col_charspace");

            I_Line1_Label.Text = TellaZo.Zenvorix_Language.sLang("I_Line1_Label");
            I_Line2_Label.Text = TellaZo.Zenvorix_Language.sLang("I_Line2_Label");
            I_Line3_Label.Text = TellaZo.Zenvorix_Language.sLang("I_Line3_Label");
            I_Line4_Label.Text = TellaZo.Zenvorix_Language.sLang("I_Line4_Label");

            // The per-line labels reuse the grid header keys, so editing a translation entry
            // changes both the label and the matching grid header.
            l_Line1_FontSize.Text = TellaZo.Zenvorix_Language.sLang("col_Line1_FontSize");
            l_Line2_FontSize.Text = TellaZo.Zenvorix_Language.sLang("col_Line2_FontSize");
            l_Line3_FontSize.Text = TellaZo.Zenvorix_Language.sLang("col_Line3_FontSize");
            l_Line4_FontSize.Text = TellaZo.Zenvorix_Language.sLang("col_Line4_FontSize");

            l_Line1_CharWidth.Text = TellaZo.Zenvorix_Language.sLang("col_Line1_CharWidth");
            l_Line2_CharWidth.Text = TellaZo.Zenvorix_Language.sLang("col_Line2_CharWidth");
            l_Line3_CharWidth.Text = TellaZo.Zenvorix_Language.sLang("col_Line3_CharWidth");
            l_Line4_CharWidth.Text = TellaZo.Zenvorix_Language.sLang("col_Line4_CharWidth");

            I_Line1_CharSpace.Text = TellaZo.Zenvorix_Language.sLang("col_Line1_CharSpace");
            I_Line2_CharSpace.Text = TellaZo.Zenvorix_Language.sLang("col_Line2_CharSpace");
            I_Line3_CharSpace.Text = TellaZo.Zenvorix_Language.sLang("col_Line3_CharSpace");
            I_Line4_CharSpace.Text = TellaZo.Zenvorix_Language.sLang("col_Line4_CharSpace");

            c_SegLength_MIN.Text = TellaZo.Zenvorix_Language.sLang("c_SegLength_MIN");
            l_SegLength_MIN.Text = TellaZo.Zenvorix_Language.sLang("l_SegLength_MIN");
            l_SegLength_MIN2.Text = TellaZo.Zenvorix_Language.sLang("l_SegLength_MIN2");
            b_select.Text = TellaZo.Zenvorix_Language.sLang("b_select");
            // b_SegLength_MIN reuses the "b_select" key and so always shows the same caption as
            // b_select.
            b_SegLength_MIN.Text = TellaZo.Zenvorix_Language.sLang("b_select");

            r_print_all.Text = TellaZo.Zenvorix_Language.sLang("r_print_all");
            r_print_range.Text = TellaZo.Zenvorix_Language.sLang("r_print_range");
            l_start.Text = TellaZo.Zenvorix_Language.sLang("l_start");
            l_end.Text = TellaZo.Zenvorix_Language.sLang("l_end");
            r_print_checked.Text = TellaZo.Zenvorix_Language.sLang("r_print_checked");

            l_Sets.Text= TellaZo.Zenvorix_Language.sLang("l_Sets");

            c_NoFCBetweenSet.Text = TellaZo.Zenvorix_Language.sLang("c_NoFCBetweenSet");

            l_Compensation.Text = TellaZo.Zenvorix_Language.sLang("l_Compensation");
            l_Available.Text = TellaZo.Zenvorix_Language.sLang("l_Available");
            l_PerSet.Text = TellaZo.Zenvorix_Language.sLang("l_PerSet");

            l_Total.Text = TellaZo.Zenvorix_Language.sLang("l_Total");
            b_Print.Text = TellaZo.Zenvorix_Language.sLang("b_Print");
            b_Print_Stop.Text = TellaZo.Zenvorix_Language.sLang("b_Print_Stop");

            device_button.Text = TellaZo.Zenvorix_Language.sLang("device_button");
            // The device buttons take the l_ key of the setting they open, so each button reads
            // like a label for that setting.
            b_HalfCutDepth.Text= TellaZo.Zenvorix_Language.sLang("l_HalfCutDepth");
            l_HalfCutDepth_status.Text = TellaZo.Zenvorix_Language.sLang("l_HalfCutDepth_status");
            b_Position.Text = TellaZo.Zenvorix_Language.sLang("l_Position");
            l_LeftRight.Text = TellaZo.Zenvorix_Language.sLang("l_LeftRight");
            l_UpDown.Text = TellaZo.Zenvorix_Language.sLang("l_UpDown");
            b_Darkness.Text = TellaZo.Zenvorix_Language.sLang("l_Darkness");
            b_FullCutDepth.Text = TellaZo.Zenvorix_Language.sLang("l_FullCutDepth");
            b_LowTemp.Text = TellaZo.Zenvorix_Language.sLang("l_LowTemp");
            // The low-temperature radio buttons use the plain keys "ON" and "OFF".
            r_LowTemp_on.Text = TellaZo.Zenvorix_Language.sLang("ON");
            r_LowTemp_off.Text = TellaZo.Zenvorix_Language.sLang("OFF");
            c_NoCutNoLine.Text = TellaZo.Zenvorix_Language.sLang("c_NoCutNoLine");

            file_button.Text= TellaZo.Zenvorix_Language.sLang("file_button");
            b_Save.Text= TellaZo.Zenvorix_Language.sLang("b_Save");
            b_Open.Text= TellaZo.Zenvorix_Language.sLang("b_Open");
            b_Import1.Text= TellaZo.Zenvorix_Language.sLang("b_Import1");
            b_Import2.Text= TellaZo.Zenvorix_Language.sLang("b_Import2");
            l_Save2.Text= TellaZo.Zenvorix_Language.sLang("l_Save2");
            l_Open.Text= TellaZo.Zenvorix_Language.sLang("l_Open");
            l_Import1.Text= TellaZo.Zenvorix_Language.sLang("l_Import1");
            l_Import2.Text = TellaZo.Zenvorix_Language.sLang("l_Import2");

            // Data_2_dataGridView1_UpdateLanguageOnly runs with ETB.RowsAddedMode set to
            // SetLanguage, and NONE is written back straight after. The flag therefore holds only
            // for the length of that call.
            ETB.RowsAddedMode = RowsAddedMode.SetLanguage;
            ETB.Data_2_dataGridView1_UpdateLanguageOnly();
            ETB.RowsAddedMode = RowsAddedMode.NONE;
        }

        /// <summary>
        /// Fills the setup combo boxes that the rest of the form indexes into. The core list is
        /// built first because the material list depends on the selected core.
        /// </summary>
        private void InitializeSetupControl()
        {
            // The list is cleared before refilling, so a repeated call does not duplicate names.
            // Item i is always core i, which lets cb_Core.SelectedIndex index TP_Core directly.
            cb_Core.Items.Clear();
            for (int i = 0; i < frm_Main.TP_Core.Length; i++)
                cb_Core.Items.Add(frm_Main.TP_Core[i].sCoreName);

            // The stored core preference is used straight as an index; a value outside
            // 0..TP_Core.Length-1 throws, and the material list below depends on this selection
            // being valid.
            cb_Core.SelectedIndex = frm_Main.Preference.PF.iCore;

            // Material names are translated as they are added. UpdateLanguage later rewrites these
            // same positions for the same core.
            cb_Material.Items.Clear();
            for (int i = 0; i < frm_Main.TP_Core[cb_Core.SelectedIndex].TP_Material.Length; i++)
                cb_Material.Items.Add(TellaZo.Zenvorix_Language.sLang(frm_Main.TP_Core[cb_Core.SelectedIndex].TP_Material[i].sMaterialName));

            cb_PRPriority.Items.Clear();
            // Each Add uses the count before it, so the items become "0" and then "1". They only
            // fix how many items exist; UpdateLanguage replaces them with translated text by
            // index.
            cb_PRPriority.Items.Add(cb_PRPriority.Items.Count.ToString());
            cb_PRPriority.Items.Add(cb_PRPriority.Items.Count.ToString());

            cb_69Style.Items.Clear();
            cb_69Style.Items.Add(cb_69Style.Items.Count.ToString());
            cb_69Style.Items.Add(cb_69Style.Items.Count.ToString());
            cb_69Style.Items.Add(cb_69Style.Items.Count.ToString());

            cb_IJStyle.Items.Clear();
            cb_IJStyle.Items.Add(cb_IJStyle.Items.Count.ToString());
            cb_IJStyle.Items.Add(cb_IJStyle.Items.Count.ToString());

            cb_Align.Items.Clear();
            cb_Align.Items.Add(cb_Align.Items.Count.ToString());
            cb_Align.Items.Add(cb_Align.Items.Count.ToString());
            cb_Align.Items.Add(cb_Align.Items.Count.ToString());
            // In WinForms a transparent BackColor shows the parent's background. Making
            // p_Background the parent lets it show through the transparent parts of p_Bitmap.
            p_Bitmap.Parent = p_Background;
            p_Bitmap.BackColor = Color.Transparent;
        }

        /// <summary>
        /// Applies the stored preference indexes and needs InitializeSetupControl to have filled
        /// the lists. An index past the item count throws ArgumentOutOfRangeException, and -1
        /// clears the selection. For example iMaterial must be below the material count of the core
        /// chosen from iCore, and iCS69 must be 0 to 2.
        /// </summary>
        private void SetControlDefaultValue()
        {
            cb_Material.SelectedIndex = frm_Main.Preference.PF.iMaterial;
            cb_Size.SelectedIndex = frm_Main.Preference.PF.iMTSize;

            cb_PRPriority.SelectedIndex = frm_Main.Preference.PF.iDuplMethod;
            cb_69Style.SelectedIndex = frm_Main.Preference.PF.iCS69;
            cb_IJStyle.SelectedIndex = frm_Main.Preference.PF.iCSIJ;
            cb_Align.SelectedIndex = frm_Main.Preference.PF.iAlignAL;
        }

        /// <summary>
        /// Builds the grid's columns, right-click menu and event subscriptions. Each call adds
        /// every subscription again with +=, so after a second call each of these events would run
        /// its handler twice.
        /// </summary>
        private void InitializeDataGridView()
        {
            dataGridView1.Columns.Clear();

            // Tuple fields are name, width, read-only, initially visible and text alignment. The
            // name is also the key UpdateLanguage uses for the header. Only col_Sequence is
            // read-only, and only six columns start visible: CheckBox, Sequence, Line1_Text,
            // Line1_FontSize, SegLength and Copies.
            var columnConfigs = new List<Tuple<string, int, bool, bool, DataGridViewContentAlignment>>
        {
            Tuple.Create("col_CheckBox", 25, false, true, DataGridViewContentAlignment.MiddleCenter),
            Tuple.Create("col_Sequence", 30, true, true, DataGridViewContentAlignment.MiddleRight),
            Tuple.Create("col_Line1_Text", 150, false, true, DataGridViewContentAlignment.MiddleLeft),
            Tuple.Create("col_Line1_FontSize", 80, false, true, DataGridViewContentAlignment.MiddleRight),
            Tuple.Create("col_Line1_CharWidth", 80, false, false, DataGridViewContentAlignment.MiddleRight),
            Tuple.Create("col_Line1_CharSpace", 80, false, false, DataGridViewContentAlignment.MiddleRight),
            Tuple.Create("col_Line2_Text", 150, false, false, DataGridViewContentAlignment.MiddleLeft),
            Tuple.Create("col_Line2_FontSize", 80, false, false, DataGridViewContentAlignment.MiddleRight),
            Tuple.Create("col_Line2_CharWidth", 80, false, false, DataGridViewContentAlignment.MiddleRight),
            Tuple.Create("col_Line2_CharSpace", 80, false, false, DataGridViewContentAlignment.MiddleRight),
            Tuple.Create("col_Line3_Text", 150, false, false, DataGridViewContentAlignment.MiddleLeft),
            Tuple.Create("col_Line3_FontSize", 80, false, false, DataGridViewContentAlignment.MiddleRight),
            Tuple.Create("col_Line3_CharWidth", 80, false, false, DataGridViewContentAlignment.MiddleRight),
            Tuple.Create("col_Line3_CharSpace", 80, false, false, DataGridViewContentAlignment.MiddleRight),
            Tuple.Create("col_Line4_Text", 150, false, false, DataGridViewContentAlignment.MiddleLeft),
            Tuple.Create("col_Line4_FontSize", 80, false, false, DataGridViewContentAlignment.MiddleRight),
            Tuple.Create("col_Line4_CharWidth", 80, false, false, DataGridViewContentAlignment.MiddleRight),
            Tuple.Create("col_Line4_CharSpace", 80, false, false, DataGridViewContentAlignment.MiddleRight),
            Tuple.Create("col_SegLength", 80, false, true, DataGridViewContentAlignment.MiddleRight),
            Tuple.Create("col_Copies", 80, false, true, DataGridViewContentAlignment.MiddleRight),
            Tuple.Create("col_LS", 80, false, false, DataGridViewContentAlignment.MiddleRight),
            Tuple.Create("col_CharHV", 80, false, false, DataGridViewContentAlignment.MiddleRight),
            Tuple.Create("col_FrameType", 145, false, false, DataGridViewContentAlignment.MiddleRight)
        };

            foreach (var config in columnConfigs)
            {
                // The checkbox column ignores the tuple's read-only and alignment fields; only its
                // name, width and visibility are used.
                if (config.Item1 == "col_CheckBox")
                {
                    var checkBoxColumn = new DataGridViewCheckBoxColumn
                    {
                        Name = config.Item1,
                        Width = config.Item2
                    };
                    dataGridView1.Columns.Add(checkBoxColumn);
                }

                else
                if (config.Item1.EndsWith("CharSpace"))
                {
                    // The CharSpace test comes before the CharWidth test and matches the four
                    // per-line CharSpace columns. Each offers four fixed spacings plus the
                    // CharSpace_Foreign entry, all passed through sLang.
                    var comboBoxColumn = new DataGridViewComboBoxColumn
                    {
                        Name = config.Item1,
                        Width = config.Item2
                    };
                    comboBoxColumn.Items.AddRange(TellaZo.Zenvorix_Language.sLang("0.00 mm"), TellaZo.Zenvorix_Language.sLang("0.25 mm"), TellaZo.Zenvorix_Language.sLang("0.50 mm"), TellaZo.Zenvorix_Language.sLang("0.75 mm"), TellaZo.Zenvorix_Language.sLang("CharSpace_Foreign"));
                    dataGridView1.Columns.Add(comboBoxColumn);
                }
                else if (config.Item1 == "col_LS")
                {
                    // col_LS offers the same four spacings as CharSpace but without the foreign
                    // entry. Its items are literal strings and are not passed through sLang.
                    var comboBoxColumn = new DataGridViewComboBoxColumn
                    {
                        Name = config.Item1,
                        Width = config.Item2
                    };
                    comboBoxColumn.Items.AddRange("0.00 mm", "0.25 mm", "0.50 mm", "0.75 mm");
                    dataGridView1.Columns.Add(comboBoxColumn);
                }
                else if (config.Item1.Contains("CharWidth"))
                {
                    // Contains matches the four per-line CharWidth columns, and each offers three
                    // translated percentages.
                    var comboBoxColumn = new DataGridViewComboBoxColumn
                    {
                        Name = config.Item1,
                        Width = config.Item2
                    };
                    comboBoxColumn.Items.AddRange(TellaZo.Zenvorix_Language.sLang("75%"), TellaZo.Zenvorix_Language.sLang("100%"), TellaZo.Zenvorix_Language.sLang("150%"));
                    dataGridView1.Columns.Add(comboBoxColumn);
                }
                else if (config.Item1 == "col_CharHV")
                {
                    // col_CharHV offers one horizontal and two vertical choices, all translated.
                    var comboBoxColumn = new DataGridViewComboBoxColumn
                    {
                        Name = config.Item1,
                        Width = config.Item2
                    };
                    comboBoxColumn.Items.AddRange(TellaZo.Zenvorix_Language.sLang("CharHV_Horizontal"), TellaZo.Zenvorix_Language.sLang("CharHV_VerticalType1"), TellaZo.Zenvorix_Language.sLang("CharHV_VerticalType2"));
                    dataGridView1.Columns.Add(comboBoxColumn);
                }
                else if (config.Item1 == "col_FrameType")
                {
                    // Combo items are built only here, in the language active at that moment;
                    // UpdateLanguage changes headers but not these item lists. A combo cell whose
                    // value is not one of its column's items raises the grid's DataError.
                    var comboBoxColumn = new DataGridViewComboBoxColumn
                    {
                        Name = config.Item1,
                        Width = config.Item2
                    };
                    comboBoxColumn.Items.AddRange(TellaZo.Zenvorix_Language.sLang("FrameType_None"), TellaZo.Zenvorix_Language.sLang("FrameType_UnderLine"), TellaZo.Zenvorix_Language.sLang("FrameType_Square"), TellaZo.Zenvorix_Language.sLang("FrameType_Roundedbox"), TellaZo.Zenvorix_Language.sLang("FrameType_CutCornerBox"), TellaZo.Zenvorix_Language.sLang("FrameType_DoubleArrowFrame"), TellaZo.Zenvorix_Language.sLang("FrameType_RightArrowBox"), TellaZo.Zenvorix_Language.sLang("FrameType_LeftArrowBox"));
                    dataGridView1.Columns.Add(comboBoxColumn);
                }
                else
                {
                    // The read-only and alignment fields take effect only in this branch, for
                    // text-box columns.
                    var textBoxColumn = new DataGridViewTextBoxColumn
                    {
                        Name = config.Item1,
                        Width = config.Item2,
                        ReadOnly = config.Item3
                    };
                    textBoxColumn.DefaultCellStyle.Alignment = config.Item5;
                    dataGridView1.Columns.Add(textBoxColumn);
                }

                // Visibility is applied after adding, for every column kind alike, by looking the
                // column up by name.
                dataGridView1.Columns[config.Item1].Visible = config.Item4;
            }

            // 创建 ContextMenuStrip 并设置自定义项
            ContextMenuStrip contextMenu = new ContextMenuStrip();
            // A fresh menu replaces any earlier one on each call.
            dataGridView1.ContextMenuStrip = contextMenu;

            // 添加自定义项到 ContextMenuStrip
            var cutItem = new ToolStripMenuItem("剪下 (Ctrl+X)");
            // The captions are fixed Chinese text and are not looked up with sLang, so
            // UpdateLanguage leaves them unchanged. No ShortcutKeys are set, so the key names in
            // the captions bind no keys by themselves.
            var copyItem = new ToolStripMenuItem("複製 (Ctrl+C)");
            var pasteItem = new ToolStripMenuItem("貼上 (Ctrl+V)");
            var insertItem = new ToolStripMenuItem("插入段落 (Insert)");
            var deleteItem = new ToolStripMenuItem("刪除段落 (Delete)");

            // Copy is added before cut, so the menu order differs from the order the items were
            // created in.
            contextMenu.Items.Add(copyItem);
            contextMenu.Items.Add(cutItem);
            contextMenu.Items.Add(pasteItem);
            contextMenu.Items.Add(new ToolStripSeparator());
            contextMenu.Items.Add(insertItem);
            contextMenu.Items.Add(deleteItem);

            // 为自定义项绑定事件
            cutItem.Click += new EventHandler(CutItem_Click);
            // Delete and insert get their own handlers; the insert item is wired to
            // InsertColumnItem_Click.
            copyItem.Click += new EventHandler(CopyItem_Click);
            pasteItem.Click += new EventHandler(PasteItem_Click);
            deleteItem.Click += new EventHandler(DeleteItem_Click);
            insertItem.Click += new EventHandler(InsertColumnItem_Click);

            // 绑定 CellPainting 和其他事件
            dataGridView1.CellPainting += new DataGridViewCellPaintingEventHandler(dataGridView1_CellPainting);

            // Clicking into a new cell raises both CellEnter and CellClick, so this shared handler
            // can run twice for one click and must tolerate being repeated.
            dataGridView1.CellClick += new DataGridViewCellEventHandler(dataGridView1_CellClickOrEnter);
            dataGridView1.CellEnter += new DataGridViewCellEventHandler(dataGridView1_CellClickOrEnter);
            // CurrentCellDirtyStateChanged also gets HandleCheckboxEditCommit further down. Both
            // handlers run in subscription order, this one first.
            dataGridView1.CurrentCellDirtyStateChanged += new EventHandler(dataGridView1_CurrentStateChanged);

            // The input box's handlers cover focus leaving it and each typed key.
            input_textBox.Leave += new EventHandler(input_textBox_Leave);
            input_textBox.KeyPress += new KeyPressEventHandler(input_textBox_KeyPress);

            // The begin-edit handler receives a cancelable event and can stop the edit before it
            // starts.
            dataGridView1.CellBeginEdit += new DataGridViewCellCancelEventHandler(dataGridView1_CellBeginEdit);
            dataGridView1.CellEndEdit += new DataGridViewCellEventHandler(dataGridView1_CellEndEdit);

            // These handlers are attached only after the columns exist, so on a first call the
            // rows the grid adds while columns are being created do not reach them.
            dataGridView1.RowsAdded += new DataGridViewRowsAddedEventHandler(dataGridView1_RowsAdded);
            dataGridView1.UserAddedRow += new DataGridViewRowEventHandler(dataGridView1_UserAddedRow);
            // Mono adds the new row on every commit of its cell, Windows only once the user has
            // typed into it: under Mono an empty commit of the new row is refused.
            if (Type.GetType("Mono.Runtime") != null)
                dataGridView1.CellValidating += (sender, e) => e.Cancel = e.RowIndex == dataGridView1.NewRowIndex && string.IsNullOrEmpty(Convert.ToString(e.FormattedValue));

            // The grid's own key presses go to dataGridView1_KeyDown.
            dataGridView1.KeyDown += new KeyEventHandler(dataGridView1_KeyDown);

            // The selection box, its button and the minimum-length checkbox get their handlers
            // here; b_SegLength_MIN gets none in this method.
            t_select.KeyDown += new KeyEventHandler(t_select_KeyDown);
            b_select.Click += new EventHandler(b_select_Click);
            c_SegLength_MIN.CheckedChanged += new EventHandler(c_SegLength_MIN_CheckedChanged);

            // The header-level checkbox and the per-row checkbox commit each get their own
            // handler.
            all_checkBox.CheckedChanged += new EventHandler(AllCheckBox_CheckedChanged);
            dataGridView1.CurrentCellDirtyStateChanged += new EventHandler(HandleCheckboxEditCommit);

            // Only r_print_range is wired, so the handler runs when that button gains or loses its
            // check. Switching between r_print_all and r_print_checked does not call it.
            r_print_range.CheckedChanged += new EventHandler(r_print_CheckedChanged);

            // Resizing the right-hand panel of splitContainer3 calls Picturebox_Resize.
            splitContainer3.Panel2.Resize += new EventHandler(Picturebox_Resize);

            // Only l_Line1_FontSize's visibility change is watched, not the other line labels.
            l_Line1_FontSize.VisibleChanged += new EventHandler(Line1_FontSize_VisibleChanged);
            // 初始化選取儲存格
            if (dataGridView1.Rows.Count > 0)
            {
                // Rows.Count can exceed zero even with no data, because the grid's new row counts.
                // Setting CurrentCell raises CellEnter into the handler subscribed above. This
                // works because col_Line1_Text is visible; making an invisible cell current
                // throws. BeginEdit(true) then selects the cell's whole text.
                dataGridView1.CurrentCell = dataGridView1.Rows[0].Cells["col_Line1_Text"];
                dataGridView1.BeginEdit(true);
                input_label.Text = TellaZo.Zenvorix_Language.sLang("col_Line1_Text");
            }
        }
    }
}
