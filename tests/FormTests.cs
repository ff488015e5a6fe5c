/*
 * Drives AddrBookForm through its grid, File menu and buttons against a three-entry list, and
 * checks the labels of AboutForm. xUnit builds a fresh instance for each test, so every test
 * starts from the constructor's list and a newly shown form, disposed afterwards. Grid cells are
 * read and written by COLUMN_ADDR index, and the file tests go through TestUtil helpers for the
 * file dialog and the message box.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using PMIP500;
using Xunit;

namespace Tests
{
    public class AddrBookFormTests : System.IDisposable
    {
        ArrayList m_Books = new ArrayList();
        AddrBookForm m_Form = new AddrBookForm();
        DataGridView m_Grid;

        public AddrBookFormTests()
        {
            AddrBook book = new AddrBook();
            book.strID = "00042";
            book.strName = "本部";
            book.strType = "IP500M";
            book.m_strGroup = "5";
            book.SetFrameColor(Color.Lime);
            m_Books.Add(book);
            m_Books.Add(new AddrBook());
            m_Books.Add(new AddrBook());
            m_Form.BookList = m_Books;
            m_Form.Show();
            // Controls with a string key searches only the form's direct children, so the grid
            // must sit directly on the form under this name.
            m_Grid = (DataGridView)m_Form.Controls["dataGridView1"];
        }

        public void Dispose()
        {
            m_Form.Dispose();
        }

        AddrBook Book(int i)
        {
            return (AddrBook)m_Books[i];
        }

        object Cell(int row, AddrBookForm.COLUMN_ADDR col)
        {
            return m_Grid.Rows[row].Cells[(int)col].Value;
        }

        void SetCell(int row, AddrBookForm.COLUMN_ADDR col, object value)
        {
            m_Grid.Rows[row].Cells[(int)col].Value = value;
        }

        void FileMenu(int item, string path)
        {
            // The tests use index 0 of the first menu's drop-down for import and 1 for export.
            TestUtil.AnswerFileDialog(path);
            ((ToolStripMenuItem)m_Form.MainMenuStrip.Items[0]).DropDownItems[item].PerformClick();
        }

        [Fact]
        public void LoadFillsTheGridFromBookList()
        {
            // One row per entry; the type column shows IP500M as モービル機 and the default IP500H as
            // ハンディ機.
            Assert.Equal(3, m_Grid.Rows.Count);
            Assert.Equal("1", Cell(0, AddrBookForm.COLUMN_ADDR.COLUMN_NO));
            Assert.Equal("00042", Cell(0, AddrBookForm.COLUMN_ADDR.COLUMN_ID));
            Assert.Equal("本部", Cell(0, AddrBookForm.COLUMN_ADDR.COLUMN_NAME));
            Assert.Equal("モービル機", Cell(0, AddrBookForm.COLUMN_ADDR.COLUMN_TYPE));
            Assert.Equal("5", Cell(0, AddrBookForm.COLUMN_ADDR.COLUMN_STR_GROUP));
            Assert.Equal("ハンディ機", Cell(1, AddrBookForm.COLUMN_ADDR.COLUMN_TYPE));
            Assert.Equal("1", Cell(1, AddrBookForm.COLUMN_ADDR.COLUMN_STR_GROUP));
        }

        /// <summary>
        /// Touches all three rows so Cancel and OK can be checked on an ID, a name, both type
        /// directions and an emptied group.
        /// </summary>
        void Edit()
        {
            SetCell(1, AddrBookForm.COLUMN_ADDR.COLUMN_ID, "00007");
            SetCell(1, AddrBookForm.COLUMN_ADDR.COLUMN_NAME, "車両");
            SetCell(1, AddrBookForm.COLUMN_ADDR.COLUMN_TYPE, "モービル機");
            SetCell(0, AddrBookForm.COLUMN_ADDR.COLUMN_TYPE, "非表示");
            SetCell(2, AddrBookForm.COLUMN_ADDR.COLUMN_STR_GROUP, "");
        }

        [Fact]
        public void CancelLeavesBookList()
        {
            Edit();
            ((Button)m_Form.Controls["Cancelbutton"]).PerformClick();
            // Cancel leaves every entry as it was, although the grid was edited.
            Assert.Equal("", Book(1).strID);
            Assert.Equal("IP500M", Book(0).strType);
            Assert.Equal("1", Book(2).m_strGroup);
        }

        [Fact]
        public void OkWritesTheRowsBack()
        {
            Edit();
            ((Button)m_Form.Controls["Okbutton"]).PerformClick();
            // OK maps モービル機 back to IP500M but stores 非表示 as is, keeps the emptied group empty and
            // keeps the Lime frame that Edit did not touch.
            Assert.Equal("00007", Book(1).strID);
            Assert.Equal("車両", Book(1).strName);
            Assert.Equal("IP500M", Book(1).strType);
            Assert.Equal("非表示", Book(0).strType);
            Assert.Equal("", Book(2).m_strGroup);
            Assert.Equal(Color.Lime.ToArgb(), Book(0).GetFrameColor().ToArgb());
        }

        [Fact]
        public void ExportWritesOneQuotedLinePerRow()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
            // A quote in a name must come out doubled inside its quoted field.
            SetCell(1, AddrBookForm.COLUMN_ADDR.COLUMN_NAME, "a\"b");
            FileMenu(1, path);
            string[] lines = File.ReadAllLines(path, Encoding.GetEncoding("Shift_JIS"));
            File.Delete(path);
            // The row number is unquoted, every other field quoted, and the frame color is six hex
            // digits in RGB order: Lime as 00FF00, Red as FF0000.
            Assert.Equal(new[] {
                "1,\"00042\",\"本部\",\"IP500M\",\"5\",\"00FF00\"",
                "2,\"\",\"a\"\"b\",\"IP500H\",\"1\",\"FF0000\"",
                "3,\"\",\"\",\"IP500H\",\"1\",\"FF0000\"" }, lines);

            Func<string> message = TestUtil.CloseMessageBox();
            // A path under a missing directory makes the export fail, and the captured message-box
            // string must be StringTitle.
            FileMenu(1, Path.Combine(path + ".missing", "book.csv"));
            Assert.Equal(PMIP500.Properties.Resources.StringTitle, message());
        }

        [Fact]
        public void ImportSkipsBadLinesAndKeepsTheGoodOnes()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
            // Rows 1 and 3 appear on several lines; the asserts below show what each row ends
            // with.
            File.WriteAllLines(path, new[] {
                "1,70000,名前",
                "2,\"12\",\"救急\"\"隊\",\"IP500M\",\"3\",\"0000FF\"",
                "3,5,12345678901234567",
                "1,5,名前,IP600",
                "1,5,名前,IP500H,21",
                "3,\"9\",\"未完",
                "9,5,範囲外" }, Encoding.GetEncoding("Shift_JIS"));
            FileMenu(0, path);
            // Holding the file open with FileShare.None makes the second import fail with a
            // message box, while the grid keeps what the first import loaded.
            using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                Func<string> message = TestUtil.CloseMessageBox();
                FileMenu(0, path);
                Assert.Equal(PMIP500.Properties.Resources.StringTitle, message());
            }
            File.Delete(path);
            ((Button)m_Form.Controls["Okbutton"]).PerformClick();

            // Row 1 began as 00042, 本部, IP500M, 5, Lime, yet ends with no ID and the default type,
            // group and red frame.
            Assert.Equal("", Book(0).strID);
            Assert.Equal("IP500H", Book(0).strType);
            Assert.Equal("1", Book(0).m_strGroup);
            Assert.Equal(Color.Red.ToArgb(), Book(0).GetFrameColor().ToArgb());
            // ID 12 is stored zero-padded to five digits, the doubled quote in the name is undone,
            // and 0000FF becomes Blue.
            Assert.Equal("00012", Book(1).strID);
            Assert.Equal("救急\"隊", Book(1).strName);
            Assert.Equal("IP500M", Book(1).strType);
            Assert.Equal("3", Book(1).m_strGroup);
            Assert.Equal(Color.Blue.ToArgb(), Book(1).GetFrameColor().ToArgb());
            // A last field with an opening quote and no closing one is still read, giving 未完.
            Assert.Equal("00009", Book(2).strID);
            Assert.Equal("未完", Book(2).strName);
        }
    }

    public class AboutFormTests
    {
        [Fact]
        public void ShowsProductVersionAndCopyrightOfTheExe()
        {
            using (AboutForm form = new AboutForm())
            {
                form.Show();
                // Labels are found by name among the form's direct children and must match these
                // strings exactly.
                Assert.Equal("PM-IP500", form.Controls["NameLabel"].Text);
                Assert.Equal("Ver 1.05", form.Controls["VersionLabel"].Text);
                Assert.Equal("Copyright (C) 2008 PM-IP500 Developers", form.Controls["CopyrightLabel"].Text);
            }
        }
    }
}
