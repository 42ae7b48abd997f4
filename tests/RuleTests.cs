/*
 * Tests the rule methods of the form directly, calling them by reflection on boards set into
 * currentData. These are how arrows are worked out and checked, whether a board is solved, which
 * values are used, the candidates for a cell, each deduction rule, and the mapping between hint
 * choices and hint counts. Load sets the arrows from the answer before it puts the starting board
 * in place. The deduction tests then call NextSpecificCellValue, which moves currentIndex to the
 * cell it decides.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WhichSide.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// Turns a [row, column] square into the form's [x, y] layout.
        /// </summary>
        static string[,] Grid(int[,] square)
        {
            var grid = new string[5, 5];
            for (int y = 0; y < 5; y++)
                for (int x = 0; x < 5; x++)
                    grid[x, y] = square[y, x].ToString();
            return grid;
        }

        [Fact]
        public void ArrowRules()
        {
            Ui.Run(form =>
            {
                Ui.Control<ComboBox>(form, "comboBox1").SelectedIndex = 4;
                var grid = Grid(PuzzleTests.Square);
                Ui.Set(form, "currentData", grid);
                Ui.Call(form, "SetArrowIndex");
                var arrows = Ui.Field<List<int[]>>(form, "arrowIndex");
                for (int i = 0; i < 25; i++)
                    Assert.Equal(Enumerable.Range(0, 4).Select(side => PuzzleTests.Arrow(i % 5, i / 5, side) ? 1 : 0), arrows[i]);
                Assert.True((bool)Ui.Call(form, "IsAllSolved", grid));

                // Swapping two columns keeps every line a permutation but breaks the arrows
                var swapped = (string[,])grid.Clone();
                // Swaps columns 0 and 4.
                for (int y = 0; y < 5; y++) { swapped[0, y] = grid[4, y]; swapped[4, y] = grid[0, y]; }
                Assert.False((bool)Ui.Call(form, "IsAllSolved", swapped));
                var twice = (string[,])grid.Clone();
                // Copies the top-left value into its right-hand neighbour, repeating it in the
                // row.
                twice[1, 0] = twice[0, 0];
                Assert.False((bool)Ui.Call(form, "IsAllSolved", twice));

                // A missing arrow is blamed on the cell that lacks it, even when its partner is checked,
                // and a cell with no arrow at all is wrong even while empty
                arrows[0][1] = 0;
                var args = new object[] { 4, 0, grid };
                Assert.False((bool)Ui.Call(form, "ConfirmArrowStatus", args));
                // The x argument comes back as 0, naming cell (0, 0) as the one at fault.
                Assert.Equal(0, args[0]);
                // With its down arrow cleared as well, cell (0, 0) has no arrow on any side.
                arrows[0][3] = 0;
                Assert.False((bool)Ui.Call(form, "ConfirmArrowStatus", 0, 0, Empty(5)));
            });
        }

        static string[,] Empty(int n)
        {
            var grid = new string[n, n];
            for (int y = 0; y < n; y++)
                for (int x = 0; x < n; x++)
                    grid[x, y] = "";
            return grid;
        }

        [Fact]
        public void UsedValuesCountBlockOnlyWhenDivided()
        {
            Ui.Run(form =>
            {
                var grid = Empty(9);
                // Seen from (2, 0): 1 and 2 share the row, 3 the column, 4 only the block, and 5
                // none of them.
                grid[0, 0] = "1"; grid[8, 0] = "2"; grid[2, 7] = "3"; grid[1, 1] = "4"; grid[5, 5] = "5";
                var used = (List<string>)Ui.Call(form, "GetUsedValues", 2, 0, grid);
                Assert.Equal(new[] { "1", "2", "3" }, used.Where(v => v != "").Distinct().OrderBy(v => v));
                Ui.Set(form, "blockDivided", true);
                used = (List<string>)Ui.Call(form, "GetUsedValues", 2, 0, grid);
                // Once blocks are divided, the 4 from the same block is counted too.
                Assert.Equal(new[] { "1", "2", "3", "4" }, used.Where(v => v != "").Distinct().OrderBy(v => v));
            });
        }

        // A puzzle part-way through, and its only answer
        static readonly string[] Start = {
            "000000050", "702000345", "000000000", "000060087", "010000036",
            "100070090", "000000060", "006000718", "080000070" };
        /// <summary>
        /// Row by row, the one answer to Start.
        /// </summary>
        static readonly string[] Answer = {
            "267439851", "792618345", "843751629", "459263187", "518947236",
            "135876492", "971382564", "326594718", "684125973" };

        // A row of five whose 1 has its left arrow only, so the right-hand edge part of rule 0 must pass it by
        static readonly string[] RowStart = { "20030" };
        static readonly string[] RowAnswer = { "25134" };

        // The rows as a board, 0 standing for an empty cell
        static string[,] Board(string[] rows)
        {
            // The grid is sized from the first row's length and the number of rows.
            var grid = new string[rows[0].Length, rows.Length];
            for (int y = 0; y < rows.Length; y++)
                for (int x = 0; x < rows[0].Length; x++)
                    grid[x, y] = rows[y][x] == '0' ? "" : rows[y][x].ToString();
            return grid;
        }

        static string[,] Load(Form1 form, string[] start, string[] answer)
        {
            // The arrows are worked out from the full answer first, because they have to come from
            // a solved board.
            Ui.Set(form, "currentData", Board(answer));
            Ui.Call(form, "SetArrowIndex");
            var grid = Board(start);
            Ui.Set(form, "currentData", grid);
            // placeMode 3 is the playing mode that the rule methods expect.
            Ui.Set(form, "placeMode", 3);
            return grid;
        }

        [Fact]
        public void CandidatesKeepTheAnswer()
        {
            Ui.Run(form =>
            {
                var grid = Load(form, Start, Answer);
                for (int y = 0; y < 9; y++)
                    for (int x = 0; x < 9; x++)
                        if (grid[x, y] == "")
                        {
                            var values = (List<string>)Ui.Call(form, "GetValueToUse", x, y);
                            // Every candidate list must keep the answer's value.
                            Assert.Contains(Answer[y][x].ToString(), (List<string>)Ui.Call(form, "GetCandidateCellValue", x, y, values));
                            // GetValueToUse leaves out every value already in the row.
                            Assert.Empty(values.Intersect(Enumerable.Range(0, 9).Select(k => grid[k, y])));
                        }
            });
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void DeductionFillsPuzzleWithItsAnswer(bool row)
        {
            Ui.Run(form =>
            {
                if (row)
                {
                    Ui.Control<ComboBox>(form, "comboBox1").SelectedIndex = 4;
                    // radioButton2 selects the one-row puzzle.
                    Ui.Control<RadioButton>(form, "radioButton2").PerformClick();
                }
                var answer = row ? RowAnswer : Answer;
                var grid = Load(form, row ? RowStart : Start, answer);
                int n = answer[0].Length;
                Ui.Set(form, "currentIndex", 0);
                string value;
                do
                {
                    value = "";
                    // Tries rules 0 to 7 in order and stops at the first one that gives a value.
                    for (int rule = 0; rule < 8 && value == ""; rule++)
                        value = (string)Ui.Call(form, "NextSpecificCellValue", rule);
                    int i = Ui.Field<int>(form, "currentIndex");
                    // The value is written at the cell that the rule moved currentIndex to.
                    if (value != "") grid[i % n, i / n] = value;
                } while (value != "");
                Assert.Equal(Board(answer), grid);
            });
        }

        // A rule gives the answer's value or nothing: rule 5 beside a 2 (or, mirrored, n - 1) at the edge only
        // when the pair's other cell tells 3 and 4 from 1 and 3, rule 2 beside a 2 in the second cell hints no 3 where
        // 1 belongs, and rule 6 goes past the first empty cell of a row
        [Theory]
        [InlineData(2, "02000", "32145", false)]
        [InlineData(5, "02000", "12345", false)]
        [InlineData(5, "0000054", "1237654", false)]
        [InlineData(5, "04200", "34215", true)]
        [InlineData(6, "03050", "13254", true)]
        public void RuleGivesOnlyTheAnswer(int rule, string start, string answer, bool finds)
        {
            Ui.Run(form =>
            {
                // For a row of 5 the index is 4, and for a row of 7 it is 2.
                Ui.Control<ComboBox>(form, "comboBox1").SelectedIndex = 9 - answer.Length;
                Ui.Control<RadioButton>(form, "radioButton2").PerformClick();
                Load(form, new[] { start }, new[] { answer });
                Ui.Set(form, "currentIndex", 0);
                var value = (string)Ui.Call(form, "NextSpecificCellValue", rule);
                Assert.Equal(finds, value != "");
                // When a rule gives a value, it must be the answer's value at the cell it chose.
                if (finds) Assert.Equal(answer[Ui.Field<int>(form, "currentIndex")].ToString(), value);
            });
        }

        // The choices of ヒントマスの数 name the hint counts that generation draws, and a count maps back to its choice;
        // a count above the shortened list is shown as it is
        [Theory]
        [InlineData(0, false)]
        [InlineData(2, false)]
        [InlineData(4, false, 20)]
        [InlineData(0, true)]
        [InlineData(2, true)]
        [InlineData(3, true)]
        [InlineData(4, true, 5)]
        public void HintChoicesMatchCounts(int size, bool oneRow, int above = 0)
        {
            Ui.Run(form =>
            {
                // The size index picks n = 9 minus the index; for example 4 gives n = 5.
                Ui.Control<ComboBox>(form, "comboBox1").SelectedIndex = size;
                if (oneRow) Ui.Control<RadioButton>(form, "radioButton2").PerformClick();
                var choices = Ui.Field<ToolStripComboBox>(form, "toolStripComboBox1");
                for (int k = 0; k < choices.Items.Count; k++)
                {
                    choices.SelectedIndex = k;
                    int low = Ui.Field<int>(form, "lowLevel"), high = Ui.Field<int>(form, "highLevel");
                    // Each choice reads as the high count, then ～, then the low count.
                    Assert.Equal(choices.Items[k], high + " ～ " + low);
                    Ui.Set(form, "nonEmpty", low);
                    Ui.Call(form, "SetHintLevel");
                    // Setting the hint count to a choice's low count must select that same choice
                    // again.
                    Assert.Equal(k, choices.SelectedIndex);
                }
                if (above > 0)
                {
                    Ui.Set(form, "nonEmpty", above);
                    Ui.Call(form, "SetHintLevel");
                    // A count above every choice selects none, and the count itself is shown as
                    // the text.
                    Assert.Equal(-1, choices.SelectedIndex);
                    Assert.Equal(above.ToString(), choices.Text);
                }
            });
        }
    }
}
