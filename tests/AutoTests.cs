using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WhichSide.Tests
{
    public class AutoTests
    {
        [Fact]
        public void AutoMakesPuzzle()
        {
            Ui.Run(form =>
            {
                var texts = Ui.Answer(DialogResult.OK);
                Ui.Click(form, "button0");
                Assert.Equal(new[] { "「ヒントマスの数」の選択肢からいずれかを選んで下さい。" }, texts);
                Assert.Null(Ui.Field<System.Threading.Thread>(form, "currentThread"));

                Ui.Field<ToolStripComboBox>(form, "toolStripComboBox1").SelectedIndex = 0;
                var watch = System.Diagnostics.Stopwatch.StartNew();
                Ui.Click(form, "button0");
                Ui.Idle(form);
                System.Console.WriteLine("gen " + watch.ElapsedMilliseconds);
                Assert.Equal(3, Ui.Field<int>(form, "placeMode"));
            });
        }
    }
}
