/*
 * Tests that save a generated puzzle to a file and load it back. The files are Shift_JIS text,
 * gzip-compressed, in lines split on "\n". The tests read and rewrite these files directly through
 * the Read and Write helpers. The form is driven through the Ui helpers: Answer queues replies to
 * dialogs before the toolbar command or button that raises them, and Idle waits for work started
 * in the background.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace WhichSide.Tests
{
    public class FileTests
    {
        static readonly Encoding ShiftJis = Encoding.GetEncoding("Shift_JIS");

        /// <summary>
        /// Gunzips the file and decodes it as Shift_JIS, splitting on "\n" only, so an "\r" would
        /// stay at the end of a line.
        /// </summary>
        static string[] Read(string file)
        {
            using (var gz = new GZipStream(File.OpenRead(file), CompressionMode.Decompress))
            using (var reader = new StreamReader(gz, ShiftJis))
                return reader.ReadToEnd().Split('\n');
        }

        /// <summary>
        /// Writes lines in the same format Read takes apart: "\n"-joined, Shift_JIS, gzip. A test
        /// can therefore edit a saved file and hand it back to the form.
        /// </summary>
        static void Write(string file, IEnumerable<string> lines)
        {
            using (var gz = new GZipStream(File.Create(file), CompressionMode.Compress))
            {
                var bytes = ShiftJis.GetBytes(string.Join("\n", lines));
                gz.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// A fresh GUID name in the temp folder, so tests never share a file.
        /// </summary>
        static string NewFile() => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dat");

        // What a load must give back: the cells, the solution, the arrows and both colours
        static string Board(Form1 form) => string.Join("|",
            string.Join(",", Ui.Field<TextBox[]>(form, "textBox").Select(t => t.Text)),
            string.Join(",", Ui.Data(form, "solutionData").Cast<string>()),
            string.Join(",", Ui.Field<List<int[]>>(form, "arrowIndex").SelectMany(a => a)),
            string.Join(",", Ui.Field<int[]>(form, "foreColor")),
            string.Join(",", Ui.Field<int[]>(form, "backColor")));

        [Fact]
        public void SaveThenLoadGivesSameBoard()
        {
            Ui.Run(form =>
            {
                Ui.Generate(form);
                // Index i stands for cell (i % 9, i / 9); for example 40 is column 4 of row 4.
                int empty = Enumerable.Range(0, 81).First(i => Ui.Cell(form, i % 9, i / 9).Text == "");
                Ui.Select(form, empty % 9, empty / 9);
                // Digit buttons follow button7: value v is button(7 + v), so a 4 clicks button11.
                Ui.Click(form, "button" + (7 + int.Parse(Ui.Data(form, "solutionData")[empty % 9, empty / 9])));
                var saved = Board(form);
                var file = NewFile();
                // The reply to the save dialog is queued first: the file name, then OK.
                Ui.Answer(file, DialogResult.OK);
                Ui.Tool(form, 1);
                Assert.True(Ui.Field<bool>(form, "saveData"));
                var lines = Read(file);
                Assert.Equal(new[] { "#WhichSide Data#", "9", "9", "1" }, lines.Take(4));
                Assert.Equal(Ui.Field<TextBox[]>(form, "textBox").Select(t => t.Text), lines[4].Split(','));

                Ui.Generate(form);
                // No answers the prompt to save the current puzzle, and the file name goes to the
                // open dialog that follows.
                var texts = Ui.Answer(DialogResult.No, file);
                Ui.Tool(form, 0);
                Ui.Idle(form);
                Assert.Equal(new[] { "現在のパズルは削除されます。\nパズルを保存しますか？" }, texts);
                // Board compares the cells, the solution, the arrows and both colour arrays as one
                // string, so any lost part fails here.
                Assert.Equal(saved, Board(form));
                // After the load the form is back in placeMode 3, the same mode that the other
                // tests see once a puzzle is ready to play.
                Assert.Equal(3, Ui.Field<int>(form, "placeMode"));
            });
        }

        // A save that cannot write says so, and the prompt that asked for it keeps the puzzle
        [Fact]
        public void FailedSaveKeepsPuzzle()
        {
            Ui.Run(form =>
            {
                Ui.Generate(form);
                var board = Board(form);
                // The replies, in order, go to the save prompt (Yes), the file dialog (the path),
                // the dialog's create prompt (OK) and the failure message (OK). A new file under
                // /proc cannot be created.
                var texts = Ui.Answer(DialogResult.Yes, "/proc/" + Guid.NewGuid() + ".dat", DialogResult.OK, DialogResult.OK);
                Ui.Click(form, "button0");
                Ui.Idle(form);
                // The save prompt, the dialog's prompt to create the file, then the failure
                Assert.Equal(3, texts.Count);
                Assert.Equal(board, Board(form));
                Assert.Equal(3, Ui.Field<int>(form, "placeMode"));
            });
        }

        [Fact]
        public void LoadSolvesFileWithoutSolution()
        {
            Ui.Run(form =>
            {
                Ui.Generate(form);
                var solution = Ui.Data(form, "solutionData");
                var file = NewFile();
                Ui.Answer(file, DialogResult.OK);
                Ui.Tool(form, 1);
                var lines = Read(file);
                var backColor = lines[11].Split(',');
                lines[5] = string.Join(",", lines[5].Split(',').Select((v, i) => backColor[i] == "1" ? v : ""));
                Write(file, lines);

                Ui.Answer(file);
                Ui.Tool(form, 0);
                // Right after the command the form is in placeMode 6, while the missing solution
                // is still being worked out; Idle then waits for it to finish.
                Assert.Equal(6, Ui.Field<int>(form, "placeMode"));
                Ui.Idle(form);
                Assert.Equal(3, Ui.Field<int>(form, "placeMode"));
                Assert.Equal(solution, Ui.Data(form, "solutionData"));
            });
        }

        [Fact]
        public void LoadRefusesOtherData()
        {
            Ui.Run(form =>
            {
                var file = NewFile();
                // The header line differs from "#WhichSide Data#", and that alone must be enough
                // to refuse the file.
                Write(file, new[] { "#Other Data#", "9", "9", "1", "" });
                var texts = Ui.Answer(file, DialogResult.OK);
                Ui.Tool(form, 0);
                Assert.Equal(new[] { "データを読み込めません" }, texts);
                // A refused load leaves the board as it was, which for a new form is all empty.
                Assert.All(Ui.Field<TextBox[]>(form, "textBox"), t => Assert.Equal("", t.Text));
            });
        }
    }
}
