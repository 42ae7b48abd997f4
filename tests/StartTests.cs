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
                Assert.Equal(81, cells.Length);
                Assert.All(cells, c => Assert.Equal("", c.Text));
                Assert.True(Ui.Control<Button>(form, "button0").Enabled);
            });
        }
    }
}
