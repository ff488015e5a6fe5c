/*
 * Dialog that edits a list of address book entries in a grid and imports or exports them as
 * Shift_JIS CSV. The caller assigns BookList before showing the form. Load fills one row per entry
 * by list position, and OK writes each row back into the entry at the same index, so row and entry
 * counts must match; the designer keeps this by forbidding added or deleted rows. The icon frame
 * color lives in the cell style's ForeColor, not its value: a color dialog replaces editing and
 * CellPainting draws it as a swatch.
 */
using System;
using System.Text;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace PMIP500
{
    public partial class AddrBookForm : Form
    {
        /// <summary>
        /// Grid column indices. They must follow the designer's column order, where index 5 is the
        /// icon frame color column.
        /// </summary>
        public enum COLUMN_ADDR
        {
            COLUMN_NO = 0,
            COLUMN_ID = 1,
            COLUMN_NAME = 2,
            COLUMN_TYPE = 3,
            COLUMN_STR_GROUP = 4,
            COLUMN_COL_GROUP = 5,
        }

        /// <summary>
        /// Entries are cast to AddrBook and updated in place only by OK; Cancel leaves them
        /// untouched.
        /// </summary>
        public ArrayList BookList;

        public AddrBookForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Maps a stored type to the combo box text. An unknown type shows as the handy unit text,
        /// so the cell always holds one of the column's three items.
        /// </summary>
        private string Type2Disp(string type)
        {
            string ret = "ハンディ機";

            switch (type)
            {
                case "非表示":
                    ret = "非表示";
                    break;
                case "IP500H":
                    ret = "ハンディ機";
                    break;
                case "IP500M":
                    ret = "モービル機";
                    break;

                default:
                    ret = "ハンディ機";
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Inverse of Type2Disp; a null or unrecognized display text falls back to "IP500H".
        /// </summary>
        private string Disp2Type(string disp)
        {
            string ret = "IP500H";

            switch (disp)
            {
                case "非表示":
                    ret = "非表示";
                    break;
                case "ハンディ機":
                    ret = "IP500H";
                    break;
                case "モービル機":
                    ret = "IP500M";
                    break;
                default:
                    ret = "IP500H";
                    break;
            }
            return ret;
        }

        private void AddrBookForm_Load(object sender, EventArgs e)
        {
            if (BookList == null)
                return;
            AddrBook book;
            for (int i = 0; i < BookList.Count; i++)
            {
                book = (AddrBook)BookList[i];
                // Rows.Add with one value fills only the first column, the 1-based row number. Row
                // i can then be addressed directly because rows are appended in order to an empty
                // grid.
                dataGridView1.Rows.Add(string.Format("{0}", i + 1));
                dataGridView1.Rows[i].Cells[(int)COLUMN_ADDR.COLUMN_ID].Value = book.strID;
                dataGridView1.Rows[i].Cells[(int)COLUMN_ADDR.COLUMN_NAME].Value = book.strName;
                dataGridView1.Rows[i].Cells[(int)COLUMN_ADDR.COLUMN_TYPE].Value = Type2Disp(book.strType);
                dataGridView1.Rows[i].Cells[(int)COLUMN_ADDR.COLUMN_STR_GROUP].Value = book.m_strGroup;
                Color color = book.GetFrameColor();
                // Alpha is forced to 255 so the swatch paints opaque whatever alpha GetFrameColor
                // returns.
                dataGridView1.Rows[i].Cells[(int)COLUMN_ADDR.COLUMN_COL_GROUP].Style.ForeColor = System.Drawing.Color.FromArgb(0xff, color.R, color.G, color.B);
            }
        }

        private void dataGridView1_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Only the color column is intercepted; other columns edit normally.
            if (e.ColumnIndex != (int)COLUMN_ADDR.COLUMN_COL_GROUP)
                return;

            ColorDialog cd = new ColorDialog();
            cd.Color = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor;

            if ((cd.ShowDialog() == System.Windows.Forms.DialogResult.OK))
            {
                // Comparing before assigning avoids repainting the row when the same color is
                // picked.
                if (dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor != cd.Color)
                {
                    dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = cd.Color;
                    dataGridView1.InvalidateRow(e.RowIndex);
                }
            }
            cd.Dispose();
            // Cancelling keeps the text editor from opening, because the color is held in the
            // style, not in the cell value.
            e.Cancel = true;
        }

        private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            switch (e.ColumnIndex)
            {
                case (int)COLUMN_ADDR.COLUMN_NO:
                    break;
                case (int)COLUMN_ADDR.COLUMN_ID:
                    {
                        string strId = (string)dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        if (!string.IsNullOrEmpty(strId))
                        {
                            // Normalizes an ID that passed validation to five digits; for example,
                            // "42" becomes "00042". An empty entry stays empty.
                            dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = string.Format("{0:d5}", BriveRel.Utility._ttol(strId));
                        }
                    }
                    break;
                case (int)COLUMN_ADDR.COLUMN_NAME:
                    break;
            }
        }

        private void dataGridView1_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            switch ( e.ColumnIndex ){
            case (int)COLUMN_ADDR.COLUMN_NO:
            default:
                break;
            case (int)COLUMN_ADDR.COLUMN_ID:
                {
                    // An empty ID is allowed. Anything else is read leniently, so "abc" or "0"
                    // parses below 1 and is rejected, and so is "60001".
                    string id = e.FormattedValue.ToString();
                    if (id.Length == 0) 
                        break;

                    Int32 nval = BriveRel.Utility._ttoi(id);
                    if ((nval < 1) || (nval > 60000))
                    {
                        // The typed value is discarded, and e.Cancel keeps the grid from leaving
                        // the cell.
                        dataGridView1.CancelEdit();
                        MessageBox.Show(this, "個別番号は00001-60000の間で入力してください。",
                             Properties.Resources.StringTitle,
                             MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        e.Cancel = true;
                    }
                }
                break;
            case (int)COLUMN_ADDR.COLUMN_NAME:
                break;
            case (int)COLUMN_ADDR.COLUMN_TYPE:
                break;
            case (int)COLUMN_ADDR.COLUMN_STR_GROUP:
                break;
            case (int)COLUMN_ADDR.COLUMN_COL_GROUP:
                break;
            }
        }

        private void dataGridView1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Header rows have negative indices. Rows past the end of BookList keep the default
            // painting.
            if (e.RowIndex < 0)
                return;

            if (e.RowIndex >= BookList.Count)
                return;
            if (e.ColumnIndex != (int)COLUMN_ADDR.COLUMN_COL_GROUP)
                return;


            // Paints the cell's standard parts first, so the swatch is drawn on top of them.
            e.Paint(e.ClipBounds, e.PaintParts & DataGridViewPaintParts.All);
            // The box is inset 6 px on the left, 8 px on the right, 3 px at the top and 5 px at
            // the bottom. A 100x21 cell at (0,0) gives a box at (6,3) of 86x13.
            Rectangle box = new Rectangle(e.CellBounds.X + 6, (e.CellBounds.Y + 3),
                e.CellBounds.Width - 14, e.CellBounds.Height - 8);
            
            using (SolidBrush brush = new SolidBrush(dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor))
                e.Graphics.FillRectangle(brush, box);
            e.Graphics.DrawRectangle(Pens.DimGray, box);

            e.Paint(e.ClipBounds, DataGridViewPaintParts.None);
            // Handled stops the grid from painting the cell again over the swatch.
            e.Handled = true;
        }

        private void Cancelbutton_Click(object sender, EventArgs e)
        {
            // The button's DialogResult is Cancel, so ShowDialog returns Cancel and BookList is
            // not written.
            this.Close();
        }

        private void Okbutton_Click(object sender, EventArgs e)
        {
            // Writes each row back into the entry at the same index, relying on Load having made
            // exactly one row per entry.
            if (BookList != null)
            {
                AddrBook book;
                for (int i = 0; i < BookList.Count; i++)
                {
                    book = (AddrBook)BookList[i];
                    book.strType = Disp2Type((string)dataGridView1.Rows[i].Cells[(int)COLUMN_ADDR.COLUMN_TYPE].Value);
                    book.strID = (string)dataGridView1.Rows[i].Cells[(int)COLUMN_ADDR.COLUMN_ID].Value;
                    book.strName = (string)dataGridView1.Rows[i].Cells[(int)COLUMN_ADDR.COLUMN_NAME].Value;
                    book.m_strGroup = (string)dataGridView1.Rows[i].Cells[(int)COLUMN_ADDR.COLUMN_STR_GROUP].Value;
                    book.SetFrameColor(dataGridView1.Rows[i].Cells[(int)COLUMN_ADDR.COLUMN_COL_GROUP].Style.ForeColor);
                }
            }

            this.Close();
        }

        private void MenuItemImport_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();

            ofd.Title = "アドレス帳のインポート";
            ofd.InitialDirectory = @"";
            ofd.FileName = @"";
            ofd.Filter = "CSV (カンマ区切り)(*.csv)|*.csv|すべてのファイル(*.*)|*.*";
            // Ends any active cell edit before the rows are rewritten below.
            dataGridView1.EndEdit();
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // A read failure reaches the catch before any row has been reset, so the grid
                    // is left as it was.
                    string[] lines = System.IO.File.ReadAllLines(ofd.FileName, Encoding.GetEncoding("Shift_JIS"));
                    if (lines != null)
                    {
                        // Every row is first reset to defaults, so a row absent from the file ends
                        // up blank, handy type, group "1" and red.
                        for (int i = 0; i < dataGridView1.Rows.Count; i++)
                        {
                            dataGridView1.Rows[i].Cells[(int)COLUMN_ADDR.COLUMN_ID].Value = "";
                            dataGridView1.Rows[i].Cells[(int)COLUMN_ADDR.COLUMN_NAME].Value = "";
                            dataGridView1.Rows[i].Cells[(int)COLUMN_ADDR.COLUMN_TYPE].Value = "ハンディ機";
                            dataGridView1.Rows[i].Cells[(int)COLUMN_ADDR.COLUMN_STR_GROUP].Value = "1";
                            dataGridView1.Rows[i].Cells[(int)COLUMN_ADDR.COLUMN_COL_GROUP].Style.ForeColor = System.Drawing.Color.Red;
                        }

                        // Each line holds a row number, ID and name, then an optional type, group
                        // and hex color, in the same order Export writes.
                        for (int i = 0; i < lines.Length; i++)
                        {
                            string strLine = lines[i];

                            System.Collections.ArrayList items = BriveRel.CSV.SplitData(strLine);
                            if (items.Count >= 3)
                            {
                                // The first field is a 1-based row number, so "3" targets row
                                // index 2. A number outside the grid skips the line.
                                int index = BriveRel.Utility._ttoi((string)items[0]) - 1;
                                if ((index >= 0) && (index < dataGridView1.Rows.Count))
                                {
                                    string strId = (string)items[1];
                                    if (!string.IsNullOrEmpty(strId))
                                    {
                                        int idNum = BriveRel.Utility._ttoi(strId);
                                        // Any invalid field skips the whole line with continue,
                                        // leaving that row at its reset defaults.
                                        if ((idNum < 1) || (idNum > 60000))
                                            continue;
                                        strId = string.Format("{0:d5}", idNum);
                                    }
                                    string strName = (string)items[2];
                                    // The 16-character limit matches the name column's
                                    // MaxInputLength.
                                    if (!string.IsNullOrEmpty(strName) && (strName.Length > 16))
                                        continue;

                                    string strType = "IP500H";
                                    if (items.Count >= 4)
                                    {
                                        strType = (string)items[3];
                                        if ((strType != "非表示") && (strType != "IP500H") && (strType != "IP500M"))
                                            continue;
                                    }

                                    string strGroup = "";
                                    if (items.Count >= 5)
                                    {
                                        strGroup = (string)items[4];
                                        // The group must be empty or 1..20, the combo's range. A
                                        // missing group field yields "", unlike the reset value
                                        // "1".
                                        if (!string.IsNullOrEmpty(strGroup) && ((BriveRel.Utility._ttol(strGroup)<1) || (BriveRel.Utility._ttol(strGroup)>20)))
                                            continue;
                                    }
                                    Color color = Color.Red;
                                    if(items.Count >= 6)
                                    {
                                        // HexStr2ARGB gives alpha 0 for six digits, so the color
                                        // is rebuilt opaque. For example, "00FF00" becomes opaque
                                        // green, and an unparsable field becomes opaque black.
                                        color = BriveRel.Utility.HexStr2ARGB((string)items[5]);
                                        color = Color.FromArgb(color.R,color.G,color.B);
                                    }
                                    dataGridView1.Rows[index].Cells[(int)COLUMN_ADDR.COLUMN_ID].Value = strId;
                                    dataGridView1.Rows[index].Cells[(int)COLUMN_ADDR.COLUMN_NAME].Value = strName;
                                    dataGridView1.Rows[index].Cells[(int)COLUMN_ADDR.COLUMN_TYPE].Value = Type2Disp(strType);
                                    dataGridView1.Rows[index].Cells[(int)COLUMN_ADDR.COLUMN_STR_GROUP].Value = strGroup;
                                    dataGridView1.Rows[index].Cells[(int)COLUMN_ADDR.COLUMN_COL_GROUP].Style.ForeColor = color;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "アドレス帳のインポートに失敗しました。\r\n\r\n" + ex.Message,
                         Properties.Resources.StringTitle,
                         MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            ofd.Dispose();
        }

        private void MenuItemExport_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();

            sfd.Title = "アドレス帳のエクスポート";
            sfd.InitialDirectory = @"";
            sfd.FileName = @"";
            sfd.Filter = "CSV (カンマ区切り)(*.csv)|*.csv|すべてのファイル(*.*)|*.*";
            dataGridView1.EndEdit();
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // Passing false overwrites any existing file. Shift_JIS matches the encoding
                    // Import reads.
                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(sfd.FileName, false, Encoding.GetEncoding("Shift_JIS")))
                    {
                        for (int i = 0; i < dataGridView1.Rows.Count; i++)
                        {
                            string strType = Disp2Type((string)dataGridView1.Rows[i].Cells[(int)COLUMN_ADDR.COLUMN_TYPE].Value);
                            string strId = (string)dataGridView1.Rows[i].Cells[(int)COLUMN_ADDR.COLUMN_ID].Value;
                            string strName = (string)dataGridView1.Rows[i].Cells[(int)COLUMN_ADDR.COLUMN_NAME].Value;
                            string strGroup = (string)dataGridView1.Rows[i].Cells[(int)COLUMN_ADDR.COLUMN_STR_GROUP].Value;
                            Color color = dataGridView1.Rows[i].Cells[(int)COLUMN_ADDR.COLUMN_COL_GROUP].Style.ForeColor;
                            // Masking with 0xffffff drops alpha, so red is written as "FF0000",
                            // which Import reads back. A row might come out as
                            // 1,"00042","…","IP500M","2","FF0000", with the name passed through
                            // ConvertSaveString.
                            sw.WriteLine(string.Format("{0},\"{1}\",\"{2}\",\"{3}\",\"{4}\",\"{5:X06}\"",
                                (i + 1),strId,BriveRel.CSV.ConvertSaveString(strName),strType, strGroup,color.ToArgb() & 0xffffff));
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "アドレス帳のエクスポートに失敗しました。\r\n\r\n" + ex.Message,
                         Properties.Resources.StringTitle,
                         MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            sfd.Dispose();
        }
    }
}
