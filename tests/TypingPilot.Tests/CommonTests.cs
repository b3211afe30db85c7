/*
 * xUnit tests for Common's plain and encrypted CSV files, its per-name history files and its form
 * helpers. Every test inherits InTempDirectory, so relative file names are created in a fresh
 * temporary working directory that is deleted after the test. The form tests check the label
 * colours, the added title control, the caption and the Esc shortcut.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Typing_Pilot;
using Xunit;

namespace TypingPilot.Tests
{
    public class CommonTests : InTempDirectory
    {
        /// <summary>
        /// Flattens each row's ItemArray to strings so a whole table can be compared with one
        /// Assert.Equal; DBNull values come out as empty strings through ToString.
        /// </summary>
        static string[][] Rows(DataTable table)
        {
            return table.Rows.Cast<DataRow>().Select(r => r.ItemArray.Select(v => v.ToString()).ToArray()).ToArray();
        }

        [Fact]
        public void CsvFilesAppendLinesAndReadBackAsATable()
        {
            // Each call appends one line, and the first line read back becomes the column names,
            // as the next asserts check.
            foreach (string line in new[] { "Name,Score", "Ann,10", "Bob,20" }) Common.WriteToFile("plain.csv", line);

            DataTable table = Common.ReadFromFile("plain.csv");
            Assert.Equal(new[] { "Name", "Score" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new[] { new[] { "Ann", "10" }, new[] { "Bob", "20" } }, Rows(table));
            // A missing file reads back as null, not as an empty table.
            Assert.Null(Common.ReadFromFile("missing.csv"));
        }

        [Fact]
        public void SecureFilesHoldNoPlainTextAndReadBackTheirRows()
        {
            // The header and data must not appear as plain text on disk, yet reading back must
            // give the same rows as the plain file.
            foreach (string line in new[] { "Name,Score", "Ann,10", "Bob,20" }) Common.WriteToFileSecurity("secure.csv", line);

            string onDisk = File.ReadAllText("secure.csv");
            Assert.DoesNotContain("Ann", onDisk);
            Assert.DoesNotContain("Score", onDisk);
            Assert.Equal(new[] { new[] { "Ann", "10" }, new[] { "Bob", "20" } }, Rows(Common.ReadFromFileSecurity("secure.csv")));
            // Input that is not Base64 makes Decrypt return null instead of throwing.
            Assert.Null(Common.Decrypt("not base64!", Common.KeyEncrypt));
        }

        [Fact]
        public void HistoryKeepsEveryLineAndSaysWhenThereIsNone()
        {
            Common.CreateHistory("AnnKB2.txt", "first");
            Common.CreateHistory("AnnKB2.txt", "second");

            // Entries are appended in call order, each ending with Environment.NewLine.
            Assert.Equal("first" + Environment.NewLine + "second" + Environment.NewLine, Common.getHistory("AnnKB2.txt"));
            // A name with no history file gets the text "No Record Found", not an empty string.
            Assert.Equal("No Record Found", Common.getHistory("BobKB2.txt"));
        }

        [Fact]
        public void ShowMessageColoursTheLabelByCode()
        {
            Common common = new Common();
            using (Label label = new Label())
            {
                // Codes 0, 1 and 2 map to red, green and orange; the same label is reused, so each
                // call must overwrite both the colour and the text.
                foreach (var code in new[] { Tuple.Create(0, Color.Red), Tuple.Create(1, Color.Green), Tuple.Create(2, Color.Orange) })
                {
                    common.ShowMessage("saved " + code.Item1, code.Item1, label);
                    Assert.Equal(code.Item2, label.BackColor);
                    Assert.Equal("saved " + code.Item1, label.Text);
                }
            }
        }

        [Fact]
        public void SetFormCommonAddsTheTitleAndPreviewsKeys()
        {
            using (Form form = new Form())
            {
                new Common().SetFormCommon(form, "Students");

                Assert.Equal("Students", form.Controls["lblTitle"].Text);
                // The caption is the fixed program name whatever title is passed; the title goes
                // into the added lblTitle control instead.
                Assert.Equal("Typing Pilot", form.Text);
                Assert.True(form.KeyPreview);
            }
        }

        [Fact]
        public void SetFormShortcutClosesTheFormOnEscOnly()
        {
            Form form = new Form();
            // The form is shown first because a shown modeless form is disposed when it closes, so
            // IsDisposed can tell whether Esc closed it.
            form.Show();
            Common common = new Common();

            common.SetFormShortcut(form, new KeyEventArgs(Keys.Enter));
            Assert.False(form.IsDisposed);
            common.SetFormShortcut(form, new KeyEventArgs(Keys.Escape));
            Assert.True(form.IsDisposed);
        }
    }
}
