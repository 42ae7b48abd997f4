/*
 * Tests of playing a generated 9 by 9 puzzle. They cover moving the selection, typing and clicking
 * digits, checking entries, the solved message, next candidate, next answer, solve all, hints,
 * undo and redo, clear, and the warnings for duplicates. Cell values are read from solutionData
 * and currentData. These are indexed [x, y], while currentIndex counts cells row by row as x + 9y.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WhichSide.Tests
{
    public class PlayTests
    {
        /// <summary>
        /// Scans row by row and returns the first empty cell. It returns (0, 0) when no cell is
        /// empty.
        /// </summary>
        static Point FirstEmpty(Form1 form)
        {
            for (int y = 0; y < 9; y++)
                for (int x = 0; x < 9; x++)
                    if (Ui.Cell(form, x, y).Text == "") return new Point(x, y);
            return Point.Empty;
        }

        [Fact]
        public void PlayChecksEntriesAndSaysSolved()
        {
            Ui.Run(form =>
            {
                Ui.Generate(form);
                var solution = Ui.Data(form, "solutionData");
                var p = FirstEmpty(form);
                Ui.Select(form, p.X, p.Y);
                Ui.Key(form, Keys.Down);
                // Down moves currentIndex by one row, 9 cells; Up moves it back.
                Assert.Equal(p.X + (p.Y + 1) * 9, Ui.Field<int>(form, "currentIndex"));
                Ui.Key(form, Keys.Up);
                Assert.Equal(p.X + p.Y * 9, Ui.Field<int>(form, "currentIndex"));
                // One OK for each rejected key: "a" is not a half-width digit, and "0" is outside
                // 1 to 9.
                var texts = Ui.Answer(DialogResult.OK, DialogResult.OK);
                Ui.Type(form, "a");
                Ui.Type(form, "0");
                Assert.Equal(new[] { "値が不適切です。半角数字(1～9)を入力して下さい", "値が不適切です。1～9 を入力して下さい" }, texts);
                // Both rejected keys leave the cell empty.
                Assert.Equal("", Ui.Cell(form, p.X, p.Y).Text);

                texts = Ui.Answer(DialogResult.OK);
                // Fills every empty cell with its solution value by clicking its digit button. The
                // last entry should raise the one message that is queued.
                for (int y = 0; y < 9; y++)
                    for (int x = 0; x < 9; x++)
                        if (Ui.Cell(form, x, y).Text == "")
                        {
                            Ui.Select(form, x, y);
                            Ui.Click(form, "button" + (7 + int.Parse(solution[x, y])));
                        }
                // Lets the pending messages run so that the solved message is shown before the
                // check.
                Application.DoEvents();
                Assert.Equal(new[] { "正解！" }, texts);
            });
        }

        [Fact]
        public void NextCandidateSelectsDeducibleCellAndNextAnswerFillsIt()
        {
            Ui.Run(form =>
            {
                Ui.Generate(form);
                var solution = Ui.Data(form, "solutionData");
                // button3 (next candidate) selects an empty cell whose value can be deduced and
                // marks it in selectColor.
                Ui.Click(form, "button3");
                int i = Ui.Field<int>(form, "currentIndex");
                var cell = Ui.Field<TextBox[]>(form, "textBox")[i];
                Assert.Equal("", cell.Text);
                Assert.Equal(Ui.Field<Color>(form, "selectColor"), cell.BackColor);

                Ui.Click(form, "button4");
                Ui.Idle(form);
                Assert.Equal(solution[i % 9, i / 9], cell.Text);
                // Hint cells are ReadOnly, so exactly one editable cell holding text means button4
                // filled a single cell.
                Assert.Equal(1, Ui.Field<TextBox[]>(form, "textBox").Count(t => !t.ReadOnly && t.Text != ""));
            });
        }

        [Fact]
        public void SolveAllFillsSolutionAndStopsTimer()
        {
            Ui.Run(form =>
            {
                Ui.Generate(form);
                var solution = Ui.Data(form, "solutionData");
                Assert.True(Ui.Field<Timer>(form, "timer1").Enabled);
                // The fourth tick of 250 ms shows one second; a busy machine may bring it late
                var status = Ui.Field<ToolStripStatusLabel>(form, "toolStripStatusLabel2");
                var watch = System.Diagnostics.Stopwatch.StartNew();
                // Waits for the elapsed-time label to reach one second, giving up after 10 seconds
                // of real time.
                while (status.Text != "00:00:01")
                {
                    Assert.True(watch.Elapsed.TotalSeconds < 10, "the elapsed time did not reach 00:00:01");
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }

                // button5 (solve all) fills every cell from the solution and stops the timer. The
                // label then keeps the last time with the 所要時間 prefix.
                Ui.Click(form, "button5");
                Ui.Idle(form);
                for (int y = 0; y < 9; y++)
                    for (int x = 0; x < 9; x++)
                        Assert.Equal(solution[x, y], Ui.Cell(form, x, y).Text);
                Assert.False(Ui.Field<Timer>(form, "timer1").Enabled);
                Assert.Equal("所要時間: 00:00:01", status.Text);
            });
        }

        [Fact]
        public void HintUndoRedoAndClear()
        {
            Ui.Run(form =>
            {
                Ui.Generate(form);
                var solution = Ui.Data(form, "solutionData");
                var empty = Enumerable.Range(0, 81).Where(i => Ui.Cell(form, i % 9, i / 9).Text == "").Take(3).ToArray();
                Ui.Select(form, empty[0] % 9, empty[0] / 9);
                Ui.Tool(form, 8);
                var hint = Ui.Field<ToolStripStatusLabel>(form, "toolStripStatusLabel1").Text;
                // The hint names the row as i / 9 + 1 and the column as i % 9 + 1. For example,
                // cell 12 is row 2, column 4.
                Assert.StartsWith(string.Format("(ヒント){0}行{1}列の候補：", empty[0] / 9 + 1, empty[0] % 9 + 1), hint);
                // The candidates follow a full-width colon and are separated by ", "; the
                // solution's value must be among them.
                Assert.Contains(solution[empty[0] % 9, empty[0] / 9], hint.Split('：')[1].Split(new[] { ", " }, 0));

                foreach (int i in empty)
                {
                    Ui.Select(form, i % 9, i / 9);
                    Ui.Click(form, "button" + (7 + int.Parse(solution[i % 9, i / 9])));
                }
                string[] Texts() => empty.Select(i => Ui.Cell(form, i % 9, i / 9).Text).ToArray();
                var values = empty.Select(i => solution[i % 9, i / 9]).ToArray();
                // Two undos take back the last two of the three entries, leaving only the first.
                Ui.Tool(form, 5);
                Ui.Tool(form, 5);
                Assert.Equal(new[] { values[0], "", "" }, Texts());
                Ui.Tool(form, 6);
                Assert.Equal(new[] { values[0], values[1], "" }, Texts());
                Ui.Tool(form, 6);
                Assert.Equal(values, Texts());
                // After the second redo there is nothing left to redo, so toolbar button 6 is
                // disabled.
                Assert.False(Ui.Field<ToolStripButton[]>(form, "toolStripButton")[6].Enabled);

                Ui.Click(form, "button6");
                Assert.Equal(new[] { "", "", "" }, Texts());
                // button6 (clear) removes only the player's entries; every ReadOnly hint keeps its
                // value.
                Assert.All(Ui.Field<TextBox[]>(form, "textBox").Where(t => t.ReadOnly), t => Assert.NotEqual("", t.Text));
            });
        }

        [Fact]
        public void CancelOnSavePromptKeepsPuzzlePlayable()
        {
            Ui.Run(form =>
            {
                Ui.Generate(form);
                var texts = Ui.Answer(DialogResult.Cancel);
                Ui.Click(form, "button0");
                // Cancel at the save prompt shows no other dialog, and the old puzzle stays in
                // play.
                Assert.Equal(new[] { "現在のパズルは削除されます。\nパズルを保存しますか？" }, texts);
                var p = FirstEmpty(form);
                Ui.Select(form, p.X, p.Y);
                string value = Ui.Data(form, "solutionData")[p.X, p.Y];
                Ui.Click(form, "button" + (7 + int.Parse(value)));
                Assert.Equal(value, Ui.Cell(form, p.X, p.Y).Text);
                // An entry updates both the text box and currentData.
                Assert.Equal(value, Ui.Data(form, "currentData")[p.X, p.Y]);
            });
        }

        // Finds an empty cell and a value that stands only in the lines the test names
        static bool Duplicate(Form1 form, bool row, bool column, bool block)
        {
            // For each empty cell it tries the values 1 to 9 and checks whether each value is
            // present in the row, the column and the 3 by 3 block. The block starts at (x / 3 * 3,
            // y / 3 * 3), and k walks it row by row: for cell (4, 7) and k = 5 that is (5, 7).
            // Only a value whose three flags equal the requested ones exactly is typed.
            var data = Ui.Data(form, "currentData");
            for (int i = 0; i < 81; i++)
            {
                int x = i % 9, y = i / 9;
                if (data[x, y] != "") continue;
                for (int v = 1; v <= 9; v++)
                {
                    string s = v.ToString();
                    bool inRow = Enumerable.Range(0, 9).Any(k => data[k, y] == s);
                    bool inColumn = Enumerable.Range(0, 9).Any(k => data[x, k] == s);
                    bool inBlock = Enumerable.Range(0, 9).Any(k => data[x / 3 * 3 + k % 3, y / 3 * 3 + k / 3] == s);
                    if (inRow != row || inColumn != column || inBlock != block) continue;
                    Ui.Select(form, x, y);
                    Ui.Type(form, s);
                    return true;
                }
            }
            // False when no empty cell has a value that fits the requested pattern.
            return false;
        }

        [Fact]
        public void DuplicateWarningNamesTheLine()
        {
            Ui.Run(form =>
            {
                Ui.Generate(form);
                // Two OKs, one for each warning that follows.
                var texts = Ui.Answer(DialogResult.OK, DialogResult.OK);
                Assert.True(Duplicate(form, true, false, false));
                Assert.True(Duplicate(form, false, true, false));
                Application.DoEvents();
                // Each warning is one character, the value, followed by the line it repeats in.
                Assert.Matches("^. は同じ行にあります！$", texts[0]);
                Assert.Matches("^. は同じ列にあります！$", texts[1]);

                // No answers the save prompt that the second generation raises.
                Ui.Answer(DialogResult.No);
                // With checkBox1 ticked the next puzzle is made with blocks, and a value that is
                // repeated only in its block is warned about.
                Ui.Control<CheckBox>(form, "checkBox1").Checked = true;
                Ui.Generate(form);
                texts = Ui.Answer(DialogResult.OK);
                Assert.True(Duplicate(form, false, false, true));
                Application.DoEvents();
                Assert.Matches("^. は同じブロックにあります！$", texts.Single());
            });
        }
    }
}
