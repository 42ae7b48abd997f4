/*
 * Checks the game form's starting state, its board-size and shape controls, the help window and
 * the exit prompt, with each test run on its own UI thread through Ui.Run. The tests drive the
 * form only through its controls and tool buttons, then read its private fields back by
 * reflection. Dialogs are answered by queuing replies with Ui.Answer before the click that opens
 * them.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WhichSide.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsEmptyBoard()
        {
            Ui.Run(form =>
            {
                Assert.Equal("隣はどっち (9x9)", form.Text);
                var cells = Ui.Field<TextBox[]>(form, "textBox");
                // A fresh form is 9x9, so there are 9 × 9 = 81 cells, all blank.
                Assert.Equal(81, cells.Length);
                Assert.All(cells, c => Assert.Equal("", c.Text));
                Assert.True(Ui.Control<Button>(form, "button0").Enabled);
                // Buttons 7, 8 and 16 are looked up by index, and the & in each text marks its
                // keyboard mnemonic.
                Assert.Equal(new[] { "&B", "&1", "&9" }, new[] { 7, 8, 16 }.Select(i => Ui.Control<Button>(form, "button" + i).Text));
            });
        }

        [Fact]
        public void BoardSetupChangesSizeShapeAndBlocks()
        {
            Ui.Run(form =>
            {
                // Size index 3 gives a 6x6 board and disables the block checkbox.
                Ui.Control<ComboBox>(form, "comboBox1").SelectedIndex = 3;
                Assert.Equal("隣はどっち (6x6)", form.Text);
                Assert.Equal(36, Ui.Field<TextBox[]>(form, "textBox").Length);
                Assert.False(Ui.Control<CheckBox>(form, "checkBox1").Enabled);

                Ui.Control<RadioButton>(form, "radioButton2").PerformClick();
                Assert.Equal("隣はどっち (1x6)", form.Text);
                Assert.Equal(1, Ui.Field<int>(form, "gridDimensionY"));
                Assert.Equal(6, Ui.Field<TextBox[]>(form, "textBox").Count(t => t.Enabled));

                Ui.Control<ComboBox>(form, "comboBox1").SelectedIndex = 0;
                Ui.Control<RadioButton>(form, "radioButton1").PerformClick();
                Assert.Equal("隣はどっち (9x9)", form.Text);
                Ui.Control<CheckBox>(form, "checkBox1").Checked = true;
                Assert.True(Ui.Field<bool>(form, "blockDivided"));

                // Turning to a row drops the blocks without the blocks' own reset, so the row stays locked for setup
                Ui.Control<RadioButton>(form, "radioButton2").PerformClick();
                Assert.False(Ui.Field<bool>(form, "blockDivided"));
                Ui.Select(form, 0, 0);
                Assert.True(Ui.Cell(form, 0, 0).ReadOnly);
            });
        }

        [Fact]
        public void HelpOpensOnce()
        {
            Ui.Run(form =>
            {
                // Tool button 10 opens help; a second click must reuse the same dialog, leaving
                // one owned window.
                Ui.Tool(form, 10);
                var help = Ui.Field<HelpDlg>(form, "helpDlg");
                Assert.True(help.Visible);
                Assert.Same(form, help.Owner);
                Assert.Contains("各行・各列に 1～n", Ui.Find<TextBox>(help).Single().Text);
                Ui.Tool(form, 10);
                Assert.Same(help, Ui.Field<HelpDlg>(form, "helpDlg"));
                Assert.Single(form.OwnedForms);
            });
        }

        [Fact]
        public void ExitAsksToSaveFirst()
        {
            Ui.Run(form =>
            {
                Ui.Generate(form);
                // The reply is queued first because the save prompt is modal and blocks until
                // Answer's timer clicks it; Cancel keeps the form open with placeMode still 3.
                var texts = Ui.Answer(DialogResult.Cancel);
                Ui.Tool(form, 11);
                Assert.Equal(new[] { "現在のパズルは削除されます。\nパズルを保存しますか？" }, texts);
                Assert.False(form.IsDisposed);
                Assert.Equal(3, Ui.Field<int>(form, "placeMode"));

                // Answering No skips saving, so the exit goes through and the form is disposed.
                Ui.Answer(DialogResult.No);
                Ui.Tool(form, 11);
                Assert.True(form.IsDisposed);
            });
        }
    }
}
