/*
 * Tests of page setup, print preview and printing, each driving the dialog that its toolbar
 * command opens through a callback queued with Ui.Answer. The preview test reads the page bitmap
 * from the preview control and checks each cell's fill colour and whether a digit is drawn.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WhichSide.Tests
{
    // Printing goes to the default printer: the PDF queue that stubs/printer.sh sets up
    public class PrintTests
    {
        [Fact]
        public void PageSetupKeepsChosenOrientation()
        {
            Ui.Run(form =>
            {
                // The callback picks the radio button whose text contains "andscape", which
                // matches both "Landscape" and "landscape", and then presses the dialog's accept
                // button.
                Ui.Answer((Action<Form>)(box =>
                {
                    Ui.Find<RadioButton>(box).Single(r => r.Text.Contains("andscape")).Checked = true;
                    ((Button)box.AcceptButton).PerformClick();
                }));
                Ui.Tool(form, 2);
                // The choice is kept in the form's landScape field, and a paper size is recorded
                // with it.
                Assert.True(Ui.Field<bool>(form, "landScape"));
                Assert.NotNull(Ui.Field<PaperSize>(form, "paperSize"));
            });
        }

        [Fact]
        public void PreviewDrawsBoard()
        {
            Ui.Run(form =>
            {
                Ui.Generate(form);
                Bitmap page = null;
                Ui.Answer((Action<Form>)(box =>
                {
                    var control = Ui.Find<PrintPreviewControl>(box).Single();
                    // Polls for up to 200 times 10 ms until the preview control has rendered its
                    // pages.
                    for (int i = 0; i < 200 && Ui.Field<PreviewPageInfo[]>(control, "page_infos") == null; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
                    // The image is copied before the preview window closes.
                    page = new Bitmap(Ui.Field<PreviewPageInfo[]>(control, "page_infos")[0].Image);
                    box.Close();
                }));
                Ui.Tool(form, 3);
                // The page is drawn in hundredths of an inch, one pixel each: cell (x, y) starts at (21 + 45x, 74 + 45y)
                for (int y = 0; y < 9; y++)
                    for (int x = 0; x < 9; x++)
                    {
                        // For example, cell (2, 1) starts at (111, 119).
                        int left = 21 + 45 * x, top = 74 + 45 * y;
                        bool hint = Ui.Cell(form, x, y).Text != "";
                        // A pixel 3 inside the corner shows the fill: green for a hint cell, white
                        // otherwise.
                        Assert.Equal(hint ? Color.FromArgb(186, 228, 178) : Color.White, page.GetPixel(left + 3, top + 3), new ArgbComparer());
                        // Any dark pixel (red below 100) in the 18 by 18 square at offset 6 counts
                        // as a digit. A digit must appear in exactly the hint cells.
                        bool digit = Enumerable.Range(6, 18).Any(i => Enumerable.Range(6, 18).Any(j => page.GetPixel(left + i, top + j).R < 100));
                        Assert.Equal(hint, digit);
                    }
            });
        }

        [Fact]
        public void PrintWritesPdf()
        {
            Ui.Run(form =>
            {
                Ui.Generate(form);
                var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
                Directory.CreateDirectory(folder);
                // Lists the files already in the folder, so that only the new PDF is counted.
                var before = Directory.GetFiles(folder);
                Ui.Answer((Action<Form>)(box => ((Button)box.AcceptButton).PerformClick()));
                Ui.Tool(form, 4);
                var watch = System.Diagnostics.Stopwatch.StartNew();
                while (Directory.GetFiles(folder).Length == before.Length && watch.Elapsed.TotalSeconds < 60) System.Threading.Thread.Sleep(200);
                // Up to 60 seconds are allowed for the queue to write the file, and exactly one
                // new file must appear.
                Assert.Single(Directory.GetFiles(folder).Except(before));
            });
        }

        /// <summary>
        /// Compares colours by ARGB value alone, because Color equality also compares names, and a
        /// pixel read from a bitmap never equals a named colour.
        /// </summary>
        class ArgbComparer : System.Collections.Generic.IEqualityComparer<Color>
        {
            public bool Equals(Color a, Color b) => a.ToArgb() == b.ToArgb();
            public int GetHashCode(Color c) => c.ToArgb();
        }
    }
}
