using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WhichSide.Tests
{
    // Runs a test on its own UI thread against a shown Form1
    static class Ui
    {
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
                finally { form.Dispose(); }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null) throw new Exception(error.Message, error);
        }

        public static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        public static Button Button(Form form, string name) => (Button)form.Controls[name];
    }
}
