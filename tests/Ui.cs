using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WhichSide.Tests
{
    // Runs a test on its own UI thread against a shown Form1, and answers its dialogs as a user would
    static class Ui
    {
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        public static void Run(Action<Form1> test)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                var form = new Form1();
                try
                {
                    form.Show();
                    Application.DoEvents();
                    test(form);
                }
                catch (Exception e) { error = e; }
                finally
                {
                    var worker = Field<Thread>(form, "currentThread");
                    if (worker != null && worker.IsAlive) worker.Abort();
                    form.Dispose();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null) throw new Exception(error.ToString());
        }

        public static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, Any).GetValue(o);

        public static void Set(object o, string name, object value) => o.GetType().GetField(name, Any).SetValue(o, value);

        public static object Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, Any).Invoke(o, args);

        public static T Control<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        public static TextBox Cell(Form1 form, int x, int y) => Field<TextBox[]>(form, "textBox")[x + y * Field<int>(form, "gridDimensionX")];

        public static string[,] Data(Form1 form, string name) => (string[,])Field<string[,]>(form, name).Clone();

        public static void Click(Form1 form, string name) => Control<Button>(form, name).PerformClick();

        // Clicks a cell, presses a key in it, or types text into it, through the cell's own events
        public static void Select(Form1 form, int x, int y) =>
            Raise(Cell(form, x, y), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));

        public static void Key(Form1 form, Keys key) =>
            Raise(Field<TextBox[]>(form, "textBox")[Field<int>(form, "currentIndex")], "OnKeyDown", new KeyEventArgs(key));

        public static void Type(Form1 form, string text)
        {
            var cell = Field<TextBox[]>(form, "textBox")[Field<int>(form, "currentIndex")];
            Raise(cell, "OnKeyDown", new KeyEventArgs((Keys)char.ToUpper(text[0])));
            if (!cell.ReadOnly) cell.Text = text;
        }

        static void Raise(Control control, string name, EventArgs e) =>
            typeof(Control).GetMethod(name, Any).Invoke(control, new object[] { e });

        // Makes a puzzle with 自動出題 and waits for it
        public static void Generate(Form1 form, int hints = 0)
        {
            Field<ToolStripComboBox>(form, "toolStripComboBox1").SelectedIndex = hints;
            Click(form, "button0");
            Idle(form);
            Assert.Equal(3, Field<int>(form, "placeMode"));
        }

        public static void Tool(Form1 form, int index) => Field<ToolStripButton[]>(form, "toolStripButton")[index].PerformClick();

        // Waits, pumping messages, until the worker thread of the job has handed on its result
        public static void Idle(Form1 form, int seconds = 120)
        {
            var watch = Stopwatch.StartNew();
            Thread worker;
            while ((worker = Field<Thread>(form, "currentThread")) != null && worker.IsAlive)
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "the worker did not finish");
                Application.DoEvents();
                Thread.Sleep(5);
            }
            for (int i = 0; i < 5; i++) { Application.DoEvents(); Thread.Sleep(5); }
        }

        // Answers the next dialogs in turn: a DialogResult clicks that button of a message box,
        // a string types that file name into a file dialog and accepts it, an Action takes the form.
        // The texts of the message boxes are returned.
        public static List<string> Answer(params object[] answers)
        {
            var texts = new List<string>();
            var queue = new Queue<object>(answers);
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (box == null || queue.Count == 0) return;
                var answer = queue.Dequeue();
                if (queue.Count == 0) timer.Dispose();
                var text = box.GetType().GetField("msgbox_text", Any);
                if (text != null) texts.Add((string)text.GetValue(box));
                // The answer runs after this tick, so that a dialog it opens can be answered too
                box.BeginInvoke((Action)(() =>
                {
                    if (answer is DialogResult result)
                        Find<Button>(box).First(b => b.Text.Replace("&", "") == result.ToString()).PerformClick();
                    else if (answer is string file)
                    {
                        Find<ComboBox>(box).First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                        ((Button)box.AcceptButton).PerformClick();
                    }
                    else ((Action<Form>)answer)(box);
                }));
            };
            timer.Start();
            return texts;
        }

        public static IEnumerable<T> Find<T>(Control parent) where T : Control =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Find<Control>(c))).OfType<T>();
    }
}
