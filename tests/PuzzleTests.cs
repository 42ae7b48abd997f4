/*
 * Tests of making puzzles automatically, stopping generation, entering a puzzle by hand with its
 * arrows, and building one from a pattern of marked cells. Square and Arrow give a 5 by 5 answer
 * and the arrows it implies; RuleTests uses them as well.
 */
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WhichSide.Tests
{
    public class PuzzleTests
    {
        [Fact]
        public void AutoMakesPuzzleAfterHintChoice()
        {
            Ui.Run(form =>
            {
                var texts = Ui.Answer(DialogResult.OK);
                Ui.Click(form, "button0");
                // With no hint count chosen, button0 only shows a message and starts no thread.
                Assert.Equal(new[] { "「ヒントマスの数」の選択肢からいずれかを選んで下さい。" }, texts);
                Assert.Null(Ui.Field<Thread>(form, "currentThread"));

                Ui.Generate(form, 1);
                var solution = Ui.Data(form, "solutionData");
                Assert.True((bool)Ui.Call(form, "IsAllSolved", solution));
                var hints = Enumerable.Range(0, 81).Where(i => Ui.Cell(form, i % 9, i / 9).Text != "").ToList();
                // Choice 1 of the hint count should give between 16 and 19 hints.
                Assert.InRange(hints.Count, 16, 19);
                foreach (int i in hints)
                {
                    Assert.Equal(solution[i % 9, i / 9], Ui.Cell(form, i % 9, i / 9).Text);
                    Assert.Equal(Ui.Field<System.Drawing.Color>(form, "ptrnBackColor"), Ui.Cell(form, i % 9, i / 9).BackColor);
                }
                // Each arrow array is cloned so the comparison holds even if SetArrowIndex writes
                // into the same arrays.
                var arrows = Ui.Field<System.Collections.Generic.List<int[]>>(form, "arrowIndex").Select(a => (int[])a.Clone()).ToList();
                Ui.Set(form, "currentData", solution);
                // Working out the arrows again from the solution must give the arrows of the
                // puzzle that was made.
                Ui.Call(form, "SetArrowIndex");
                Assert.Equal(arrows, Ui.Field<System.Collections.Generic.List<int[]>>(form, "arrowIndex"));
                Assert.Equal("空白セル数：" + (81 - hints.Count), Ui.Field<ToolStripStatusLabel>(form, "toolStripStatusLabel1").Text);
                Assert.True(Ui.Field<System.Windows.Forms.Timer>(form, "timer1").Enabled);
            });
        }

        [Fact]
        public void QuitStopsGeneration()
        {
            Ui.Run(form =>
            {
                // Choice 0 is chosen so that generation runs long enough to be stopped; toolbar
                // button 9 (stop) ends it.
                Ui.Field<ToolStripComboBox>(form, "toolStripComboBox1").SelectedIndex = 0;
                Ui.Click(form, "button0");
                Ui.Tool(form, 9);
                Ui.Idle(form);
                Assert.False(Ui.Field<Thread>(form, "currentThread").IsAlive);
                Assert.All(Ui.Field<TextBox[]>(form, "textBox"), t => Assert.Equal("", t.Text));
                // After the stop, generation can start again and stop is disabled.
                Assert.True(Ui.Control<Button>(form, "button0").Enabled);
                Assert.False(Ui.Field<ToolStripButton[]>(form, "toolStripButton")[9].Enabled);
            });
        }

        // A 5x5 square, its arrows, and the diagonal that makes it the only answer
        internal static readonly int[,] Square = { { 2, 5, 4, 1, 3 }, { 3, 4, 1, 2, 5 }, { 1, 2, 5, 3, 4 }, { 5, 1, 3, 4, 2 }, { 4, 3, 2, 5, 1 } };

        internal static bool Arrow(int x, int y, int side)
        {
            // Sides 0 to 3 are left, right, up and down. The arrow is there when that side of the
            // row or column holds a value 1 away. For example, cell (0, 0) holds 2: the right side
            // holds 1 and 3, and the column below holds 3 and 1, so only sides 1 and 3 are true.
            int v = Square[y, x];
            return Enumerable.Range(0, 5).Any(k =>
                side == 0 ? k < x && System.Math.Abs(Square[y, k] - v) == 1 :
                side == 1 ? k > x && System.Math.Abs(Square[y, k] - v) == 1 :
                side == 2 ? k < y && System.Math.Abs(Square[k, x] - v) == 1 :
                            k > y && System.Math.Abs(Square[k, x] - v) == 1);
        }

        [Fact]
        public void HandMadePuzzleIsCheckedAndSolved()
        {
            Ui.Run(form =>
            {
                // Index 4 picks size 5, since the size is 9 minus the index.
                Ui.Control<ComboBox>(form, "comboBox1").SelectedIndex = 4;
                Ui.Click(form, "button1");
                Assert.Equal(1, Ui.Field<int>(form, "placeMode"));
                var boxes = Ui.Field<CheckBox[]>(form, "checkBox");
                for (int y = 0; y < 5; y++)
                    for (int x = 0; x < 5; x++)
                    {
                        Ui.Select(form, x, y);
                        // Only the diagonal gets digits, and these alone make the answer unique.
                        if (x == y) Ui.Click(form, "button" + (7 + Square[y, x]));
                        for (int side = 0; side < 4; side++)
                            boxes[side].Checked = Arrow(x, y, side) && (x > 0 || y > 0);
                    }
                // No answers the question of whether to stop making the puzzle, so editing
                // continues.
                var texts = Ui.Answer(DialogResult.No);
                Ui.Click(form, "button1");
                Assert.Equal(new[] { "1行1列の矢印に表示ミスがあります\n出題を終了しますか？" }, texts);

                Ui.Select(form, 0, 0);
                // These are the right and down arrows that Arrow gives for cell (0, 0).
                boxes[1].Checked = true;
                boxes[3].Checked = true;
                Ui.Click(form, "button1");
                Ui.Idle(form);
                Assert.Equal(3, Ui.Field<int>(form, "placeMode"));
                var solution = Ui.Data(form, "solutionData");
                for (int y = 0; y < 5; y++)
                    for (int x = 0; x < 5; x++)
                        Assert.Equal(Square[y, x].ToString(), solution[x, y]);
                // Only the five diagonal digits stay as hints.
                Assert.Equal(5, Ui.Field<TextBox[]>(form, "textBox").Count(t => t.ReadOnly && t.Text != ""));
            });
        }

        [Fact]
        public void PatternPuzzleUsesMarkedCells()
        {
            Ui.Run(form =>
            {
                // Sixteen marks in all, given as row-by-row indices.
                var marks = new[] { 2, 7, 9, 14, 25, 28, 31, 39, 41, 49, 52, 55, 66, 71, 73, 78 };
                Ui.Field<ToolStripComboBox>(form, "toolStripComboBox1").SelectedIndex = 0;
                Ui.Click(form, "button2");
                // In pattern mode, selecting a cell marks it as a hint.
                foreach (int i in marks.Take(3)) Ui.Select(form, i % 9, i / 9);
                // With 3 marks the form asks for 8 or more; Yes goes on with the pattern.
                var texts = Ui.Answer(DialogResult.Yes);
                Ui.Click(form, "button2");
                Assert.Equal(new[] { "ヒントマス(着色マス)は8個以上にして下さい。\n出題を続けますか？" }, texts);

                foreach (int i in marks.Skip(3)) Ui.Select(form, i % 9, i / 9);
                Ui.Click(form, "button2");
                Ui.Idle(form);
                Assert.Equal(3, Ui.Field<int>(form, "placeMode"));
                var given = Enumerable.Range(0, 81).Where(i => Ui.Cell(form, i % 9, i / 9).Text != "");
                // The hints sit exactly on the marked cells, in the same row-by-row order.
                Assert.Equal(marks, given);
                Assert.True((bool)Ui.Call(form, "IsAllSolved", Ui.Data(form, "solutionData")));
            });
        }
    }
}
